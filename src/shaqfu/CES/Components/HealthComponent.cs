using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// The health of an entity. health is set from the description and is the current value;
    /// MaxHealth keeps the value it started with.
    /// </summary>
    public struct HealthComponent : IDefaultValueComponent
    {
        public float health;

        public float MaxHealth { get; set; }
        public bool IsDead { get; set; }
        public bool IsCreated { get; set; }

        /// <summary>
        /// The entity starts alive with the health of its description as its maximum.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            MaxHealth = health;
            IsDead = false;
            IsCreated = true;
        }

        /// <summary>
        /// Drops the health to zero and marks the entity dead.
        /// </summary>
        public void Kill()
        {
            health = 0f;
            IsDead = true;
        }
    }
}
