namespace Extensions
{
    /// <summary>
    /// The string helpers of com.lordazo.shaqfu.Extensions, for the files that import this
    /// namespace.
    /// </summary>
    public static class StringExtensions
    {
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            return com.lordazo.shaqfu.Extensions.StringExtensions.ToEnum(value, defaultValue);
        }
    }
}
