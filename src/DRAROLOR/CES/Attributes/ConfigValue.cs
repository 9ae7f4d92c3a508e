/*
 * Marks fields with a data-less attribute that may appear several times on one field.
 */
using System;
using com.lordazo.DRAROLOR.CES.Entities;

namespace com.lordazo.DRAROLOR.CES.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    internal class ConfigValue : Attribute
    {
        public ConfigValue()
        {

        }
    }
}
