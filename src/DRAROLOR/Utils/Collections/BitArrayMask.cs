using System;

namespace com.lordazo.DRAROLOR.Utils.Collections
{
    /// <summary>
    /// A fixed-length set of bits, one per component type. Or and Xor return a new mask, so a
    /// mask is treated as a value.
    /// </summary>
    public class BitArrayMask
    {
        private readonly byte[] bytes;

        public BitArrayMask(int bytesCount)
        {
            bytes = new byte[bytesCount];
        }

        /// <summary>
        /// A mask with only the given bits set. Bits past the mask's length are dropped.
        /// </summary>
        public BitArrayMask(int bytesCount, byte[] bits) : this(bytesCount)
        {
            if (bits != null)
                Array.Copy(bits, bytes, Math.Min(bits.Length, bytesCount));
        }

        public BitArrayMask Or(BitArrayMask other)
        {
            var result = new BitArrayMask(bytes.Length, bytes);
            for (int i = 0; i < Math.Min(bytes.Length, other.bytes.Length); i++)
                result.bytes[i] |= other.bytes[i];
            return result;
        }

        public BitArrayMask Xor(BitArrayMask other)
        {
            var result = new BitArrayMask(bytes.Length, bytes);
            for (int i = 0; i < Math.Min(bytes.Length, other.bytes.Length); i++)
                result.bytes[i] ^= other.bytes[i];
            return result;
        }

        /// <summary>
        /// True when every bit set in other is set here too; an empty other is always included.
        /// </summary>
        public bool IsIncludeAll(BitArrayMask other)
        {
            for (int i = 0; i < other.bytes.Length; i++)
            {
                byte mine = i < bytes.Length ? bytes[i] : (byte)0;
                if ((mine & other.bytes[i]) != other.bytes[i])
                    return false;
            }
            return true;
        }
    }
}
