/*
 * Two switches: whether difficulty scales hit points and whether it scales damage.
 */
namespace com.lordazo.shaqfu.CES.Components
{
    public struct DifficultyComponent
    {
        public bool hpScale;
        public bool damageScale;
    }

}
