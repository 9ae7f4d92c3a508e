using System;

namespace com.lordazo.shaqfu.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum value named by the text (ignoring case; "a, b" combines flags); defaultValue
        /// when the text is null, empty or does not parse.
        /// </summary>
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            if (string.IsNullOrEmpty(value) || !Enum.TryParse(value.Trim(), true, out result))
            {
                return defaultValue;
            }
            return result;
        }
    }
}
