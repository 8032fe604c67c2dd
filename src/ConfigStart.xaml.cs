using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// Summary page of a configuration: the model, the list of configured areas and the way into
    /// the wizard.
    /// </summary>
    public partial class ConfigStart : UserControl
    {
        /// <summary>
        /// Raised when the user starts the configuration wizard from the summary.
        /// </summary>
        public static readonly RoutedEvent ConfigWizardStartEvent = EventManager.RegisterRoutedEvent("ConfigWizardStart", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ConfigStart));

        private Scanner DOMScannerObj;

        public ConfigStart(ref ScannerPlugInVersion plugin, ref Scanner scanner)
        {
            InitializeComponent();
            DOMScannerObj = scanner;
            tbkModel.Text = plugin.FullName;
            tbkFirmware.Text = plugin.FirmwareDisplayName;
            imgPicture.Source = new BitmapImage(new Uri(plugin.Picture));
            ucConfigStartContentItem.SetScanner(ref scanner);
            ucConfigStartContentItem.SetVersionText(scanner.ConfigFileVersion);
        }

        /// <summary>The scanner object this summary was built for.</summary>
        public Scanner Scanner
        {
            get { return DOMScannerObj; }
        }

        public ScannerModel CurrentModel { get; set; }

        public void UpdateConfigurationSummary()
        {
            ucConfigStartContentItem.UpdateConfigurationSummary();
        }

        private void btnStartWizard_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ConfigWizardStartEvent, this));
        }
    }
}
