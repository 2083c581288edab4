/*
 * Checks that changing PinCode after a passed access check resets Access to None and raises
 * PropertyChanged for Access.
 */
using Plugin.SailPlay.App.Wpf.Enums;
using Plugin.SailPlay.App.Wpf.Models.Config;
using System.Collections.Generic;
using Xunit;

namespace Plugin.SailPlay.App.Tests
{
    public class SailPlayConfiguratorModelTests
    {
        [Fact]
        public void EditingAFieldAfterASuccessfulCheckShowsTheAccessAsUnchecked()
        {
            var model = new SailPlayConfiguratorModel(null) { Access = AccessStatus.Success };
            var changed = new List<string>();
            model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // Appending "1" makes the value differ from whatever the model started with, so a
            // change is certain.
            model.PinCode = model.PinCode + "1";

            Assert.Equal(AccessStatus.None, model.Access);
            Assert.Contains(nameof(model.Access), changed);
        }
    }
}
