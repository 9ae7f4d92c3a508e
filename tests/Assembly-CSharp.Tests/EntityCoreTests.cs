/*
 * Tests of the entity core used on its own, without the game. Each test builds a SESSION
 * EntityWorld after resetting Host and clearing ResourceManager, so no resource or object is
 * carried over between tests. Most tests build the four entities of the "test.entity" resource, at
 * indexes 0 to 3, and RecordingSystem shows which entities the SystemManager hands each system.
 * The tests cover the world factory, the entity pool, component add and remove, per-frame
 * processing, index reuse, storage growth and the component bit masks.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Managers;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.DRAROLOR.Utils.Collections;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Assembly_CSharp.Tests
{
    /// <summary>
    /// Records the calls a system gets for its entities.
    /// </summary>
    public class RecordingSystem : EntitySystem
    {
        /// <summary>
        /// Entity indexes passed to InitializeEntity, in the order of the calls.
        /// </summary>
        public List<int> Initialized = new List<int>();
        /// <summary>
        /// Filled after the base SetupEntity has run, so an index appears here only once base setup
        /// has completed.
        /// </summary>
        public List<int> SetUp = new List<int>();
        /// <summary>
        /// Appended on every Update, so two frames over the same entities list each index twice.
        /// </summary>
        public List<int> Processed = new List<int>();
        /// <summary>
        /// Gates CheckProcessing; when false, the system is skipped on Update even if it has
        /// entities.
        /// </summary>
        public bool Enabled = true;

        /// <summary>
        /// The types are the components an entity must carry for this system to receive it.
        /// </summary>
        public RecordingSystem(params Type[] types) : base(types) { }

        /// <summary>
        /// Processes only when both the base check and Enabled allow it.
        /// </summary>
        public override bool CheckProcessing() { return base.CheckProcessing() && Enabled; }
        public override void InitializeEntity(int entityIndex, EntitySL entitySL) { Initialized.Add(entityIndex); }
        public override void SetupEntity(int entityIndex) { base.SetupEntity(entityIndex); SetUp.Add(entityIndex); }
        public override void ProcessEntity(int entityIndex) { Processed.Add(entityIndex); }
    }

    public class EntityCoreTests : IDisposable
    {
        private readonly EntityWorld world;

        public EntityCoreTests()
        {
            UnityEngine.Host.Reset();
            ResourceManager.Instance.Clear();
            // The world is created once per test, and each test starts with no entities.
            world = new EntityWorld(EntityWorldType.SESSION, new EWFactory());
        }

        public void Dispose()
        {
            UnityEngine.Host.Reset();
        }

        private int[] CreateTestEntities()
        {
            // Loads the XML resource and builds one entity per description in it, returning their
            // indexes.
            var resource = ResourceManager.Instance.LazyLoadResource(new ResourceObject(ResourceTypes.XML, ResourceLocationTypes.Internal, "test.entity"));
            return world.entityWorldFactory.CreateEntitiesFromResource(resource);
        }

        [Fact]
        public void EntitiesAreBuiltFromTheirDescription()
        {
            // Both systems are added before the entities exist, so they are told about each
            // matching entity as it is built.
            var energySystem = new RecordingSystem(typeof(TransformComponent), typeof(EnergyComponent));
            var rotationSystem = new RecordingSystem(typeof(RotationComponent));
            world.SystemManager.AddSystem(energySystem);
            world.SystemManager.AddSystem(rotationSystem);

            int[] indexes = CreateTestEntities();

            Assert.Equal(new[] { 0, 1, 2, 3 }, indexes);
            var goComponents = world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            // A GameObject is named after its entity, then % and its index: entity 0 is "Crate%0"
            // and entity 3 is "Bullet%3".
            Assert.Equal("Crate%0", goComponents[0].gameObject.name);
            Assert.Equal("Bullet%3", goComponents[3].gameObject.name);
            Assert.Equal(new UnityEngine.Vector3(1, 2, 3.5f), goComponents[0].transform.position);
            // Built objects are parented under the world's container.
            Assert.Equal(world.Container.transform, goComponents[0].transform.parent);
            var energy = world.ComponentsManager.GetComponentsMapByType<EnergyComponent>()[0];
            Assert.Equal(50f, energy.energy);
            Assert.Equal(2f, energy.energyRecoveryDelay);
            Assert.Equal("prop", world.ComponentsManager.GetComponentsMapByType<EntityComponent>()[0].entityType);
            Assert.True(world.EntityHasComponent(0, typeof(EnergyComponent)));
            Assert.False(world.EntityHasComponent(1, typeof(EnergyComponent)));
            // Entity 1 has a GameObject but no EnergyComponent, so its mask differs from entity
            // 0's.
            Assert.True(world.EntityHasComponent(1, typeof(GameObjectComponent)));
            // Only entity 0 has both Transform and Energy, so the energy system initializes and
            // sets up just 0. No entity from the resource has a RotationComponent, so the rotation
            // system gets none.
            Assert.Equal(new[] { 0 }, energySystem.Initialized);
            Assert.Equal(new[] { 0 }, energySystem.SetUp);
            Assert.Empty(rotationSystem.Initialized);
            Assert.Empty(rotationSystem.SetUp);
        }

        [Fact]
        public void AnEmptyResourceCreatesNothingAndAnEntityWithoutItsPrefabLeavesTheWorldToComplete()
        {
            // A resource with nothing in it yields an empty index array rather than failing.
            Assert.Empty(world.entityWorldFactory.CreateEntitiesFromResource(new ResourceObject(ResourceTypes.XML, ResourceLocationTypes.Internal, "none.entity")));

            var prefab = new ComponentSL { name = "PrefabComponent", parameters = new[] { new ParameterValueSL { name = "prefabName", value = "" } } };
            // The entity's PrefabComponent names no prefab, so its GameObject stays null. The
            // world must still report IsComplete.
            int[] indexes = world.entityWorldFactory.CreateEntities(new[] { new EntitySL { name = "Bare", components = new[] { prefab } } });
            Assert.Null(world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[indexes[0]].gameObject);
            Assert.True(world.IsComplete);
        }

        [Fact]
        public void PoolHandsOutAFreeEntityAndTakesItBack()
        {
            CreateTestEntities();
            Assert.True(world.EntityPool.HasFreeEntity("Bullet"));

            // Taking a free entity marks it busy; it is activated separately afterwards.
            int bullet = world.EntityPool.GetFreeEntity("Bullet");
            Assert.True(world.EntityPool.IsEntityBusy(bullet));
            world.ActivateEntity(bullet);
            Assert.True(world.IsEntityActive(bullet, true));

            // Deactivating with true returns the bullet to the pool: it becomes free, inactive and
            // its GameObject is switched off.
            world.DeactivateEntity(bullet, true);
            Assert.False(world.EntityPool.IsEntityBusy(bullet));
            Assert.True(world.EntityPool.IsEntityFree(bullet));
            Assert.False(world.IsEntityActive(bullet));
            Assert.False(world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[bullet].gameObject.activeSelf);
        }

        [Fact]
        public void TakingTheLastFreeEntityRefillsThePool()
        {
            CreateTestEntities();
            // Three bullets are taken, yet one is still free. The world now holds 7 entities,
            // three more than the four from the resource, so it grew when the free bullets ran
            // out.
            for (int i = 0; i < 3; i++)
                Assert.True(world.EntityPool.GetFreeEntity("Bullet") >= 0);

            Assert.True(world.EntityPool.HasFreeEntity("Bullet"));
            Assert.Equal(7, world.EntitiesBitMask.Count);
            // An entity name the pool does not know gives -1.
            Assert.Equal(-1, world.EntityPool.GetFreeEntity("Unknown"));
        }

        [Fact]
        public void AddingAndRemovingAComponentChangesMaskAndSlot()
        {
            CreateTestEntities();
            var system = new RecordingSystem(typeof(RotationComponent));
            world.SystemManager.AddSystem(system);

            // Adding the component sets the entity's mask bit and gives the new component the
            // entity's GameObject.
            world.entityWorldFactory.AddComponent(1, typeof(RotationComponent));
            var rotations = world.ComponentsManager.GetComponentsMapByType<RotationComponent>();
            Assert.True(world.EntityHasComponent(1, typeof(RotationComponent)));
            Assert.NotNull(rotations[1].GameObject);
            world.ActivateEntity(1);
            // After activation, one Update hands only entity 1 to the rotation system.
            world.Update();
            Assert.Equal(new[] { 1 }, system.Processed);

            world.entityWorldFactory.RemoveComponent(1, typeof(RotationComponent));
            Assert.False(world.EntityHasComponent(1, typeof(RotationComponent)));
            Assert.Null(rotations[1].GameObject);
            // Removing a component the entity no longer has is allowed and leaves the mask
            // unchanged.
            world.entityWorldFactory.RemoveComponent(1, typeof(RotationComponent));
            Assert.False(world.EntityHasComponent(1, typeof(RotationComponent)));
            // With the component gone, the next Update processes nothing, so the list still holds
            // the single 1.
            world.Update();
            Assert.Equal(new[] { 1 }, system.Processed);
        }

        [Fact]
        public void SystemsRunEachFrameOverTheirEntitiesWhenTheyMayProcess()
        {
            var transformSystem = new RecordingSystem(typeof(TransformComponent));
            var pausedSystem = new RecordingSystem(typeof(TransformComponent)) { Enabled = false };
            world.SystemManager.AddSystem(transformSystem);
            world.SystemManager.AddSystem(pausedSystem);
            // The entities are created after the systems are added, so each system learns of them
            // as they are made.
            CreateTestEntities();

            world.Update();
            world.Update();

            // Both frames process all four entities in index order; the disabled system processes
            // none.
            Assert.Equal(new[] { 0, 1, 2, 3, 0, 1, 2, 3 }, transformSystem.Processed);
            Assert.Empty(pausedSystem.Processed);
        }

        [Fact]
        public void AFreedIndexIsReusedBeforeTheListGrows()
        {
            CreateTestEntities();
            // Removing entity 0 clears its mask and frees the index.
            world.RemoveEntity(0);
            Assert.False(world.EntityHasComponent(0, typeof(TransformComponent)));

            // The freed index 0 is handed out again while the count stays at 4; only the next
            // creation extends the list to index 4.
            int index = world.entityWorldFactory.CreateEntity(typeof(TransformComponent));
            Assert.Equal(0, index);
            Assert.Equal(4, world.EntitiesBitMask.Count);
            Assert.Equal(4, world.entityWorldFactory.CreateEntity(typeof(TransformComponent)));
        }

        [Fact]
        public void StorageGrowsWhenTheEntityCountReachesCapacity()
        {
            // The map is fetched before the world grows, so the test can check it is the same list
            // afterwards.
            var transforms = world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            for (int i = 0; i < EntityWorld.MAX_ENTITIES_COUNT + 1; i++)
                world.entityWorldFactory.CreateEntity(typeof(EntityComponent));

            // Creating MAX_ENTITIES_COUNT + 1 entities passes capacity once, and the capacity
            // doubles to twice the constant.
            Assert.Equal(2 * EntityWorld.MAX_ENTITIES_COUNT, world.ComponentsManager.MaxEntitiesCount);
            // Growth extends the existing list in place, so a map reference taken before growth
            // still sees every slot.
            Assert.Same(transforms, world.ComponentsManager.GetComponentsMapByType<GameObjectComponent>());
            Assert.Equal(2 * EntityWorld.MAX_ENTITIES_COUNT, transforms.Count);
        }

        [Fact]
        public void MasksIncludeOrAndXorBitByBit()
        {
            // Both masks are sized to TotalBytesCount: a carries only the Transform bit and b only
            // the Energy bit.
            int bytes = ComponentsBitManager.TotalBytesCount;
            var a = new BitArrayMask(bytes, ComponentsBitManager.GetBitMaskFor(typeof(TransformComponent)));
            var b = new BitArrayMask(bytes, ComponentsBitManager.GetBitMaskFor(typeof(EnergyComponent)));
            var both = a.Or(b);

            Assert.True(both.IsIncludeAll(a));
            Assert.True(both.IsIncludeAll(b));
            // a lacks the Energy bit, so it does not include the combined mask, though any mask
            // includes an empty one.
            Assert.False(a.IsIncludeAll(both));
            Assert.True(a.IsIncludeAll(new BitArrayMask(bytes)));
            // a xor b xor a leaves just b's bit, which a does not include.
            Assert.False(a.IsIncludeAll(a.Xor(b).Xor(a)));
            // Removing b's bit from both with Xor leaves exactly a, so the result includes a but
            // not b.
            Assert.True(both.Xor(b).IsIncludeAll(a));
            Assert.False(both.Xor(b).IsIncludeAll(b));
        }
    }
}
