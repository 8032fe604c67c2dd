/*
 * A WPF user control that lets the user pick how a scanner formats its data: none, append Enter,
 * append Tab, or advanced. SetGlobalScanner stores the scanner and calls SetModifyData.
 * SetModifyData reads the current settings of the ADF, DL, MDF and UDI categories and checks the
 * matching option. The option Checked handlers rewrite those category settings and ask the user
 * through MessageDialog before they replace non-default ("complex") data. Each handler then raises
 * a change-item routed event, a CONFIG_MODIFIED action event, or both. The isFirstRound flag is
 * shared by SetGlobalScanner, SetModifyData and the Enter/Tab handlers, and decides whether
 * picking Enter or Tab prompts the user or clears complex settings without asking.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using NGSolutionGlobals;
using NGApplicationManager;
using NGDialogs;
using static NGSolutionGlobals.GlobalEnumerations;

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for ConfigModifyDataContent.xaml
    /// </summary>
    public partial class ConfigModifyDataContent : UserControl
    {

        #region GLOBAL SCANNER DP

        /// <summary>
        /// Registers GlobalScanner with a null default and an empty change callback. Assigning the
        /// property directly therefore only stores the scanner; SetGlobalScanner is the path that
        /// also loads the option state through SetModifyData.
        /// </summary>
        public static readonly DependencyProperty GlobalScannerProperty =
           DependencyProperty.Register("GlobalScanner", typeof(Scanner), typeof(ConfigModifyDataContent),
           new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, GlobalScannerPropertyChanged));

        /// <summary>
        /// Most members below dereference this value without a null check, so it must be set before
        /// they run; optAdvanced_Checked is the only one that checks it for null.
        /// </summary>
        public NGSolutionGlobals.Scanner GlobalScanner
        {
            get { return (NGSolutionGlobals.Scanner)GetValue(GlobalScannerProperty); }
            set { SetValue(GlobalScannerProperty, value); }
        }

        private static void GlobalScannerPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// While true, checking Enter or Tab clears complex settings without a prompt and then
        /// clears the flag; while false, the same action shows the COMPLEX_FORMAT dialog if complex
        /// data exists. SetModifyData clears it in every branch except the APPEND_ENTER and
        /// APPEND_TAB cases.
        /// </summary>
        bool isFirstRound = true;
        public ConfigModifyDataContent()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to rbBasic and rbAdvanced, which
            // exist only once the XAML is loaded.
            UpdateGroupName();
        }

        /// <summary>
        /// The ref parameter is only read. isFirstRound is assigned before SetModifyData because
        /// SetModifyData checks option buttons. Those buttons raise Checked events, and the Enter
        /// and Tab handlers read the flag when they handle them.
        /// </summary>
        public void SetGlobalScanner(ref Scanner globalScanner, bool isFirstRun)
        {
            isFirstRound = isFirstRun;
            this.GlobalScanner = globalScanner;
            SetModifyData();
        }

        /// <summary>
        /// Refreshes the four status rows: prefix/suffix, ADF, DL and multicode. Each row either
        /// shows its image with RulePresent text in bold green, or hides the image with
        /// NoRulePresent text in normal dark gray. A row whose category is null, invalid or
        /// unsupported is not touched, so it keeps whatever state it had before. GlobalScanner must
        /// be non-null.
        /// </summary>
        public void UpdateComplexFormattingStates()
        {
            // The prefix/suffix row and the ADF row both depend on the ADF category, so both are
            // skipped when that category is missing or not valid.
            if (GlobalScanner.ADFParameterCat != null && GlobalScanner.ADFParameterCat.IsValid)
            {
                // A prefix/suffix rule counts as present for any setting other than
                // NO_PREFIX_SUFFIX, whether or not the ADF rules themselves are default.
                if (GlobalScanner.ADFParameterCat.PrefixSuffixSetting != NGSolutionGlobals.GlobalEnumerations.PrefixSuffixSettings.NO_PREFIX_SUFFIX)
                {
                    imgPrefSuffix.Visibility = Visibility.Visible;
                    tblPrefSuffixNote.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.RulePresent;
                    tblPrefSuffixNote.FontWeight = FontWeights.Bold;
                    tblPrefSuffixNote.Foreground = Brushes.Green;
                }
                else
                {
                    // Hidden rather than Collapsed keeps the image's layout space, so the note
                    // text stays where it is when the rule state changes.
                    imgPrefSuffix.Visibility = Visibility.Hidden;
                    tblPrefSuffixNote.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.NoRulePresent;
                    tblPrefSuffixNote.FontWeight = FontWeights.Normal;
                    tblPrefSuffixNote.Foreground = Brushes.DarkGray;
                }

                if (!GlobalScanner.ADFParameterCat.IsDefault)
                {
                    imgADF.Visibility = Visibility.Visible;
                    tblADFNote.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.RulePresent;
                    tblADFNote.FontWeight = FontWeights.Bold;
                    tblADFNote.Foreground = Brushes.Green;
                }
                else
                {
                    imgADF.Visibility = Visibility.Hidden;
                    tblADFNote.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.NoRulePresent;
                    tblADFNote.FontWeight = FontWeights.Normal;
                    tblADFNote.Foreground = Brushes.DarkGray;
                }
            }

            // Unlike the ADF and MDF checks, the DL row uses IsSupported rather than IsValid.
            if (GlobalScanner.DLParsingParameterCat != null && GlobalScanner.DLParsingParameterCat.IsSupported)
            {
                if (!GlobalScanner.DLParsingParameterCat.IsDefault)
                {
                    imgDL.Visibility = Visibility.Visible;
                    tblDLNote.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.RulePresent;
                    tblDLNote.FontWeight = FontWeights.Bold;
                    tblDLNote.Foreground = Brushes.Green;
                }
                else
                {
                    imgDL.Visibility = Visibility.Hidden;
                    tblDLNote.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.NoRulePresent;
                    tblDLNote.FontWeight = FontWeights.Normal;
                    tblDLNote.Foreground = Brushes.DarkGray;
                }
            }

            // The multicode row is refreshed when at least one of its two sources exists: a valid
            // MDF category or a supported UDI category.
            if ((GlobalScanner.MDFParameterCat != null && GlobalScanner.MDFParameterCat.IsValid) || (GlobalScanner.UdiParameterCat != null && GlobalScanner.UdiParameterCat.IsSupported))
            {
                bool multicodeSelected = false;

                // MDF is tested first, so when both MDF and UDI are non-default, rdoMDF is checked
                // and rdoUDI is not. When neither is non-default, no radio button is changed here
                // and only the note shows NoRulePresent.
                if (GlobalScanner.MDFParameterCat != null && !GlobalScanner.MDFParameterCat.IsDefault)
                {
                    multicodeSelected = true;
                    rdoMDF.IsChecked = true;
                }
                else if (GlobalScanner.UdiParameterCat != null && !GlobalScanner.UdiParameterCat.IsDefault)
                {
                    multicodeSelected = true;
                    rdoUDI.IsChecked = true;
                }


                if (multicodeSelected)
                {
                    imgMulticode.Visibility = Visibility.Visible;
                    tblMulticodeNote.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.RulePresent;
                    tblMulticodeNote.FontWeight = FontWeights.Bold;
                    tblMulticodeNote.Foreground = Brushes.Green;
                }
                else
                {
                    imgMulticode.Visibility = Visibility.Hidden;
                    tblMulticodeNote.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.NoRulePresent;
                    tblMulticodeNote.FontWeight = FontWeights.Normal;
                    tblMulticodeNote.Foreground = Brushes.DarkGray;
                }
            }
        }

        #region PRIVATE METHODS
        /// <summary>
        /// RadioButton groups are matched by GroupName. Adding this instance's hash code keeps
        /// rbBasic and rbAdvanced together in one group and, where hash codes differ, apart from
        /// the same buttons in another instance of this control.
        /// </summary>
        private void UpdateGroupName()
        {
            string GuiID = this.GetHashCode().ToString();

            rbBasic.GroupName = "FormattingOptions" + GuiID;
            rbAdvanced.GroupName = "FormattingOptions" + GuiID;
        }

        /// <summary>
        /// Checks the categories in a fixed order: ADF, then DL, MDF and UDI. The first case that
        /// selects an option returns. NOT_USED, and any setting with no case, falls through to the
        /// next category, and if none returns, optNone is checked. Example: ADF is NOT_USED, DL is
        /// unsupported and MDF is MDF_CIP. The ADF case clears isFirstRound and breaks, DL is
        /// skipped, and the MDF case checks rbAdvanced and optAdvanced and returns.
        /// </summary>
        private void SetModifyData()
        {
            if (GlobalScanner.ADFParameterCat != null)
            {
                switch (GlobalScanner.ADFParameterCat.ADFSetting)
                {
                    // break, not return, so a category that is not in use lets the next category
                    // decide the option.
                    case DataFormattingSettings.NOT_USED:
                        isFirstRound = false;
                        break;

                    // Unlike the other branches, this one leaves isFirstRound as SetGlobalScanner
                    // set it. If the Enter handler runs for this check with the flag still true,
                    // it clears complex settings without a prompt.
                    case DataFormattingSettings.APPEND_ENTER:
                        optApendEnter.IsChecked = true;
                        return;

                    case DataFormattingSettings.APPEND_TAB:
                        optApendTab.IsChecked = true;
                        return;

                    case DataFormattingSettings.BASIC_PREFIX:
                    case DataFormattingSettings.BASIC_SUFFIX:
                        isFirstRound = false;
                        // The chained assignment runs right to left, so rbBasic is checked before
                        // optAdvanced. optAdvanced_Checked, if it runs for this check, then picks
                        // rbBasic or rbAdvanced again from the prefix/suffix setting.
                        optAdvanced.IsChecked = rbBasic.IsChecked = true;
                        return;

                    case DataFormattingSettings.ADV_TEMPLATE:
                    case DataFormattingSettings.ADV_TEMPLATE_EXTENDED:
                        isFirstRound = false;
                        optAdvanced.IsChecked = rbAdvanced.IsChecked = true;
                        return;

                    case DataFormattingSettings.COMPLEX_EXISTING:
                        //handle in advanced settings
                        isFirstRound = false;
                        optAdvanced.IsChecked = true;
                        return;
                }
            }

            // DL is considered only when the category also reports IsSupported. The ADF, MDF and
            // UDI categories need only be non-null.
            if (GlobalScanner.DLParsingParameterCat != null && GlobalScanner.DLParsingParameterCat.IsSupported)
            {
                switch (GlobalScanner.DLParsingParameterCat.DLSetting)
                {
                    case DataFormattingSettings.NOT_USED:
                        isFirstRound = false;
                        break;

                    case DataFormattingSettings.COMPLEX_EXISTING:
                        //handle in advanced settings
                        isFirstRound = false;
                        optAdvanced.IsChecked = true;
                        return;

                    case DataFormattingSettings.IDENTIFY_AND_PARSE:
                    case DataFormattingSettings.IDENTIFY_AND_PARSE_EXTENDED:
                        isFirstRound = false;
                        optAdvanced.IsChecked = rbAdvanced.IsChecked = true;
                        return;
                }
            }

            if (GlobalScanner.MDFParameterCat != null)
            {
                switch (GlobalScanner.MDFParameterCat.MDFSetting)
                {
                    case DataFormattingSettings.NOT_USED:
                        isFirstRound = false;
                        break;

                    case DataFormattingSettings.COMPLEX_EXISTING:
                        //handle in advanced settings
                        isFirstRound = false;
                        optAdvanced.IsChecked = true;
                        return;

                    case DataFormattingSettings.MDF_GENERIC:
                    case DataFormattingSettings.MDF_CIP:
                    case DataFormattingSettings.MDF_EMEA:
                        isFirstRound = false;
                        optAdvanced.IsChecked = rbAdvanced.IsChecked = true;
                        return;
                }
            }

            if (GlobalScanner.UdiParameterCat != null )
            {
                switch (GlobalScanner.UdiParameterCat.UDISetting)
                {
                    case DataFormattingSettings.NOT_USED:
                        isFirstRound = false;
                        break;

                    case DataFormattingSettings.COMPLEX_EXISTING:
                        //handle in advanced settings
                        isFirstRound = false;
                        optAdvanced.IsChecked = true;
                        return;

                    case DataFormattingSettings.UDI_ICC:
                    case DataFormattingSettings.UDI_GS1:
                    case DataFormattingSettings.UDI_UIDI:
                    case DataFormattingSettings.UDI_UII:
                        isFirstRound = false;
                        optAdvanced.IsChecked = rbAdvanced.IsChecked = true;
                        return;
                }
            }
            // Reached when every category is null, unsupported, NOT_USED, or has a setting with no
            // case, for example a UDI category whose setting is APPEND_TAB.
            optNone.IsChecked = true;
        }

        /// <summary>
        /// Shows the marker text next to the option matching the setting and collapses the other
        /// two markers; NOT_USED collapses all three. Any other setting leaves the markers
        /// unchanged, which is why callers pass only these four values.
        /// </summary>
        private void SetCaterSymbol(NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings setting)
        {
            switch (setting)
            {
                case DataFormattingSettings.NOT_USED:
                    tbloptApendEnter.Visibility = tbloptApendTab.Visibility = tbloptAdvanced.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case DataFormattingSettings.APPEND_ENTER:
                    tbloptApendEnter.Visibility = System.Windows.Visibility.Visible;
                    tbloptApendTab.Visibility = tbloptAdvanced.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case DataFormattingSettings.APPEND_TAB:
                    tbloptApendTab.Visibility = System.Windows.Visibility.Visible;
                    tbloptApendEnter.Visibility = tbloptAdvanced.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case DataFormattingSettings.COMPLEX_EXISTING:
                    tbloptAdvanced.Visibility = System.Windows.Visibility.Visible;
                    tbloptApendEnter.Visibility = tbloptApendTab.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Prepares the advanced panel for the current scanner in several steps. It collapses
        /// sections the scanner does not support, picks rbBasic or rbAdvanced, and hides rbAdvanced
        /// when no advanced section is left visible. It also turns simple ADF, DL and MDF settings
        /// into COMPLEX_EXISTING. With a null GlobalScanner, all of that is skipped, but the marker
        /// is still set and CONFIG_MODIFIED is still raised.
        /// </summary>
        private void optAdvanced_Checked(object sender, RoutedEventArgs e)
        {
            if (GlobalScanner != null)
            {
                // When the scanner lacks prefix/suffix support, the Basic choice and its grid are
                // collapsed and neither radio button is checked in this chain. Otherwise Basic is
                // chosen if a prefix/suffix rule exists, and Advanced if not.
                if (!GlobalScanner.IsSuffixPrefixSupported)
                {
                    rbBasic.Visibility = System.Windows.Visibility.Collapsed;
                    grdPrefSuffix.Visibility = System.Windows.Visibility.Collapsed;
                } 
                else if (GlobalScanner.ADFParameterCat != null && GlobalScanner.ADFParameterCat.PrefixSuffixSetting != NGSolutionGlobals.GlobalEnumerations.PrefixSuffixSettings.NO_PREFIX_SUFFIX)
                    rbBasic.IsChecked = true;
                else
                    rbAdvanced.IsChecked = true;

                // Sections are only ever collapsed in this handler; nothing in this class makes
                // grdADF, grdDL or grdScriptingCapabilities visible again.
                if (!GlobalScanner.IsADFSupported)
                {
                    grdADF.Visibility = System.Windows.Visibility.Collapsed;
                }

                if (!GlobalScanner.IsDLSupported)
                {
                    grdDL.Visibility = System.Windows.Visibility.Collapsed;
                }

                if ((GlobalScanner.IsMDFSupported) || ((GlobalScanner.IsUDISupported)))
                {
                    if (!GlobalScanner.IsMDFSupported)
                    {
                        rdoMDF.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    // All three UDI standard buttons start collapsed. Each one is shown again only
                    // if some entry in ParsingStandards has the matching AttributeID, so a scanner
                    // listing two of the IDs shows exactly two buttons.
                    rdoUDI.Visibility = System.Windows.Visibility.Collapsed;
                    rdoGS1.Visibility = System.Windows.Visibility.Collapsed;
                    rdoICC.Visibility = System.Windows.Visibility.Collapsed;

                    if (GlobalScanner.IsUDISupported)
                    {
                        // Reads UdiParameterCat without a null check, so IsUDISupported being true
                        // must imply that the category exists.
                        foreach (UDIStandard standard in GlobalScanner.UdiParameterCat.ParsingStandards.Values)
                        {
                            if (standard.AttributeID == "881")
                            {
                                rdoUDI.Visibility = System.Windows.Visibility.Visible;
                            }
                            else if (standard.AttributeID == "882")
                            {
                                rdoGS1.Visibility = System.Windows.Visibility.Visible;
                            }
                            else if (standard.AttributeID == "883")
                            {
                                rdoICC.Visibility = System.Windows.Visibility.Visible;
                            }
                        }
                    }
                }
                else
                {
                    grdScriptingCapabilities.Visibility = System.Windows.Visibility.Collapsed;
                }

                // rbAdvanced has nothing to configure when all three advanced sections are hidden,
                // so it is collapsed in that case.
                if ((grdADF.Visibility != System.Windows.Visibility.Visible) && (grdDL.Visibility != System.Windows.Visibility.Visible) && (grdScriptingCapabilities.Visibility != System.Windows.Visibility.Visible))
                {
                    rbAdvanced.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    rbAdvanced.Visibility = System.Windows.Visibility.Visible;
                }

                // Settings that are already advanced are kept. Only NOT_USED, APPEND_ENTER and
                // APPEND_TAB become COMPLEX_EXISTING; for example, an ADF setting of APPEND_TAB
                // becomes COMPLEX_EXISTING. The UDI category is not converted here.
                if (GlobalScanner.ADFParameterCat != null)
                {
                    if (GlobalScanner.ADFParameterCat.ADFSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.NOT_USED ||
                        GlobalScanner.ADFParameterCat.ADFSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.APPEND_ENTER ||
                        GlobalScanner.ADFParameterCat.ADFSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.APPEND_TAB)
                    {
                        GlobalScanner.ADFParameterCat.ADFSetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.COMPLEX_EXISTING;
                    }
                }

                if (GlobalScanner.DLParsingParameterCat != null)
                {
                    if (GlobalScanner.DLParsingParameterCat.DLSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.NOT_USED ||
                        GlobalScanner.DLParsingParameterCat.DLSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.APPEND_ENTER ||
                        GlobalScanner.DLParsingParameterCat.DLSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.APPEND_TAB)
                    {
                        GlobalScanner.DLParsingParameterCat.DLSetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.COMPLEX_EXISTING;
                    }
                }

                if (GlobalScanner.MDFParameterCat != null)
                {
                    if (GlobalScanner.MDFParameterCat.MDFSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.NOT_USED ||
                        GlobalScanner.MDFParameterCat.MDFSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.APPEND_ENTER ||
                        GlobalScanner.MDFParameterCat.MDFSetting == NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.APPEND_TAB)
                    {
                        GlobalScanner.MDFParameterCat.MDFSetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.COMPLEX_EXISTING;
                    }
                }
            }

            // The marker is set for COMPLEX_EXISTING even when GlobalScanner is null, because it
            // does not depend on the scanner.
            SetCaterSymbol(DataFormattingSettings.COMPLEX_EXISTING);
            this.RaiseNGActionRoutedEvent(GlobalActions.CONFIG_MODIFIED);
        }

        /// <summary>
        /// Takes one of three paths. With complex data present and isFirstRound false, a modal
        /// dialog asks first, and any answer other than CONTINUE_WITHOUT_SAVE puts the UI back on
        /// Advanced and changes nothing. With isFirstRound true, complex settings are cleared
        /// without a prompt. With no complex data and the flag false, it goes straight on. Every
        /// path that continues sets the ADF setting to APPEND_ENTER and raises both events.
        /// </summary>
        private void optApendEnter_Checked(object sender, RoutedEventArgs e)
        {
            if (IsComplexDataAvailable() && !isFirstRound)
            {
                MessageDialog md = new MessageDialog();
                md.SetMessageDialogType(MessageDialogType.COMPLEX_FORMAT, null);
                md.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;
                md.ShowDialog();

                if (md.ActionType != MessageActionType.CONTINUE_WITHOUT_SAVE)
                {
                    // Unchecking this option first and then checking optAdvanced returns the
                    // selection to Advanced. If optAdvanced_Checked runs for that check, it redoes
                    // its conversion and raises CONFIG_MODIFIED.
                    optApendEnter.IsChecked = false;
                    optAdvanced.IsChecked = true;
                    return;
                }
            }
            else if (isFirstRound)
            {
                // Only this path calls CleanComplexSettings. The flag is then cleared, so any
                // later choice of Enter or Tab goes through the prompt path instead.
                CleanComplexSettings();
                isFirstRound = false;
            }

            if (GlobalScanner.ADFParameterCat != null)
            {
                GlobalScanner.ADFParameterCat.ADFSetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.APPEND_ENTER;
            }

            this.SetCaterSymbol(DataFormattingSettings.APPEND_ENTER);

            // The change-item event names the area that changed. The action event then reports
            // CONFIG_MODIFIED separately through its own routed event.
            this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.DATA_FORMATTING_CONFIG_CHANGED);
            this.RaiseNGActionRoutedEvent(GlobalActions.CONFIG_MODIFIED);
        }

        /// <summary>
        /// Raises NGActionRoutedEvent from this control with the given action. Elements above it
        /// that handle that event receive the action.
        /// </summary>
        private void RaiseNGActionRoutedEvent(GlobalEnumerations.GlobalActions GlobalAction)
        {
            NGSolutionGlobals.NGGlobalActionsRoutedEventArgs args = new NGSolutionGlobals.NGGlobalActionsRoutedEventArgs();
            args.ConfigMenuAction = GlobalAction; ;
            args.RoutedEvent = NGSolutionGlobals.NGGlobalActionsRoutedEvents.NGActionRoutedEvent; ;
            RaiseEvent(args);
        }

        /// <summary>
        /// Same three paths as optApendEnter_Checked. The only difference is that continuing stores
        /// APPEND_TAB and shows the Tab marker.
        /// </summary>
        private void optApendTab_Checked(object sender, RoutedEventArgs e)
        {
            if (IsComplexDataAvailable() && !isFirstRound)
            {
                MessageDialog md = new MessageDialog();
                md.SetMessageDialogType(MessageDialogType.COMPLEX_FORMAT, null);
                md.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

                md.ShowDialog();

                if (md.ActionType != MessageActionType.CONTINUE_WITHOUT_SAVE)
                {
                    optApendTab.IsChecked = false;
                    optAdvanced.IsChecked = true;
                    return;
                }
            }
            else if (isFirstRound)
            {
                CleanComplexSettings();
                isFirstRound = false;
            }

            if (GlobalScanner.ADFParameterCat != null)
            {
                GlobalScanner.ADFParameterCat.ADFSetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.APPEND_TAB;
            }

            this.SetCaterSymbol(DataFormattingSettings.APPEND_TAB);

            this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.DATA_FORMATTING_CONFIG_CHANGED);
            this.RaiseNGActionRoutedEvent(GlobalActions.CONFIG_MODIFIED);
        }

        /// <summary>
        /// Unlike the Enter and Tab handlers, this one prompts whenever complex data exists,
        /// whatever the value of isFirstRound. If it continues, all four categories that exist are
        /// set to NOT_USED and every marker is collapsed.
        /// </summary>
        private void optNone_Checked(object sender, RoutedEventArgs e)
        {
            if (IsComplexDataAvailable())
            {
                MessageDialog md = new MessageDialog();
                md.SetMessageDialogType(MessageDialogType.COMPLEX_FORMAT, null);
                md.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;
                md.ShowDialog();

                if (md.ActionType != MessageActionType.CONTINUE_WITHOUT_SAVE)
                {
                    optNone.IsChecked = false;
                    optAdvanced.IsChecked = true;
                    return;
                }
            }

            if (GlobalScanner.ADFParameterCat != null)
            {
                GlobalScanner.ADFParameterCat.ADFSetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.NOT_USED;
            }

            if (GlobalScanner.DLParsingParameterCat != null)
            {
                GlobalScanner.DLParsingParameterCat.DLSetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.NOT_USED;
            }

            if (GlobalScanner.MDFParameterCat != null)
            {
                GlobalScanner.MDFParameterCat.MDFSetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.NOT_USED;
            }

            if (GlobalScanner.UdiParameterCat != null)
            {
                GlobalScanner.UdiParameterCat.UDISetting = NGSolutionGlobals.GlobalEnumerations.DataFormattingSettings.NOT_USED;
            }

            this.SetCaterSymbol(DataFormattingSettings.NOT_USED);

            this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.DATA_FORMATTING_CONFIG_CHANGED);
            this.RaiseNGActionRoutedEvent(GlobalActions.CONFIG_MODIFIED);
        }

        /// <summary>
        /// Counts as complex data any of these: an ADF category that is non-default or has a
        /// prefix/suffix rule, or a DL, MDF or UDI category that is non-default. Null categories
        /// are skipped, and the scanner's Is*Supported flags are not consulted.
        /// </summary>
        private bool IsComplexDataAvailable()
        {
            if (GlobalScanner.ADFParameterCat != null)
            {
                if (!GlobalScanner.ADFParameterCat.IsDefault ||
                    GlobalScanner.ADFParameterCat.PrefixSuffixSetting != NGSolutionGlobals.GlobalEnumerations.PrefixSuffixSettings.NO_PREFIX_SUFFIX)
                    return true;
            }    
            
            if ((GlobalScanner.DLParsingParameterCat != null && !GlobalScanner.DLParsingParameterCat.IsDefault) 
                || (GlobalScanner.MDFParameterCat != null && !GlobalScanner.MDFParameterCat.IsDefault) 
                || (GlobalScanner.UdiParameterCat != null && !GlobalScanner.UdiParameterCat.IsDefault))
                return true;

            return false;
        }


        /// <summary>
        /// Clears prefix/suffix and advanced formatting through the scanner itself. The DL category
        /// is reset separately through the application manager, and only when the scanner supports
        /// DL.
        /// </summary>
        private void CleanComplexSettings()
        {
            GlobalScanner.ClearPrefixSuffixSettings();
            GlobalScanner.ClearAdvancedFormattingSettings();
            if (GlobalScanner.IsDLSupported)
                NGApplicationManager.ApplicationManager.GetManager().ResetToDefaults(GlobalScanner.DLParsingParameterCat);
        }


        /// <summary>
        /// Raises ConfigSummary.ChangeItemSelectedEvent with this control set explicitly as Source.
        /// The ChangeItem value tells listeners which configuration area to open or refresh.
        /// </summary>
        private void RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            NGSolutionGlobals.NGConfigChangeItemRoutedEventArgs args = new NGSolutionGlobals.NGConfigChangeItemRoutedEventArgs();
            args.ChangeItem = AreaChoice;
            args.RoutedEvent = ConfigSummary.ChangeItemSelectedEvent;
            args.Source = this;
            this.RaiseEvent(args);
        }

        //----------------
        //handle trigger
        //----------------
        private void btnEditLinkPrefSuffix_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when the ADF category is null. If any supported category holds
            // non-default data, the PRESERVE_DATA_SETTINGS dialog appears, and any answer other
            // than CONTINUE_WITHOUT_SAVE cancels the edit. The DL, MDF and UDI terms dereference
            // their categories whenever the matching Is*Supported flag is true, so each flag must
            // imply its category exists. Evaluation stops at the first term that is true.
            if (GlobalScanner.ADFParameterCat != null)
            {
                if ((GlobalScanner.IsADFSupported && GlobalScanner.ADFParameterCat.IsValid && !GlobalScanner.ADFParameterCat.IsDefault) 
                    || (GlobalScanner.IsDLSupported && !GlobalScanner.DLParsingParameterCat.IsDefault)
                    || (GlobalScanner.IsMDFSupported && GlobalScanner.MDFParameterCat.IsValid && !GlobalScanner.MDFParameterCat.IsDefault)
                    || (GlobalScanner.IsUDISupported && !GlobalScanner.UdiParameterCat.IsDefault))
                {
                    if (ShowDialog(MessageDialogType.PRESERVE_DATA_SETTINGS))
                        return;
                }

                // Setting BASIC_PREFIX before raising ADF_CONFIG_CHANGED lets the handler of that
                // event see the basic prefix mode already stored.
                GlobalScanner.ADFParameterCat.ADFSetting = DataFormattingSettings.BASIC_PREFIX;
                this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.ADF_CONFIG_CHANGED);
            }
        }

        private void btnEditLinkADF_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalScanner.ADFParameterCat != null)
            {
                // Prompts only when a prefix/suffix rule exists. Returning true means the user
                // declined, so the ADF setting is left untouched.
                if (ShowSwitchingDialog())
                    return;

                GlobalScanner.ADFParameterCat.ADFSetting = DataFormattingSettings.ADV_TEMPLATE_EXTENDED;
                this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.ADF_EXTENDED_CONFIG_CHANGED);
            }
        }

        private void btnEditLinkDL_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalScanner.DLParsingParameterCat != null)
            {
                // The ADF null test comes first because ShowSwitchingDialog reads ADFParameterCat;
                // without an ADF category the DL edit proceeds with no prompt.
                if (GlobalScanner.ADFParameterCat != null && ShowSwitchingDialog())
                    return;
                
                GlobalScanner.DLParsingParameterCat.DLSetting = DataFormattingSettings.IDENTIFY_AND_PARSE_EXTENDED;
                this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.DL_CONFIG_CHANGED);
            }
        }

        private void btnEditLinkMulticode_Click(object sender, RoutedEventArgs e)
        {
            // Reads rdoMDF.IsChecked.Value, so the MDF button's IsChecked must not be null when
            // this runs.
            if (rdoMDF.IsChecked.Value)
            {
                if (GlobalScanner.MDFParameterCat != null)
                {
                    if (GlobalScanner.ADFParameterCat != null && ShowSwitchingDialog())
                        return;

                    // When UDI already holds non-default data, the user is asked whether to keep
                    // it. Keeping it reselects rdoUDI and returns without changing the MDF
                    // setting.
                    if (GlobalScanner.UdiParameterCat != null && !GlobalScanner.UdiParameterCat.IsDefault && ShowDialog(MessageDialogType.KEEP_UDI_DATA))
                    {
                        rdoUDI.IsChecked = true;
                        return;
                    }

                    GlobalScanner.MDFParameterCat.MDFSetting = DataFormattingSettings.MDF_GENERIC;
                    this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.MDF_CONFIG_CHANGED);
                }
            }
            else if (rdoUDI.IsChecked.Value || rdoGS1.IsChecked.Value || rdoICC.IsChecked.Value)
            {
                if (GlobalScanner.UdiParameterCat != null)
                {
                    // When an ADF category exists, the switching prompt can cancel the edit.
                    // Otherwise prefix/suffix settings are cleared and BASIC_ADV_RESET is raised
                    // before any UDI change.
                    if (GlobalScanner.ADFParameterCat != null)
                    {
                        if (ShowSwitchingDialog())
                            return;

                        GlobalScanner.ClearPrefixSuffixSettings();
                        this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.BASIC_ADV_RESET);
                    }


                    // Keeping MDF data is offered, where the scanner has MDF, when MDF rules exist,
                    // or when MDF has non-default prefix/suffix values while UDI is still default.
                    // Keeping them reselects rdoMDF.
                    if (GlobalScanner.MDFParameterCat != null && (!GlobalScanner.MDFParameterCat.IsDefault || (!GlobalScanner.MDFParameterCat.IsPSDefault() && GlobalScanner.UdiParameterCat.IsDefault)))
                    {
                        if (ShowDialog(MessageDialogType.KEEP_MDF_DATA))
                        {
                            rdoMDF.IsChecked = true;
                            return;
                        }
                    }


                    // The else branch covers rdoUDI, since this block is entered only when one of
                    // the three UDI buttons is checked. Example: with rdoGS1 checked,
                    // SelectedParsingStandardIndex becomes 0 and UDISetting becomes UDI_GS1; with
                    // rdoICC checked, the index becomes 2.
                    if (rdoICC.IsChecked.Value)
                    {
                        GlobalScanner.UdiParameterCat.SelectedParsingStandardIndex = 2;
                        GlobalScanner.UdiParameterCat.UDISetting = DataFormattingSettings.UDI_ICC;
                    }
                    else if (rdoGS1.IsChecked.Value)
                    {
                        GlobalScanner.UdiParameterCat.SelectedParsingStandardIndex = 0;
                        GlobalScanner.UdiParameterCat.UDISetting = DataFormattingSettings.UDI_GS1;
                    }
                    else
                    {
                        GlobalScanner.UdiParameterCat.SelectedParsingStandardIndex = 0;
                        GlobalScanner.UdiParameterCat.UDISetting = DataFormattingSettings.UDI_UII;
                    }

                    this.RaiseChangeItemEvent(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.UDI_CONFIG_CHANGED);
                }
            }
        }

        /// <summary>
        /// Marking Unchecked as handled stops the routed event here, so ancestor handlers that do
        /// not ask for handled events never see it.
        /// </summary>
        private void rbBasic_Unchecked(object sender, RoutedEventArgs e)
        {
            e.Handled = true; 
        }

        private void rbAdvanced_Unchecked(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Returns true, meaning the caller should abort, only when a prefix/suffix rule exists and
        /// the user answered something other than CONTINUE_WITHOUT_SAVE. With no rule, no dialog is
        /// shown and false is returned. ADFParameterCat must be non-null.
        /// </summary>
        private bool ShowSwitchingDialog()
        {
            return GlobalScanner.ADFParameterCat.PrefixSuffixSetting != PrefixSuffixSettings.NO_PREFIX_SUFFIX && ShowDialog(MessageDialogType.SWITCH_SETTINGS);
        }

        /// <summary>
        /// Shows a modal dialog owned by the main window. The as cast leaves the dialog with no
        /// owner when the main window object is not a Window. Returns true for any answer other
        /// than CONTINUE_WITHOUT_SAVE, which every caller treats as cancel.
        /// </summary>
        private bool ShowDialog(MessageDialogType dialogType)
        {
            NGDialogs.MessageDialog md = new MessageDialog();
            md.SetMessageDialogType(dialogType, null);
            md.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;
            md.ShowDialog();

            return md.ActionType != MessageActionType.CONTINUE_WITHOUT_SAVE;
        }
    }
}
