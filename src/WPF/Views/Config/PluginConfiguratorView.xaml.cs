/*
 * Plug-in switches window: attaches its model and wires the save button, enabled only while the
 * model's CanConfigSave returns true.
 */
using Plugin.SailPlay.App.Wpf.Base;
using Plugin.SailPlay.App.Wpf.Models.Config;
using Resto.Front.Api.UI;
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    public partial class PluginConfiguratorView : Window
    {
        public PluginConfiguratorView(IViewManager viewManager)
        {
            InitializeComponent();
            var model = ViewModel.Attach(this, new PluginConfiguratorModel(viewManager));
            SaveButton.Command = new RelayCommand(model.ConfigSave, model.CanConfigSave);
        }
    }
}
