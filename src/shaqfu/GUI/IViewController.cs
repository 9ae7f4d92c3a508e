/*
 * A view that shows and hides, exposes its Unity Canvas, and raises GameModeChangeEvent with a
 * StrEventArg.
 */
using System;
using com.lordazo.shaqfu.GUI.Events;
namespace com.lordazo.shaqfu.GUI
{
    public interface IViewController
    {
        event EventHandler<StrEventArg> GameModeChangeEvent;
        void Show();
        void Hide();
        UnityEngine.Canvas Canvas { get;}
    }
}
