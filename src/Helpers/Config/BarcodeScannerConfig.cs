/*
 * Serial-port settings for a barcode scanner; PortName has no default, so a fresh instance has it
 * null.
 */
using System.IO.Ports;

namespace Plugin.SailPlay.App.Helpers.Config
{
    public class BarcodeScannerConfig
    {
        public string PortName { get; set; }

        public int BaudRate { get; set; } = 9600;

        public int DataBits { get; set; } = 8;

        public StopBits StopBits { get; set; } = StopBits.One;
    }
}
