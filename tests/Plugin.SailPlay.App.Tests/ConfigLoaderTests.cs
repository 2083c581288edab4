/*
 * Checks the XML loaders: a saved PluginConfig reads back field by field, and a missing scanner
 * file yields defaults that SerialPort accepts.
 */
using Plugin.SailPlay.App.Helpers.Config;
using Plugin.SailPlay.App.Models;
using System.IO;
using System.IO.Ports;
using Xunit;

namespace Plugin.SailPlay.App.Tests
{
    public class ConfigLoaderTests
    {
        [Fact]
        public void SavedConfigLoadsBackWithTheSameValues()
        {
            // Writes the real PluginConfig.xml beside the plug-in assembly, replacing any file
            // already there.
            new PluginConfigLoader().Save(new PluginConfig { EnabledMtsCashback = true, IsEnabledExtendedLogging = true });

            var config = new PluginConfigLoader().Load();

            Assert.True(config.EnabledMtsCashback);
            Assert.True(config.IsEnabledExtendedLogging);
            // A field left unset when saving comes back false.
            Assert.False(config.EnabledBonusWriteOff);
        }

        [Fact]
        public void MissingFileLoadsAScannerConfigThatSerialPortAccepts()
        {
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(PluginConfig).Assembly.Location), "BarcodeScannerConfig.xml"));

            var config = new BarcodeScannerConfigLoader().Load();

            // SerialPort's setters throw on out-of-range values, so building it without an
            // exception is the assertion.
            using (new SerialPort { BaudRate = config.BaudRate, DataBits = config.DataBits, StopBits = config.StopBits }) { }
        }
    }
}
