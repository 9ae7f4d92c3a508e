using System;

namespace com.lordazo.DRAROLOR.CES.Systems
{
    /// <summary>
    /// Processes the player entity only, when its mask matches the system's.
    /// </summary>
    public class PlayerSystem : EntitySystem
    {
        public PlayerSystem(params Type[] types) : base(types)
        {
        }

        public override void ProcessEntities(int entitiesCount)
        {
            int playerIndex = entityWorld.PlayerIndex;
            if (playerIndex >= 0 && playerIndex < entitiesCount && Interests(playerIndex))
                ProcessEntity(playerIndex);
        }
    }
}
