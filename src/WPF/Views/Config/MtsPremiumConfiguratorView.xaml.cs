/*
 * Location settings window: attaches its model and wires five buttons to the model's keyboard,
 * clear, apply and cancel actions.
 */
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Models.Config;
using Resto.Front.Api.UI;
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    public partial class MtsPremiumConfiguratorView : Window
    {
        public MtsPremiumConfiguratorView(IViewManager viewManager)
        {
            InitializeComponent();
            var model = ViewModel.Attach(this, new MtsPremiumConfiguratorModel(viewManager));
            // No predicates are passed, so none of these commands is ever disabled.
            AuthorizationTokenButton.Command = new RelayCommand(model.ShowAuthorizationTokenKeyboard);
            LocationIdButton.Command = new RelayCommand(model.ShowLocationIdKeyboard);
            ClearButton.Command = new RelayCommand(model.ClearingInput);
            ApplyButton.Command = new RelayCommand(model.Apply);
            CancelButton.Command = new RelayCommand(model.Cancel);
        }
    }
}
