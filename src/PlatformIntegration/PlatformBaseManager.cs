/*
 * Abstract Unity component base that tracks a manager's readiness and lets others subscribe to a
 * one-time creation-complete event. Subclasses call FinishInitialization, which raises the event
 * and then marks the manager Ready. Once OnDestroy sets isDisposing, the event accessors and State
 * log an ObjectDisposedException instead of working.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PlatformIntegration
{
  public enum ManagerState { NotReady, Initialised, Ready }

  public abstract class PlatformBaseManager : MonoBehaviour
  {
    ManagerState state = ManagerState.NotReady;
    protected bool isDisposing;
    protected bool wasInitilized;

    private event Action<PlatformBaseManager> onCreationComplete ;

    public event Action<PlatformBaseManager> OnCreationComplete
    {
      add
      {
        if (isDisposing)
        {
          Debug.LogException(new ObjectDisposedException(typeof(PlatformBaseManager).Name));
          return;
        }
        // The event has already fired by the time the manager is Ready, so a late subscriber would
        // never be called and is rejected instead.
        if (State == ManagerState.Ready)
        {
          Debug.LogErrorFormat("The {0} is already initalized, so you can not subscribe to the initialization event any more.", typeof(PlatformBaseManager).Name);
          return;
        }
        onCreationComplete += value;
      }
      remove
      {
        if (isDisposing)
        {
          Debug.LogException(new ObjectDisposedException(typeof(PlatformBaseManager).Name));
          return;
        }
        onCreationComplete -= value;
      }
    }

    public virtual PlatformBaseManager Create()
    {
      return this;
    }

    public ManagerState State
    {
      get
      {
        if (isDisposing)
        {
          Debug.LogException(new ObjectDisposedException(name));
          return ManagerState.NotReady;
        }
        return state;
      }
    }

    public void Dispose()
    {
      if (isDisposing)
        return;
      // Destroy is deferred, and isDisposing is set only when Unity later calls OnDestroy.
      Destroy(this);
    }

    protected virtual void FinishInitialization()
    {
      // Handlers run before state changes, so a handler reading State still sees NotReady.
      if (onCreationComplete != null)
        onCreationComplete(this);
      state = ManagerState.Ready;
      wasInitilized = true;
    }

		protected virtual void OnDestroy()
    {
      if (isDisposing)
      {
        Debug.LogException(new ObjectDisposedException(name));
        return;
      }
      isDisposing = true;
    }

    /// <summary>
    /// Does nothing unless passed to StartCoroutine, then invokes action after time seconds of
    /// scaled time.
    /// </summary>
    public IEnumerator DoAfterWait(Action action, float time, bool whatever = true)
    {
      yield return new WaitForSeconds(time);
      action();
    }
  }
}
