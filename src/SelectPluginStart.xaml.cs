/*
 * Offers the three ways of choosing a scanner (not connected, USB connected, SPCI) as buttons,
 * each click only raising its matching parameterless event, so whoever subscribes handles the
 * choice; it can also show or hide a no-plug-in error text.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>
    /// First screen of a new configuration: the three ways to choose a scanner.
    /// </summary>
    public partial class SelectPluginStart : UserControl
    {
        public delegate void SelectScannerDelegate();

        public event SelectScannerDelegate SelectScannerNOTConnected;
        public event SelectScannerDelegate SelectScannerUSBConnected;
        public event SelectScannerDelegate SelectScannerSPCI;

        public SelectPluginStart()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only sets visibility, so calling it twice leaves the same state.
        /// </summary>
        public void ShowNoPugInError()
        {
            tbkNoPlugInError.Visibility = Visibility.Visible;
        }

        public void HideNoPugInError()
        {
            tbkNoPlugInError.Visibility = Visibility.Collapsed;
        }

        private void btnNotConnected_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing.
            if (SelectScannerNOTConnected != null) SelectScannerNOTConnected();
        }

        private void btnUSBConnected_Click(object sender, RoutedEventArgs e)
        {
            if (SelectScannerUSBConnected != null) SelectScannerUSBConnected();
        }

        private void btnSPCI_Click(object sender, RoutedEventArgs e)
        {
            if (SelectScannerSPCI != null) SelectScannerSPCI();
        }
    }
}
