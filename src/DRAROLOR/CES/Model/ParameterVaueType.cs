/*
 * Names the kind of a parameter's value: string or number.
 */
using System;

namespace com.lordazo.DRAROLOR.CES.Model
{
    [Serializable]
    public enum ParameterVaueType
    {
        STRING,
        NUMBER
    }
}
