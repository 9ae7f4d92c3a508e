namespace com.lordazo.DRAROLOR.CES.Components
{
    /// <summary>
    /// A component that sets its own starting values once its parameters are applied.
    /// </summary>
    public interface IDefaultValueComponent
    {
        void ApplyDefault(int entityIndex = -1);
    }
}
