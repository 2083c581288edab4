// Stand-in for iikoFront's API (Resto.Front.Api), which no registry serves: only what the plug-in calls.
using Resto.Front.Api.UI;
using System;
using System.Collections.Generic;

namespace Resto.Front.Api
{
    /// <summary>The class iikoFront creates when it loads the plug-in, and disposes when it unloads it.</summary>
    public interface IFrontPlugin : IDisposable { }

    /// <summary>The host's plugins menu: the host lists <see cref="Buttons"/> and presses one.</summary>
    public static class PluginsMenu
    {
        public static List<PluginsMenuButton> Buttons { get; } = new List<PluginsMenuButton>();

        public static IDisposable AddButton(string caption, Action<IViewManager> press)
        {
            var button = new PluginsMenuButton(caption, press);
            Buttons.Add(button);
            return button;
        }
    }

    public sealed class PluginsMenuButton : IDisposable
    {
        public string Caption { get; }
        public Action<IViewManager> Press { get; }

        internal PluginsMenuButton(string caption, Action<IViewManager> press)
        {
            Caption = caption;
            Press = press;
        }

        public void Dispose() => PluginsMenu.Buttons.Remove(this);
    }
}

namespace Resto.Front.Api.UI
{
    /// <summary>The host's own dialogs.</summary>
    public interface IViewManager
    {
        /// <returns>The text typed, or null when the keyboard is cancelled.</returns>
        string ShowKeyboard(string title, string text, int maxLength);

        /// <returns>The user who holds the permission, or null when refused.</returns>
        string ShowCheckPermissionPopup(string permissionCode, bool askAlways);
    }
}
