/*
 * Declares SFGameState, a GameState subclass that adds no members.
 */
namespace com.lordazo.shaqfu.Core
{
    using com.lordazo.DRAROLOR.Core;

    public class SFGameState : GameState
    {
        public SFGameState()
        {
        }
    }
}
