/*
 * Confirmation window that shows an address and ends its dialog with true when Yes is clicked.
 */
using System.Windows;

namespace Plugin.SailPlay.App.Wpf.Views.Config
{
    public partial class CheckingPointSaleDataView : Window
    {
        /// <summary>
        /// Private, so windows are built only through Generator, which fills in the address text.
        /// </summary>
        private CheckingPointSaleDataView() => InitializeComponent();

        public static CheckingPointSaleDataView Generator(string address)
        {
            var view = new CheckingPointSaleDataView();
            view.AddressTextBlock.Text = address;
            return view;
        }

        void YesClick(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
