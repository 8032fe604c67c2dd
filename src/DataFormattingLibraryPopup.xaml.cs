/*
 * A WPF control for browsing a library of ADF rules and picking one. At construction it copies the
 * rules from the application manager into an observable collection that becomes the layout's data
 * context. Once loaded, its rule card is set to read-only mode with no header. Choosing a list
 * entry shows the card, fills it with that rule and enables Select. Cancel and Select report the
 * result by raising a routed dialog event that carries the chosen rule or null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NGApplicationManager;
using NGDialogs;
using NGSolutionGlobals;

namespace NGConfigTabContent {
    
    
    /// <summary>
    /// DataFormattingLibraryPopup
    /// </summary>
    public partial class DataFormattingLibraryPopup : UserControl {
        
        /// <summary>
        /// Filled only in CreateBinder, in the dictionary's value order.
        /// </summary>
        private ObservableCollection<ADFRule> _RuleLibraryData = new ObservableCollection<ADFRule>();
        
        public DataFormattingLibraryPopup() {
            InitializeComponent();
            GenerateEventHandlers();
            // Must follow InitializeComponent, because it sets the DataContext on LayoutRoot.
            CreateBinder();
        }
        
        private void CreateBinder() {
            Dictionary<int, ADFRule> ruleLibrary = new Dictionary<int, ADFRule>();
            // The out parameter replaces the empty dictionary made above.
            ApplicationManager.GetManager().GetADFLibrary(out ruleLibrary);
            foreach (ADFRule rule in ruleLibrary.Values) {
                _RuleLibraryData.Add(rule);
            }
            LayoutRoot.DataContext = _RuleLibraryData;
        }
        
        private void GenerateEventHandlers() {
            this.Loaded += new RoutedEventHandler(DataFormattingLibraryPopup_Loaded);
        }
        
        /// <summary>
        /// WPF can raise Loaded more than once if the control is re-added to the tree, so this
        /// setup may repeat.
        /// </summary>
        private void DataFormattingLibraryPopup_Loaded(object sender, RoutedEventArgs e) {
            ucConfigModifyDataCard.HideHeader();
            ucConfigModifyDataCard.SwitchToreadOnlyMode();
        }
        
        /// <summary>
        /// A SelectedIndex of -1 means nothing is selected. Hidden keeps the panel's layout space
        /// while hiding it.
        /// </summary>
        private void ShowRuleCard() {
            if (lsRules.SelectedIndex >= 0) {
                btnSelect.IsEnabled = true;
                spRuleCardAndButtons.Visibility = Visibility.Visible;
                return;
            }
            btnSelect.IsEnabled = false;
            spRuleCardAndButtons.Visibility = Visibility.Hidden;
        }
        
        private void lsRules_MouseDown(object sender, MouseButtonEventArgs e) {
            // Mouse or selection events that arrive before loading are ignored.
            if (this.IsLoaded) {
                ShowRuleCard();
            }
        }
        
        private void lsRules_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (this.IsLoaded) {
                ShowRuleCard();
                if (lsRules.SelectedIndex >= 0) {
                    ucConfigModifyDataCard.LoadADFRule(lsRules.SelectedItem as ADFRule, 0);
                }
            }
        }
        
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            RaiseNGDialogRoutedEvent(new NGDialogsRoutedEventSource(GlobalEnumerations.LoadDialogType.ADFLibrary, GlobalEnumerations.ConfigDialogAction.Cancel, null));
        }
        
        private void btnSelect_Click(object sender, RoutedEventArgs e) {
            // The `as` cast yields null if the selected item isn't an ADFRule.
            RaiseNGDialogRoutedEvent(new NGDialogsRoutedEventSource(GlobalEnumerations.LoadDialogType.ADFLibrary, GlobalEnumerations.ConfigDialogAction.Select, lsRules.SelectedItem as ADFRule));
        }
        
        private void RaiseNGDialogRoutedEvent(NGDialogsRoutedEventSource EventSource) {
            NGDialogsRoutedEventArgs args = new NGDialogsRoutedEventArgs();
            args.NGDialogReturnObject = EventSource;
            args.RoutedEvent = NGDialogsRoutedEvents.NGDialogsRoutedEvent;
            this.RaiseEvent(args);
        }
    }
}
