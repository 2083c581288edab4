using System;
using System.Threading;
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.Base
{
    /// <summary>Shows a settings screen on an STA thread of its own.</summary>
    public class ViewSession
    {
        private Action _close;

        public void Show(Func<Window> createView)
        {
            // Each call starts a new thread; _close only reaches the latest window.
            var thread = new Thread(() =>
            {
                var window = createView();
                // Until the window is built, Close does nothing.
                _close = () => window.Dispatcher.Invoke(window.Close);
                window.ShowDialog();
                // Ends this thread's dispatcher once the dialog closes, so the thread can exit.
                window.Dispatcher.InvokeShutdown();
            });
            // WPF windows need an STA thread; background so an open screen never keeps the process
            // alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Closes the screen from any thread.</summary>
        public void Close() => _close?.Invoke();
    }
}
