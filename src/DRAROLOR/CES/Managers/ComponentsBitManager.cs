using System;
using System.Collections.Generic;
using System.Linq;

namespace com.lordazo.DRAROLOR.CES.Managers
{
    /// <summary>
    /// Gives every component type its own bit. Masks are never resized, so the byte count covers
    /// every component type of the game from the start.
    /// </summary>
    public static class ComponentsBitManager
    {
        private static readonly Dictionary<Type, int> bits = new Dictionary<Type, int>();

        public static readonly int TotalBytesCount;

        static ComponentsBitManager()
        {
            int componentTypes = typeof(ComponentsBitManager).Assembly.GetTypes()
                .Count(t => t.IsValueType && t.Namespace != null && t.Namespace.Contains(".CES.Components"));
            // Room for types that are not under a components namespace, such as test components.
            TotalBytesCount = componentTypes / 8 + 8;
        }

        /// <summary>
        /// The mask bytes with only the type's bit set; all zero for null.
        /// </summary>
        public static byte[] GetBitMaskFor(Type componentType)
        {
            var mask = new byte[TotalBytesCount];
            if (componentType == null)
                return mask;
            int bit;
            lock (bits)
            {
                if (!bits.TryGetValue(componentType, out bit))
                {
                    bit = bits.Count;
                    bits.Add(componentType, bit);
                }
            }
            mask[bit / 8] |= (byte)(1 << (bit % 8));
            return mask;
        }
    }
}
