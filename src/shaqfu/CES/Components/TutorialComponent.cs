/*
 * Holds the input names a tutorial step locks, unlocks and expects. ApplyDefault marks the
 * component as created by setting IsCreated to true.
 */
#region using directives

using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Interface;

#endregion

namespace com.lordazo.shaqfu.CES.Components
{
	public struct TutorialComponent : IDefaultValueComponent
	{
		#region Properties

		public string lockInput;
		public string unlockInput;
		public string expectedInput;
		public bool IsCreated { get; set; }
		#endregion

		public void ApplyDefault(int entityIndex = -1)
		{
			IsCreated = true;
		}
	}
}
