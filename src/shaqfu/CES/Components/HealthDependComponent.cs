/*
 * Stores an actor id, which starts at -1.
 */
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct HealthDependComponent : IDefaultValueComponent
    {
        public int ActorId { get; set; }
        public void ApplyDefault(int entityIndex = -1)
        {
            ActorId = -1;
        }
    }
}
