namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// Marks the entity driven by the player's input; systems that act on player input include it
    /// in their mask.
    /// </summary>
    public struct InputComponent
    {
    }
}
