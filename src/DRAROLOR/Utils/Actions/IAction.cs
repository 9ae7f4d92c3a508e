using System;

namespace com.lordazo.DRAROLOR.Utils.Actions
{
    /// <summary>
    /// A start/stop unit of work whose lifetime is observed through the Started and Finished
    /// events.
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// Triggered when the action was started.
        /// </summary>
        event EventHandler Started;
        
        /// <summary>
        /// Triggered when the action was stopped.
        /// </summary>
        event EventHandler Finished;

        /// <summary>
        /// Start the action.
        /// </summary>
        bool Start();

        /// <summary>
        /// Stop the action.
        /// </summary>
        void Stop();

        /// <summary>
        /// Gets a value indicating the action is running.
        /// </summary>
        bool IsRunning { get; }
    }
}
