namespace Events
{
    /// <summary>
    /// What a global event carries to its listeners.
    /// </summary>
    public class EventObject
    {
        public string Name;
        public object Data;
    }
}
