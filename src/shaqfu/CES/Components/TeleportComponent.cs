/*
 * Holds a teleport target: a checkpoint name that is looked up in LevelManager's CheckPoints on
 * each read, plus target Y and Z values.
 */
#region using directives

using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Model;

#endregion

namespace com.lordazo.shaqfu.CES.Components
{
	public struct TeleportComponent
	{
		public string checkpoint;
		public float targetY;
		public float targetZ;
		public CheckPoint checkPoint
		{
			get { return LevelManager.Instance.CheckPoints[checkpoint]; }
		}
	}
}
