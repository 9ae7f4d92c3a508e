namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// Marks the entities that belong to the running fight and are taken out of the level when it
    /// is restarted from a checkpoint.
    /// </summary>
    public struct PauseComponent
    {
    }
}
