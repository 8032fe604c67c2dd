namespace NGConfigTabApp
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using NGApplicationManager;
    using NGConfigTabContent;
    using NGSolutionGlobals;

    /// <summary>
    /// One window holding the configuration tab and the data-formatting library. It handles what the
    /// tab hands to its parent: closing a tab, opening a configuration file or the USB scanner list, and
    /// exit.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            ApplicationManager.GetManager().MainWindowObject = this;
            AddHandler(NGGlobalActionsRoutedEvents.NGActionRoutedEvent, new RoutedEventHandler(OnGlobalAction));
            AddTab();
        }

        private TabConfig AddTab()
        {
            TabConfig tab = new TabConfig();
            tab.TabGUID = Guid.NewGuid();
            TabItem item = new TabItem { Header = "New Configuration", Content = tab };
            tab.TabCloseRequested += (s, e) => CloseTab(item);
            tab.UpdateConfigurationName += (guid, name) => item.Header = name;
            // The tab expects its parent to keep the recent-files list; this start keeps none.
            tab.RefreshRecentFiles += () => { };
            tabs.Items.Insert(tabs.Items.Count - 1, item);
            tabs.SelectedItem = item;
            return tab;
        }

        /// <summary>The window closes with its last configuration tab.</summary>
        private void CloseTab(TabItem item)
        {
            tabs.Items.Remove(item);
            if (!tabs.Items.OfType<TabItem>().Any(t => t.Content is TabConfig))
                Close();
        }

        private void OnGlobalAction(object sender, RoutedEventArgs e)
        {
            switch (((NGGlobalActionsRoutedEventArgs)e).ConfigMenuAction)
            {
                case GlobalEnumerations.GlobalActions.GlobalActionOpenConfiguration:
                    ApplicationManager manager = ApplicationManager.GetManager();
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.InitialDirectory = System.IO.Path.Combine(AppContext.BaseDirectory, manager.Resources.GetSettingNode("/appconfig/settings/file/configuration/location"));
                    dlg.Filter = manager.Resources.GetSettingNode("/appconfig/settings/file/configuration/filter");
                    if (dlg.ShowDialog(this) == true)
                        AddTab().LoadDOM(dlg.FileName);
                    break;
                case GlobalEnumerations.GlobalActions.GlobalActionViewUSBScanners:
                    AddTab().CurrentView = TabConfig.ScreenType.SelectConnectedPlugin;
                    break;
                case GlobalEnumerations.GlobalActions.GlobalActionExitApplication:
                    Close();
                    break;
            }
        }
    }
}
