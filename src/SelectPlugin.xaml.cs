using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NGApplicationManager;
using NGScannerCommunication;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// The second choice screen: the models and firmware versions of a family (one
    /// PluginVersionItem per version, a NoPluginErrorButton for a model with none installed), or
    /// the scanners connected by USB.
    /// </summary>
    public partial class SelectPlugin : UserControl
    {
        private readonly bool _Connected;

        public delegate void NoPluginsErrorDelegate();
        public delegate void PluginSelectedDelegate(ScannerPlugInVersion SelectedItem);

        /// <summary>Raised when the list is empty; after RefreshUSBList it comes on the worker thread.</summary>
        public event NoPluginsErrorDelegate NoPluginsError;
        public event PluginSelectedDelegate PluginlSelected;

        public SelectPlugin(bool connected)
        {
            InitializeComponent();
            _Connected = connected;
            tbkHelpGuide.Text = connected ? "Choose a connected scanner to read its configuration." : "Choose the model and firmware version of the scanner.";
            AddHandler(NGGlobalActionsRoutedEvents.NGActionRoutedEvent, new RoutedEventHandler(OnUpdatesChecked));
        }

        public ScannerFamily CurrentFamily { get; set; }

        /// <summary>Number of models (or connected scanners) listed.</summary>
        public int PluginCount { get; private set; }

        public void ClearPlugInList()
        {
            stkPlugins.Children.Clear();
            PluginCount = 0;
        }

        public void RefreshPlugInList()
        {
            ClearPlugInList();
            // The family is looked up again: installing an update rebuilds the catalogue.
            ScannerFamily family = ApplicationManager.GetManager().ScannerFamilies.First(f => f.Name == CurrentFamily.Name);
            foreach (ScannerPlugIn plugIn in family.Models.Select(m => m.PlugIn))
            {
                if (plugIn.ScannerPlugInVersionList.Values.Any(v => v.IsAvailable))
                {
                    stkPlugins.Children.Add(new TextBlock { Text = plugIn.FullName, ToolTip = plugIn.Description, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 8, 0, 2) });
                    foreach (ScannerPlugInVersion version in plugIn.ScannerPlugInVersionList.Values)
                    {
                        PluginVersionItem item = new PluginVersionItem(version, plugIn.ScannerPlugInVersionList);
                        item.PluginSelected += v => { if (PluginlSelected != null) PluginlSelected(v); };
                        stkPlugins.Children.Add(item);
                    }
                }
                else
                    stkPlugins.Children.Add(new NoPluginErrorButton(plugIn));
                PluginCount++;
            }
            if (PluginCount == 0 && NoPluginsError != null)
                NoPluginsError();
        }

        /// <summary>
        /// Runs on a worker thread: reads the connected scanners, then builds their buttons on the
        /// UI thread. A button reads its scanner into the tab.
        /// </summary>
        public void RefreshUSBList()
        {
            List<RSMScanner> scanners;
            if (ApplicationManager.GetManager().RSMControl.GetLocalScanners(out scanners) != RSMStatus.RSM_RETURN_SUCCESS)
                scanners = new List<RSMScanner>();
            Dispatcher.Invoke(() =>
            {
                ClearPlugInList();
                foreach (RSMScanner scanner in scanners)
                {
                    Button button = new Button { Content = scanner.Model + "   serial " + scanner.SerialNumber + "   firmware " + scanner.Firmware, Margin = new Thickness(0, 2, 0, 2), HorizontalContentAlignment = HorizontalAlignment.Left };
                    button.Click += (s, e) => FindTab().LoadDOM(scanner);
                    stkPlugins.Children.Add(button);
                    PluginCount++;
                }
            });
            if (PluginCount == 0 && NoPluginsError != null)
                NoPluginsError();
        }

        /// <summary>After a version item's or a no-plug-in button's update check, lists the models again.</summary>
        private void OnUpdatesChecked(object sender, RoutedEventArgs e)
        {
            if (((NGGlobalActionsRoutedEventArgs)e).ConfigMenuAction == GlobalEnumerations.GlobalActions.CHECK_FOR_UPDATES_CLICK && !_Connected)
                RefreshPlugInList();
        }

        public void ToggleHelpGuides()
        {
            tbkHelpGuide.Visibility = tbkHelpGuide.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private TabConfig FindTab()
        {
            DependencyObject element = this;
            while (!(element is TabConfig))
                element = VisualTreeHelper.GetParent(element);
            return (TabConfig)element;
        }
    }
}
