/*
 * A navigation bar for a data-modification screen. Its buttons switch between the simple,
 * prefix/suffix and advanced views, go back, or ask for a new rule or a rule from a library.
 * Before a view change, the button handler calls ShowWarningMessage, which may show a modal dialog
 * owned by the main window, and the change is requested only if that returns true. Requests leave
 * as bubbling routed events: view and back actions raise ConfigSummary.ChangeItemSelectedEvent
 * carrying a ConfigurationGenericActions value, and rule requests use this control's two events.
 * The Mode property sets which rule docks are visible, and RuleCount, filled by SetADFRuleCount,
 * decides whether some modes need a confirmation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NGApplicationManager;
using NGConfigTabContent.Properties;
using NGDialogs;
using NGSolutionGlobals;
using FrameworkElement = System.Windows.FrameworkElement;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using ModifyDataMode = NGSolutionGlobals.GlobalEnumerations.ModifyDataMode;
using MessageDialogType = NGSolutionGlobals.GlobalEnumerations.MessageDialogType;
using MessageActionType = NGSolutionGlobals.GlobalEnumerations.MessageActionType;
using ConfigurationGenericActions = NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions;

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for ConfigModifyDataNavigation.xaml
    /// </summary>
    public partial class ConfigModifyDataNavigation : UserControl
    {
        public ConfigModifyDataNavigation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered with bubbling strategy, so any ancestor element can handle it.
        /// btnCreateNewRule_Click raises it.
        /// </summary>
        public static readonly RoutedEvent CreateNewRuleEvent =
            EventManager.RegisterRoutedEvent("CreateNewRule", RoutingStrategy.Bubble, typeof (RoutedEventHandler),
                                             typeof (ConfigModifyDataNavigation));

        public event RoutedEventHandler CreateNewRule
        {
            add { AddHandler(CreateNewRuleEvent, value); }
            remove { RemoveHandler(CreateNewRuleEvent, value); }
        }

        /// <summary>
        /// Bubbling event raised by btnAddLibraryRule_Click. A parent handles it the same way as
        /// CreateNewRule.
        /// </summary>
        public static readonly RoutedEvent AddRuleFromLibraryEvent =
            EventManager.RegisterRoutedEvent("AddRuleFromLibrary", RoutingStrategy.Bubble, typeof (RoutedEventHandler),
                                             typeof (ConfigModifyDataNavigation));

        public event RoutedEventHandler AddRuleFromLibrary
        {
            add { AddHandler(AddRuleFromLibraryEvent, value); }
            remove { RemoveHandler(AddRuleFromLibraryEvent, value); }
        }

        /// <summary>
        /// Unlike ModePropertyChanged, this method and ShowADFControls also set btnBack. Both leave
        /// btnBack visible.
        /// </summary>
        public void HideADFControls()
        {
            dkCreateRule.Visibility = Visibility.Collapsed;
            dkAddRuleLib.Visibility = Visibility.Collapsed;
            btnBack.Visibility = Visibility.Visible;
        }

        public void ShowADFControls()
        {
            dkCreateRule.Visibility = Visibility.Visible;
            dkAddRuleLib.Visibility = Visibility.Visible;
            btnBack.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// The default is SimpleMode. WPF calls ModePropertyChanged only when the value actually
        /// changes, so the default alone never runs it. ShowWarningMessage and btnBack_Click both
        /// branch on this value.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof (ModifyDataMode), typeof (ConfigModifyDataNavigation),
                                        new FrameworkPropertyMetadata(ModifyDataMode.SimpleMode,
                                                                      FrameworkPropertyMetadataOptions.None,
                                                                      ModePropertyChanged));

        public ModifyDataMode Mode
        {
            get { return (ModifyDataMode) GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Only AdvancedADFView shows the create-rule and library docks; every other listed mode
        /// collapses both. A mode not listed in the switch leaves their visibility unchanged.
        /// </summary>
        private static void ModePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            ConfigModifyDataNavigation depEdts = depObj as ConfigModifyDataNavigation;
            if (depEdts != null)
            {
                switch (depEdts.Mode)
                {
                    case ModifyDataMode.AddRuleFromGlobal:
                    case ModifyDataMode.AddRuleFromLib:
                        depEdts.dkCreateRule.Visibility = Visibility.Collapsed;
                        depEdts.dkAddRuleLib.Visibility = Visibility.Collapsed;
                        break;

                    case ModifyDataMode.AdvancedADFView:
                        depEdts.dkCreateRule.Visibility = Visibility.Visible;
                        depEdts.dkAddRuleLib.Visibility = Visibility.Visible;
                        break;

                    case ModifyDataMode.AdvancedView:
                    case ModifyDataMode.PrefixSuffixView:
                    case ModifyDataMode.SimpleMode:
                        depEdts.dkCreateRule.Visibility = Visibility.Collapsed;
                        depEdts.dkAddRuleLib.Visibility = Visibility.Collapsed;
                        break;
                }
            }
        }

        /// <summary>
        /// ShowWarningMessage reads this for AdvancedADFView and AddRuleFromGlobal: a count of 0
        /// lets navigation proceed without a dialog.
        /// </summary>
        private int ruleCount;

        public int RuleCount
        {
            get { return ruleCount; }
            set { ruleCount = value; }
        }

        public void SetADFRuleCount(ADFParaCat ADFCat)
        {
            try
            {
                // The count comes from the first rule set only. If RuleSets is empty or anything
                // on the path throws, the exception is swallowed and RuleCount keeps its previous
                // value. A null argument also leaves it unchanged.
                if (ADFCat != null)
                    RuleCount = ADFCat.RuleSets[0].Rules.Count;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collapses the prefix/suffix view button and its separator rectangles.
        /// </summary>
        public void HidePrefixSuffixLink()
        {
            rctPrefixSuffix.Visibility = Visibility.Collapsed;
            rctSimpleView.Visibility = Visibility.Collapsed;
            btnPrefixSuffixView.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sets only the two separator rectangles to visible.
        /// </summary>
        public void ShowPrefixSuffixLink()
        {
            rctPrefixSuffix.Visibility = Visibility.Visible;
            rctSimpleView.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns true when navigation may go ahead. In AddRuleFromLib it always asks with the
        /// navigate-without-saving warning. In AdvancedADFView and AddRuleFromGlobal it asks with
        /// the back-button warning only when RuleCount &gt; 0; for example, RuleCount 3 shows the
        /// dialog, while 0 returns true at once. Any other mode always asks with the back-button
        /// warning. TargetMode is passed to the dialog together with the type.
        /// </summary>
        private bool ShowWarningMessage(ModifyDataMode TargetMode)
        {
            if (Mode == ModifyDataMode.AddRuleFromLib)
            {
                MessageDialog WarningMessageBox = new MessageDialog();
                WarningMessageBox.SetMessageDialogType(MessageDialogType.WarningNavigateViewWithoutSaving, TargetMode);
                // If MainWindowObject is not a Window, the cast gives null and the dialog has no
                // owner.
                WarningMessageBox.Owner =
                    ApplicationManager.GetManager().MainWindowObject as Window;
                // ShowDialog blocks until the dialog closes, so ActionType holds the user's choice
                // when it is read. Any value other than AgreeAction cancels the navigation.
                WarningMessageBox.ShowDialog();

                if (WarningMessageBox.ActionType == MessageActionType.AgreeAction)
                    return true;
                else
                    return false;
            }
            else if (Mode == ModifyDataMode.AdvancedADFView || Mode == ModifyDataMode.AddRuleFromGlobal)
            {
                // With no rules in these modes, the method confirms without asking.
                if (RuleCount > 0)
                {
                    MessageDialog WarningMessageBox = new MessageDialog();
                    WarningMessageBox.SetMessageDialogType(MessageDialogType.WarningBackButton, TargetMode);
                    WarningMessageBox.Owner =
                        ApplicationManager.GetManager().MainWindowObject as Window;
                    WarningMessageBox.ShowDialog();

                    if (WarningMessageBox.ActionType == MessageActionType.AgreeAction)
                        return true;
                    else
                        return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                MessageDialog WarningMessageBox = new MessageDialog();
                WarningMessageBox.SetMessageDialogType(MessageDialogType.WarningBackButton, TargetMode);
                WarningMessageBox.Owner =
                    ApplicationManager.GetManager().MainWindowObject as Window;
                WarningMessageBox.ShowDialog();

                if (WarningMessageBox.ActionType == MessageActionType.AgreeAction)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Each view button raises its change only when the warning check returns true. On refusal
        /// nothing is raised and Mode stays as it is.
        /// </summary>
        private void btnSimpleView_Click(object sender, RoutedEventArgs e)
        {
            if (ShowWarningMessage(ModifyDataMode.SimpleMode))
                RaiseChangeItemEvent(ConfigurationGenericActions.ChangeViewToSimple);
        }

        private void btnPrefixSuffixView_Click(object sender, RoutedEventArgs e)
        {
            if (ShowWarningMessage(ModifyDataMode.PrefixSuffixView))
                RaiseChangeItemEvent(ConfigurationGenericActions.ChangeViewToPrefixSuffix);
        }

        private void btnAdvancedView_Click(object sender, RoutedEventArgs e)
        {
            if (ShowWarningMessage(ModifyDataMode.AdvancedView))
                RaiseChangeItemEvent(ConfigurationGenericActions.ChangeViewToAdvanced);
        }

        /// <summary>
        /// Builds args for ConfigSummary's ChangeItemSelectedEvent. RoutedEvent must be set before
        /// RaiseEvent, otherwise WPF cannot route the args. Handlers above this control read the
        /// requested action from ChangeItem, with this control as Source.
        /// </summary>
        private void RaiseChangeItemEvent(ConfigurationGenericActions AreaChoice)
        {
            NGConfigChangeItemRoutedEventArgs CommandChangeArea = new NGConfigChangeItemRoutedEventArgs();
            CommandChangeArea.ChangeItem = AreaChoice;

            CommandChangeArea.RoutedEvent = ConfigSummary.ChangeItemSelectedEvent;
            CommandChangeArea.Source = this;

            RaiseEvent(CommandChangeArea);
        }

        /// <summary>
        /// Raises this control's own event without a confirmation dialog. The handler decides what
        /// a new rule means.
        /// </summary>
        private void btnCreateNewRule_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(CreateNewRuleEvent, this);
            RaiseEvent(newEventArgs);
        }

        private void btnAddLibraryRule_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(AddRuleFromLibraryEvent, this);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Back does not call ShowWarningMessage. From AdvancedADFView or AddRuleFromGlobal it asks
        /// for the rule view; from any other mode it asks for the root.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (Mode == ModifyDataMode.AdvancedADFView || Mode == ModifyDataMode.AddRuleFromGlobal)
                RaiseChangeItemEvent(ConfigurationGenericActions.ChangeRuleView);
            else
                RaiseChangeItemEvent(ConfigurationGenericActions.ChangeRoot);
        }
    }
}
