/*
 * Collects barcodes from two sources at once and hands each finished code to one callback: text
 * typed into a WPF window and, when the machine has serial ports, raw data from COM-port scanners.
 * BarcodeScanner builds both readers and disposes them together when the window starts closing.
 * Each reader appends incoming characters to a buffer and starts a 300 ms timer on the first
 * character. A timer tick flushes the buffer only once more than 300 ms have passed since the last
 * character, and codes that are all whitespace or shorter than 3 characters are dropped. Because
 * timer ticks run on a thread-pool thread, the callback can be called off the UI thread.
 */
using Plugin.SailPlay.App.Helpers.Config;
using Resto.Front.Api.UI;
using Serilog;
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;

namespace Plugin.SailPlay.App.Wpf.Helpers
{
    public sealed class BarcodeScanner : IDisposable
    {
        private readonly CompositeDisposable _disposable;

        private readonly Window _view;

        public BarcodeScanner(Window view, Action<string> processBarcode)
        {
            _disposable = new CompositeDisposable();
            
            // The COM reader is only attempted when at least one serial port exists, and its
            // config is loaded only in that case.
            if (SerialPort.GetPortNames().Any())
            {
                BarcodeScannerConfig barcodeScannerConfig = new BarcodeScannerConfigLoader().Load();
                // A failure while building the COM reader is logged and swallowed, so the window
                // reader below is still set up.
                try
                {
                    _disposable.Add(new ComBarcodeScanner(processBarcode, barcodeScannerConfig));
                }
                catch (Exception e)
                {
                    Log.Error(e, e.Message);
                }
            }

            _disposable.Add(new WindowBarcodeScanner(view, processBarcode));

            // Disposal is tied to the window's Closing event, so callers need not dispose
            // explicitly; the handler also unsubscribes itself afterwards.
            view.Closing += OnClosingHandle;
            _view = view;
        }

        void OnClosingHandle(object sender, CancelEventArgs e)
        {
            Dispose();
            _view.Closing -= OnClosingHandle;
        }

        /// <summary>
        /// Disposing the composite disposes the COM reader, which disposes its ports, and the
        /// window reader, which detaches its input handler and disposes its timer.
        /// </summary>
        public void Dispose() => _disposable?.Dispose();
    }

    /// <summary>
    /// Reads scanner data from serial ports, and every opened port feeds the same buffer through
    /// DataReceived.
    /// </summary>
    public sealed class ComBarcodeScanner : IDisposable
    {
        private readonly CompositeDisposable _disposable;

        private readonly Timer _processBarcodeTimer;
        private readonly Action<string> _processBarcode;

        private string _barcode;
        private readonly TimeSpan _delay = TimeSpan.FromMilliseconds(300);
        private DateTime _lastKeystroke = DateTime.MinValue;

        public ComBarcodeScanner(Action<string> processBarcode, BarcodeScannerConfig barcodeScannerConfig)
        {
            _disposable = new CompositeDisposable();

            string[] portNames = SerialPort.GetPortNames();
            // If the configured port is present, only that port is opened, with the configured
            // baud rate, data bits and stop bits. Otherwise every present port is opened with
            // SerialPort defaults, and any of them can feed the buffer.
            if (portNames.Contains(barcodeScannerConfig.PortName))
            {
                SerialPort serialPort = new SerialPort
                {
                    PortName = barcodeScannerConfig.PortName,
                    BaudRate = barcodeScannerConfig.BaudRate,
                    DataBits = barcodeScannerConfig.DataBits,
                    StopBits = barcodeScannerConfig.StopBits
                };
                serialPort.DataReceived += DataReceived;
                // The port is opened on a background task so that construction is not blocked. An
                // open failure is only logged, and the port still stays in the disposable list.
                Task.Run(() =>
                {
                    try
                    {
                        serialPort.Open();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Failed to open connection to {ComName} scanner:{ErrorMessage}", barcodeScannerConfig.PortName, e.Message);
                    }
                });
                _disposable.Add(serialPort);
            }
            else
            {
                foreach (var portName in portNames)
                {
                    try
                    {
                        SerialPort serialPort = new SerialPort
                        {
                            PortName = portName
                        };
                        serialPort.DataReceived += DataReceived;
                        Task.Run(() =>
                        {
                            try
                            {
                                serialPort.Open();
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "Failed to open connection to {ComName} scanner:{ErrorMessage}", portName, e.Message);
                            }
                        });
                        _disposable.Add(serialPort);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, e.Message);
                    }
                }
            }

            _processBarcode = processBarcode;
            // The timer is created here but not started; DataReceived starts it when the first
            // character arrives.
            _processBarcodeTimer = new Timer(_delay.TotalMilliseconds);
            _processBarcodeTimer.Elapsed += Elapsed;
        }

        /// <summary>
        /// Example: characters arrive between 0 and 100 ms, and the timer started at 0 ms. At the
        /// 300 ms tick only 200 ms have passed since the last character, so it keeps waiting. At
        /// the 600 ms tick 500 ms have passed, so it flushes. A code is therefore delivered 300–600
        /// ms after its last character.
        /// </summary>
        void Elapsed(object sender, ElapsedEventArgs e)
        {
            if ((e.SignalTime - _lastKeystroke) > _delay)
            {
                try
                {
                    _processBarcodeTimer.Stop();

                    if (!string.IsNullOrWhiteSpace(_barcode))
                    {
                        // A code shorter than 3 characters returns early, but the finally block
                        // still clears the buffer, so the code is discarded rather than carried
                        // into the next read.
                        if (_barcode.Length < 3)
                            return;

                        Log.Information("Barcode com scanned: {Barcode}", _barcode);
                        _processBarcode?.Invoke(_barcode);
                    }
                }
                finally
                {
                    _barcode = string.Empty;
                }
            }
        }

        /// <summary>
        /// SerialPort raises DataReceived on a secondary thread. With several ports open, all of
        /// them append to the one shared buffer.
        /// </summary>
        void DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            var serialPort = (SerialPort) sender;
            // CR, LF and other control characters are stripped rather than used to end the code,
            // so only the timer's silence check ends it. On the first read _barcode is null, and
            // concatenating null just yields the new text.
            _barcode = _barcode + serialPort.ReadExisting()
                .Replace("\0", "") //Null бывают
                .Replace("\a", "") //alert
                .Replace("\b", "") //backspace
                .Replace("\f", "") //formfeed
                .Replace("\n", "") //newline
                .Replace("\r", "") //return
                .Replace("\t", "") //tab
                .Replace("\v", "") //vertical tab
                ;
            _lastKeystroke = DateTime.Now;

            if (!_processBarcodeTimer.Enabled)
            {
                _processBarcodeTimer.Start();
            }
        }

        public void Dispose() => _disposable?.Dispose();
    }

    /// <summary>
    /// Reads scanner input that arrives as text through the window's PreviewTextInput, which
    /// tunnels to the window before the focused control handles it.
    /// </summary>
    public sealed class WindowBarcodeScanner : IDisposable
    {
        private readonly Window _view;

        private readonly Timer _processBarcodeTimer;
        private readonly Action<string> _processBarcode;

        private string _barcode;
        private readonly TimeSpan _delay = TimeSpan.FromMilliseconds(300);
        private DateTime _lastKeystroke = DateTime.MinValue;

        public WindowBarcodeScanner(Window view, Action<string> processBarcode)
        {
            _view = view;
            _view.PreviewTextInput += TextInput;

            _processBarcode = processBarcode;
            _processBarcodeTimer = new Timer(_delay.TotalMilliseconds);
            _processBarcodeTimer.Elapsed += Elapsed;
        }

        void Elapsed(object sender, ElapsedEventArgs e)
        {
            if ((e.SignalTime - _lastKeystroke) > _delay)
                ProcessBarcode();
        }

        /// <summary>
        /// Both the timer tick and the Enter key use this method. It stops the timer and always
        /// clears the buffer, so the next code starts empty even when the current one is rejected.
        /// </summary>
        void ProcessBarcode()
        {
            try
            {
                _processBarcodeTimer.Stop();

                if (!string.IsNullOrWhiteSpace(_barcode) && _barcode.Length >= 3)
                {
                    Log.Information("Barcode window scanned: {Barcode}", _barcode);
                    _processBarcode?.Invoke(_barcode);
                }
            }
            finally
            {
                _barcode = string.Empty;
            }
        }

        void TextInput(object sender, TextCompositionEventArgs e)
        {
            // Enter flushes at once instead of waiting for the timer, and the "\r" itself is never
            // added to the code. As a result, 3 or more characters typed by hand and followed by
            // Enter are also delivered as a barcode.
            if (e.Text == "\r") //Enter ends the barcode
            {
                ProcessBarcode();
                return;
            }

            _barcode = _barcode + e.Text;
            _lastKeystroke = DateTime.Now;

            if (!_processBarcodeTimer.Enabled)
            {
                _processBarcodeTimer.Start();
            }
        }

        /// <summary>
        /// Detaches the input handler and disposes the timer; the window itself is left untouched.
        /// </summary>
        public void Dispose()
        {
            _view.PreviewTextInput -= TextInput;
            _processBarcodeTimer.Dispose();
        }
    }
}
