/*
 * Backs a settings window with on/off switches for plugin features and for extended logging. Each
 * property reads and writes straight through to a config object loaded at construction, so changes
 * live only in memory until ConfigSave. ConfigSave first passes a permission check, then saves the
 * config, replaces its cached copy and closes the view session.
 */
using LazyCache;
using Plugin.SailPlay.App.Helpers.Config;
using Plugin.SailPlay.App.Models;
using Plugin.SailPlay.App.Wpf.Base;
using Resto.Front.Api.UI;
using System;

namespace Plugin.SailPlay.App.Wpf.Models.Config
{
    internal class PluginConfiguratorModel : BaseModel
    {
        private readonly IViewManager _viewManager;
        private readonly PluginConfig _config;

        /// <summary>
        /// The setter skips notification when the value is unchanged, and every switch below
        /// follows the same pattern.
        /// </summary>
        public bool EnabledBonusWriteOff
        {
            get => _config.EnabledBonusWriteOff;
            set
            {
                if (_config.EnabledBonusWriteOff == value)
                    return;

                _config.EnabledBonusWriteOff = value;
                OnPropertyChanged(nameof(EnabledBonusWriteOff));
            }
        }

        public bool EnabledMtsCashback
        {
            get => _config.EnabledMtsCashback;
            set
            {
                if (_config.EnabledMtsCashback == value)
                    return;

                _config.EnabledMtsCashback = value;
                OnPropertyChanged(nameof(EnabledMtsCashback));
            }
        }

        public bool EnabledChequeProcessor
        {
            get => _config.EnabledChequeProcessor;
            set
            {
                if (_config.EnabledChequeProcessor == value)
                    return;

                _config.EnabledChequeProcessor = value;
                OnPropertyChanged(nameof(EnabledChequeProcessor));
            }
        }

        public bool EnabledMtsPremium
        {
            get => _config.EnabledMtsPremium;
            set
            {
                if (_config.EnabledMtsPremium == value)
                    return;

                _config.EnabledMtsPremium = value;
                OnPropertyChanged(nameof(EnabledMtsPremium));
            }
        }

        public bool IsEnabledExtendedLogging
        {
            get => _config.IsEnabledExtendedLogging;
            set
            {
                if (_config.IsEnabledExtendedLogging == value)
                    return;

                _config.IsEnabledExtendedLogging = value;
                OnPropertyChanged(nameof(IsEnabledExtendedLogging));
            }
        }

        /// <summary>
        /// This constructor leaves _config null, so CanConfigSave returns false for an instance
        /// built this way.
        /// </summary>
        public PluginConfiguratorModel() { }

        public PluginConfiguratorModel(IViewManager viewManager)
        {
            _config = new PluginConfigLoader().Load();
            _viewManager = viewManager;
        }

        public void ConfigSave()
        {
            if (ViewModel.ShowCheckPermissionPopup(_viewManager))
            {
                RunLoadingOperation(() =>
                {
                    new PluginConfigLoader().Save(_config);

                    // The cache entry is removed and then re-added rather than updated. It holds
                    // the just-saved object with an expiry one minute from now, so anything that
                    // reads the "PluginConfig" key gets this object until it expires.
                    PluginContext.AppCache.Remove("PluginConfig");
                    PluginContext.AppCache.Add("PluginConfig", _config, DateTimeOffset.Now.AddMinutes(1));

                    // Closing the session ends the configurator, but only after the save and the
                    // cache update have run.
                    PluginContext.ViewSession.Close();
                });
            }
        }

        /// <summary>
        /// Only a missing config blocks saving, and the catch turns any exception into false.
        /// </summary>
        public bool CanConfigSave()
        {
            try
            {
                if (_config == null)
                    return false;

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
