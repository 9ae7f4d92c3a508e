namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// One accessory of a random accessories group: the socket it goes on and the death event it
    /// adds to its entity.
    /// </summary>
    public struct AccessoriesObject
    {
        public string SocketName { get; set; }
        public string AddDeathEvent { get; set; }
    }
}
