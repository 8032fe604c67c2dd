/*
 * Edits one ADFRule shown as a card. LoadADFRule drops old bindings, stores the rule, numbers its
 * actions and binds the layout, the action list and the selected barcode list to it. Edit handlers
 * change the rule through its own methods: barcode selection, the match string, and adding,
 * editing, inserting, cutting and deleting actions. Each accepted change ends in NotifyChanges,
 * which refreshes the memory bars and raises RuleModified and a routed modify event, while a
 * refused change opens a modal MessageDialog owned by the main window. Actions pass between rules
 * through the application manager's clipboard, and a navigation strip on top gets the card number
 * and the rule's hash. Most handlers read _CurrectRule, so LoadADFRule has to run before they do
 * useful work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;

using NGApplicationManager;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;
using NGDialogs;
using NGHelp;
using NGCompositeControls;


namespace NGConfigTabContent
{
    public partial class ConfigModifyDataCard : UserControl
    {
        #region Local Variables
        /// <summary>
        /// Each of the four card-state flags below is written only through its property setter,
        /// except _IsReadOnly, which SwitchToreadOnlyMode also sets directly.
        /// </summary>
        private bool _IsLastCard;
        private bool _IsReadOnly;
        private bool _IsFirstCard;
        private bool _IsInLibrary;
        /// <summary>
        /// The rule this card edits, set by LoadADFRule; it stays null until then, and
        /// UpdateMemoryIndicator and the text handlers check for that.
        /// </summary>
        private ADFRule _CurrectRule;
        /// <summary>
        /// Only shown as the limit in the total-memory dialogs; stays 0 until SetTotalADFMemory is
        /// called.
        /// </summary>
        private double _TotalADFMemory = 0;
        /// <summary>
        /// False while LoadADFRule rebinds, so changes caused by loading do not raise RuleModified.
        /// </summary>
        private bool _IsRuleLoaded = false;
        /// <summary>
        /// Name saved at bind time and put back by txtRuleName_LostFocus when the box is left
        /// blank.
        /// </summary>
        private String existingName = "";
        #endregion

        #region Constructors
        public ConfigModifyDataCard()
        {
            // The named child controls exist only after InitializeComponent, so the handler wiring
            // has to come after it.
            InitializeComponent();
            GenerateEventHandlers();
        }
        #endregion

        #region Local Events
        public delegate void RuleDeleteFromLibraryDelegate();

        /// <summary>
        /// Raised from NotifyChanges, and only once LoadADFRule has finished.
        /// </summary>
        public event RuleModifiedDelegate RuleModified;
        public delegate void RuleModifiedDelegate();

        #endregion

        #region Local Event Management
        private void GenerateEventHandlers()
        {
            // Hooked once per control instance, from the constructor, so each add-to-library click
            // from the strip runs the handler below exactly once.
            ucConfigModifyDataCardNavigate.AddToLibrary += new ConfigModifyDataCardNavigate.AddToLibraryDelegate(ucConfigModifyDataCardNavigate_AddToLibrary);
        }
        /// <summary>
        /// Internal Function to Notify a change
        /// </summary>

        private void NotifyChanges()
        {
            // Any exception here is swallowed, so a failing memory refresh or subscriber never
            // reaches the edit handler that called this.
            try
            {
                // The memory bars are refreshed first, so subscribers see the card already showing
                // the new usage.
                UpdateMemoryIndicator();
                if (RuleModified != null && _IsRuleLoaded == true)
                {
                    RuleModified();
                }
                // Raised even while a rule is loading, unlike RuleModified above.
                RaiseDynamicRoutedEvent();
            }
            catch (Exception ex) 
            {
                // Do not show the error
            }
        }
        /// <summary>
        /// If some thing in here, raises a event saying something is modified to notifiy the owner 
        /// the card is modified
        /// </summary>
        private void RaiseDynamicRoutedEvent()
        {
            // Carries only the routed event, without the rule hash that BuildADFCardEvent adds.
            NGDynamicRoutedEventArgs re = new NGDynamicRoutedEventArgs();
            re.RoutedEvent = MasterDynamicEvents.ModifyDataRoutedEvent;
            this.RaiseEvent(re);
        }
        private void ucConfigModifyDataCardNavigate_AddToLibrary()
        {
            // A Clone of the rule is handed to the library, and the return code picks the message
            // dialog shown below.
            ADFReturnCodes ret = ApplicationManager.GetManager().SaveRuleToLibrary(_CurrectRule.Clone());
            if (ret == ADFReturnCodes.Success)
            {
                // Show the rule is in dialog
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.LibraryRuleAlreadyExists, _CurrectRule.Name);
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
            else if (ret == ADFReturnCodes.InvalidData)
            {
                // Show the rule is in dialog
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.LibraryInvalidRuleFormat, _CurrectRule.Name); 
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
            else
            {
                // Any code other than Success or InvalidData ends here with the internal-error
                // dialog and no rule name.
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.InternalError, null);
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
        }

        /// <summary>
        /// Maps five IO failure codes to a message dialog, all under the action-file category.
        /// </summary>
        private void ShowFileIOError(IOReturnCodes ErrorCode)
        {
            MessageDialog mg = new MessageDialog();
            switch (ErrorCode)
            {
                case IOReturnCodes.ErrorSavingFile:
                    mg.SetMessageDialogType(MessageDialogType.FileSaveIOFailure, IOCategory.ActionFile);
                    break;
                case IOReturnCodes.ErrorWritePermission:
                    mg.SetMessageDialogType(MessageDialogType.FileWritePermission, IOCategory.ActionFile);
                    break;
                case IOReturnCodes.ErrorDeletingFile:
                    mg.SetMessageDialogType(MessageDialogType.FileDeleteIOFailure, IOCategory.ActionFile);
                    break;
                case IOReturnCodes.ErrorDuringFileWrite:
                    mg.SetMessageDialogType(MessageDialogType.FileWriteIOFailure, IOCategory.ActionFile);
                    break;
                case IOReturnCodes.ErrorExportingFile:
                    mg.SetMessageDialogType(MessageDialogType.FileExportIOError, IOCategory.ActionFile);
                    break;
                default:
                    // Any other code returns before the dialog is shown, so nothing appears for
                    // it.
                    return;
            }
            mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            mg.ShowDialog();
        }

        /// <summary>
        /// Sets the starting enable state of both spinners from the rule; in read-only mode it
        /// changes nothing.
        /// </summary>
        private void SetDefaultDropdownStates()
        {
            if (_IsReadOnly == false)
            {
                // The code length spinner is enabled only when the rule's code length selection is
                // 1.
                spnCodeLenngthValue.IsEnabled = _CurrectRule.CodeLengthSelection == 1;
                // With more than one position option, the position spinner is enabled for any
                // option but 0; with zero or one option it is always enabled.
                if (_CurrectRule.GlobalData.StringAtPositionOptions.Count > 1)
                    spnStringAtPosition.IsEnabled = _CurrectRule.StringToMatchPositionOption != 0;
                else
                    spnStringAtPosition.IsEnabled = true;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The four flag setters below all work on the same navigation strip, and IsLastCard,
        /// IsReadOnly and IsInLibrary all drive its move-right button, so the last one set wins:
        /// IsLastCard = true followed by IsReadOnly = false leaves move right enabled.
        /// </summary>
        public bool IsLastCard
        {
            get { return _IsLastCard; }
            set
            {
                _IsLastCard = value;
                if (value == true)
                    ucConfigModifyDataCardNavigate.DisableMoveRight();
                else
                    ucConfigModifyDataCardNavigate.EnableMoveRight();
            }
        }
        /// <summary>
        /// Only the flag and the strip's move-right button change here; the editing controls are
        /// disabled by SwitchToreadOnlyMode.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _IsReadOnly; }
            set
            {
                _IsReadOnly = value;
                if (value == true)
                    ucConfigModifyDataCardNavigate.DisableMoveRight();
                else
                    ucConfigModifyDataCardNavigate.EnableMoveRight();
            }

        }

        /// <summary>
        /// Only this flag drives the strip's move-left button.
        /// </summary>
        public bool IsFirstCard
        {
            get { return _IsFirstCard; }
            set
            {
                _IsFirstCard = value;
                if (value == true)
                    ucConfigModifyDataCardNavigate.DisableMoveLeft();
                else
                    ucConfigModifyDataCardNavigate.EnableMoveLeft();
            }
        }

        public bool IsInLibrary
        {
            get { return _IsInLibrary; }
            set
            {
                _IsInLibrary = value;
                if (value == true)
                {
                    ucConfigModifyDataCardNavigate.DisableMoveRight();
                }
                else
                    ucConfigModifyDataCardNavigate.EnableMoveRight();
            }
        }

        /// <summary>
        /// Filled by CreateBinder with the loaded rule's name.
        /// </summary>
        public String ExistingName
        {
            get { return existingName; }
            set
            {
                existingName = value;
            }
        }
        #endregion

        #region Internal Functions
        /// <summary>
        /// Numbers the actions from 1 in list order, so three actions get 1, 2 and 3, and puts the
        /// count in the header text. Callers run it after each insert, edit or removal so the
        /// numbers stay without gaps.
        /// </summary>
        private void CreateActionIndex()
        {
            // Assign Indexes
            for (int i = 0; i < _CurrectRule.ADFActions.Count; i++)
                _CurrectRule.ADFActions[i].Index = i + 1;

            tbkMDCardActionsCount.Text = _CurrectRule.ADFActions.Count.ToString();
        }
        /// <summary>
        /// Binds the card to _CurrectRule and resets the selection state of the lists; it needs
        /// _CurrectRule set and is called from LoadADFRule.
        /// </summary>
        private void CreateBinder()
        {
            // The position options go in before the DataContext, so the bound SelectedIndex
            // finds its item.
            comStringPosition.ItemsSource = _CurrectRule.GlobalData.StringAtPositionOptions.Values;
            LayoutRoot.DataContext = _CurrectRule;

            // This has to explicitly done because of TextBox Behaviour
            ExistingName = _CurrectRule.Name;

            lsActions.ItemsSource = _CurrectRule.ADFActions;
            lstCodeTypes.ItemsSource = _CurrectRule.SelectedBarcodes;

            ToggleAllCodesLabel();  // Refresh

            lstCodeTypes.SelectedIndex = -1;    // De-selected, Just in Case
            // The spinner cannot go past the longest barcode length allowed by the rule's global
            // data.
            spnCodeLenngthValue.UpperRange = _CurrectRule.GlobalData.MaxBarcodeLength;

            // The add-to-library button follows the action count just bound.
            ToggleAddToLibraryButtons();
        }
        /// <summary>
        /// Clears the layout DataContext, the action list and the position options, so the previous
        /// rule is not bound while the new one is put in place. The barcode list is replaced later
        /// by CreateBinder.
        /// </summary>
        private void RemoveDataBinding()
        {
            LayoutRoot.DataContext = null;
            lsActions.ItemsSource = null;
            comStringPosition.ItemsSource = null;
        }
        /// <summary>
        /// The label tbkAllCodes shows only while the rule has no selected barcodes.
        /// </summary>
        private void ToggleAllCodesLabel()
        {
            if (_CurrectRule.SelectedBarcodes.Count > 0)
                tbkAllCodes.Visibility = Visibility.Collapsed;
            else
                tbkAllCodes.Visibility = Visibility.Visible;
        }
        #endregion

        #region Exernal Functions
        /// <summary>
        /// Only stores the value; it is read by the dialogs that report the total rule memory
        /// limit.
        /// </summary>
        public void SetTotalADFMemory(double memory)
        {
            _TotalADFMemory = memory;
        }
        /// <summary>
        /// The order matters: bindings go first, then the rule is stored, the spinners are set, the
        /// actions are numbered before the list is bound, and _IsRuleLoaded turns true last, so
        /// change handlers fired on the way do not raise RuleModified.
        /// </summary>
        public void LoadADFRule(ADFRule InboundRule, int CardNumber)
        {
            RemoveDataBinding();
            _IsRuleLoaded = false;

            _CurrectRule = InboundRule;

            // Set the default button and extended box enablitions
            SetDefaultDropdownStates();

            CreateActionIndex();
            CreateBinder();
            // The strip gets the same rule hash that BuildADFCardEvent puts in ControlHash, so
            // both identify the same card.
            ucConfigModifyDataCardNavigate.SetRuleValues(CardNumber, InboundRule.GetHashCode());

            UpdateMemoryIndicator();

            // Passing true resets the name to black after a rule earlier marked invalid.
            IndicateInvalidRule(true);

            _IsRuleLoaded = true;
        }
        /// <summary>
        /// Used where the card sits without navigation, which also removes its move and
        /// add-to-library buttons from view.
        /// </summary>
        public void HideHeader()
        {
            ucConfigModifyDataCardNavigate.Visibility = Visibility.Collapsed;   // Remove the Navigation Strip
            gdRuleMemory.Margin = new Thickness(0, 6, 0, 4);                    // Re-arrange the top stack panel margins.
        }
        /// <summary>
        /// False paints the rule name red, true paints it black.
        /// </summary>
        public void IndicateInvalidRule(bool valid)
        {
            txtRuleName.Foreground = valid ? Brushes.Black : Brushes.Red;
        }
        /// <summary>
        /// Sets the field directly, not through IsReadOnly, so the strip's move-right state is left
        /// as it was. The handlers that check _IsReadOnly stop editing from then on.
        /// </summary>
        public void SwitchToreadOnlyMode()
        {
            _IsReadOnly = true;
            txtRuleName.IsEnabled = false;
            comCodeLengthValue.IsEnabled = false;
            comStringPosition.IsEnabled = false;
            txtString.IsEnabled = false;
            spnCodeLenngthValue.IsEnabled = false;
            spnStringAtPosition.IsEnabled = false;
            lsActions.IsEnabled = false;
            lstCodeTypes.IsEnabled = false;
            btnMCCardActionsAddMore.Visibility = Visibility.Collapsed;
            tbkMDCardActionsDoubleClick.Visibility = Visibility.Collapsed;
            btnSelectCodes.Visibility = Visibility.Collapsed;
            // FindResource throws if no resource has this key, so the read-only action template
            // has to be defined where this control can reach it.
            lsActions.ItemTemplate = this.FindResource("ActionDataTemplateReadOnly") as DataTemplate;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Switches the memory display between criteria (index 0) and actions (any other index),
        /// then refreshes the numbers for that choice.
        /// </summary>
        private void cmbRuleMemory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection events can fire while the XAML is still loading, before the bars are
            // ready, so they are ignored until then.
            if (this.IsLoaded == false)
                return;
            if (cmbRuleMemory.SelectedIndex == 0)
            {
                pbMDMemoryCardAction.Visibility = Visibility.Collapsed;
                pbMDMemoryCardCriteria.Visibility = Visibility.Visible;
            }
            else
            {
                pbMDMemoryCardAction.Visibility = Visibility.Visible;
                pbMDMemoryCardCriteria.Visibility = Visibility.Collapsed;
            }
            UpdateMemoryIndicator();
        }
        /// <summary>
        /// In read-only mode the handler returns before the spinner or NotifyChanges are touched.
        /// </summary>
        private void comCodeLengthValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_IsReadOnly == true)
                return;
            // The spinner is enabled for every length choice except index 0; before the control
            // has loaded only NotifyChanges runs.
            if(this.IsLoaded)
                spnCodeLenngthValue.IsEnabled = comCodeLengthValue.SelectedIndex != 0;
            NotifyChanges();
        }
        /// <summary>
        /// The position spinner is enabled only when the chosen item's text is "=" and the card is
        /// editable, and only after the control has loaded; NotifyChanges runs either way.
        /// </summary>
        private void comStringPosition_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(this.IsLoaded)
                if ((comStringPosition.SelectedItem != null) && (comStringPosition.SelectedItem.ToString().Equals("=")) && (_IsReadOnly == false))
                    spnStringAtPosition.IsEnabled = true;
                else
                    spnStringAtPosition.IsEnabled = false;
            NotifyChanges();
        }
        /// <summary>
        /// The dialog returns the chosen barcode names, and each is turned into a barcode object
        /// before the rule checks them against its memory limits.
        /// </summary>
        private void btnSelectCodes_Click(object sender, RoutedEventArgs e)
        {
            ConfigPopupDialog cpd = new ConfigPopupDialog();
            cpd.SetDialogDisplayType(LoadDialogType.SelectBarcodeTypes, _CurrectRule);
            cpd.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            cpd.SetDialogTitle(tbkCodeSelectHeader.Text + " " + _CurrectRule.Name);
            cpd.ShowDialog();
            // A null result leaves the rule and the list as they were.
            if (cpd.ReturnDataObject != null)
            {
                List<ADFBarcode> barcodes = new List<ADFBarcode>();
                List<string> returnArray = cpd.ReturnDataObject as List<string>;
                // If the result is not a list of strings, an empty list is handed to the rule.
                if (returnArray != null)
                    for (int i = 0; i < returnArray.Count; i++)
                        barcodes.Add(GetBarcodeObject(returnArray[i]));
                ADFReturnCodes ret = _CurrectRule.SetSelectedBarcodes(barcodes);
                if (ret == ADFReturnCodes.Success)
                {
                    // Setting the source to null and back makes the list rebuild its rows from the
                    // new selection.
                    lstCodeTypes.ItemsSource = null;
                    lstCodeTypes.ItemsSource = _CurrectRule.SelectedBarcodes;
                    lstCodeTypes.SelectedIndex = -1;
                    NotifyChanges();
                }
                else if(ret == ADFReturnCodes.CannotExceedMemory)
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.MemoryLimitCriteria, _CurrectRule.CriteriaMemory.ToString()); 
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();                    
                }
                else if (ret == ADFReturnCodes.CannotExceedTotalRuleMemory)
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.ExceededRuleTotalMemoryLimit, _TotalADFMemory.ToString());
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();
                }
                else
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.InternalError, null);
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();
                }
                // Runs on every outcome, so the label matches whatever selection the rule kept.
                ToggleAllCodesLabel();
                barcodes = null;
            }
        }
        /// <summary>
        /// Matches by exact, case-sensitive name over the rule's known barcode types and returns
        /// null when none matches.
        /// </summary>
        private ADFBarcode GetBarcodeObject(string barcodename)
        {
            foreach (ADFBarcode item in _CurrectRule.GlobalData.BarcodeTypes.Values)
                if (barcodename.Equals(item.Name))
                    return item;
            return null;
        }
        private void btnMCCardActionsAddMore_Click(object sender, RoutedEventArgs e)
        {
            ShowActionsDialog(null);    // Action Dialog Doesnt know this is coming from Add More Button or Show the Context Menu or Content option under Actions
            ToggleAddToLibraryButtons();
        }
        private void lstActions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// A null action opens the dialog for a new action, any other value opens it to edit that
        /// action. The two handlers are attached only while the modal dialog is open, so every add
        /// or edit made in it reaches this card and none arrive later.
        /// </summary>
        private void ShowActionsDialog(ADFAction action)
        {
            ConfigPopupDialog cpd = new ConfigPopupDialog();
            cpd.EditActionFromLibary += new ConfigPopupDialog.EditActionFromLibaryDelegate(DialogShowing_EditActionFromLibary);
            cpd.AddActionFromLibary += new ConfigPopupDialog.AddActionFromLibaryDelegate(DialogShowing_AddActionFromLibary);
            cpd.SetDialogDisplayType(LoadDialogType.SelectActions, action, _CurrectRule);
            cpd.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            cpd.SetDialogTitle(tbkActionSelectHeader.Text + " " + _CurrectRule.Name);
            cpd.ShowDialog();
            // Removing with a new delegate works because delegates for the same method and target
            // compare equal.
            cpd.EditActionFromLibary -= new ConfigPopupDialog.EditActionFromLibaryDelegate(DialogShowing_EditActionFromLibary);
            cpd.AddActionFromLibary -= new ConfigPopupDialog.AddActionFromLibaryDelegate(DialogShowing_AddActionFromLibary);
        }
        /// <summary>
        /// Replaces the action at the list's selected index with the one from the dialog, then
        /// renumbers and rebinds the list and selects the new action.
        /// </summary>
        private void DialogShowing_EditActionFromLibary(ADFAction ActionToAdd)
        {
            ActionToAdd.IsCurrent = false;  // By Default a action selected from a cached menu is NOT CURRENT. 
            _CurrectRule.EditAction(lsActions.SelectedIndex, ActionToAdd);
            lsActions.ItemsSource = null;
            CreateActionIndex();
            lsActions.ItemsSource = _CurrectRule.ADFActions;
            lsActions.SelectedItem = ActionToAdd;
            NotifyChanges();
        }
        /// <summary>
        /// The rule decides whether the action fits its memory; only on Success is the list rebuilt
        /// and the new action selected.
        /// </summary>
        private void DialogShowing_AddActionFromLibary(ADFAction ActionToAdd)
        {
            ActionToAdd.IsCurrent = false;  // By Default a action selected from a cached menu is NOT CURRENT. 
            ADFReturnCodes ret = _CurrectRule.AddAction(ActionToAdd);
            if (ret == ADFReturnCodes.Success)
            {
                lsActions.ItemsSource = null;
                CreateActionIndex();
                lsActions.ItemsSource = _CurrectRule.ADFActions;
                lsActions.SelectedItem = ActionToAdd;
                NotifyChanges();
            }
            else if (ret == ADFReturnCodes.CannotExceedActionMemory)
            {
                MessageDialog mg = new MessageDialog();
                // The dialog shows the rule's action memory limit.
                mg.SetMessageDialogType(MessageDialogType.MemoryLimitAction, _CurrectRule.ActionMemory.ToString()); 
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
            else if (ret == ADFReturnCodes.CannotExceedTotalRuleMemory)
            {
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.ExceededRuleTotalMemoryLimit, _TotalADFMemory.ToString());
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
            else
            {
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.InternalError, null);
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
        }
        /// <summary>
        /// The delete button's Tag holds the action of its row.
        /// </summary>
        private void btnDeleteAction_Click(object sender, RoutedEventArgs e)
        {
            MessageDialog mg = new MessageDialog();
            mg.SetMessageDialogType(MessageDialogType.DeleteActionConfirmation, null);
            mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            mg.ShowDialog();
            // The list changes only when the user confirms, but the add-to-library button is
            // refreshed either way.
            if (mg.ActionType == MessageActionType.MessageYes)
            {
                Button b = sender as Button;
                // If the sender is not a Button, nothing is removed, but NotifyChanges still runs.
                if (b != null)
                    DeleteAction((ADFAction)b.Tag);
                NotifyChanges();
            }
            ToggleAddToLibraryButtons();
        }
        /// <summary>
        /// Removes this action only, even when others show the same text.
        /// </summary>
        private void DeleteAction(ADFAction action)
        {
            // The source is cleared before the rule removes the action, so the list is rebound
            // with the new numbers afterwards.
            lsActions.ItemsSource = null;
            _CurrectRule.RemoveAction(_CurrectRule.ADFActions.IndexOf(action));
            CreateActionIndex();
            lsActions.ItemsSource = _CurrectRule.ADFActions;
            lsActions.SelectedIndex = -1;
        }
        /// <summary>
        /// Raises the strip's card event carrying the rule hash and the requested action type, with
        /// this card as source, so a listener above can tell which card it came from.
        /// </summary>
        private void BuildADFCardEvent(InCardRuleActions ActionType)
        {
            // Raise a Dynamic Event upto the ModifyData Screen
            NGDynamicRoutedEventArgs args = new NGDynamicRoutedEventArgs();
            args.ControlHash = _CurrectRule.GetHashCode();
            args.EnumeratedValue = ActionType;
            args.RoutedEvent = ConfigModifyDataCardNavigate.ADFRuleCardEvent;
            args.Source = this;
            RaiseEvent(args);
        }

        /// <summary>
        /// Criteria and action bars are both filled, while the text shows the units left for the
        /// part chosen in cmbRuleMemory: with 64 criteria memory and 40 used it shows 24.
        /// </summary>
        private void UpdateMemoryIndicator()
        {
            if (_CurrectRule != null)   // Prevent Slection changed firing before rule loads
            {
                pbMDMemoryCardCriteria.Value = _CurrectRule.CriteriaMemoryUtilizedPercentage;
                pbMDMemoryCardAction.Value = _CurrectRule.ActionMemoryUtilizedPercentage;
                tbkMDMemoryCardMemory.Text = (cmbRuleMemory.SelectedIndex == 0 ? _CurrectRule.CriteriaMemory - _CurrectRule.CriteriaMemoryUsed : _CurrectRule.ActionMemory - _CurrectRule.ActionMemoryUsed).ToString();
                if (cmbRuleMemory.SelectedIndex == 0)
            {
                // The low-memory label appears only when usage is strictly above the bar's
                // critical point, so usage exactly at that point does not show it.
                if (_CurrectRule.CriteriaMemoryUtilizedPercentage > pbMDMemoryCardCriteria.CriticalPoint)
                    tbkMemoryLow.Visibility = Visibility.Visible;
                else
                    tbkMemoryLow.Visibility = Visibility.Collapsed;
            }
            else
                tbkMemoryLow.Visibility = (_CurrectRule.ActionMemoryUtilizedPercentage > pbMDMemoryCardAction.CriticalPoint) ? Visibility.Visible: Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The box is copied into the rule's name here only while the rule has no name.
        /// </summary>
        private void txtRuleName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_CurrectRule != null && String.IsNullOrEmpty(_CurrectRule.Name))
            {
                _CurrectRule.Name = txtRuleName.Text;
            }
            // A name holding any character that is invalid in a file name clears the box. Setting
            // Text raises this handler again with an empty string, which passes the check and
            // reaches NotifyChanges.
            if (txtRuleName.Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1)
            {
                txtRuleName.Text = "";
                return;
            }
            NotifyChanges();
        }

        /// <summary>
        /// Returns true only if every character is between space and U+007F, both included. "AB\t"
        /// fails on the tab, and an empty string passes.
        /// </summary>
        private bool FileNameValidationEx(String input)
        {
            String SearchText = input;    

            // Is Asci ?
            for (int i = 0; i < SearchText.Length; i++)
            {
                Char ch = SearchText[i];

                // Check for Non-Printable
                if (ch < ' ' || ch > '\u007f')
                {
                    return false;
                }
            }
            return true;
        }




        private void CodeLength_ValueChanged(object sender, double Value)
        {
            NotifyChanges();
        }
        private void spnStringAtPosition_ValueChanged(object sender, double Value)
        {
            NotifyChanges();
        }
        private void txtString_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Does nothing until a rule is loaded and the layout has a DataContext, for example
            // between RemoveDataBinding and CreateBinder in LoadADFRule.
            if (_CurrectRule != null && LayoutRoot.DataContext != null)
            {
                if (FileNameValidationEx(txtString.Text) == false)
                {
                    // Clearing the box raises this handler again with an empty string, which
                    // passes the check and is offered to the rule.
                    txtString.Text = "";
                    return;
                }
                // The rule checks memory before accepting the text. On a criteria-memory or
                // total-memory failure the box goes back to the stored value.
                ADFReturnCodes ret = _CurrectRule.SetStringToMatch(txtString.Text);
                if (ret == ADFReturnCodes.Success)
                    NotifyChanges();
                else if (ret == ADFReturnCodes.CannotExceedMemory)
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.MemoryLimitCriteria, _CurrectRule.CriteriaMemory.ToString()); 
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();
                    // Putting back the stored string raises TextChanged again, and the handler
                    // runs once more with that value.
                    txtString.Text = _CurrectRule.StringToMatch;
                }
                else if (ret == ADFReturnCodes.CannotExceedTotalRuleMemory)
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.ExceededRuleTotalMemoryLimit, _TotalADFMemory.ToString());
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();
                    txtString.Text = _CurrectRule.StringToMatch;
                }
                else
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.InternalError, null);
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();
                }
            }
        }
        /// <summary>
        /// The add-to-library button is enabled only while the action list shows at least one item.
        /// </summary>
        private void ToggleAddToLibraryButtons()
        {
            if (lsActions.Items.Count > 0)
                ucConfigModifyDataCardNavigate.EnableAddToLibrary();
            else
                ucConfigModifyDataCardNavigate.DisableAddToLibrary();
        }
        /// <summary>
        /// Menu entries are found by position, so the order in the XAML must stay Copy, Cut, Insert
        /// Above, Insert Below, Edit.
        /// </summary>
        private void cmnuActions_Opened(object sender, RoutedEventArgs e)
        {
            // Enable Disable Elements
            (cmnuActions.Items[0] as MenuItem).IsEnabled = false;   // Copy
            (cmnuActions.Items[1] as MenuItem).IsEnabled = false;   // Cut
            (cmnuActions.Items[2] as MenuItem).IsEnabled = false;   // Insert Above
            (cmnuActions.Items[3] as MenuItem).IsEnabled = false;   // Insert Below
            (cmnuActions.Items[4] as MenuItem).IsEnabled = false;   // Edit
            if (lsActions.SelectedIndex>=0)
            {
                (cmnuActions.Items[0] as MenuItem).IsEnabled = true;
                (cmnuActions.Items[1] as MenuItem).IsEnabled = true;
                (cmnuActions.Items[4] as MenuItem).IsEnabled = true;
                // Pasting is offered only when the clipboard holds an action and the rule accepts
                // its type, as HasActionType decides.
                if (ApplicationManager.GetManager().ClipBoard.AdvancedDataFormattingAction != null && _CurrectRule.HasActionType(ApplicationManager.GetManager().ClipBoard.AdvancedDataFormattingAction))
                {
                    (cmnuActions.Items[2] as MenuItem).IsEnabled = true;
                    (cmnuActions.Items[3] as MenuItem).IsEnabled = true;
                }
                cmnuActions.Visibility = Visibility.Visible;
            }
            else
            {
                // With nothing selected only Insert Above is enabled, and it pastes at the top.
                if (ApplicationManager.GetManager().ClipBoard.AdvancedDataFormattingAction != null && _CurrectRule.HasActionType(ApplicationManager.GetManager().ClipBoard.AdvancedDataFormattingAction))
                {
                    (cmnuActions.Items[2] as MenuItem).IsEnabled = true;
                    cmnuActions.Visibility = Visibility.Visible;
                }
            }

        }
        private void cmnuCopy_Click(object sender, RoutedEventArgs e)
        {
            // Copy Selcted
            if (lsActions.SelectedIndex != -1)
            {                
                // Only a clone goes to the clipboard, so a later edit to the listed action does
                // not change what gets pasted.
                ADFAction action = lsActions.SelectedItem as ADFAction;
                action.IsCurrent = false;   // ** Important - ** Since this Action is Current in this rule
                // And when we add to the ClipBoard we want this as not the current
                // or otherether when pasted - Datacaps was go crazy
                ApplicationManager.GetManager().ClipBoard.AdvancedDataFormattingAction = action.Clone();
            }
        }
        /// <summary>
        /// After confirmation the selected action is copied to the clipboard and then removed from
        /// the rule, and the add-to-library button is refreshed whatever the answer.
        /// </summary>
        private void cmnuCut_Click(object sender, RoutedEventArgs e)
        {
            // Cut Selcted
            if (lsActions.SelectedIndex != -1)
            {
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.DeleteActionConfirmation, null);
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
                if (mg.ActionType == MessageActionType.MessageYes)
                {
                    ADFAction action = lsActions.SelectedItem as ADFAction;
                    action.IsCurrent = false;   // ** Important - ** Since this Action is Current in this rule
                    // And when we add to the ClipBoard we want this as not the current
                    // or otherether when pasted - Datacaps was go crazy
                    ApplicationManager.GetManager().ClipBoard.AdvancedDataFormattingAction = action.Clone();
                    DeleteAction(action);
                    lsActions.ItemsSource = null;
                    CreateActionIndex();
                    lsActions.ItemsSource = _CurrectRule.ADFActions;
                    lsActions.SelectedIndex = -1;
                    NotifyChanges();
                }
            }
            ToggleAddToLibraryButtons();
        }
        /// <summary>
        /// Pastes just below the selection: with index 2 selected the copy goes in at position 3
        /// and is numbered 4 after CreateActionIndex.
        /// </summary>
        private void cmnuInsertBelow_Click(object sender, RoutedEventArgs e)
        {
            // Paste Below Selected.
            if (lsActions.SelectedIndex != -1)
            {
                // The rule receives Clone() of the clipboard action rather than the clipboard
                // object, so the clipboard stays ready for another paste.
                ADFReturnCodes ret = _CurrectRule.InsertAction(lsActions.SelectedIndex + 1, ApplicationManager.GetManager().ClipBoard.AdvancedDataFormattingAction.Clone());
                if (ret == ADFReturnCodes.Success)
                {
                    lsActions.ItemsSource = null;
                    CreateActionIndex();
                    lsActions.ItemsSource = _CurrectRule.ADFActions;
                    NotifyChanges();
                }
                else if (ret == ADFReturnCodes.CannotExceedActionMemory)
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.MemoryLimitAction, _CurrectRule.ActionMemory.ToString()); 
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();
                }
                else if (ret == ADFReturnCodes.CannotExceedTotalRuleMemory)
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.ExceededRuleTotalMemoryLimit, _TotalADFMemory.ToString());
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();
                }
                else
                {
                    MessageDialog mg = new MessageDialog();
                    mg.SetMessageDialogType(MessageDialogType.InternalError, null);
                    mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                    mg.ShowDialog();
                }
            }
        }
        /// <summary>
        /// With no selection the paste goes to position 0, the top of the list.
        /// </summary>
        private void cmnuInsertAbove_Click(object sender, RoutedEventArgs e)
        {
            // Paste Above Selected, Or on Top.
            ADFReturnCodes ret = _CurrectRule.InsertAction((lsActions.SelectedIndex != -1) ? lsActions.SelectedIndex : 0, ApplicationManager.GetManager().ClipBoard.AdvancedDataFormattingAction.Clone());
            if (ret == ADFReturnCodes.Success)
            {
                lsActions.ItemsSource = null;
                CreateActionIndex();
                lsActions.ItemsSource = _CurrectRule.ADFActions;
                NotifyChanges();
                ToggleAddToLibraryButtons();
            }
            else if (ret == ADFReturnCodes.CannotExceedActionMemory)
            {
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.MemoryLimitAction, _CurrectRule.ActionMemory.ToString()); 
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
            else if (ret == ADFReturnCodes.CannotExceedTotalRuleMemory)
            {
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.ExceededRuleTotalMemoryLimit, _TotalADFMemory.ToString());
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
            else
            {
                MessageDialog mg = new MessageDialog();
                mg.SetMessageDialogType(MessageDialogType.InternalError, null);
                mg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                mg.ShowDialog();
            }
        }
        /// <summary>
        /// The dialog gets a clone of the selected action, and the change reaches the rule through
        /// DialogShowing_EditActionFromLibary while the dialog is open. NotifyChanges runs
        /// afterwards even if nothing was changed.
        /// </summary>
        private void cmnuEdit_Click(object sender, RoutedEventArgs e)
        {
            if (_IsReadOnly == false)
            {
                ShowActionsDialog((lsActions.SelectedItem as ADFAction).Clone());    // Action Dialog Doesnt know this is coming from Add More Button or Show the Context Menu or Content option under Actions
                NotifyChanges();
            }
        }
        /// <summary>
        /// Opens a report dialog built from the current text of the match string box.
        /// </summary>
        private void btnTrigger_Click(object sender, RoutedEventArgs e)
        {
            ConfigPopupDialog cpd = new ConfigPopupDialog();
            cpd.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            cpd.SetReportDialogDisplayType(LoadDialogType.ShowBarcodeTrigger, txtString.Text);
            cpd.ShowDialog();
        }

        /// <summary>
        /// A name that is empty or only spaces is replaced by the one saved at bind time, and the
        /// box is refilled with it.
        /// </summary>
        private void txtRuleName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_CurrectRule != null && String.IsNullOrEmpty(txtRuleName.Text.Trim()))
            {
                _CurrectRule.Name = ExistingName;
                txtRuleName.Text = _CurrectRule.Name;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Handled in the preview phase, so a double-click anywhere in the grid is caught before
        /// the child controls handle it; single clicks and read-only cards are ignored.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            if (_IsReadOnly == false)
            {
                // ClickCount above 1 means a double or faster click; the else below belongs to the
                // selection check, not to this one.
                if (e.ClickCount > 1)   // Ignore other events
                    if ((lsActions.SelectedIndex >= 0) && (lsActions.Items.Count > 0))   // Just in Case
                    {
                        // Edits a clone of the selected action, as the Edit menu entry does.
                        ShowActionsDialog((lsActions.SelectedItem as ADFAction).Clone());
                    }
                    else
                    {
                        // No Actions
                        ShowActionsDialog(null);    // Action Dialog Doesnt know this is coming from Add More Button or Show the Context Menu or Content option under Actions
                        // Runs only after a new action could have been added, so the
                        // add-to-library button follows the new count.
                        ToggleAddToLibraryButtons();
                    }
            }
        }
        #endregion     
    }
}
