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
    /// exit; it asks about unsaved tabs on closing and gives the parent's menu of tab actions.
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
            TextBlock header = new TextBlock { Text = "New Configuration", VerticalAlignment = VerticalAlignment.Center };
            Button close = new Button { Content = "x", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(4, 0, 4, 0) };
            close.Click += (s, e) => tab.CloseConfigurationTab();
            TabItem item = new TabItem { Header = new StackPanel { Orientation = Orientation.Horizontal, Children = { header, close } }, Content = tab };
            tab.TabCloseRequested += (s, e) => CloseTab(item);
            tab.UpdateConfigurationName += (guid, name) => header.Text = name.Length > 0 ? name : "New Configuration";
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

        /// <summary>Asks once for each unsaved configuration tab; Cancel, or a Yes whose save is cancelled or fails, keeps the window open.</summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            foreach (TabItem item in tabs.Items.OfType<TabItem>().Where(t => t.Content is TabConfig && !((TabConfig)t.Content).IsSaved).ToList())
            {
                tabs.SelectedItem = item;
                MessageBoxResult answer = MessageBox.Show(this, "The configuration in this tab is not saved. Save it before closing?", Title, MessageBoxButton.YesNoCancel);
                if (answer == MessageBoxResult.Cancel || (answer == MessageBoxResult.Yes && !((TabConfig)item.Content).SaveOnExit()))
                {
                    e.Cancel = true;
                    return;
                }
            }
            base.OnClosing(e);
        }

        /// <summary>The parent's menu: each item raises its action (its Tag) on the selected configuration tab.</summary>
        private void ConfigurationMenu_Click(object sender, RoutedEventArgs e)
        {
            NGGlobalActionsRoutedEventArgs args = new NGGlobalActionsRoutedEventArgs();
            args.ConfigMenuAction = (GlobalEnumerations.GlobalActions)Enum.Parse(typeof(GlobalEnumerations.GlobalActions), (string)((MenuItem)e.OriginalSource).Tag);
            args.RoutedEvent = NGGlobalActionsRoutedEvents.NGActionRoutedEvent;
            (tabs.SelectedContent as TabConfig)?.RaiseEvent(args);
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
