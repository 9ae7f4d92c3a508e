using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.String;

namespace com.lordazo.DRAROLOR.CES.Managers
{
    /// <summary>
    /// Keeps one component map per registered component type, each with one element per entity
    /// index. The maps stay the same objects when storage grows.
    /// </summary>
    public class ComponentsManager
    {
        /// <summary>
        /// The components that every entity has.
        /// </summary>
        public static IEnumerable<Type> DefaultComponents
        {
            get { return new[] { typeof(GameObjectComponent), typeof(EntityComponent) }; }
        }

        private readonly Dictionary<Type, IEventedList> maps = new Dictionary<Type, IEventedList>();

        public ComponentsManager(int maxEntitiesCount)
        {
            MaxEntitiesCount = maxEntitiesCount;
            foreach (var componentType in DefaultComponents)
                AddComponentType(componentType);
        }

        public int MaxEntitiesCount { get; private set; }

        public void Resize(int newCount)
        {
            MaxEntitiesCount = newCount;
            foreach (var pair in maps)
                while (pair.Value.Count < newCount)
                    pair.Value.Add(pair.Key.IsValueType ? Activator.CreateInstance(pair.Key) : null);
        }

        public void AddComponentType(Type componentType)
        {
            if (componentType == null || maps.ContainsKey(componentType))
                return;
            maps.Add(componentType, (IEventedList)Activator.CreateInstance(typeof(EventedList<>).MakeGenericType(componentType), MaxEntitiesCount));
            ComponentsBitManager.GetBitMaskFor(componentType);
        }

        public void InitializeComponentsFromEntitiesArray(EntitySL[] entities)
        {
            if (entities == null)
                return;
            foreach (var entity in entities)
                InitializeComponentsFromEntity(entity);
        }

        public void InitializeComponentsFromEntities(EntitiesSL entities)
        {
            if (entities != null)
                InitializeComponentsFromEntitiesArray(entities.entities);
        }

        /// <summary>
        /// Registers the type of every component the description names; names that are no type
        /// are skipped.
        /// </summary>
        public void InitializeComponentsFromEntity(EntitySL entity)
        {
            foreach (var component in entity.RecursiveMerge().components)
                AddComponentType(StringUtils.GetTypeByName(component.name));
        }

        /// <summary>
        /// Sets every component of the entity back to its type's default value.
        /// </summary>
        public void ResetComponents(int entityIndex)
        {
            foreach (var pair in maps)
                if (entityIndex < pair.Value.Count)
                    pair.Value[entityIndex] = pair.Key.IsValueType ? Activator.CreateInstance(pair.Key) : null;
        }

        /// <summary>
        /// The map of T, or null when T is not registered.
        /// </summary>
        public EventedList<T> GetComponentsMapByType<T>()
        {
            return GetComponentsMapByType(typeof(T)) as EventedList<T>;
        }

        public IEventedList GetComponentsMapByType(Type componentType)
        {
            IEventedList map;
            return componentType != null && maps.TryGetValue(componentType, out map) ? map : null;
        }

        public bool HasComponentsMapByType(Type componentType)
        {
            return componentType != null && maps.ContainsKey(componentType);
        }

        /// <summary>
        /// A new component of that type for the entity, with its game object, reset and with its
        /// default values.
        /// </summary>
        public object CreateComponent(Type componentType, GameObjectComponent go, int entityIndex)
        {
            object component = Activator.CreateInstance(componentType);
            if (component is IGameObjectComponent)
                ((IGameObjectComponent)component).GameObject = go.gameObject;
            if (component is IResetableComponent)
                ((IResetableComponent)component).Reset();
            if (component is IDefaultValueComponent)
                ((IDefaultValueComponent)component).ApplyDefault(entityIndex);
            return component;
        }

        /// <summary>
        /// Fills the component from its description. It starts from the current value of the
        /// slot, so a reused entity keeps the storage its component made earlier; the parameters
        /// and groups are applied before the default values, which may read them.
        /// </summary>
        public static object CreateComponentFromSL(ComponentSL componentSL, Type componentType, GameObjectComponent go, int entityIndex, object current)
        {
            object component = current ?? Activator.CreateInstance(componentType);
            if (componentSL.parameters != null)
                foreach (var param in componentSL.parameters)
                    ParameterValueSL.SetObjectParameters(componentType, component, param);
            if (component is IParamGroupComponent && componentSL.parameterGroups != null)
                ((IParamGroupComponent)component).SetupParamGroups(componentSL.parameterGroups);
            if (component is IGameObjectComponent)
                ((IGameObjectComponent)component).GameObject = go.gameObject;
            if (component is IDefaultValueComponent)
                ((IDefaultValueComponent)component).ApplyDefault(entityIndex);
            return component;
        }
    }
}
