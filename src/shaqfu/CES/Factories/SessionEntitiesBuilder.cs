using System.Collections;
using com.lordazo.DRAROLOR.CES;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.shaqfu.CES.Helpers;
using com.lordazo.shaqfu.Model;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace com.lordazo.shaqfu.CES.Factories
{
    /// <summary>
    /// Builds the session world of one level from its entity resources (XML files under Data/):
    /// - LevelData.level names an EntitiesSet ("&lt;level&gt;.entity") with the sets "level" (the
    ///   level's own entities: player, camera, zones, checkpoints; created and activated), "actors"
    ///   (the placed actors, taken from the pools by name), "interactive" and "loot" (what the
    ///   scene's interactive objects stand for), "helpers" (lookup helpers such as the cutscene)
    ///   and "lighting" (the fog settings);
    /// - LevelData.waves names an EntitiesSL of waves, created inactive and looked up by name;
    /// - every LevelData.actorsPool entry names an entity resource that is pooled whole, except
    ///   the names that contain a LevelData.disablePoolMask entry;
    /// - LevelData.projectilesPool lists "name=count" pools taken from "projectiles.entity".
    /// A set or a resource that is missing counts as empty.
    /// </summary>
    public class SessionEntitiesBuilder
    {
        public const string SET_LEVEL = "level";
        public const string SET_ACTORS = "actors";
        public const string SET_INTERACTIVE = "interactive";
        public const string SET_LOOT = "loot";
        public const string SET_LIGHTING = "lighting";
        /// <summary>
        /// The name of the level entity that becomes the world's player.
        /// </summary>
        public const string PLAYER = "player";

        private readonly EntityWorld entityWorld;
        private readonly LevelData levelData;

        public SessionEntitiesBuilder(EntityWorld entityWorld, LevelData levelData)
        {
            this.entityWorld = entityWorld;
            this.levelData = levelData;
        }

        public EntitiesSL LevelSl { get; private set; }
        public EntitiesSL ActorsSl { get; private set; }
        public EntitiesSL InteractiveSl { get; private set; }
        public EntitiesSL LootSl { get; private set; }
        public EntitiesSL HelpersSl { get; private set; }
        public EntitiesSL LightingSl { get; private set; }
        public EntitiesSL WavesSl { get; private set; }
        public EntitiesSL ProjectilesSl { get; private set; }

        /// <summary>
        /// How much of Build is done, from 0 to 1.
        /// </summary>
        public float Progress { get; private set; }

        public void LoadResources()
        {
            EntitiesSet levelSet = LoadEntities(levelData.level) as EntitiesSet;
            LevelSl = GetSet(levelSet, SET_LEVEL);
            ActorsSl = GetSet(levelSet, SET_ACTORS);
            InteractiveSl = GetSet(levelSet, SET_INTERACTIVE);
            LootSl = GetSet(levelSet, SET_LOOT);
            HelpersSl = GetSet(levelSet, Constants.ENTITY_HELPERS);
            LightingSl = GetSet(levelSet, SET_LIGHTING);
            WavesSl = OrEmpty(LoadEntities(levelData.waves) as EntitiesSL);
            ProjectilesSl = OrEmpty(LoadEntities(Constants.ENTITY_PROJECTILES) as EntitiesSL);
        }

        /// <summary>
        /// The level's entities come first, so that the world's setup pass covers them alone; the
        /// pools are made after them, on the run.
        /// </summary>
        public IEnumerator Build()
        {
            Progress = 0f;
            EntityHelper.CreateAndActivateEntities(entityWorld, LevelSl);
            if (entityWorld.PlayerIndex < 0)
            {
                entityWorld.PlayerIndex = entityWorld.GetIndex(PLAYER);
            }
            EntityHelper.CreateHelpers(HelpersSl);
            Progress = .25f;
            yield return null;

            foreach (EntitySL waveSl in WavesSl.entities)
            {
                if (waveSl.IsEmpty)
                {
                    continue;
                }
                EntitySL wave = waveSl.RecursiveMerge();
                // Waves stay inactive until their zone starts; the zone finds them by name.
                int waveIndex = entityWorld.CreateEntityOnTheRun(wave, false)[0];
                entityWorld.SetIndex(wave.name, waveIndex);
            }
            Progress = .5f;
            yield return null;

            if (levelData.actorsPool != null)
            {
                for (int i = 0; i < levelData.actorsPool.Length; i++)
                {
                    LoadEntities(levelData.actorsPool[i]);
                    yield return EntityHelper.CreatePool(levelData.actorsPool[i], levelData.disablePoolMask);
                    Progress = .5f + .4f * (i + 1) / levelData.actorsPool.Length;
                }
            }
            yield return EntityHelper.CreatePoolFromList(ProjectilesSl, levelData.projectilesPool);
            Progress = 1f;
        }

        /// <summary>
        /// Gives the camera's fog the level's lighting settings, when both exist.
        /// </summary>
        public void SetupFog(Camera camera)
        {
            if (camera == null || LightingSl.entities.Length == 0)
            {
                return;
            }
            GlobalFog fog = camera.GetComponent<GlobalFog>();
            if (fog != null)
            {
                LevelHelper.SetupFog(fog, LightingSl.entities[0]);
            }
        }

        private static object LoadEntities(string resourceID)
        {
            if (string.IsNullOrEmpty(resourceID))
            {
                return null;
            }
            ResourceObject resource = ResourceManager.Instance.LazyLoadResource(
                new ResourceObject(ResourceTypes.XML, ResourceLocationTypes.Internal, resourceID + ".entity"));
            return resource.DeserializedObject;
        }

        private static EntitiesSL GetSet(EntitiesSet entitiesSet, string setName)
        {
            return OrEmpty(entitiesSet != null && entitiesSet.entitiesSL != null ? entitiesSet.GetSet(setName) : null);
        }

        private static EntitiesSL OrEmpty(EntitiesSL entitiesSl)
        {
            if (entitiesSl == null)
            {
                entitiesSl = new EntitiesSL();
            }
            if (entitiesSl.entities == null)
            {
                entitiesSl.entities = new EntitySL[0];
            }
            return entitiesSl;
        }
    }
}
