/*
 * Subclasses GMCameraManager without adding behavior; its constructor forwards the game mode and
 * camera name unchanged.
 */
using com.lordazo.DRAROLOR.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.Core
{
    public class MenuCameraManager : GMCameraManager
    {
        public MenuCameraManager(GameMode pGameMode, string cameraName)
            : base(pGameMode, cameraName)
        {
        }
    }
}
