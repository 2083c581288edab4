// Stand-in for the iikoFront host: creates the plug-in, lists its plugins-menu buttons and presses the one chosen
// on standard input, with a console IViewManager (the keyboard reads a line; the permission asks yes or no).
using Plugin.SailPlay.App;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using System;

namespace FrontHost
{
    public class Program : IViewManager
    {
        public static void Main()
        {
            using (new SailPlayPlugin())
            {
                while (true)
                {
                    for (var i = 0; i < PluginsMenu.Buttons.Count; i++)
                        Console.WriteLine($"{i + 1}. {PluginsMenu.Buttons[i].Caption}");

                    Console.Write("Button (empty to quit): ");
                    if (!int.TryParse(Console.ReadLine(), out var number) || number < 1 || number > PluginsMenu.Buttons.Count)
                        return;

                    PluginsMenu.Buttons[number - 1].Press(new Program());
                }
            }
        }

        public string ShowKeyboard(string title, string text, int maxLength)
        {
            Console.Write($"{title} [{text}] (empty to cancel): ");
            var line = Console.ReadLine();
            if (string.IsNullOrEmpty(line))
                return null;

            return line.Length > maxLength ? line.Substring(0, maxLength) : line;
        }

        public string ShowCheckPermissionPopup(string permissionCode, bool askAlways)
        {
            Console.Write($"Grant {permissionCode}? (y/n): ");
            return Console.ReadLine()?.Trim().ToLowerInvariant() == "y" ? Environment.UserName : null;
        }
    }
}
