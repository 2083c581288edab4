/*
 * Backs the SailPlay connection settings window, where store department id, key, PIN code and
 * server address are edited directly on a config object loaded at construction. Saving depends on
 * a fresh access check: any field change resets Access to None, and CheckAccess logs in with the
 * current unsaved values and records Success or Fail. CanConfigSave requires both valid input in
 * the view's text boxes and Access equal to Success. ConfigSave then asks for permission, saves
 * the config, replaces its cache entry and closes the view session.
 */
using LazyCache;
using Plugin.SailPlay.App.Helpers.Config;
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Enums;
using Plugin.SailPlay.App.Wpf.ValidationRules;
using Plugin.SailPlay.App.Wpf.Views.Config;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Models;
using Clients.SailPlay.ResponceContent;
using Resto.Front.Api.UI;
using RestSharp;
using Serilog;
using System;
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.Models.Config
{
    internal class SailPlayConfiguratorModel : BaseModel
    {
        private readonly IViewManager _viewManager;
        private readonly SailPlayConfig _config;

        public string StoreDepartmentId
        {
            get => _config.StoreDepartmentId;
            set
            {
                if (_config.StoreDepartmentId == value)
                    return;

                _config.StoreDepartmentId = value;
                // Resetting Access forces a new CheckAccess before saving, because a success for
                // the old values no longer counts.
                Access = AccessStatus.None;
                OnPropertyChanged(nameof(StoreDepartmentId));
            }
        }

        public string StoreDepartmentKey
        {
            get => _config.StoreDepartmentKey;
            set
            {
                if (_config.StoreDepartmentKey == value)
                    return;

                _config.StoreDepartmentKey = value;
                Access = AccessStatus.None;
                OnPropertyChanged(nameof(StoreDepartmentKey));
            }
        }

        public string PinCode
        {
            get => _config.PinCode;
            set
            {
                if (_config.PinCode == value)
                    return;

                _config.PinCode = value;
                Access = AccessStatus.None;
                OnPropertyChanged(nameof(PinCode));
            }
        }

        public string Server
        {
            get => _config.Server;
            set
            {
                if (_config.Server == value)
                    return;

                _config.Server = value;
                Access = AccessStatus.None;
                OnPropertyChanged(nameof(Server));
            }
        }

        /// <summary>
        /// Stays None until CheckAccess runs, which sets it to Success or Fail; any later field
        /// edit puts it back to None.
        /// </summary>
        private AccessStatus _access;
        public AccessStatus Access
        {
            get => _access;
            set
            {
                if(_access != value)
                {
                    _access = value;
                    OnPropertyChanged(nameof(Access));
                }
            }
        }

        public SailPlayConfiguratorModel() { }

        public SailPlayConfiguratorModel(IViewManager viewManager)
        {
            _config = new SailPlayConfigLoader().Load();
            _viewManager = viewManager;
            Access = AccessStatus.None;
        }

        public void CheckAccess()
        {
            RunLoadingOperation(() =>
            {
                try
                {
                    // Login uses the in-memory config, so the entered credentials are tested
                    // before anything is saved.
                    var response = new LoginClient(_config, Log.Logger, new CachingService()).Login();
                    if (response == null)
                    {
                        Access = AccessStatus.Fail;
                        return;
                    }

                    LoginResponceContent loginResponceContent = response.Data;
                    if (loginResponceContent == null)
                    {
                        Access = AccessStatus.Fail;
                        return;
                    }

                    // Only a Success status from the server grants access. A null response, null
                    // data, any other status or an exception all give Fail.
                    Access = loginResponceContent.Status == Clients.SailPlay.Enums.ResponceStatus.Success ? AccessStatus.Success : AccessStatus.Fail;

                    // Raising CanExecuteChanged on the view's Apply button command, on the UI
                    // thread, makes the button re-query whether it can run now that Access has
                    // changed.
                    ViewModel.Window.Dispatcher.Invoke(delegate
                    {
                        ((RelayCommand)((SailPlayConfiguratorView)ViewModel.Window).ApplyButton.Command).RaiseCanExecuteChanged();
                    });
                }
                catch(Exception e)
                {
                    Log.Error(e, e.Message);
                    Access = AccessStatus.Fail;
                }
            });
        }

        /// <summary>
        /// Checks the text currently shown in the view's boxes, not the config. The id, key and PIN
        /// must pass NotNullStringValidationRule, and the server must pass
        /// ServerAddressValidationRule. Any exception gives false, for example when the window is
        /// not a SailPlayConfiguratorView and configView is null.
        /// </summary>
        public bool CanCheckAccess()
        {
            try
            {
                if (_config == null)
                    return false;

                SailPlayConfiguratorView configView = ViewModel.Window as SailPlayConfiguratorView;

                if (!new NotNullStringValidationRule().Validate(configView.StoreDepartmentIdTextBox.Text, null).IsValid)
                    return false;

                if (!new NotNullStringValidationRule().Validate(configView.StoreDepartmentKeyTextBox.Text, null).IsValid)
                    return false;

                if (!new NotNullStringValidationRule().Validate(configView.PinCodeTextBox.Text, null).IsValid)
                    return false;

                if (!new ServerAddressValidationRule().Validate(configView.ServerTextBox.Text, null).IsValid)
                    return false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        public void ConfigSave()
        {
            if (ViewModel.ShowCheckPermissionPopup(_viewManager))
            {
                RunLoadingOperation(() =>
                {
                    new SailPlayConfigLoader().Save(_config);

                    // The entry is removed and re-added with the just-saved object, expiring one
                    // minute from now, so readers of the "SailPlayConfig" key get the new values
                    // until it expires.
                    PluginContext.AppCache.Remove("SailPlayConfig");
                    PluginContext.AppCache.Add("SailPlayConfig", _config, DateTimeOffset.Now.AddMinutes(1));

                    PluginContext.ViewSession.Close();
                });
            }
        }

        /// <summary>
        /// Saving needs both valid input and a successful check made since the last field change.
        /// </summary>
        public bool CanConfigSave()
        {
            if (!CanCheckAccess())
                return false;

            if (Access != AccessStatus.Success)
                return false;

            return true;
        }
    }
}
