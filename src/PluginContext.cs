/*
 * Static holders filled by the plug-in's constructor, so other code can reach the location
 * settings, cache and screen session.
 */
using Clients.MtsPremium.Models;
using LazyCache;
using Plugin.SailPlay.App.Wpf.Base;

namespace Plugin.SailPlay.App
{
    public static class PluginContext
    {
        public static MtsConfig MtsConfig { get; set; }

        public static IAppCache AppCache { get; set; }

        public static ViewSession ViewSession { get; set; }
    }
}
