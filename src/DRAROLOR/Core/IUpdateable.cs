/*
 * Update and LateUpdate hooks; IGameMode extends this interface with its mode steps.
 */
namespace com.lordazo.DRAROLOR.Core
{
    public interface IUpdateable
    {
        void Update();
        void LateUpdate();
    }
}
