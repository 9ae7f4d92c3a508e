namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// Marks the entities that the kill cheat may kill.
    /// </summary>
    public struct KillCheatComponent
    {
    }
}
