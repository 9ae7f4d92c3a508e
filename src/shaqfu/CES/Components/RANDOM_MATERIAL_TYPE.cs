/*
 * Kinds of random material choice: offset, color or unique.
 */
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public enum RANDOM_MATERIAL_TYPE
    {
        OFFSET,
        COLOR,
        UNIQUE
    }
}
