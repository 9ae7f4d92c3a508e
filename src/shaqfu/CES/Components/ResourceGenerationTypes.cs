/*
 * Filter mode, include or exclude, and how generation applies: change or set.
 */
using com.lordazo.shaqfu.Buffs;

namespace com.lordazo.shaqfu.CES.Components
{
    public enum ResourceGenerationFilterType
    {
        include,
        exclude
    }

    public enum ResourceGenerationType
    {
        change,
        set
    }
}
