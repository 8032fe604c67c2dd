using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using NGSolutionGlobals;
namespace NGConfigTabContent
{
    public partial class UDIConfigContent : UserControl
    {
        /// <summary>
        /// Backing property for the scanner; setting it through SetGlobalScanner or a binding
        /// triggers GlobalScannerPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty GlobalScannerProperty =
           DependencyProperty.Register("GlobalScanner", typeof(Scanner),
           typeof(UDIConfigContent),
           new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None,
           new PropertyChangedCallback(GlobalScannerPropertyChanged)));

        public Scanner GlobalScanner
        {
            get { return (Scanner)GetValue(GlobalScannerProperty); }
            set { SetValue(GlobalScannerProperty, value); }
        }

        /// <summary>
        /// The getter is not null-checked, so assigning a null scanner here would throw; only
        /// UdiParameterCat is guarded.
        /// </summary>
        private static void GlobalScannerPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            UDIConfigContent ucc = depObj as UDIConfigContent;
            if (ucc != null)
            {
                if (ucc.GlobalScanner.UdiParameterCat != null)
                {
                    // The standards collection is passed in but not read; the header rebuilds its
                    // combobox from ParsingStandards through SetScanner instead.
                    ucc.UpdateParsingStanderds(ucc.GlobalScanner.UdiParameterCat.GlobalData.UDIStandards);
                }
            }
        }

        /// <summary>
        /// Guards the Loaded handler, which WPF can raise again each time the control is re-added
        /// to the visual tree.
        /// </summary>
        private bool isInitialized;

        private bool includeParanthesisInAI ;

        private bool includeNumberInAI;

        /// <summary>
        /// -1 means nothing has been backed up yet; BackUpOtherSettings overwrites it before any
        /// restore.
        /// </summary>
        private int replaceDecimalPointsValue = -1;

        private int discardBarcodesNotMatchingWithUdiRuleValue = -1;

        public int CurrentIndex { get; set; }

        public UDIConfigContent()
        {
            InitializeComponent();
            GenerateEventHandlers();
        }

        private void UDIConfigContent_Loaded(object sender, RoutedEventArgs e)
        {
            // Initialize runs once only; later loads keep the organizer's existing state.
            if (!isInitialized)
            {    
                // Initializing the rule organizer
                if (GlobalScanner.UdiParameterCat.UDISetting != GlobalEnumerations.DataFormattingSettings.NONE)
                {
                    // Skipped when the UDI setting is NONE, so the organizer stays uninitialized
                    // until this control is loaded again with another setting.
                    ucConfigRuleOrganizer.Initialize();
                }

                isInitialized = true;
            }
        }

        /// <summary>
        /// Method to update the available parsing standards in the combobox. This is used so that as soon as the
        /// parsing standards are read from the scanner, they are updated into the UI.
        /// </summary>
        /// <param name="ParsingStanderds"></param>
        private void UpdateParsingStanderds(ObservableCollection<UDIStandard> ParsingStanderds)
        {
            // Items must be empty before SetScanner assigns ItemsSource, since WPF throws when
            // ItemsSource is set while Items has entries; a previous scanner's ItemsSource is
            // released first, as Items cannot be cleared while it is in use.
            ucConfigHeaderContent.cmbParsingStandard.ItemsSource = null;
            ucConfigHeaderContent.cmbParsingStandard.Items.Clear();
            Scanner globalScanner = this.GlobalScanner;
            ucConfigHeaderContent.SetScanner(ref globalScanner);
        }

        public void SetGlobalScanner(ref Scanner GlobalScanner)
        {
            // A scanner without UDI parameters leaves the control untouched, including its
            // previous scanner and visibility.
            if (GlobalScanner.UdiParameterCat != null)
            {
                // Setting the dependency property also refreshes the header through
                // GlobalScannerPropertyChanged, so the rule organizer is set after the header.
                this.GlobalScanner = GlobalScanner;

                this.LayoutRoot.DataContext = this.GlobalScanner.UdiParameterCat;

                this.ucConfigRuleOrganizer.SetScanner(ref GlobalScanner);

                //If there are rules that are not decodable, hide existing UDI rules and show the clone widget instead.
                if (this.GlobalScanner.UdiParameterCat.UndecodableRulesPresent)
                {
                    // Undecodable rules cannot be edited here, so only the clone view is offered;
                    // both views share grid row 1 and exactly one is visible.
                    ucConfigHeaderContent.HideProgrammingUI();
                    ucConfigRuleOrganizer.Visibility = Visibility.Hidden;
                    ucConfigClone.Visibility = Visibility.Visible;
                }
                else
                {
                    ucConfigHeaderContent.ShowProgrammingUI();
                    ucConfigRuleOrganizer.Visibility = Visibility.Visible;
                    ucConfigClone.Visibility = Visibility.Hidden;
                }
            }           
        }

        //event handlers on this
        private void GenerateEventHandlers()
        {
            // Menu bar events bubble up from the header, so handlers are attached on this control
            // rather than on the menu bar.
            this.AddHandler(UDIConfigMenuBar.BackEvent, new RoutedEventHandler(OnBackButtonEvent));
            this.AddHandler(UDIConfigMenuBar.MemViewEvent, new RoutedEventHandler(OnMemoryViewEvent));
            this.AddHandler(UDIConfigMenuBar.OtherSettingsEvent, new RoutedEventHandler(OnOtherSettingsEvent));
            this.AddHandler(UDIConfigMenuBar.EnableUDIParsingEvent, new RoutedEventHandler(OnEnableUDIParsingEvent));
        }

        private void OnBackButtonEvent(object sender, RoutedEventArgs e)
        {
            // Raises ConfigSummary's change-item event so the enclosing summary leaves the UDI
            // page.
            RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.UDIConfig);
        }

        private void OnMemoryViewEvent(object sender, RoutedEventArgs e)
        {
            // Message Box Creation
            NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
            // This dialog receives only the UDI parameters, not the whole scanner.
            msgBox.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UDIMemory, GlobalScanner.UdiParameterCat);

            //Keeping owner as the main window
            msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

            ////Showing the message box
            msgBox.ShowDialog();
        }

        private void OnOtherSettingsEvent(object sender, RoutedEventArgs e)
        {
            // Backup existing values since, if we don't click OK, then it needs to be reverted
            BackUpOtherSettings();
 
            // Message Box Creation
            NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
            msgBox.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UDIOtherSettings, this.GlobalScanner);

            //Keeping owner as the main window
            msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

            ////Showing the message box
            msgBox.ShowDialog();

            // Memory is refreshed even after Cancel; a non-SUCCESS code also reverts, so a
            // confirmed change that fails the refresh is undone.
            GlobalEnumerations.UDIReturnCodes retCode = GlobalScanner.UdiParameterCat.RefreshMemory();
            // If we don't click OK, then restore settings
            if (msgBox.ActionType != GlobalEnumerations.MessageActionType.OK || retCode!=GlobalEnumerations.UDIReturnCodes.SUCCESS)
            {
                ReStoreOtherSettings();
            }
        }

        private void OnEnableUDIParsingEvent(object sender, RoutedEventArgs e)
        {
            // Message Box Creation
            NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
            msgBox.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UDIActivateParsing, this.GlobalScanner);

            //Keeping owner as the main window
            msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

            ////Showing the message box
            msgBox.ShowDialog();

            // Only YES switches to the programming view; any other answer leaves the visibility as
            // it was.
            if (msgBox.ActionType == GlobalEnumerations.MessageActionType.YES)
            {
                // If we confirm, show the ui for programming.
                ucConfigHeaderContent.ShowProgrammingUI();
                ucConfigRuleOrganizer.Visibility = Visibility.Visible;
                ucConfigClone.Visibility = Visibility.Hidden;
            }
        }

        private void RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions areaChoice)
        {
            NGConfigChangeItemRoutedEventArgs newEventArgs = new NGConfigChangeItemRoutedEventArgs();
            newEventArgs.ChangeItem = areaChoice;
            newEventArgs.RoutedEvent = ConfigSummary.ChangeItemSelectedEvent;
            newEventArgs.Source = this;
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Save the other settings data in local variables
        /// </summary>
        private void BackUpOtherSettings()
        {
            includeParanthesisInAI = GlobalScanner.UdiParameterCat.IncludeParanthesisInAI;
            includeNumberInAI = GlobalScanner.UdiParameterCat.IncludeNumberInAI;
            replaceDecimalPointsValue = GlobalScanner.UdiParameterCat.ReplaceDecimalPointsValue;
            discardBarcodesNotMatchingWithUdiRuleValue = GlobalScanner.UdiParameterCat.DiscardBarcodesNotMatchingWithUdiRuleValue;
        }

        /// <summary>
        /// Restore the values from local settings to the scanner object. This will ensure that
        /// UI changes are shown if any.
        /// </summary>
        private void ReStoreOtherSettings()
        {
            GlobalScanner.UdiParameterCat.IncludeParanthesisInAI = includeParanthesisInAI;
            GlobalScanner.UdiParameterCat.IncludeNumberInAI = includeNumberInAI;
            GlobalScanner.UdiParameterCat.ReplaceDecimalPointsValue = replaceDecimalPointsValue;
            GlobalScanner.UdiParameterCat.DiscardBarcodesNotMatchingWithUdiRuleValue = discardBarcodesNotMatchingWithUdiRuleValue;

            // Reselect the applicable item in the options
            foreach (UDIOtherSettingsOption udiOtherSettingItem in GlobalScanner.UdiParameterCat.DecimalPointContentOptions)
            {
                // Exactly the options whose Value equals the restored value end up selected; with
                // no match none is selected.
                udiOtherSettingItem.IsSelected = (udiOtherSettingItem.Value == replaceDecimalPointsValue);
            }
            foreach (UDIOtherSettingsOption udiOtherSettingItem in GlobalScanner.UdiParameterCat.DiscardBarcodesOptions)
            {
                udiOtherSettingItem.IsSelected = (udiOtherSettingItem.Value == discardBarcodesNotMatchingWithUdiRuleValue);
            }
        }

        /// <summary>
        /// Shows a one-time notice when the UDI setting relies on the first parsing standard and it
        /// is disabled.
        /// </summary>
        internal void ShowHelpMessage()
        {
            //Don't show the warning for cloning UDI
            if (GlobalScanner.UdiParameterCat.UndecodableRulesPresent)
            {
                return;
            }

            GlobalEnumerations.MessageDialogType udiEnableNotificationType = GlobalEnumerations.MessageDialogType.NONE;

            // Indexes ParsingStandards by key 0, so that entry must exist or the lookup throws.
            if (GlobalScanner.UdiParameterCat.UDISetting == GlobalEnumerations.DataFormattingSettings.AddRuleType1AndMaintainUserRules && !GlobalScanner.UdiParameterCat.ParsingStandards[0].IsEnabled)
            {
                udiEnableNotificationType = GlobalEnumerations.MessageDialogType.UDIType1Rule;
            }
            else if (GlobalScanner.UdiParameterCat.UDISetting == GlobalEnumerations.DataFormattingSettings.ClearRulesAndAddUDIRuleToRuleType1 && !GlobalScanner.UdiParameterCat.ParsingStandards[0].IsEnabled)
            {
                udiEnableNotificationType = GlobalEnumerations.MessageDialogType.UDIType1Rule2;
            }

            if (udiEnableNotificationType != GlobalEnumerations.MessageDialogType.NONE)
            {
                NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
                msgBox.SetMessageDialogType(udiEnableNotificationType, this.GlobalScanner.UdiParameterCat);

                //Keeping owner as the main window
                msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

                ////Showing the message box
                msgBox.ShowDialog();
            }
        }
    }
}
