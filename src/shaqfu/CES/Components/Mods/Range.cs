namespace com.lordazo.shaqfu.CES.Components.Mods
{
    /// <summary>
    /// A span of float values from Min to Max.
    /// </summary>
    public struct Range
    {
        public float Min { get; set; }
        public float Max { get; set; }

        public Range(float min, float max) : this()
        {
            Min = min;
            Max = max;
        }
    }
}
