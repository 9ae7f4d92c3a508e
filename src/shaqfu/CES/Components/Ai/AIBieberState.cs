/*
 * Phases of the Bieber AI: simple, bullet hell, dance, dance cutscene.
 */
namespace com.lordazo.shaqfu.CES.Components.Ai
{
    public enum AIBieberState {
        SimplePhase,
        BulletHellPhase,
        DancePhase,
        DanceCutscene,
    }
}
