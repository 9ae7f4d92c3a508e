using System.Collections;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Factories;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI;
using com.lordazo.shaqfu.Model;
using com.lordazo.shaqfu.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.lordazo.shaqfu.Managers {

    public partial class LevelManager {

        #region loading

        /// <summary>
        /// Loads the level's scene, switches to the session mode and builds its world: the level's
        /// entities, waves and pools, the checkpoints, the player at its start, the placed actors
        /// and the scene's interactive objects. The session mode is activated before the world is
        /// built, so that its systems see every new entity; its HUD keeps the loading view up
        /// until the game HUD is shown at the end. A zoneIndex of 0 or more starts the player at
        /// that zone entity instead of the checkpoint.
        /// </summary>
        private IEnumerator StartLoadingLevel(LevelData levelData, string checkPointName, int zoneIndex)
        {
            IsLoading = true;
            if (loadingView == null)
            {
                loadingView = GameObject.FindGameObjectWithTag("GUISystem").transform.GetComponentsInChildren<LoadingViewController>(true)[0];
            }
            if (!loadingView.gameObject.activeSelf)
            {
                loadingView.Show(null, true);
            }
            SetLoadProgress(true, 0f);

            // The scene takes the first 30% of the bar.
            _resourcesSceneName = levelData.SceneName;
            AsyncOperation = SceneManager.LoadSceneAsync(_resourcesSceneName, LoadSceneMode.Single);
            while (!AsyncOperation.isDone)
            {
                SetLoadProgress(true, AsyncOperation.progress * .3f);
                yield return null;
            }
            AsyncOperation = null;
            CurrentLevelLoaded = levelData.name;
            OnChangeLevel(CurrentLevelLoaded);
            SetLoadProgress(true, .3f);
            yield return null;

            Game.Instance.ActivateGameMode("SessionGameMode");
            GameMode sessionGm = (GameMode)Game.Instance.Modes.GetState("SessionGameMode");
            EntityWorld world = sessionGm.EntityWorld;
            Groups["enemy"] = new List<int>();
            ZoneManager.Instance.SpawnOffset = levelData.spawnOffset;

            // The world takes the bar from 30% to 70%.
            builder = new SessionEntitiesBuilder(world, levelData);
            builder.LoadResources();
            WavesSl = builder.WavesSl;
            ActorsSl = builder.ActorsSl;
            ProjectilesSl = builder.ProjectilesSl;
            IEnumerator building = builder.Build();
            while (building.MoveNext())
            {
                SetLoadProgress(true, .3f + builder.Progress * .4f);
                yield return building.Current;
            }
            builder.SetupFog(ShaqFuGame.Instance.SessionCamera.CurrentCamera);

            CheckPoints = new Dictionary<string, CheckPoint>();
            foreach (EntitySL entitySl in builder.LevelSl.entities)
            {
                if (!entitySl.HasComponent(typeof(CheckPointComponent)))
                {
                    continue;
                }
                float x = entitySl.GetParameterValue(typeof(TransformComponent), "x").GetFloat;
                float y = entitySl.GetParameterValue(typeof(TransformComponent), "y").GetFloat;
                float z = entitySl.GetParameterValue(typeof(TransformComponent), "z").GetFloat;
                CheckPoints[entitySl.name] = new CheckPoint(x, y, z, y, z);
            }
            LastCheckPoint = checkPointName;
            // A chapter start counts the zone the chapter names as done.
            if (zoneIndex < 0)
            {
                string completedZone = levelData.chapters[CurrentCheckpointIndex].CompletedZone;
                if (!string.IsNullOrEmpty(completedZone))
                {
                    ZoneManager.Instance.AddZoneCompleted(completedZone);
                }
            }

            float startX = PlacePlayer(world, checkPointName, zoneIndex);
            SessionCameraManager sessionCamera = ShaqFuGame.Instance.SessionCamera;
            sessionCamera.LeftBound = startX;
            sessionCamera.MoveToPlayer();
            SetLoadProgress(true, .75f);

            yield return PlacingActors(world, ActorsSl, startX);
            SetLoadProgress(true, .85f);
            yield return CreateInteractiveObjects(startX, world, builder.InteractiveSl, builder.LootSl, ProjectilesSl);
            ActivatorManager.Instance.Init();
            SetLoadProgress(true, 1f);

            if (!string.IsNullOrEmpty(levelData.musicTheme))
            {
                AudioManager.Instance.SetMainTheme(levelData.musicTheme);
            }
            ((MenuGameMode)Game.Instance.Modes.GetState("MenuGameMode")).DirtyLevelInfo = null;
            SessionHUDManager sessionHud = ShaqFuGame.Instance.SessionHud;
            sessionHud.Reset();
            IsLoading = false;
            levelLoader = null;
            Game.Instance.CurrentGameState.SetPlayState(PlayStateTypes.PLAY);

            // The intro movie plays on a first start of the level; a retry goes straight to play.
            bool firstStart = !Restarted && zoneIndex < 0 && CurrentCheckpointIndex == 0;
            Restarted = false;
            if (firstStart && !string.IsNullOrEmpty(levelData.introMovie))
            {
                sessionHud.ShowMovieHUD(levelData.introMovie);
            }
            else
            {
                sessionHud.ShowGameHUD();
            }
        }

        /// <summary>
        /// Puts the player on the ground at the checkpoint, or at the zone entity for a zone
        /// start, and returns the x it starts from. Without either, the player stays where its
        /// data put it.
        /// </summary>
        private float PlacePlayer(EntityWorld world, string checkPointName, int zoneIndex)
        {
            int pi = world.PlayerIndex;
            if (pi < 0)
            {
                return 0f;
            }
            EventedList<TransformComponent> tcomps = world.ComponentsManager.GetComponentsMapByType<TransformComponent>();
            TransformComponent tc = tcomps[pi];
            Vector3 start = tc.Position;
            CheckPoint checkPoint;
            if (zoneIndex >= 0 && world.EntityHasComponent(zoneIndex, typeof(ZoneComponent)))
            {
                start.x = world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[zoneIndex].transform.position.x;
            }
            else if (checkPointName != null && CheckPoints.TryGetValue(checkPointName, out checkPoint))
            {
                start = checkPoint.position;
            }
            tc.SetPosition(PhysicsUtils.GetGroundPosition(pi, start));
            tcomps.SetElement(pi, tc);
            return start.x;
        }

        #endregion

    }
}
