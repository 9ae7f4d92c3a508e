using System;
using System.Collections.Generic;
using System.Linq;

namespace com.lordazo.DRAROLOR.Utils.String
{
    public static class StringUtils
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>
        /// Finds a type of the game by its short or full name, such as a component name of an
        /// entity description or the root element of a data file; null when there is none. A
        /// component type wins over another type of the same short name.
        /// </summary>
        public static Type GetTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;
            lock (types)
            {
                Type found;
                if (!types.TryGetValue(typeName, out found))
                {
                    found = typeof(StringUtils).Assembly.GetTypes()
                        .Where(t => t.Name == typeName || t.FullName == typeName)
                        .OrderBy(t => t.Namespace != null && t.Namespace.Contains(".Components") ? 0 : 1)
                        .FirstOrDefault();
                    types[typeName] = found;
                }
                return found;
            }
        }
    }
}
