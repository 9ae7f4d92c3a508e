namespace com.lordazo.shaqfu.CES.Structs
{
    /// <summary>
    /// A Mecanim bool with the name of whoever set it last.
    /// </summary>
    public struct MecanimBoolStruct
    {
        public string BoolParam { get; set; }
        public string WhoOwner { get; set; }
        public bool Value { get; set; }
    }
}
