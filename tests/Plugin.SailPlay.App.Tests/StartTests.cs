/*
 * Checks that constructing the plug-in fills each PluginContext property and adds the three
 * settings buttons in order, and that disposing empties the menu.
 */
using Resto.Front.Api;
using System.Linq;
using Xunit;

namespace Plugin.SailPlay.App.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartFillsTheContextAndAddsTheThreeSettingsButtonsThatDisposeRemoves()
        {
            using (new SailPlayPlugin())
            {
                Assert.Equal(new[] { "Настройки плагина", "Настройки SailPlay", "Настройки МТС Premium" }, PluginsMenu.Buttons.Select(button => button.Caption));
                Assert.NotNull(PluginContext.AppCache);
                Assert.NotNull(PluginContext.MtsConfig);
                Assert.NotNull(PluginContext.ViewSession);
            }

            // Buttons is static, so this also needs no other test to leave buttons behind.
            Assert.Empty(PluginsMenu.Buttons);
        }
    }
}
