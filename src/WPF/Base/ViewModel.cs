using Resto.Front.Api.UI;
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.Base
{
    public class ViewModel
    {
        public ViewModel(Window window) => Window = window;

        public Window Window { get; }

        /// <summary>Binds the screen to its model, which is disposed when the screen closes.</summary>
        public static T Attach<T>(Window window, T model) where T : BaseModel
        {
            model.ViewModel = new ViewModel(window);
            window.DataContext = model;
            // Closing the window disposes the model, clearing its PropertyChanged subscribers.
            window.Closed += (sender, e) => model.Dispose();
            return model;
        }

        /// <summary>Asks the host for the B_ADM permission with the screen minimised.</summary>
        public bool ShowCheckPermissionPopup(IViewManager viewManager)
        {
            var state = Window.WindowState;
            // The finally restores the window even when the popup throws.
            Window.WindowState = WindowState.Minimized;
            try
            {
                // The popup gives the user holding the permission; any non-null user counts as
                // granted.
                return viewManager.ShowCheckPermissionPopup("B_ADM", true) != null;
            }
            finally
            {
                Window.WindowState = state;
            }
        }
    }
}
