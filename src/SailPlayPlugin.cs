/*
 * Entry class the host creates: it fills PluginContext with a new cache, the location settings
 * loaded from disk and a screen session, then adds three plugins-menu buttons, each opening one
 * settings screen. Dispose removes the buttons by disposing the handles AddButton returned.
 */
using LazyCache;
using Plugin.SailPlay.App.Helpers.Config;
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Views.Config;
using Resto.Front.Api;
using System.Reactive.Disposables;

namespace Plugin.SailPlay.App
{
    public sealed class SailPlayPlugin : IFrontPlugin
    {
        private readonly CompositeDisposable _buttons = new CompositeDisposable();

        public SailPlayPlugin()
        {
            PluginContext.AppCache = new CachingService();
            PluginContext.MtsConfig = new MtsConfigLoader().Load();
            PluginContext.ViewSession = new ViewSession();

            // The screen is built inside Show's delegate, so it is created on the session's own
            // thread, with the view manager the host passes on that press.
            _buttons.Add(PluginsMenu.AddButton("Настройки плагина", viewManager => PluginContext.ViewSession.Show(() => new PluginConfiguratorView(viewManager))));
            _buttons.Add(PluginsMenu.AddButton("Настройки SailPlay", viewManager => PluginContext.ViewSession.Show(() => new SailPlayConfiguratorView(viewManager))));
            _buttons.Add(PluginsMenu.AddButton("Настройки МТС Premium", viewManager => PluginContext.ViewSession.Show(() => new MtsPremiumConfiguratorView(viewManager))));
        }

        public void Dispose() => _buttons.Dispose();
    }
}
