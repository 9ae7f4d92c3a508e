/*
 * Holds a zone's setup as plain fields: pre-wave and wave names, cutscene entries, a Z band, spawn
 * height, camera gaps, collider size, arrow, unlock, kill and checkpoint options. It also holds
 * IsActivated and IsCutsceneActivated for run time.
 */
#region using directives


#endregion

namespace com.lordazo.shaqfu.CES.Components {
	public struct ZoneComponent {
		public string preWave;
		public string[] waves;
		public string[] cutscene;
		public bool IsActivated { get; set; }
		public bool IsCutsceneActivated { get; set; }
		public bool notPauseGame;
		public float zMin;
		public float zMax;
		public float spawnY;
		public float cameraTargetX;
		public float cameraGap;
		public float leftCameraGap;
		public string movie;
		public string dialogue;
		public float colliderWidth;
		public float colliderHeight;
		public float colliderLength;
		public string[] completedZones;
		public bool deactivateByExit;
		public bool resetPlayer;
		public bool downArrow;
		public string arrowPosition;
		public bool ignoreActive;
		public int killCount;
		public string unlockNames;
		public bool checkpoint;
		public bool finisherDisable;
		public string exclamation;
	}
}
