namespace com.lordazo.DRAROLOR.CES.Components
{
    /// <summary>
    /// A component that clears its runtime state when its entity slot is reused.
    /// </summary>
    public interface IResetableComponent
    {
        void Reset();
    }
}
