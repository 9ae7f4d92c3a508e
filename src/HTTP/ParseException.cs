/*
 * Exception subclass of HTTPException whose only constructor hands its message to the base.
 */
namespace HTTP
{
	public class ParseException : HTTPException {
		public ParseException(string message) : base (message) {}
	}
}
