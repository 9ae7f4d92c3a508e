/*
 * A game mode is both an IUpdateable and an IState, adding pre-init, init, save, gizmo drawing and
 * Clear; WasCleared reports clearing.
 */
using com.lordazo.DRAROLOR.Utils;
using com.lordazo.DRAROLOR.Utils.States;

namespace com.lordazo.DRAROLOR.Core
{
    public interface IGameMode : IUpdateable, IState
    {
        bool WasCleared { get; }
        void PreInitMode();
        void InitMode();
        void SaveMode();
        void OnDrawGizmos();
        void Clear();
    }
}
