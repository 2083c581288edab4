using Resto.Front.Api.UI;
using System.Windows;

namespace Plugin.SailPlay.App.Helpers
{
    public static class KeyboardHelper
    {
        /// <summary>Shows the host's keyboard with the window minimised; a cancelled keyboard keeps the text.</summary>
        public static string ShowKeyboard(IViewManager viewManager, Window window, string title, string text, int maxLength)
        {
            var state = window.WindowState;
            // Minimised so the host's keyboard is not hidden behind this window; finally restores
            // the state even if the keyboard throws.
            window.WindowState = WindowState.Minimized;
            try
            {
                return viewManager.ShowKeyboard(title, text, maxLength) ?? text;
            }
            finally
            {
                window.WindowState = state;
            }
        }
    }
}
