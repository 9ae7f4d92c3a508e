using com.lordazo.DRAROLOR.CES;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Managers;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.shaqfu.CES.Core;
using com.lordazo.shaqfu.CES.Systems;
using com.lordazo.shaqfu.Managers;

namespace com.lordazo.shaqfu.Core
{
    /// <summary>
    /// The play session: its entity world with the game's systems, its HUD and its camera. While a
    /// level is loaded it runs, each frame, the systems, the zones, the activators and the HUD,
    /// and the camera follows the player.
    /// </summary>
    public class SessionGameMode : GameMode
    {
        public SessionGameMode() : base(Constants.GAMEMODE_SESSION)
        {
            EntityWorld = new EntityWorld(EntityWorldType.SESSION, new SessionEWFactory());
        }

        /// <summary>
        /// The systems run in this order: the zone system before its waves and the zone spawns; the
        /// Diesel power before the player's attacks, which read its heat and take the orders that
        /// the context systems leave the frame before; the reach and hitboxes before the context
        /// systems, and those before their UI, which reads them in the same frame; the deaths
        /// and the player's stats before the level's end; the animators take what the frame set,
        /// and the mods' time runs last.
        /// </summary>
        public override void InitMode()
        {
            base.InitMode();
            var systems = EntityWorld.SystemManager;
            systems.AddSystem(new ZoneSystem());
            systems.AddSystem(new WaveSystem());
            systems.AddSystem(new ZoneSpawnSystem());
            systems.AddSystem(new CutsceneSystem());
            systems.AddSystem(new CheckPointSystem());
            systems.AddSystem(new InteractiveZoneSystem());
            systems.AddSystem(new ShaqDieselSystem());
            systems.AddSystem(new ShaqtusSystem());
            systems.AddSystem(new PlayerAttackSystem());
            systems.AddSystem(new RaycastSystem());
            systems.AddSystem(new HitboxSystem());
            systems.AddSystem(new ContextActionSystem());
            systems.AddSystem(new ContextAttackSystem());
            systems.AddSystem(new HoldContextSystem());
            systems.AddSystem(new ContextActionUISystem());
            systems.AddSystem(new AttackCollisionSystem());
            systems.AddSystem(new HookSystem());
            systems.AddSystem(new LaserSystem());
            systems.AddSystem(new LootGenerationSystem());
            systems.AddSystem(new BattleSpawnSystem());
            systems.AddSystem(new SpecialMoveSystem());
            systems.AddSystem(new DanceSystem());
            systems.AddSystem(new SoundSystem());
            systems.AddSystem(new DialogueSystem());
            systems.AddSystem(new KillCheatSystem());
            systems.AddSystem(new DeathSystem());
            systems.AddSystem(new BattleStatsSystem());
            systems.AddSystem(new WinLoseSystem());
            systems.AddSystem(new AutoDestroySystem());
            systems.AddSystem(new MecanimSystem());
            systems.AddSystem(new ModSystem());
        }

        private bool IsLevelRunning
        {
            get { return LevelManager.Instance != null && !string.IsNullOrEmpty(LevelManager.Instance.CurrentLevelLoaded) && !LevelManager.Instance.IsLoading; }
        }

        public override void Update()
        {
            if (!IsLevelRunning)
                return;
            base.Update();
            ZoneManager.Instance.Update();
            ActivatorManager.Instance.Process();
            ActivatorManager.Instance.ProcessAiActivators();
        }

        public override void LateUpdate()
        {
            if (!IsLevelRunning)
                return;
            base.LateUpdate();
            ((SessionCameraManager)CameraManager).MoveToPlayer();
        }
    }
}
