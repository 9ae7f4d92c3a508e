/*
 * Loads, unloads and resets game levels and turns the loaded scene's placed objects into world
 * entities. LoadLevel checks chapter locks and starts the StartLoadingLevel coroutine.
 * LoadCheckpoint puts an already loaded level back to a checkpoint. Unloading runs in a fixed
 * order: PrepareLevelUnload, clearing the entity world, FinishLevelUnloading, then DoAfterUnload.
 * It runs either as a coroutine behind the loading screen or in one synchronous pass. IsLoading,
 * levelLoader, _menuGameMode and _loadingFromLevel carry state between these steps, and
 * SetLoadProgress uses them to decide which part of the loading bar a step fills.
 */
using com.lordazo.patablast.CES.Helpers;
using com.lordazo.DRAROLOR;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.DRAROLOR.Utils.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.lordazo.shaqfu.CES.Components.Helpers;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.DRAROLOR.RMS.SaveManagement;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.CES.Factories;
using com.lordazo.shaqfu.Utils;
using com.lordazo.shaqfu.Model;
using System.Globalization;
using com.lordazo.shaqfu.Unity;
using com.lordazo.shaqfu.GUI;
using com.lordazo.shaqfu.CES.Helpers;

namespace com.lordazo.shaqfu.Managers {

    public partial class LevelManager : BaseManager {

        #region Static Instance

        //Instance private stuff
        private static LevelManager _instance;

        /// <summary>
        /// Assigned only in Start, so it is null until this manager's Start has run.
        /// </summary>
        public static LevelManager Instance
        {
            get { return _instance; }
        }

        #endregion

        /// <summary>
        /// Maps a group name to entity indexes. PlacingActors indexes the "enemy" key directly, so
        /// that entry must exist before it runs. PrepareLevelUnload swaps in an empty dictionary on
        /// every unload.
        /// </summary>
        public Dictionary<string, List<int>> Groups;

        //Public events
        public Action<string> OnChangeLevel = (s) => { };
        /// <summary>
        /// Both events start as empty lambdas, so they can be invoked with no subscribers.
        /// FinishLevelUnloading invokes OnUnloadLevel after the entity container is destroyed.
        /// </summary>
        public Action OnUnloadLevel = () => { };

        //Public Properties
        public string CurrentLevelLoaded { get; protected set; }
        /// <summary>
        /// While this is non-null, LoadLevel refuses to start another load.
        /// </summary>
        public AsyncOperation AsyncOperation { get; protected set; }
        public int CurrentLevelIndex { get; protected set; }
        public int CurrentCheckpointIndex { get; set; }
        public string LastCheckPoint { get; set; }
        /// <summary>
        /// Stays true for the whole of an unload as well as a load. PrepareLevelUnload sets it and
        /// DoAfterUnload clears it, so LoadLevel also returns false while an unload is running.
        /// </summary>
        public bool IsLoading { get; private set; }
        public bool IsUnloading { get; private set; }

        //Entitie sl's
        public EntitiesSL WavesSl { get; set; }
        public EntitiesSL ActorsSl { get; set; }
        public EntitiesSL ProjectilesSl { get; set; }

        //Checkpoints
        public Dictionary<string, CheckPoint> CheckPoints { get; private set; }

        //Private properties
        private SessionEntitiesBuilder builder;

        /// <summary>
        /// Handle to the running StartLoadingLevel coroutine, kept so PrepareLevelUnload can stop
        /// an unfinished load.
        /// </summary>
        public Coroutine levelLoader;

        string _resourcesSceneName;

        LoadingViewController loadingView;

        /// <summary>
        /// Captured in PrepareLevelUnload. A null DirtyLevelInfo on it means the unload returns to
        /// the menu; otherwise another level follows.
        /// </summary>
        MenuGameMode _menuGameMode;

        public MaskMapping MaskMapping { get; private set; }

        public bool Restarted { get; set; }

        /// <summary>
        /// Set by DoAfterUnload when another level load follows the unload, so SetLoadProgress maps
        /// that load into the upper 70% of the bar.
        /// </summary>
        bool _loadingFromLevel;

        #region setup

        public override void Start()
        {
            base.Start();
            _instance = this;
            Groups = new Dictionary<string, List<int>>();
            MaskMapping = new MaskMapping();
        }

        /// <summary>
        /// Returns false and does nothing when a load or unload is in progress, or when the chapter
        /// is locked. A zoneIndex of 0 or more skips both the lock check and the unlock. For
        /// example, LoadLevel(2, 1) checks chapter 1 of level 2, records level 2, unlocks chapter 1
        /// and starts loading.
        /// </summary>
        public bool LoadLevel(int levelIndex, int chapterIndex = 0, int zoneIndex = -1)
        {
            if (AsyncOperation != null || IsLoading) 
            {
                return false;
            }
            if (zoneIndex < 0 && !ShaqFuGame.Instance.Profile.IsChapterUnlocked(levelIndex, chapterIndex))
            {
                Debug.Log(string.Format("{0}-{1} is locked", levelIndex, chapterIndex));
                return false;
            }
            // Set before UnlockChapter runs, because UnlockChapter reads CurrentLevelIndex.
            CurrentLevelIndex = levelIndex;
            var levelData = ShaqFuGame.Instance.LevelDatas[levelIndex];
            string checkPointName = ShaqFuGame.Instance.LevelDatas[levelIndex].chapters[chapterIndex].CheckPointName;
            // A chapter with no checkpoint name falls back to the "defaultCheckPoint" config
            // string.
            if (string.IsNullOrEmpty(checkPointName))
            {
                checkPointName = ShaqFuGame.Instance.GetStringFromConfig("defaultCheckPoint");
            }
            if (zoneIndex < 0)
            {
                UnlockChapter(chapterIndex);
            }
            // The handle is stored so that a later unload can stop this coroutine.
            levelLoader = StartCoroutine(StartLoadingLevel(levelData, checkPointName, zoneIndex));
            return true;
        }

        /// <summary>
        /// Resets a running level without reloading it. Pausable entities are deactivated, wave
        /// entities are removed, the player is moved to the checkpoint, the camera and zones are
        /// reset, and play resumes. A null or empty name uses LastCheckPoint.
        /// </summary>
        public void LoadCheckpoint(string checkPointName=null)
        {
            if (string.IsNullOrEmpty(checkPointName))
            {
                checkPointName = LastCheckPoint;
            }
            GameMode sessionGm = (GameMode)Game.Instance.Modes.GetState("SessionGameMode");
            EntityWorld world = sessionGm.EntityWorld;
            //destroy all the enemies in game
            foreach (int index in world.ActiveEntities)
            {
                if (world.EntityHasComponent(index, typeof(PauseComponent)))
                {
                    world.DeactivateEntity(index, true);
                }
            }

            // Walks every slot in the bitmask, not just the active entities, so inactive wave
            // entities are removed too.
            for (int entityIndex = 0; entityIndex < world.EntitiesBitMask.Count; entityIndex++)
            {
                if (world.EntityHasComponent(entityIndex, typeof(WaveComponent)))
                {
                    world.RemoveEntity(entityIndex);
                }
            }
            //reset the player
            int pi = world.PlayerIndex;
            world.ActivateEntity(pi, false);
            EventedList<TransformComponent> tcomps = sessionGm.EntityWorld.ComponentsManager.GetComponentsMapByType<TransformComponent>();
            TransformComponent tc = tcomps[pi];
            // The "CheckPoint01" fallback applies only when LastCheckPoint is also null. A name
            // missing from CheckPoints makes the dictionary lookup throw.
            tc.SetPosition(PhysicsUtils.GetGroundPosition(pi, CheckPoints[checkPointName ?? "CheckPoint01"].position));
            //Move camera
            SessionCameraManager sc = ShaqFuGame.Instance.SessionCamera;
            // Pins the camera's left bound at the checkpoint's x.
            sc.LeftBound = CheckPoints[checkPointName ?? "CheckPoint01"].position.x;
            sc.MoveToPlayer();
            // Reset zones
            world.ActivateEntity(ZoneManager.Instance.LastZoneId, false);
            ZoneManager.Instance.FullClear();
            SlotManager.Instance.Clear();
            Game.Instance.CurrentGameState.SetPlayState(PlayStateTypes.PLAY);
        }

        /// <summary>
        /// Does the same teardown as UnloadLevel but within a single call and without the loading
        /// screen. It pumps the ClearWorld enumerator to the end instead of letting Unity step it.
        /// </summary>
        public void UnloadSyncroXbox()
        {
            if (string.IsNullOrEmpty(CurrentLevelLoaded)) { return; }
            PrepareLevelUnload(false);
            GameMode sessionGm = (GameMode)Game.Instance.Modes.GetState("SessionGameMode");
            var en = sessionGm.EntityWorld.ClearWorld();
            while (en.MoveNext()) { } // manual call of the ienumerator
            FinishLevelUnloading(sessionGm);
            DoAfterUnload();
        }

        /// <summary>
        /// Coroutine unload behind the loading screen. It reports progress 0.33 after preparation
        /// and 0.66 after the world is cleared, and SetLoadProgress scales both figures.
        /// </summary>
        public IEnumerator UnloadLevel()
        {
            if (string.IsNullOrEmpty(CurrentLevelLoaded))
            {
                yield break;
            }
            PrepareLevelUnload(true);
            GameMode sessionGm = (GameMode)Game.Instance.Modes.GetState("SessionGameMode");
            yield return StartCoroutine(sessionGm.EntityWorld.ClearWorld());
            SetLoadProgress(false, .66f);//2/3 progress
            FinishLevelUnloading(sessionGm);
            // Waits a frame after LoadScene, whose load finishes on the next frame, before
            // deciding what the loading view does.
            yield return null;
            DoAfterUnload();
        }

        /// <summary>
        /// Stops any unfinished load first. It also sets IsLoading, so LoadLevel rejects calls for
        /// the rest of the unload. Level-scoped managers and lookup state are emptied here, before
        /// the world itself is cleared.
        /// </summary>
        private void PrepareLevelUnload(bool withLoadingScreen)
        {
            IsUnloading = true;
            if (levelLoader != null) { StopCoroutine(levelLoader); }
            IsLoading = true;
            if (withLoadingScreen)
            {
                loadingView.Show(null, true);
                SetLoadProgress(false, .33f);
            }
            _menuGameMode = (MenuGameMode)Game.Instance.Modes.GetState("MenuGameMode");
            WavesSl = null;
            builder = null;
            MaskMapping.Clear();
            Groups = new Dictionary<string, List<int>>();
            AudioManager.Instance.Clear();
            // The session's managers let go of the level's entities while the world still holds them.
            ZoneManager.Instance.FullClear();
            ActivatorManager.Instance.Clear();
            SlotManager.Instance.Clear();
        }

        /// <summary>
        /// Destroys the entity container, then notifies listeners. The title screen is marked
        /// DontDestroyOnLoad so it survives the single-mode switch to "EmptyMain". Resources are
        /// cleared only after that scene load is requested.
        /// </summary>
        private void FinishLevelUnloading(GameMode sessionGm)
        {
            sessionGm.EntityWorld.DestroyContainer();
            OnUnloadLevel();
            DontDestroyOnLoad(TitleScreen.Instance);
            SceneManager.LoadScene("EmptyMain", LoadSceneMode.Single);
            ResourceManager.Instance.Clear();
        }

        /// <summary>
        /// When no level is queued on the menu mode, it hides the loading view and shows credits if
        /// the menu asked for them. When a level is queued, the view stays up and _loadingFromLevel
        /// tells the next load to continue the bar from 30%.
        /// </summary>
        private void DoAfterUnload()
        {
            if (_menuGameMode.DirtyLevelInfo == null)
            {
                loadingView.Hide();//hide loading view only when not playing another level
                _loadingFromLevel = false;
                MenuGameMode mgm = (MenuGameMode)Game.Instance.Modes.GetState("MenuGameMode");
                if (mgm.ShowCredits)
                {
                    ((MenuHUDManager)mgm.HUDManager).ShowCredits(false);
                    mgm.ShowCredits = false;
                }
            }
            else
            {
                _loadingFromLevel = true;
            }
            IsLoading = false;
            IsUnloading = false;
        }

        /// <summary>
        /// Maps a step's own 0..1 progress onto the shared loading bar. An unload followed by a
        /// level load fills 0 to 0.3 of the bar, and that load fills 0.3 to 1. A lone load, or an
        /// unload that returns to the menu, uses the whole bar.
        /// </summary>
        public void SetLoadProgress(bool loadingLevel, float progress)
        {
            if (loadingLevel)
            {
                if (_loadingFromLevel)
                {
                    // Coming from a level, the unload already filled the first 30% of the bar, so
                    // the load is squeezed into the remaining 70%. For example, progress 0.5 shows
                    // 0.3 + 0.35 = 0.65.
                    loadingView.SetLoadProgress(.3f + (progress * .7f));
                }
                else
                {
                    loadingView.SetLoadProgress(progress);
                }
            }
            else if (IsGoingToLoadMenu)
            {
                loadingView.SetLoadProgress(progress);
            }
            else
            {
                // Unloading before another level: progress 0.66 shows 0.66 * 0.3 = 0.198.
                loadingView.SetLoadProgress(progress * .3f);
            }
        }

        /// <summary>
        /// True only after PrepareLevelUnload has captured the menu mode and that mode has no level
        /// queued.
        /// </summary>
        private bool IsGoingToLoadMenu
        {
            get
            {
                return _menuGameMode != null && _menuGameMode.DirtyLevelInfo == null;
            }
        }

        /// <summary>
        /// Unlocks the level after the current one, stores the points for the current level and
        /// writes the save at once.
        /// </summary>
        public void UnlockNextLevel(int points)
        {
            ShaqFuGame.Instance.Profile.UnlockLevel(CurrentLevelIndex + 1);
            ShaqFuGame.Instance.Profile.SetPoints(CurrentLevelIndex, points);
            SaveManager.Instance.CurrentSave.Flush();
        }

        public void UpdatePoints(int points)
        {
            ShaqFuGame.Instance.Profile.SetPoints(CurrentLevelIndex, points);
            SaveManager.Instance.CurrentSave.Flush();
        }

        /// <summary>
        /// LoadLevel passes a chapter index here; it is stored as CurrentCheckpointIndex and
        /// unlocked for CurrentLevelIndex, which must already be set.
        /// </summary>
        public void UnlockChapter(int checkPointIndex)
        {
            CurrentCheckpointIndex = checkPointIndex;
            ShaqFuGame.Instance.Profile.UnlockChapter(CurrentLevelIndex, checkPointIndex);
        }
        /// <summary>
        /// Replaces a placed scene object with an activator. It records the object's transform,
        /// optionally snaps the position to the ground, destroys the object, builds an entity pool
        /// for the activator's entity, and returns the index from the AI list or the plain
        /// activator list. A poolCount of 0 or less becomes 10.
        /// </summary>
        private int CreateActivator(bool isAiAttack, bool isRotateChild, InteractiveObject original, EntitySL entitySl, int poolCount = 10, bool onGround = false)
        {
            Vector3 pos = original.gameObject.transform.position;
            Quaternion rot = original.gameObject.transform.rotation;
            Vector3 scale = original.gameObject.transform.localScale;
            string name = original.EntityName;
            if (onGround)
            {
                pos = PhysicsUtils.GetGroundPosition(-10, pos);
            }

            // Position, rotation, scale and name are all read before the object is destroyed.
            Destroy(original.gameObject);
            
            if (poolCount <= 0) { poolCount = 10; }
            EntityHelper.CreatePoolForEntity(entitySl, poolCount);
            if (isAiAttack)
            {
                return ActivatorManager.Instance.AddAiActivator(name, isRotateChild, pos, scale, rot);
            }
            return ActivatorManager.Instance.AddActivator(name, isRotateChild, original.CustomActivatorGap, pos, scale, rot);
        }
        /// <summary>
        /// Converts every InteractiveObject in the loaded scene. A right-only object left of
        /// playerPos is destroyed. An activator becomes a pooled activator. Any other object
        /// becomes a world entity whose GameObject is the placed scene object. It yields after each
        /// setup step and after each object, so the work is spread over frames.
        /// </summary>
        private IEnumerator CreateInteractiveObjects(float playerPos, EntityWorld entityWorld, EntitiesSL interactiveEntities, EntitiesSL lootEntities, EntitiesSL projectileEntities)
        {
            InteractiveObject[] interactiveObjects = FindObjectsOfType<InteractiveObject>();
            EventedList<GameObjectComponent> goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            EventedList<SoundComponent> soundComponents = entityWorld.ComponentsManager.GetComponentsMapByType<SoundComponent>();
            EventedList<ActorComponent> actorComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
            foreach (InteractiveObject interactiveObject in interactiveObjects)
            {
                if (interactiveObject.IsRightOnly)
                {
                    if (interactiveObject.transform.position.x < playerPos)
                    {
                        Destroy(interactiveObject.gameObject);
                        continue;
                    }
                }
                EntitySL interactiveSL;
                // The EntityType picks the list to search: "loot", "projectile", or the
                // interactive list for anything else.
                if (interactiveObject.EntityType == "loot")
                {
                    interactiveSL = lootEntities.GetEntityWithName(interactiveObject.EntityName);
                }
                else if (interactiveObject.EntityType == "projectile")
                {
                    interactiveSL = projectileEntities.GetEntityWithName(interactiveObject.EntityName);
                }
                else
                {
                    interactiveSL = interactiveEntities.GetEntityWithName(interactiveObject.EntityName);
                }
                interactiveSL = interactiveSL.RecursiveMerge();

                if (interactiveObject.IsActivator)
                {
                    int activatorIndex = CreateActivator(interactiveObject.IsAiAttack, interactiveObject.IsRotateChild, interactiveObject, interactiveSL, interactiveObject.PoolCount, interactiveObject.ActivatorOnGround);
                    // A negative index means no activator was made, so the tweaks are skipped; they
                    // tweak AI orders, and only an AI activator's index points into AiActivators.
                    if (activatorIndex >= 0 && interactiveObject.IsAiAttack)
                    {
                        if (!string.IsNullOrEmpty(interactiveObject.AiOrdersInitialTweak))
                        {
                            // Only the first ';' segment is used, in the form name=value, with the
                            // value parsed in invariant culture. For example, "wait=1.5;x" sets
                            // the param to "wait" and the value to 1.5.
                            string[] split = interactiveObject.AiOrdersInitialTweak.Split(';');
                            string aiParam = split[0];
                            string[] aiParamSplit = aiParam.Split('=');
                            ActivatorManager.Instance.AiActivators.InnerList[activatorIndex].InitialDelayParam = aiParamSplit[0];
                            ActivatorManager.Instance.AiActivators.InnerList[activatorIndex].InitialDelayValue = float.Parse(aiParamSplit[1], CultureInfo.InvariantCulture);
                        }
                        if (!string.IsNullOrEmpty(interactiveObject.AiOrdersDelayTweak))
                        {
                            string[] split = interactiveObject.AiOrdersDelayTweak.Split(';');
                            string aiParam = split[0];
                            string[] aiParamSplit = aiParam.Split('=');
                            ActivatorManager.Instance.AiActivators.InnerList[activatorIndex].DelayParam = aiParamSplit[0];
                            ActivatorManager.Instance.AiActivators.InnerList[activatorIndex].DelayValue = float.Parse(aiParamSplit[1], CultureInfo.InvariantCulture);
                        }
                    }
                    continue;
                }

                int[] newIndexes = entityWorld.CreateEntity(interactiveSL);
                int interactiveIndex = newIndexes[0];
                // A negative main index skips the object and leaves it in the scene unchanged.
                if (interactiveIndex < 0) { continue; }
                GameObject go = interactiveObject.gameObject;
                go.transform.parent = entityWorld.Container.transform;

                // Keeps the placed scene object instead of the generated one. The scene object
                // takes the generated object's name, the generated object is destroyed, and the
                // component is re-initialised with the scene object and written back.
                GameObjectComponent goComponent = goComponents[interactiveIndex];
                go.name = goComponent.gameObject.name;
                Destroy(goComponent.gameObject);
                goComponent.Init(go);
                goComponents.SetElement(interactiveIndex, goComponent);
                foreach (int index in newIndexes)
                {
                    // Each created index, main and child, is set up in turn, with one frame
                    // yielded after each.
                    entityWorld.entityWorldFactory.OnSetupEntity(index);
                    yield return null;
                }

                entityWorld.ActivateEntity(interactiveIndex, false);
                goComponent.gameObject.SetActive(true);
                // Sound on the new entity is paused right after activation.
                if (entityWorld.EntityHasComponent(interactiveIndex, typeof(SoundComponent)))
                {
                    SoundHelper.PauseSound(soundComponents[interactiveIndex]);
                }

                if (!string.IsNullOrEmpty(actorComponents[interactiveIndex].lookupName))
                {
                    // Registers the entity under the first unused numbered lookup name. With
                    // "crate0" and "crate1" taken, it registers "crate2". The search stops at 100,
                    // so when 0 to 100 are all taken it registers suffix 101 without checking it.
                    if (actorComponents[interactiveIndex].lookupAutoIncrement)
                    {
                        int currentIndex = 0;
                        while (currentIndex <= 100 && entityWorld.GetIndex(actorComponents[interactiveIndex].lookupName + currentIndex) >= 0)
                        {
                            currentIndex++;
                        }
                        entityWorld.SetIndex(actorComponents[interactiveIndex].lookupName + currentIndex, interactiveIndex);
                    }
                    else
                    {
                        entityWorld.SetIndex(actorComponents[interactiveIndex].lookupName, interactiveIndex);
                    }
                }

                EventedList < BattleSpawnComponent > battleSpawnComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleSpawnComponent>();
                // Queues an "activated" event on a battle spawn and writes the component back.
                if (entityWorld.EntityHasComponent(interactiveIndex, typeof(BattleSpawnComponent)))
                {
                    BattleSpawnComponent spawn = battleSpawnComponents[interactiveIndex];
                    spawn.AddEvent("activated");
                    battleSpawnComponents.SetElement(interactiveIndex, spawn);
                }

                yield return null;
            }
        }
        /// <summary>
        /// Places each serialized actor from a pooled entity, one actor per frame. Its position is
        /// read from the TransformComponent x, y and z params and then snapped to the ground. Each
        /// placed actor is added to the "enemy" group, gets its actor fields, animation state and
        /// facing from the data, and is put on the inactive-enemy layer.
        /// </summary>
        private IEnumerator PlacingActors(EntityWorld entityWorld, EntitiesSL actorEntities, float minX)
        {
            EventedList<GameObjectComponent> goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            EventedList<ActorComponent> actorComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActorComponent>();
            EventedList<ShaqCharacterControllerComponent> characterControllerComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqCharacterControllerComponent>();
            EventedList<MecanimComponent> mecanimComponents = entityWorld.ComponentsManager.GetComponentsMapByType<MecanimComponent>();
            //Instantiate the commom stuff which are the enemies
            foreach (EntitySL actorSL in actorEntities.entities)
            {
                Vector3 position = new Vector3(
                        actorSL.GetParameterValue(typeof(TransformComponent), "x").GetFloat,
                        actorSL.GetParameterValue(typeof(TransformComponent), "y").GetFloat,
                        actorSL.GetParameterValue(typeof(TransformComponent), "z").GetFloat);

                // Only zoned actors are culled. With minX = 50, an actor at x = 20 with a zoneName
                // is skipped, while an actor with no zoneName is placed at any x.
                if (position.x < minX && !string.IsNullOrEmpty(actorSL.GetParameterValue(typeof(ActorComponent), "zoneName").GetString)) { continue; }
                int actorIndex = entityWorld.EntityPool.GetFreeEntity(actorSL.name);
                GameObjectComponent actorGo = goComponents[actorIndex];
                bool isHide = actorSL.GetParameterValue(typeof(ActorComponent), "hide").GetBool;
                // An actor whose "hide" param is true is not auto-activated.
                actorGo.AutoActivate = !isHide;
                entityWorld.ActivateEntity(actorIndex, false);
                Instance.Groups["enemy"].Add(actorIndex);
                ActorComponent actor = actorComponents[actorIndex];
                actor.IsWaveEnemy = false;
                actor.zoneName = actorSL.GetParameterValue(typeof(ActorComponent), "zoneName").GetString;
                actor.lookupName = actorSL.GetParameterValue(typeof(ActorComponent), "lookupName").GetString;
                actor.lookupGroup = actorSL.GetParameterValue(typeof(ActorComponent), "lookupGroup").GetString;
                actor.ChangeLayerZ = float.PositiveInfinity; //do not use layers, using real z axis
                actorComponents.SetElement(actorIndex, actor);
                if (!string.IsNullOrEmpty(actorComponents[actorIndex].lookupName))
                {
                    // Registers the actor under its lookupName, which replaces any index already
                    // stored under that name.
                    entityWorld.SetIndex(actorComponents[actorIndex].lookupName, actorIndex);
                }

                position = PhysicsUtils.GetGroundPosition(actorIndex, position);
                actorGo.transform.position = position;
                goComponents.SetElement(actorIndex, actorGo);

                //setup animation
                MecanimComponent mecanimComponent = mecanimComponents[actorIndex];
                ComponentSL actorComponentSL = actorSL.GetComponentByType(typeof(ActorComponent));
                // An actor with no "armed" param gets armed state 0.
                mecanimComponent.armedState = actorComponentSL.HasParam("armed") ? actorComponentSL.GetParamWithName("armed").GetInt : 0;
                mecanimComponent.SetInteger("Armed", mecanimComponent.armedState, false);
                // Each actor gets its own random UpdateTime between 0 and 1.
                mecanimComponent.UpdateTime = UnityEngine.Random.value;
                mecanimComponents.SetElement(actorIndex, mecanimComponent);
                //random anim setup
                RndAnim rndAnim = null;
                if (actorComponentSL.HasParam("randomGroup"))
                {
                    if (null != (rndAnim = actorGo.gameObject.GetComponent<RndAnim>()))
                    {
                        // The "randomGroup" param indexes the RndAnim's ranges, so it must be a
                        // valid index there. It applies only when the actor's GameObject has an
                        // RndAnim.
                        RndAnim.Range range = rndAnim.ranges[actorComponentSL.GetParamWithName("randomGroup").GetInt];
                        rndAnim.minValue = range.min;
                        rndAnim.maxValue = range.max;
                    }
                }
                //look at
                ShaqCharacterControllerComponent characterControllerComponent = characterControllerComponents[actorIndex];
                // Actors face left unless "lookAtRight" is set to true.
                characterControllerComponent.LookAtRight = actorComponentSL.HasParam("lookAtRight") ?
                    actorComponentSL.GetParamWithName("lookAtRight").GetBool : false;
                characterControllerComponents.SetElement(actorIndex, characterControllerComponent);

                goComponents[actorIndex].gameObject.layer = SFConstants.LAYER_ENEMIES_INACTIVE;

                yield return null;
            }
        }
        #endregion

    }
}
