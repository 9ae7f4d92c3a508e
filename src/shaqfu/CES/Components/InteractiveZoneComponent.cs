/*
 * Plain data: a runtime InZone flag plus a configured collider size, dialogue name and ambient
 * theme names.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct InteractiveZoneComponent
	{
		public bool InZone{ get; set; }
		public float colliderWidth;
		public float colliderHeight;
		public float colliderLength;
		public string dialogue;
		public string[] ambientThemes;
	}
}
