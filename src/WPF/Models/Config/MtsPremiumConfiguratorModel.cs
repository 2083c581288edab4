/*
 * Backs the MTS Premium settings window, which holds an authorization token and a location id
 * edited through an on-screen keyboard, checks them against the server and saves them. The screen
 * is in one of three stages: default, success or fail. These are held as two flags, with
 * DefaultStage derived from them. Apply fetches location data with the entered values, asks the
 * user to confirm the returned address and requires a permission popup to pass. Only then does it
 * write the values into the shared plugin context and the saved config. Editing either field
 * returns the screen to the default stage.
 */
using Plugin.SailPlay.App.Helpers;
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Views.Config;
using Clients.MtsPremium.Clients;
using Clients.MtsPremium.ResponceContent;
using Plugin.SailPlay.App.Helpers.Config;
using Resto.Front.Api.UI;
using RestSharp;
using Serilog;
using System;
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.Models.Config
{
    public class MtsPremiumConfiguratorModel : BaseModel
    {
        private readonly IViewManager _viewManager;

        private bool _successStage;
        /// <summary>
        /// DefaultStage has no field of its own, so both stage setters also raise its change
        /// notification.
        /// </summary>
        public bool SuccessStage
        {
            get => _successStage;
            set
            {
                if (_successStage.Equals(value))
                    return;

                _successStage = value;
                OnPropertyChanged(nameof(DefaultStage));
                OnPropertyChanged(nameof(SuccessStage));
            }
        }

        private bool _failStage;
        public bool FailStage
        {
            get => _failStage;
            set
            {
                if (_failStage.Equals(value))
                    return;

                _failStage = value;
                OnPropertyChanged(nameof(DefaultStage));
                OnPropertyChanged(nameof(FailStage));
            }
        }

        public bool DefaultStage => !SuccessStage && !FailStage;

        private string _authorizationToken;
        public string AuthorizationToken
        {
            get => _authorizationToken;
            set
            {
                if (_authorizationToken != value)
                {
                    _authorizationToken = value;
                    OnPropertyChanged(nameof(AuthorizationToken));
                }
            }
        }

        private string _locationId;
        public string LocationId
        {
            get => _locationId;
            set
            {
                if (_locationId != value)
                {
                    _locationId = value;
                    OnPropertyChanged(nameof(LocationId));
                }
            }
        }

        public MtsPremiumConfiguratorModel(IViewManager viewManager)
        {
            _viewManager = viewManager;

            // Current values are read from the shared context inside a loading operation, and the
            // screen starts in the default stage.
            RunLoadingOperation(() => {
                SetDefaultStage();

                AuthorizationToken = PluginContext.MtsConfig.AuthorizationToken;
                LocationId = PluginContext.MtsConfig.LocationId;
            });
        }

        public void ShowAuthorizationTokenKeyboard()
        {
            try
            {
                // The keyboard is seeded with the current token, and the returned text replaces it
                // and resets any earlier check result to default. If the keyboard throws, the
                // exception is logged and the value is left unchanged.
                AuthorizationToken = KeyboardHelper.ShowKeyboard(_viewManager, ViewModel.Window, "", AuthorizationToken, 128);
                SetDefaultStage();
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        public void ShowLocationIdKeyboard()
        {
            try
            {
                LocationId = KeyboardHelper.ShowKeyboard(_viewManager, ViewModel.Window, "", LocationId, 128);
                SetDefaultStage();
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        public void Cancel()
        {
            // Closing goes through the window's dispatcher, so Cancel can be called from any
            // thread.
            ViewModel.Window.Dispatcher.Invoke(delegate
            {
                ViewModel.Window.Close();
            });
        }

        public void Apply()
        {
            RunLoadingOperation(delegate
            {
                try
                {
                    // The config under test takes Server from the current context, but the token
                    // and location id come from the unsaved fields.
                    var config = new Clients.MtsPremium.Models.MtsConfig
                    {
                        Server = PluginContext.MtsConfig.Server,
                        AuthorizationToken = AuthorizationToken,
                        LocationId = LocationId
                    };

                    var client = new PremiumClient(config, null);
                    // The request is made before switching to the window's dispatcher, and all
                    // result handling below runs there.
                    var response = client.GetLocationData(LocationId);
                    ViewModel.Window.Dispatcher.Invoke(delegate
                    {
                        // A request that did not complete, or one with an empty body, moves the
                        // screen to the fail stage. The return only leaves the delegate, so the
                        // finally block still restores the window.
                        if (response.ResponseStatus != ResponseStatus.Completed)
                        {
                            SetFailStage();
                            return;
                        }

                        if (response.Data == null)
                        {
                            SetFailStage();
                            return;
                        }

                        // The user must confirm the address returned for the location. Declining
                        // falls through to the default stage, and nothing is saved.
                        if (CheckingPointSaleDataView.Generator(response.Data.Address).ShowDialog() == true)
                        {
                            ViewModel.Window.Dispatcher.Invoke(delegate
                            {
                                ViewModel.Window.WindowState = WindowState.Minimized;
                            });
                            // If the permission popup yields null, nothing is saved and the stage
                            // stays as it was.
                            if (_viewManager.ShowCheckPermissionPopup("B_ADM", true) == null)
                                return;

                            // The shared context is updated only after both confirmation and
                            // permission. Then the same config object that was used for the check
                            // is persisted.
                            PluginContext.MtsConfig.AuthorizationToken = AuthorizationToken;
                            PluginContext.MtsConfig.LocationId = LocationId;

                            new MtsConfigLoader().Save(config);
                            SetSuccessStage();
                            return;
                        }

                        SetDefaultStage();
                    });
                }
                finally
                {
                    // Runs after every outcome, including an exception from the request: it sets
                    // the window back to maximized and clears the loading message.
                    ViewModel.Window.Dispatcher.Invoke(delegate
                    {
                        ViewModel.Window.WindowState = WindowState.Maximized;
                    });
                    ClearLoadingMessage();
                }
            });
        }

        /// <summary>
        /// Empties both fields but leaves the current stage as it is.
        /// </summary>
        public void ClearingInput()
        {
            try
            {
                AuthorizationToken = string.Empty;
                LocationId = string.Empty;
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Each stage helper writes both flags, so at most one of SuccessStage and FailStage is
        /// true afterwards.
        /// </summary>
        void SetSuccessStage()
        {
            FailStage = false;
            SuccessStage = true;
        }

        void SetFailStage()
        {
            FailStage = true;
            SuccessStage = false;
        }

        void SetDefaultStage()
        {
            FailStage = false;
            SuccessStage = false;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
