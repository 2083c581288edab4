/*
 * Feature switches of the plug-in; a new instance, as a missing file loads, has every switch off.
 */
namespace Plugin.SailPlay.App.Models
{
    public class PluginConfig
    {
        public bool EnabledBonusWriteOff { get; set; }

        public bool EnabledMtsCashback { get; set; }

        public bool EnabledChequeProcessor { get; set; }

        public bool EnabledMtsPremium { get; set; }

        public bool IsEnabledExtendedLogging { get; set; }
    }
}
