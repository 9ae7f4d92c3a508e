/*
 * Integer codes for entity worlds: none, all, session and main menu.
 */
namespace com.lordazo.DRAROLOR.CES.Managers
{	
	public class EntityWorldType
	{
		public const int NONE = 0;
		public const int ALL = 1;
		public const int SESSION = 2;
		public const int MAIN_MENU = 3;
	}
}
