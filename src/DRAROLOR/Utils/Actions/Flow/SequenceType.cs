/*
 * Chooses between running grouped actions concurrently or in sequence.
 */
namespace com.lordazo.DRAROLOR.Utils.Actions.Flow
{
    public enum SequenceType {
        Concurrent,
        Sequence
    }
}
