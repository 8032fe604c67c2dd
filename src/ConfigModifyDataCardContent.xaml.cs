/*
 * Runs the editor for the rules of the scanner's ADFParameterCat and keeps three views in step
 * with the rule set that is selected: the rule-set combo, the rule cards in the organiser, and the
 * numbered rule-list combo. Setting GlobalScanner, through SetGlobalScanner, fills the rule-set
 * combo. On the first Loaded, the memory total goes to the organiser and the default set is
 * selected, which builds the cards. Every add, delete and reorder acts on
 * RuleSets[CurrentRuleSetIndex] and keeps CardCount one above the card count. Card buttons report
 * back through a bubbling routed event that carries the rule's hash code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using NGSolutionGlobals;
using NGApplicationManager;
using NGDialogs;


namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for ConfigModifyDataCardContent.xaml
    /// </summary>
    public partial class ConfigModifyDataCardContent : UserControl
    {
        /// <summary>
        /// The number the next card will get, so it is always the card count plus one: 1 means no
        /// cards, and a set with three rules leaves it at 4. ResetRuleList reads it to size the
        /// rule list.
        /// </summary>
        private int CardCount = 1;

        #region Dependency Properties
        
        /// <summary>
        /// Registered with a change callback, so every assignment, including the one in
        /// SetGlobalScanner, rebuilds the rule-set combo from the new scanner.
        /// </summary>
        public static readonly DependencyProperty GlobalScannerProperty = DependencyProperty.Register("GlobalScanner", typeof(NGSolutionGlobals.Scanner), typeof(ConfigModifyDataCardContent), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(GlobalScannerPropertyChanged)));

        public NGSolutionGlobals.Scanner GlobalScanner
        {
            get { return (NGSolutionGlobals.Scanner)GetValue(GlobalScannerProperty); }
            set { SetValue(GlobalScannerProperty, value); }
        }

        /// <summary>
        /// depObj is the instance whose property changed. Only the combo items are rebuilt here; no
        /// set is selected, so no cards are built until a selection is made.
        /// </summary>
        private static void GlobalScannerPropertyChanged(DependencyObject depObj,DependencyPropertyChangedEventArgs e)
        {

            ConfigModifyDataCardContent _DataCardContent = depObj as ConfigModifyDataCardContent;

            if (_DataCardContent != null)
            {
                if (_DataCardContent.GlobalScanner.ADFParameterCat != null)
                {
                    _DataCardContent.BuildRuleSets(_DataCardContent.GlobalScanner.ADFParameterCat.RuleSets);
                }
            }
            
        }
        
        #endregion      
        #region Custom Events

        #region Add Rule

        /// <summary>
        /// A bubbling routed event, so handlers can be attached on this control or on any ancestor
        /// through the AddRule accessor or AddHandler.
        /// </summary>
        public static readonly RoutedEvent AddRuleEvent = EventManager.RegisterRoutedEvent("AddRule", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ConfigModifyDataCardContent));

        public event RoutedEventHandler AddRule
        {
            add { AddHandler(AddRuleEvent, value); }
            remove { RemoveHandler(AddRuleEvent, value); }
        }

        #endregion

        #endregion Events End       

        /// <summary>
        /// Wires Loaded before any routed events arrive, so first-time setup waits until the child
        /// controls and GlobalScanner are in place.
        /// </summary>
        public ConfigModifyDataCardContent()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(ConfigModifyDataCardContent_Loaded);

            GenerateEventHandlers();
        }

        #region Event Routines

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree. This flag keeps the
        /// memory hand-off and the default selection to the first Loaded only.
        /// </summary>
        bool _IsInitialized = false;

        /// <summary>
        /// The intro layout shown when the catalogue is default or the last card is deleted: the
        /// rule details, memory gauge and card area are hidden, not collapsed, so they keep their
        /// layout space.
        /// </summary>
        public void ShowIntroMenu()
        {
            ucNavigationMenu.HideADFControls();

            dkRuleInfo.Visibility = Visibility.Hidden;
            ucMemory.Visibility = Visibility.Hidden;
            ucConfigModifyDataCardOrganiser.svMDCardArranger.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The reverse of ShowIntroMenu; it is called each time a rule is added, so repeated calls
        /// only set Visible again.
        /// </summary>
        public void ShowADFMenu()
        {
            ucNavigationMenu.ShowADFControls();

                dkRuleInfo.Visibility = Visibility.Visible;
                ucMemory.Visibility = Visibility.Visible;
                ucConfigModifyDataCardOrganiser.svMDCardArranger.Visibility = Visibility.Visible;
        }

        private void ConfigModifyDataCardContent_Loaded(object sender, RoutedEventArgs e)
        {
            if (_IsInitialized == false)
            {
                _IsInitialized = true;
                // The memory total is handed to the organiser once, on the first Loaded only,
                // because later Loaded events are skipped by the flag. It goes first, so the
                // cards built by the selection below carry it.
                if (this.GlobalScanner.ADFParameterCat != null)
                {
                    ucConfigModifyDataCardOrganiser.SetTotalADFMemory(this.GlobalScanner.ADFParameterCat.Memory);
                }

                // Setting SelectedIndex raises comboResultSet_SelectionChanged when the index
                // changes, and IsLoaded is already true inside Loaded, so the cards get built
                // here. The value -1 leaves no set selected.
                comboResultSet.SelectedIndex = DefaultRuleSet; // Selects the default rule set
            }
        }

        /// <summary>
        /// The navigation and card controls are descendants whose bubbling events reach this
        /// control. The organiser's plain delegate events lead to the same CreateANewRule and
        /// AddARuleFromLirary paths, so the create and library buttons act the same wherever they
        /// sit.
        /// </summary>
        private void GenerateEventHandlers()
        {
            this.AddHandler(ConfigModifyDataNavigation.CreateNewRuleEvent, new RoutedEventHandler(this.OnCreateNewRuleEvent));
            this.AddHandler(ConfigModifyDataNavigation.AddRuleFromLibraryEvent, new RoutedEventHandler(this.OnAddRuleFromLibraryEvent));
            this.AddHandler(ConfigModifyDataCardNavigate.ADFRuleCardEvent, new RoutedEventHandler(this.OnADFRuleCardEvent));

            this.ucConfigModifyDataCardOrganiser.OnCreateNewRule += new ConfigModifyDataCardOrganiser.CreateNewRuleDelegate(ucConfigModifyDataCardOrganiser_OnCreateNewRule);
            this.ucConfigModifyDataCardOrganiser.OnAddRuleFromLib += new ConfigModifyDataCardOrganiser.AddRuleFromLibDelegate(ucConfigModifyDataCardOrganiser_OnAddLibraryRule);
         }

        private void ucConfigModifyDataCardOrganiser_OnCreateNewRule()
        {
            this.CreateANewRule();
        }

        private void ucConfigModifyDataCardOrganiser_OnAddLibraryRule()
        {
            this.AddARuleFromLirary();
        }

        #endregion

        #region Passing Data

        /// <summary>
        /// Does nothing unless ADFParameterCat is set. Assigning GlobalScanner first fires
        /// GlobalScannerPropertyChanged, so the rule-set combo is filled before the DataContext and
        /// rule count are set. The ref parameter is only read.
        /// </summary>
        public void SetGlobalScanner(ref Scanner GlobalScanner)
        {

            if (GlobalScanner.ADFParameterCat != null)
            {
                this.GlobalScanner = GlobalScanner;
                this.ucNavigationMenu.Mode = GlobalEnumerations.ModifyDataMode.AdvancedADFView;
                this.LayoutRoot.DataContext = GlobalScanner.ADFParameterCat;
                this.ucNavigationMenu.SetADFRuleCount(GlobalScanner.ADFParameterCat);

                if (this.GlobalScanner.ADFParameterCat.IsDefault == true)
                {
                    this.ShowIntroMenu();
                }

                if (this.GlobalScanner.IsSuffixPrefixSupported == false)
                {
                    ucNavigationMenu.HidePrefixSuffixLink();
                }
            }
        }

        /// <summary>
        /// Used as a key into the RuleSets dictionary, taken from the selected set's Index. It
        /// stays 0 until a set is selected, so earlier edits go to key 0.
        /// </summary>
        private int CurrentRuleSetIndex = 0;

        /// <summary>
        /// Sets the rule set to show
        /// </summary>
        /// <param name="RuleSetToShow"></param>
        private int DefaultRuleSet = -1;
        
        /// <summary>
        /// A position in comboResultSet, not a dictionary key. It is read only on the first Loaded,
        /// so it must be set before then to have any effect.
        /// </summary>
        public void SetDefaultRuleSet(int RuleSetToShow)
        {
            DefaultRuleSet = RuleSetToShow;
        }

        #endregion

        // Build option on the combobox for the avaliable rulesets.
        private void BuildRuleSets(Dictionary<int, ADFRuleSet> RuleSetCollection)
        {
            // Items follow the enumeration order of the dictionary's Values, and that combo
            // position is what DefaultRuleSet indexes. Clearing drops any current selection.
            this.comboResultSet.Items.Clear();

            foreach (ADFRuleSet _RuleSet in RuleSetCollection.Values)
            {
                this.comboResultSet.Items.Add(_RuleSet); 
            }
        }

        /// <summary>
        /// Rebuilds everything for the set: clears the cards, resets CardCount and recreates one
        /// card per rule, numbered from 1. Example: three rules give cards 1 to 3, CardCount 4 and
        /// list entries "1" to "3". If no set is selected, the previous CurrentRuleSetIndex is
        /// reused.
        /// </summary>
        private void comboResultSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignore events untill the control is properly initialised
            if (!IsLoaded)
            {
                return;
            }
            
            /// Changes the cards to reflect what the newly selected rule set
            ComboBox _Sender = sender as ComboBox;
            if (_Sender != null)
            {                
                ADFRuleSet _ADFRuleSet = _Sender.SelectedItem as ADFRuleSet;
                
                if(_ADFRuleSet != null)                
                {
                    this.CurrentRuleSetIndex = _ADFRuleSet.Index;
                }
            }


            this.ucConfigModifyDataCardOrganiser.ClearAllCards();
            this.CardCount = 1; // reset
            // The null check comes first so that RuleSets is not indexed when there is no
            // catalogue; an empty set shows the instructions instead of cards.
            if (this.GlobalScanner.ADFParameterCat != null && this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules.Count > 0)
            {
                this.ucConfigModifyDataCardOrganiser.HideRuleInstructions();
                
                foreach (ADFRule _ADFRule in this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules)
                {
                    this.ucConfigModifyDataCardOrganiser.CreateNewDataCard(_ADFRule, CardCount);
                    this.CardCount++;
                }
            }
            else
            {
                this.ucConfigModifyDataCardOrganiser.ShowRuleInstructions();
            }

            this.ResetRuleList();

        }

        /// <summary>
        /// Fills the list with "1" up to CardCount-1. If the list grew, the newest entry is
        /// selected; otherwise the first is. Example: 2 entries before and 3 after selects index 2.
        /// With no cards, a single disabled "1" placeholder is shown, which is what CreateNewCard
        /// checks through IsEnabled.
        /// </summary>
        private void ResetRuleList()
        {
            int PreviousItemCount = comboRuleList.Items.Count;
            comboRuleList.Items.Clear();
            if (CardCount > 1)
            {
                for (int i = 1; i < CardCount; i++)
                {
                    comboRuleList.Items.Add(i.ToString());
                }

                if (PreviousItemCount < comboRuleList.Items.Count)
                {
                    comboRuleList.SelectedIndex = comboRuleList.Items.Count - 1;
                }
                else
                {
                    comboRuleList.SelectedIndex = 0;
                }

                comboRuleList.IsEnabled = true;
            }
            else
            {
                comboRuleList.Items.Add("1");
                comboRuleList.SelectedIndex = 0;
                comboRuleList.IsEnabled = false;
            }
        }

        private delegate void OnBringToViewDelegate(int arg);

        private void comboRuleList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && comboRuleList.SelectedIndex >= 0)
            {
                // Queued at SystemIdle priority and waited for, so pending higher-priority work,
                // such as layout of newly added cards, runs before the card is scrolled into view.
                Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnBringToViewDelegate(ucConfigModifyDataCardOrganiser.BringCardToView), comboRuleList.SelectedIndex);
            }
            // Runs on every selection change, even before load, so any selection re-enables Create
            // after CreateNewCard disables it.
            ucNavigationMenu.btnCreateNewRule.IsEnabled = true;
        }






        /// <summary>
        /// Cards are matched to rules by the rule's hash code. The position found in the loop is
        /// the index passed to RemoveRule. The loop breaks right after removing, so the enumeration
        /// never continues over the changed list.
        /// </summary>
        private void RemoveADFRule(int RuleHashCode)
        {
            if (this.GlobalScanner.ADFParameterCat != null)
            {
                bool RuleFound = false;
                int count = 0;
                foreach (ADFRule _Rule in this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules)
                {
                    if (_Rule.GetHashCode() == RuleHashCode)
                    {
                        this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].RemoveRule(count); // Remove the rule from the set

                        this.ucConfigModifyDataCardOrganiser.RemoveRuleCard(RuleHashCode);

                        if (this.ucConfigModifyDataCardOrganiser.spMDCardArranger.Children.Count == 0)
                        {
                            this.ShowIntroMenu();
                        }

                        ucNavigationMenu.SetADFRuleCount(this.GlobalScanner.ADFParameterCat);

                        CardCount--;

                        RuleFound = true;
                        break;
                    }
                    count++;
                }

                // Run after CardCount drops, so the list shrinks and ResetRuleList selects its
                // first entry, which scrolls that card into view.
                ResetRuleList();

                if ((RuleFound == false))
                {
                    // Alert error
                    MessageBox.Show("RULE NOT FOUND ERROR: ConfigModifyDataCardContent RemoveRule");
                }

                // Renumbers the remaining cards to 1..n in model order, closing the gap left by
                // the deleted card.
                this.UpdateADFRuleCardsOnScreen(); // Renumber all the cards

            }
        }

        /// <summary>
        /// Gives each card its 1-based position in the rule list, looked up by the rule's hash
        /// code.
        /// </summary>
        private void UpdateADFRuleCardsOnScreen()
        {
            if (this.GlobalScanner.ADFParameterCat != null)
            {
                int RuleNumber = 1;

                foreach (ADFRule _Rule in this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules)
                {
                    this.ucConfigModifyDataCardOrganiser.UpdateRuleNumber(_Rule.GetHashCode(), RuleNumber);
                    
                    RuleNumber++;
                }
            }
        }

        /// <summary>
        /// The position check stops moves of the first rule (0) and of hash codes that aren't found
        /// (-1). The rule is taken out and put back one slot earlier; example: position 2 is
        /// removed, then inserted at 1.
        /// </summary>
        private void ReOrderADFRuleLeft(int RuleHashCode)
        {
            if (this.GlobalScanner.ADFParameterCat != null)
            {
                int CurrentPosition = this.GetRulePosition(RuleHashCode);

                if (CurrentPosition > 0)
                {
                    // Move the rule
                    ADFRule _Rule = this.ExtractRule(RuleHashCode);

                    this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules.Insert((CurrentPosition - 1), _Rule);
                    this.ucConfigModifyDataCardOrganiser.ReOrderADFCards(RuleHashCode, (CurrentPosition - 1));
                    this.UpdateADFRuleCardsOnScreen();

                }

            }
        }

        /// <summary>
        /// Example with three rules: position 1 passes the check against index 2, the rule is
        /// removed, leaving two, and Insert(2) appends it at the end. Position 2 fails the check,
        /// so the last rule stays put.
        /// </summary>
        private void ReOrderADFRuleRight(int RuleHashCode)
        {

            if (this.GlobalScanner.ADFParameterCat != null)
            {
                int CurrentPosition = this.GetRulePosition(RuleHashCode);

                if (CurrentPosition < (this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules.Count - 1))
                {
                    // Move the rule
                    ADFRule _Rule = this.ExtractRule(RuleHashCode);

                    this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules.Insert((CurrentPosition + 1), _Rule);
                    this.ucConfigModifyDataCardOrganiser.ReOrderADFCards(RuleHashCode, (CurrentPosition + 1));
                    this.UpdateADFRuleCardsOnScreen();

                }

            }
        }

        /// <summary>
        /// Returns the zero-based index of the first rule whose hash code matches, or -1 when there
        /// is no match or no catalogue.
        /// </summary>
        private int GetRulePosition(int RuleHashCode)
        {
            if (this.GlobalScanner.ADFParameterCat != null)
            {
                int count = 0;

                foreach (ADFRule _Rule in this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules)
                {
                    if (_Rule.GetHashCode() == RuleHashCode)
                    {
                        return count;
                    }

                    count++;
                }

                return -1;
            }
            else
            {
                return -1;
            }

        }

        /// <summary>
        /// Removes the rule from the rules
        /// </summary>
        /// <param name="RuleHashCode"></param>
        private ADFRule ExtractRule(int RuleHashCode)
        {
            // Stays null when no rule matches, and the caller then inserts that null.
            ADFRule _RuleToReturn = null;

            if (this.GlobalScanner.ADFParameterCat != null)
            {
                foreach (ADFRule _Rule in this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules)
                {
                    if (_Rule.GetHashCode() == RuleHashCode)
                    {
                        _RuleToReturn = _Rule;
                        // The break that follows is needed because changing the list while
                        // enumerating it would make the next MoveNext throw.
                        this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].Rules.Remove(_Rule);
                        break;
                    }
                }
            }

            return _RuleToReturn;

        }

        private void OnCreateNewRuleEvent(object sender, RoutedEventArgs e)
        {
            this.CreateANewRule();
        }

        /// <summary>
        /// The new rule is built on the catalogue's shared GlobalData, and AddRule decides whether
        /// it fits. On success, the card is built through the dispatcher at SystemIdle. Memory_Full
        /// shows the memory figure; any other code shows a generic error.
        /// </summary>
        private void CreateANewRule()
        {
            if (this.GlobalScanner.ADFParameterCat != null)
            {
                ADFGlobalData _GlobalData = this.GlobalScanner.ADFParameterCat.GlobalData;
                ADFRule _NewRule = new ADFRule(ref _GlobalData, false);
            
                GlobalEnumerations.ADFReturnCodes _RetCode = this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].AddRule(ref _NewRule);

                if (_RetCode == GlobalEnumerations.ADFReturnCodes.Success)
                {
                    // CardCount is passed here, but CreateNewCard numbers the card from the
                    // rule-list count.
                    Dispatcher.Invoke(DispatcherPriority.SystemIdle, new OnCreateRuleCardDelegate(CreateNewCard), _NewRule, CardCount);
                }
                else if (_RetCode == GlobalEnumerations.ADFReturnCodes.Memory_Full)
                {
                    MessageDialog _MessageDialog = new MessageDialog();
                    _MessageDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.InsufficientMemory_GenericMessage, this.GlobalScanner.ADFParameterCat.Memory.ToString());
                    _MessageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;


                    _MessageDialog.ShowDialog();



                }
                else
                {
                    MessageDialog _MessageDialog = new MessageDialog();
                    _MessageDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UnexpectedError_GenericMessage);
                    _MessageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;


                    _MessageDialog.ShowDialog();
                }
            }
        }


        private delegate void OnCreateRuleCardDelegate(ADFRule arg1, int arg2);


        // The rule has been successfully added, now we just need to display the rule and update the rule list.
        private void CreateNewCard(ADFRule rule, int cardCount)
        {
            if (comboRuleList.IsEnabled == false)
            {
                comboRuleList.Items.Clear();
                comboRuleList.Items.Add("1");
                comboRuleList.IsEnabled = true;
            }
            else
            {
                comboRuleList.Items.Add((comboRuleList.Items.Count + 1).ToString());
            }

            rule.Name = NGConfigTabContent.Properties.NGConfigTabContentRes.UnknownRule + " " + comboRuleList.Items.Count.ToString(); 

            this.ShowADFMenu(); // Once a rule is created, hide the intro screen, and display the controls.
            ucConfigModifyDataCardOrganiser.CreateNewDataCard(rule, comboRuleList.Items.Count);
            CardCount++;
            // Raises comboRuleList_SelectionChanged, which scrolls the new card into view and
            // enables Create.
            comboRuleList.SelectedIndex = comboRuleList.Items.Count - 1;
            // Create is disabled after a new rule, past the selection above that enables it;
            // choosing an entry in the rule list turns it back on.
            ucNavigationMenu.btnCreateNewRule.IsEnabled = false;

            ucNavigationMenu.SetADFRuleCount(this.GlobalScanner.ADFParameterCat);
        }

        private void ShowRuleMemoryExceedError()
        { }



        /// <summary>
        /// Event handler for the Add From Library event
        /// </summary>
        private void OnAddRuleFromLibraryEvent(object sender, RoutedEventArgs e)
        {
            this.AddARuleFromLirary();
        }

        /// <summary>
        /// A modal library dialog; the add handler is attached only while ShowDialog runs, so each
        /// rule picked in the library goes through DialogShowing_AddRuleFromLibary. A new delegate
        /// with the same target and method compares equal, so the -= detaches the handler added
        /// before.
        /// </summary>
        private void AddARuleFromLirary()
        {

            ConfigPopupDialog _ConfigPopupDialog = new ConfigPopupDialog();
            DataFormattingLibraryPopup _DataFormattingLibraryPopup = new DataFormattingLibraryPopup();
            _ConfigPopupDialog.SetDialogDisplayType(GlobalEnumerations.LoadDialogType.ADFLibrary, _DataFormattingLibraryPopup);
            _ConfigPopupDialog.SetDialogTitle(_DataFormattingLibraryPopup.tbkDialogTitle.Text);
            _ConfigPopupDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            _ConfigPopupDialog.AddRuleFromLibary += new ConfigPopupDialog.AddRuleFromLibaryDelegate(DialogShowing_AddRuleFromLibary);

            _ConfigPopupDialog.ShowDialog();

            _ConfigPopupDialog.AddRuleFromLibary -= new ConfigPopupDialog.AddRuleFromLibaryDelegate(DialogShowing_AddRuleFromLibary);
        }

        /// <summary>
        /// Follows the same list and card steps as CreateNewCard, but keeps the library rule's own
        /// name and leaves Create enabled. Incompatible_Rule names the rejected rule in its
        /// message.
        /// </summary>
        private void DialogShowing_AddRuleFromLibary(ADFRule RuleToAdd)
        {
            if (this.GlobalScanner.ADFParameterCat != null)
            {
                GlobalEnumerations.ADFReturnCodes _Result = this.GlobalScanner.ADFParameterCat.RuleSets[CurrentRuleSetIndex].AddRule(ref RuleToAdd);
                switch (_Result)
                {
                    case GlobalEnumerations.ADFReturnCodes.Success : 
                        if (comboRuleList.IsEnabled == false)
                        {
                            comboRuleList.Items.Clear();
                            comboRuleList.Items.Add("1");
                            comboRuleList.IsEnabled = true;
                        }
                        else
                        {
                            comboRuleList.Items.Add((comboRuleList.Items.Count + 1).ToString());
                        }

                        this.ShowADFMenu(); // Once a rule is created, hide the intro screen, and display the controls.
                        this.ucConfigModifyDataCardOrganiser.CreateNewDataCard(RuleToAdd, comboRuleList.Items.Count);
                        CardCount++;
                        comboRuleList.SelectedIndex = comboRuleList.Items.Count - 1;
                        ucNavigationMenu.SetADFRuleCount(this.GlobalScanner.ADFParameterCat);

                        break;
                    case GlobalEnumerations.ADFReturnCodes.Memory_Full:
                        MessageDialog _MessageDialog1 = new MessageDialog();
                        _MessageDialog1.SetMessageDialogType(GlobalEnumerations.MessageDialogType.InsufficientMemory_GenericMessage, this.GlobalScanner.ADFParameterCat.Memory.ToString());
                        _MessageDialog1.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                        
                        _MessageDialog1.ShowDialog();
                        
                        break;
                    case GlobalEnumerations.ADFReturnCodes.Incompatible_Rule:
                        MessageDialog _MessageDialog = new MessageDialog();
                        _MessageDialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.IncompatibleRule_Message, RuleToAdd.Name);
                        _MessageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window ;


                        _MessageDialog.ShowDialog();
                        break;
                    default:
                        MessageDialog _MessageDialog2 = new MessageDialog();
                        _MessageDialog2.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UnexpectedError_GenericMessage);
                        _MessageDialog2.Owner = ApplicationManager.GetManager().MainWindowObject as Window;


                        _MessageDialog2.ShowDialog();
                        break;
                }
            }
        }

        /// <summary>
        /// Event handler for the Add Barcode Type event
        /// </summary>
        private void OnAddBarcodeTypeEvent(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Add barcode type Handler (CLEAN)");
        }

        private void DialogShowing_AddBarcodeTypes()
        {
            MessageBox.Show("ADF Barcode Type List Handling");
        }

        /// <summary>
        /// Event handler for the Add Action event
        /// </summary>
        private void OnAddActionEvent(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Add action event handler (CLEAN)");
        }

        private void DialogShowing_AddAction(List<ADFAction> ActionList)
        {
        }


        #region Handle Rule Events

        private void OnADFRuleCardEvent(object sender, RoutedEventArgs e)
        {
            NGDynamicRoutedEventArgs _CardArgs = e as NGDynamicRoutedEventArgs;

            if (_CardArgs != null)
            {
                // ControlHash carries the rule's hash code, which the handlers match against
                // rules. Values other than delete and the two shifts are ignored, as are events
                // whose args aren't NGDynamicRoutedEventArgs.
                switch ((GlobalEnumerations.InCardRuleActions)_CardArgs.EnumeratedValue)
                {
                    case GlobalEnumerations.InCardRuleActions.DeleteRule:
                        this.RemoveADFRule(_CardArgs.ControlHash);

                        break;
                    case GlobalEnumerations.InCardRuleActions.ShiftLeft:
                        this.ReOrderADFRuleLeft(_CardArgs.ControlHash);

                        break;
                    case GlobalEnumerations.InCardRuleActions.ShiftRight:
                        this.ReOrderADFRuleRight(_CardArgs.ControlHash);
                        
                        break;
                    default:
                        break;
                            
                                
                }

            }
        }
        
        #endregion


    }
}
