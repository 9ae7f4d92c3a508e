using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.Core
{
    /// <summary>
    /// The play session's camera: it follows the player along x, never left of LeftBound.
    /// realCameraPosition is where it stands without effects such as shaking.
    /// </summary>
    public class SessionCameraManager : GMCameraManager
    {
        public SessionCameraManager(GameMode pGameMode, string cameraName)
            : base(pGameMode, cameraName)
        {
        }

        public Vector3 realCameraPosition;

        public float LeftBound { get; set; }

        /// <summary>
        /// Puts the camera at the player's x (not left of LeftBound), keeping its height and depth.
        /// </summary>
        public void MoveToPlayer()
        {
            var world = CurrentGameMode.EntityWorld;
            if (CurrentCamera == null || world == null || world.PlayerIndex < 0)
                return;
            Transform player = world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[world.PlayerIndex].transform;
            if (player == null)
                return;
            Vector3 position = CurrentCamera.transform.position;
            position.x = Mathf.Max(player.position.x, LeftBound);
            CurrentCamera.transform.position = position;
            realCameraPosition = position;
        }
    }
}
