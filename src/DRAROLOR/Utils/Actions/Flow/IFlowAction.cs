/*
 * Extends IAction with AddAction for further actions, ResetAndClear, and
 * ActionStarted/ActionFinished events carrying FlowEventArgs.
 */
using System;

namespace com.lordazo.DRAROLOR.Utils.Actions.Flow
{
    public interface IFlowAction : IAction
    {
        event EventHandler<FlowEventArgs> ActionStarted;
        event EventHandler<FlowEventArgs> ActionFinished;
        
        void AddAction(IAction action);
        void ResetAndClear();
    }
}
