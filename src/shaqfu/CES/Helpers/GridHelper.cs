/*
 * Computes lane and spawn positions. It finds band centres within a coordinate range and places
 * spawn points to the left or right of the last player X recorded by ZoneManager. The spawn point
 * can take a random Z and can be snapped to the ground through PhysicsUtils. It also tests whether
 * a point lies off the sides of the current camera.
 */
using com.lordazo.DRAROLOR.Core;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Utils;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Helpers {
	public static class GridHelper {
		/// <summary>
		/// Splits the range [coordTo, coordFrom] into totalLines bands and returns the centre of
		/// band currentIndex, counted from coordFrom; for example with 10, 0, 5 lines and index 0
		/// the gap is 2 and it returns 9. totalLines must not be 0.
		/// </summary>
		public static float GetLineCenter (int currentIndex, int totalLines, float coordFrom, float coordTo) {
			// When coordFrom is below coordTo the gap is negative, and the bands are counted the
			// other way.
			float intervalGap = (coordFrom - coordTo) / totalLines;
			float currentPosTo = coordFrom - (currentIndex * intervalGap);

			return currentPosTo - (intervalGap / 2.0f);
		}

		public static Vector3 GenerateSpawnPosition (bool isLeft, float spawnZ, float spawnY, float offset = 0) {
			Vector3 pos = new Vector3();

			if (isLeft) {
				// Left subtracts and right adds. With LastPlayerX 10, SpawnOffset 8 and offset 2,
				// this gives 0 on the left and 20 on the right.
				pos.x = ZoneManager.Instance.LastPlayerX - (ZoneManager.Instance.SpawnOffset + offset);
			}
			else {
				pos.x = ZoneManager.Instance.LastPlayerX + (ZoneManager.Instance.SpawnOffset + offset);
			}
			pos.y = spawnY;
			pos.z = spawnZ;

			return pos;
		}

		public static Vector3 GenerateRandomSpawnPosition (bool isLeft, float zMin, float zMax, float spawnY, float offset = 0) {
             // Unity's float Random.Range includes both zMin and zMax.
             float randomZ = Random.Range(zMin, zMax);
            
            return GenerateSpawnPosition(isLeft, randomZ, spawnY, offset);
		}

		public static Vector3 GenerateRandomSpawnPositionOnGround (int entityIndex, bool isLeft, float zMin, float zMax, float spawnY, float offset = 0) {
			Vector3 spawnPosition = GenerateRandomSpawnPosition(isLeft, zMin, zMax, spawnY, offset);
            
            
			// The point built with spawnY goes to GetGroundPosition, and that result is returned
			// unchanged.
			spawnPosition = PhysicsUtils.GetGroundPosition(entityIndex, spawnPosition);
			return spawnPosition;
		}

		public static Vector3 GenerateSpawnPositionOnGround (int entityIndex, bool isLeft, float spawnZ, float spawnY, float offset = 0, float deltaY = 0){
			Vector3 spawnPosition = GenerateSpawnPosition(isLeft, spawnZ, spawnY, offset);
            
			spawnPosition = PhysicsUtils.GetGroundPosition(entityIndex, spawnPosition);
			// deltaY is added after grounding, so it shifts the grounded result rather than
			// spawnY.
			spawnPosition.y += deltaY;
			return spawnPosition;
		}


		public static bool IsInvisibleToCamera(Vector3 position, float offset)
		{
			Vector3 viewPos = Game.Instance.CurrentGameMode.CameraManager.CurrentCamera.WorldToViewportPoint(position);
			// offset widens the visible band, so with offset 0.1 a point counts as invisible only
			// below -0.1 or above 1.1. This test uses the game mode's camera rather than
			// Camera.main.
			return viewPos.x < 0.0f - offset || viewPos.x > 1 + offset;
		}
	}
}
