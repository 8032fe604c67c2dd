using System;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// The Load and Print screen. Each button raises the same menu action as the tab menu (its
    /// Tag), which TabConfig handles: load into the scanner, save, print the programming
    /// barcodes (the information report) or e-mail them. Printing needs a programming barcode
    /// type, e-mail a 2-D one.
    /// </summary>
    public partial class ConfigLoadAndPrint : UserControl
    {
        public ConfigLoadAndPrint(GlobalEnumerations.SetLoadAndPrintAccess access)
        {
            InitializeComponent();
            btnPrintBarcodes.IsEnabled = access != GlobalEnumerations.SetLoadAndPrintAccess.ACCESS_DENIED_NO_SUPPORTED_PROGRAMMING_BARCODES;
            btnEmailBarcodes.IsEnabled = access == GlobalEnumerations.SetLoadAndPrintAccess.ACCESS_GRANTED;
            if (access == GlobalEnumerations.SetLoadAndPrintAccess.ACCESS_DENIED_NO_2D_PROGRAMMING_BARCODES)
                tbkAccess.Text = "This scanner reads no 2-D programming barcodes: the barcodes cannot be e-mailed.";
            else if (access == GlobalEnumerations.SetLoadAndPrintAccess.ACCESS_DENIED_NO_SUPPORTED_PROGRAMMING_BARCODES)
                tbkAccess.Text = "This scanner reads no programming barcodes: the configuration cannot be printed or e-mailed as barcodes.";
        }

        private void Action_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)e.OriginalSource;
            NGGlobalActionsRoutedEventArgs args = new NGGlobalActionsRoutedEventArgs();
            args.ConfigMenuAction = (GlobalEnumerations.GlobalActions)Enum.Parse(typeof(GlobalEnumerations.GlobalActions), (string)button.Tag);
            args.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;
            this.RaiseEvent(args);
        }
    }
}
