/*
 * Login settings window: attaches its model, then wires an access-check button and an apply
 * button, each enabled by the model's matching Can method.
 */
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Models.Config;
using Resto.Front.Api.UI;
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    public partial class SailPlayConfiguratorView : Window
    {
        public SailPlayConfiguratorView(IViewManager viewManager)
        {
            InitializeComponent();
            var model = ViewModel.Attach(this, new SailPlayConfiguratorModel(viewManager));
            CheckAccessButton.Command = new RelayCommand(model.CheckAccess, model.CanCheckAccess);
            ApplyButton.Command = new RelayCommand(model.ConfigSave, model.CanConfigSave);
        }
    }
}
