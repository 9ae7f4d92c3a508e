/*
 * Stores a checkpoint position, a camera target and an optional theme name; the target reuses x,
 * so CheckPoint(4, 0, 10, 3, 2) targets (4, 3, 2).
 */
using UnityEngine;

namespace com.lordazo.shaqfu.Model
{
	public struct CheckPoint
	{
		public Vector3 position;
		public Vector3 cameraTargetPosition;
		public string themeName;
		public CheckPoint(float x, float y, float z, float targetCameraY, float targetCameraZ, string themeName = null)
		{
			position = new Vector3(x, y, z);
			cameraTargetPosition = new Vector3(x, targetCameraY, targetCameraZ);
			this.themeName = themeName;
		}
	}
}
