/*
 * A WPF user control for editing the driver's license parsing settings of a scanner. It shows
 * grouped input and separator fields and copies the chosen ones into the first rule's output list.
 * SetScanner must be called first: it binds the lists to the scanner's parsing category and wires
 * the handlers that UnregisterEvents later removes. Each change to the output list updates the
 * remaining-memory gating of the input fields. Until the checkbox, the output list and the rule
 * name have each reported a change once, edits do not raise the modify-data routed event; after
 * that, every edit raises it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media.Animation;
using NGCompositeControls;
using NGSolutionGlobals;
using NGApplicationManager;
using System.Windows.Input;
using System.Linq;
using System.Collections.Specialized;
using System.Windows.Shell;
using System.Windows.Interop;
using NGDialogs;


namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for DLParsingControl.xaml
    /// </summary>
    public partial class DLParsingControl : UserControl
    {
        #region ObservableCollections

        /// <summary>
        /// Grouped input fields bound to DataFields; memoryProgressUpdate enables and disables
        /// these items as output memory runs out.
        /// </summary>
        private ObservableCollection<DLParsingField> allDataFields;
        /// <summary>
        /// Separator fields shown in SeparatorList; memoryProgressUpdate gates them together with
        /// the output-only data fields.
        /// </summary>
        private ObservableCollection<DLParsingField> allSeparatorsFields;
        public ObservableCollection<DLParsingField> GenderList { get; private set; }
        public ObservableCollection<DLParsingField> SimpleDateList { get; private set; }
        /// <summary>
        /// The same collection object as Rules[0].OutputFields, so adding, removing or clearing
        /// here edits the scanner's rule directly.
        /// </summary>
        private ObservableCollection<DLParsingField> selectedParameters;

        #endregion

        #region Delegates
        /// <summary>
        /// Parameterless delegate used to queue the popup methods through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void OnEnableCBChecked();
        private delegate void OnNewDateGenderFieldAdded();
        #endregion
        // flags
        bool separatorShowAll;
        /// <summary>
        /// True while the data field groups are expanded. The expand/collapse click handler and the
        /// group toggle handlers read and flip it.
        /// </summary>
        bool dataShowAll;
        /// <summary>
        /// Limits the memory-full popup to one showing per memory-full episode. Deleting, clearing
        /// or resetting outputs sets it back to false.
        /// </summary>
        bool memoryPopupShown;
        /// <summary>
        /// True only when parsing was already on at SetScanner. It lets the first DLParsingEnabled
        /// call during init skip the enable popup.
        /// </summary>
        private bool InitialIsEnabled = false;


        /// <summary>
        /// Set by a left click or a double-click add on a data field label. memoryProgressUpdate
        /// shows the memory-full popup only after such a user action, then clears the flag.
        /// </summary>
        private bool IsFieldClicked = false;
        private bool IsSepClicked = false;
        private bool isMouseDoubleClick;
        /// <summary>
        /// Set once the user closes the enable popup with the Close action; after that, enabling
        /// parsing no longer queues that popup.
        /// </summary>
        bool DoNotShowThisMessage = false;
        public Scanner DOMScannerObj;
        /// <summary>
        /// Make sure the date and gender info popups appear only on the first drop of that field
        /// kind. Emptying the output list resets them.
        /// </summary>
        bool IsDateFieldFirstDrop = false;
        bool IsGenderFieldFirstDrop = false;

        #region InitCompleteFlags


        private bool isRuleNameChangedatInit = false;

        /// <summary>
        /// Each of the three init flags can complete initialization. Whichever setter runs last
        /// with all three true sets InitComplete, and from then on edits raise the modify-data
        /// routed event.
        /// </summary>
        public bool IsRuleNameChangedatInit
        {
            get { return isRuleNameChangedatInit; }
            set
            {
                isRuleNameChangedatInit = value;
                if (isRuleNameChangedatInit && isOutputChangedatInit && iscbChangedatInit)
                {
                    InitComplete = true;
                }
            }
        }
        private bool isOutputChangedatInit = false;

        public bool IsOutputChangedatInit
        {
            get { return isOutputChangedatInit; }
            set
            {
                isOutputChangedatInit = value;
                if (isRuleNameChangedatInit && isOutputChangedatInit && iscbChangedatInit)
                {
                    InitComplete = true;
                }
            }
        }
        private bool iscbChangedatInit = false;

        public bool IscbChangedatInit
        {
            get { return iscbChangedatInit; }
            set
            {
                iscbChangedatInit = value;
                if (isRuleNameChangedatInit && isOutputChangedatInit && iscbChangedatInit)
                {
                    InitComplete = true;
                }
            }
        }
        #endregion // InitCompleteFlags
        /// <summary>
        /// False from the start of InitParams until all three init flags are true; nothing shown
        /// sets it back to false except InitParams.
        /// </summary>
        private bool InitComplete = false;

        List<RadioButton> GenderOptionsList = new List<RadioButton>();

        public DLParsingControl()
        {
            InitializeComponent();
		}

        #region Initialization

        /// <summary>
        /// Passes scanner object and initializes control
        /// </summary>
        /// <param name="scanner">Scanner object</param>
        public void SetScanner(ref Scanner scanner)
        {
            DOMScannerObj = scanner;
            InitParams();
        }

        /// <summary>
        /// initializes the context for the control
        /// </summary>
        private void InitParams()
        {
            // While this is false, the checkbox, output list and rule name handlers set their init
            // flag instead of raising the routed event.
            InitComplete = false; // so initialization of controls does not call context-updating events;

            intializeInputFileds();
            ((INotifyCollectionChanged)outputFields.Items).CollectionChanged += ListBox_CollectionChanged;
            intializeOutputFields();
            DOMScannerObj.DLParsingParameterCat.IsDefaultChanged += DLParsingParameterCat_IsDefaultChanged;
            DragDropManager.ShowNoInputDrag += DragDropManager_ShowNoInputDrag;

            // set data context
            MainGrid.DataContext = DOMScannerObj.DLParsingParameterCat;
            MemoryGrid.DataContext = DOMScannerObj.DLParsingParameterCat;

            // Records the starting state so DLParsingEnabled skips the "enable" popup for a
            // category that was already on.
            if (DOMScannerObj.DLParsingParameterCat.IsEnabled)
            {
                InitialIsEnabled = true;
            }
            else
            {
                LeftOuterGrid.IsEnabled = false;
                LblOutputFormat.IsEnabled = false;
                BtnSetDefault.IsEnabled = false;
                OutputTab.IsEnabled = false;
                TxtRuleName.IsEnabled = false;
            }



            // test checkbox
            if (DOMScannerObj.DLParsingParameterCat.IsEnabled)
            {
                // The checkbox handlers are attached only at the end of this method, so setting
                // IsChecked here does not reach chboxEnableDLParsing_Checked through them. The
                // enabled/disabled UI is applied directly instead.
                chboxEnableDLParsing.IsChecked = true;
                DLParsingEnabled();
                if (!InitComplete)
                {
                    IscbChangedatInit = true;
                }
            }
            else
            {
                chboxEnableDLParsing.IsChecked = false;
                DLParsingDisabled();
                if (!InitComplete)
                {
                    IscbChangedatInit = true;
                }
            }
            // Checked and Unchecked share one handler, which reads IsChecked to tell them apart.
            chboxEnableDLParsing.Checked += new System.Windows.RoutedEventHandler(this.chboxEnableDLParsing_Checked);
            chboxEnableDLParsing.Unchecked += new System.Windows.RoutedEventHandler(this.chboxEnableDLParsing_Checked);
		}

        /// <summary>
        /// On drag and drop of DL fields to outputs, this method is called if there are no input fields.
        /// From the Drag drop class, input quantity is 0 and hence ShowInputError flag is set to true, to ensure the pop-up is shown.
        /// </summary>
        /// <param name="HashCode"></param>
        private void DragDropManager_ShowNoInputDrag(int HashCode)
        {
            // Compares the hash codes of this control's two input lists with the one passed in.
            // The no-input popup therefore shows only for drags that start from this control's
            // lists.
            if (DataFields.GetHashCode() == HashCode || SeparatorList.GetHashCode() == HashCode)
            {
                // Add Information pop-up
                ShowAddInputDisabledError();
            }
        }

        /// <summary>
        ///if DOM is reset To Defaults
        /// </summary>
        void DLParsingParameterCat_IsDefaultChanged(object sender, EventArgs e)
        {
            if (DOMScannerObj.DLParsingParameterCat.IsDefault == false)
            {
                // enable button to set DL params to DOM default
                if (BtnSetDefault.Dispatcher.CheckAccess())
                {
                    BtnSetDefault.IsEnabled = true;
                }
                else
                {
                    BtnSetDefault.Dispatcher.Invoke(new Action(() =>
                    {
                        BtnSetDefault.IsEnabled = true;
                    }));
                }
            }
            else
            {
                // disable button to set DL params to DOM default when params are already 
                if (BtnSetDefault.Dispatcher.CheckAccess())
                {
                    BtnSetDefault.IsEnabled = false;
                }
                else
                {
                    BtnSetDefault.Dispatcher.Invoke(new Action(() =>
                    {
                        BtnSetDefault.IsEnabled = false;
                    }));
                }
            }
        }


        /// <summary>
        /// Inittializes the input fields for driver's license parsing
        /// </summary>
        private void intializeInputFileds()
        {
            allDataFields = new ObservableCollection<DLParsingField>();
            // The lists come from the global data's clone methods, and the grouping and enabled
            // flags below are applied to these collections.
            allDataFields = DOMScannerObj.DLParsingParameterCat.GlobalData.DataFieldsClone();

            ICollectionView view = CollectionViewSource.GetDefaultView(allDataFields);
            view.GroupDescriptions.Clear();
            // Grouping by each field's Group property produces the categories that the
            // expand/collapse buttons and group toggles act on.
            view.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
            DataFields.DataContext = view;

            allSeparatorsFields = new ObservableCollection<DLParsingField>();
            allSeparatorsFields = DOMScannerObj.DLParsingParameterCat.GlobalData.SepFieldsClone();


            ICollectionView sepview = CollectionViewSource.GetDefaultView(allSeparatorsFields);
            sepview.GroupDescriptions.Clear();
            sepview.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
            // The separator list takes the view as ItemsSource, while DataFields receives it as
            // DataContext, presumably bound in markup.
            SeparatorList.ItemsSource = sepview;

            // Both lists start expanded, which matches the "Collapse" label the toggle handlers
            // restore.
            separatorShowAll = true;
            dataShowAll = true;
        }

        /// <summary>
        /// Initializes the output fields for driver's license parsing
        /// </summary>
        private void intializeOutputFields()
        {
            selectedParameters = new ObservableCollection<DLParsingField>();
            // Indexes Rules[0] without a check, so the category must hold at least one rule before
            // SetScanner runs.
            selectedParameters = DOMScannerObj.DLParsingParameterCat.Rules[0].OutputFields;
            outputFields.DataContext = selectedParameters;
		}

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Raises ChangeItemSelectedEvent with LeftPanelHome so an ancestor can navigate back
            // to the home panel.
            RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.LeftPanelHome);
        }
        #endregion
        #region Events
        /// <summary>
        /// triggered on collection changed on outputlist
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The sender is the list box's item collection, and its Count drives the memory update
            // below.
            ICollection itemSource = sender as ICollection;
            if (clearButtonEnable() == true)
            {
                // Clear and Preview are usable only while at least one output field exists.
                ClearButton.IsEnabled = PreviewButton.IsEnabled = true;
            }
            else
            {
                ClearButton.IsEnabled = PreviewButton.IsEnabled = false;
            }

            // check if Date or Gender fields are dropped to show contextual help
            if (e.NewItems != null)
            {
                // Only the first added item is checked. Single adds and drops each trigger their
                // own notification, so this covers one new field at a time.
                DLParsingField tempNewParsingField = (DLParsingField)e.NewItems[0];
                // Check for first Date or Gender Fields drop to diplay the contextual help
                if (tempNewParsingField.ModifierType.Trim().Equals("1")) // if Date display contextual help
                {
                    if (!IsDateFieldFirstDrop && DOMScannerObj.DLParsingParameterCat.IsEnabled)
                    {
                        IsDateFieldFirstDrop = true;
                        // Queued at SystemIdle priority, so the modal info popup opens after the
                        // drop or add that caused it has finished.
                        this.Dispatcher.BeginInvoke(new OnEnableCBChecked(ShowDLDateInfoPopup), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                    }
                }
                else if (tempNewParsingField.ModifierType.Trim().Equals("2")) // if Gender field display contextual Help
                {
                    if (!IsGenderFieldFirstDrop && DOMScannerObj.DLParsingParameterCat.IsEnabled)
                    {
                        IsGenderFieldFirstDrop = true;
                        // Same as for dates: the gender help popup opens once per empty-to-filled
                        // cycle, and only while parsing is enabled.
                        this.Dispatcher.BeginInvoke(new OnEnableCBChecked(ShowDLGenderInfoPopup), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                    }
                }
            }


            // A Reset notification, such as from Clear, carries no NewItems but still refreshes
            // the memory gating here.
            if (itemSource != null)
            {
                memoryProgressUpdate(itemSource.Count);
            }
            // During init, the first list change only marks the output as loaded; after init,
            // every change is reported upward as a data modification.
            if (!InitComplete)
            {
                IsOutputChangedatInit = true;
            }
            else
            {
                RaiseDynamicRoutedEvent();
            }
        }

        /// <summary>
        /// Calculates memory required and displays on screens
        /// </summary>
        /// <param name="parameterCount">Number of paramters in the active id</param>
        public void memoryProgressUpdate(int parameterCount)
        {

            // At zero or less remaining, every input and separator field is disabled. The popup
            // appears only if this change followed a user click and has not already been shown.
            if (DOMScannerObj.DLParsingParameterCat.MemoryAvailable <= 0.00)
            {
                if (!memoryPopupShown)
                {
                    if (IsFieldClicked || IsSepClicked)
                    {
                        ShowPopupMemoryFull();
                        memoryPopupShown = true;
                    }
                }
                // Click flags are consumed on every call, so a later automatic update will not
                // show the memory-full popup.
                IsFieldClicked = false;
                IsSepClicked = false;
                foreach (DLParsingField inputField in allDataFields)
                {
                    inputField.IsFieldEnabled = false;
                }

                foreach (DLParsingField inputField in allSeparatorsFields)
                {
                    inputField.IsFieldEnabled = false;
                }

            }
            else
            {
                // When there is room, output-only fields (modifier "0") and all separators are
                // re-enabled first. The date and gender fields are then handled by the tiers
                // below.
                foreach (DLParsingField inputField in allDataFields.Where(inputfield => inputfield.ModifierType.Trim().Equals("0") &&
                                                                            inputfield.IsFieldEnabled == false)) // Output Only fields
                {
                    inputField.IsFieldEnabled = true;
                }

                foreach (DLParsingField inputField in allSeparatorsFields.Where(inputfield => inputfield.IsFieldEnabled == false)) //separator fields are allways output fields
                {
                    inputField.IsFieldEnabled = true;
                }

                // Tiers: at 2 or less both date and gender fields are blocked, at 4 or less only
                // dates are blocked, and above 4 both are allowed. For example, 3.5 remaining
                // disables date fields and enables gender fields.
                if (DOMScannerObj.DLParsingParameterCat.MemoryAvailable <= 2.00)
                {
                    // Disable Date and Gender fields
                    foreach (DLParsingField inputField in allDataFields.Where(inputfield => inputfield.ModifierType.Trim().Equals("1")))
                    {
                        inputField.IsFieldEnabled = false;
                    }

                    foreach (DLParsingField inputField in allDataFields.Where(inputfield => inputfield.ModifierType.Trim().Equals("2")))
                    {
                        inputField.IsFieldEnabled = false;
                    }

                }
                else if (DOMScannerObj.DLParsingParameterCat.MemoryAvailable <= 4.00)
                {
                    // Disable Date fields
                    foreach (DLParsingField inputField in allDataFields.Where(inputfield => inputfield.ModifierType.Trim().Equals("1")))
                    {
                        inputField.IsFieldEnabled = false;
                    }

                    // Enable gender Fields
                    foreach (DLParsingField inputField in allDataFields.Where(inputfield => inputfield.ModifierType.Trim().Equals("2")))
                    {
                        inputField.IsFieldEnabled = true;
                    }
                }
                else // if memory is available for all fields then enable all
                {
                    // Enable Date fields
                    foreach (DLParsingField inputField in allDataFields.Where(inputfield => inputfield.ModifierType.Trim().Equals("1")))
                    {
                        inputField.IsFieldEnabled = true;
                    }

                    // Enable gender Fields
                    foreach (DLParsingField inputField in allDataFields.Where(inputfield => inputfield.ModifierType.Trim().Equals("2")))
                    {
                        inputField.IsFieldEnabled = true;
                    }
                }

                IsFieldClicked = false;
                IsSepClicked = false;
            }
		}

        /// <summary>
        /// Deletes parameter from the output list
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e"></param>
        private void cmdDeleteOutput_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                int iSelectedIndex = -1;
                // The row to remove comes from the index CurrentList reports, not from the clicked
                // button's data item.
                iSelectedIndex = CurrentList.SelectedListIndex;
                Button customLinkButton = sender as Button;

                if (customLinkButton != null && customLinkButton.DataContext is DLParsingField)
                {
                    // This repeats the type check from the outer condition.
                    if (customLinkButton.DataContext is DLParsingField)
                    {
                        selectedParameters.RemoveAt(iSelectedIndex);
                    }
                    // Removing a field frees memory, so the memory-full popup may show again the
                    // next time memory runs out.
                    memoryPopupShown = false;
                    memoryProgressUpdate(selectedParameters.Count);

                    // Reset State on no output fields
                    if (selectedParameters.Count == 0)
                    {
                        IsDateFieldFirstDrop = false;
                        IsGenderFieldFirstDrop = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// triggered when clear method is called on the out parameters.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPopupClear();
        }


        /// <summary>
        /// Opens the format editor for the clicked output field. Modifier "1" opens the date format
        /// popup, "2" the gender popup, and any other modifier type does nothing.
        /// </summary>
        private void CustomLinkButton_Click(object sender, RoutedEventArgs e)
        {
            Button customLinkButton = sender as Button;
            if (customLinkButton != null && customLinkButton.DataContext is DLParsingField)
            {
                DLParsingField tempParameter = customLinkButton.DataContext as DLParsingField;
                if (tempParameter != null)
                {
                    if (tempParameter.ModifierType.Trim().Equals("1")) // Date
                    {
                        DateFormatPopup(ref tempParameter);
                    }
                    else if (tempParameter.ModifierType.Trim().Equals("2")) // Gender
                    {
                        GenderFormatPopup(ref tempParameter);
                    }
                }
            }
        }


        /// <summary>
        /// triggered when preview is requested for the out parameters.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPrintRule();
        }

        /// <summary>
        /// Asks for confirmation first; ShowResetWarning does the reset only on a Yes answer.
        /// </summary>
        private void BtnSetDefault_Click(object sender, RoutedEventArgs e)
        {
            ShowResetWarning();
        }

        /// <summary>
        /// Raises routed event for dynamic propagation
        /// </summary>
        private void RaiseDynamicRoutedEvent()
        {
            // ModifyDataRoutedEvent bubbles the fact that the configuration changed to an ancestor
            // that handles MasterDynamicEvents.
            NGDynamicRoutedEventArgs eventArgs = new NGDynamicRoutedEventArgs();
            eventArgs.RoutedEvent = MasterDynamicEvents.ModifyDataRoutedEvent;
            this.RaiseEvent(eventArgs);
        }

        private void RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            NGConfigChangeItemRoutedEventArgs eventArgs = new NGConfigChangeItemRoutedEventArgs();

            //Set the Area choice to Home.
            eventArgs.ChangeItem = AreaChoice;
            eventArgs.RoutedEvent = ConfigSummary.ChangeItemSelectedEvent;
            eventArgs.Source = this;
            this.RaiseEvent(eventArgs);
        }

        /// <summary>
        /// New Rule name updated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtRuleName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DOMScannerObj != null)
            {
                DOMScannerObj.DLParsingParameterCat.Rules[0].RuleName = TxtRuleName.Text;
            }
            if (!InitComplete)
            {
                IsRuleNameChangedatInit = true;
            }
            else
            {
                RaiseDynamicRoutedEvent();
            }
        }

        /// <summary>
        /// to show all categories related to Separator List
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SeparatorShowAll_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The flag records which style is applied. Collapsing swaps in the collapse container
            // style and relabels the button "Expand", and expanding does the reverse. The list is
            // scrolled to the top both times.
            GroupStyle cstyle = new GroupStyle();
            if (separatorShowAll == true)
            {
                cstyle.ContainerStyle = this.FindResource("CollapseContainerSepStyle") as Style;
                SeparatorList.GroupStyle.Clear();
                SeparatorList.GroupStyle.Add(cstyle);
                ShowAllButton.Text = "Expand";
                ShowAllButton.ToolTip = "Click on Expand to open all categories.";
                separatorShowAll = false;
                FindChild<ScrollViewer>(SeparatorList).ScrollToTop();

            }
            else
            {
                ShowAllButton.Text = "Collapse";
                ShowAllButton.ToolTip = "Click on Collapse to close all categories.";
                separatorShowAll = true;
                SeparatorList.GroupStyle.Clear();
                cstyle.ContainerStyle = this.FindResource("ExpandContainerSepStyle") as Style;
                SeparatorList.GroupStyle.Add(cstyle);
                FindChild<ScrollViewer>(SeparatorList).ScrollToTop();
            }
        }

        /// <summary>
        /// to show all categories related to Data fields List
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataShowAll_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GroupStyle cstyle = new GroupStyle();
            if (dataShowAll == true)
            {
                cstyle.ContainerStyle = this.FindResource("CollapseContainerStyle") as Style;
                DataFields.GroupStyle.Clear();
                DataFields.GroupStyle.Add(cstyle);
                DataShowAllButton.Text = "Expand";
                DataShowAllButton.ToolTip = "Click on Expand to open all categories. ";
                dataShowAll = false;
                FindChild<ScrollViewer>(DataFields).ScrollToTop();
            }
            else
            {
                cstyle.ContainerStyle = this.FindResource("ExpandContainerStyle") as Style;
                DataFields.GroupStyle.Clear();
                DataFields.GroupStyle.Add(cstyle);
                DataShowAllButton.Text = "Collapse";
                DataShowAllButton.ToolTip = "Click on Collapse to close all categories.";
                dataShowAll = true;
                FindChild<ScrollViewer>(DataFields).ScrollToTop();
            }
        }

        private void Parameters_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only records the double-click. The add itself happens in the preview mouse-up
            // handler that follows, which consumes this flag.
            isMouseDoubleClick = true;
            e.Handled = true;
        }

        /// <summary>
        /// adds the selected parameter to Output field when it was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DragItem_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Adds happen only after a double-click and only while there are at most 50
                // outputs. For example, with 51 outputs nothing is added.
                if (isMouseDoubleClick && selectedParameters.Count < 51)
                {
                    Label tempLabel = sender as Label;
                    if (tempLabel != null && tempLabel.DataContext is DLParsingField)
                    {
                        DLParsingField tempDLPField = (DLParsingField)tempLabel.DataContext;

                        if (tempDLPField != null)
                        {
                            CurrentList.SelectedItem = tempDLPField;
                            // if parameter not in list add it to the end of the list
                            if (tempDLPField.IsFieldEnabled)
                            {
                                // A shallow copy is added, so the output entry is a separate
                                // object from the input list item whose enabled flag the memory
                                // gating toggles.
                                selectedParameters.Add((DLParsingField)tempDLPField.ShallowCopy());
                            }
                            else // No memory avaialble for memory
                            {
                                // Add Information pop-up
                                ShowAddInputDisabledError();
                            }
                        }
                        // Marks the action as user-driven, so a following memory update may show
                        // the memory-full popup.
                        IsFieldClicked = true;

                        // scroll to the added field
                        FindChild<ScrollViewer>(outputFields).ScrollToBottom();
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reset on every mouse-up, added or not, so a single later click cannot add a field.
            isMouseDoubleClick = false;
            e.Handled = true;
        }

        private bool clearButtonEnable()
        {
            if (selectedParameters.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Triggered when Enable checkbox is checked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chboxEnableDLParsing_Checked(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (chboxEnableDLParsing.IsChecked == true) //Checkbox is checked
            {
                // Set enable values
                DOMScannerObj.DLParsingParameterCat.IsEnabled = true;

                DLParsingEnabled();
            }

            if (chboxEnableDLParsing.IsChecked == false) //Checkbox is unchecked
            {
                // Set enable values
                DOMScannerObj.DLParsingParameterCat.IsEnabled = false;

                DLParsingDisabled();
            }

            if (!InitComplete)
            {
                // During init this only marks the checkbox part done; afterwards every toggle is
                // reported upward.
                IscbChangedatInit = true;
            }
            else
            {
                RaiseDynamicRoutedEvent();
            }
        }



        #region DL init context change events

        private void DLParsingEnabled()
        {
            LeftOuterGrid.IsEnabled = true;
            LblOutputFormat.IsEnabled = true;

            OutputTab.IsEnabled = true;

            // Set Default is enabled only when a first rule exists and its name does not contain
            // "Factory Defaults".
            if (DOMScannerObj.DLParsingParameterCat.Rules != null && // Rules are not Null
                DOMScannerObj.DLParsingParameterCat.Rules.Count > 0 && // One Rule exists
                !DOMScannerObj.DLParsingParameterCat.Rules[0].RuleName.Contains("Factory Defaults"))
            {
                BtnSetDefault.IsEnabled = true;
            }
            // Sets IsChecked again so the checkbox agrees when this runs from InitParams.
            chboxEnableDLParsing.IsChecked = true;
            TxtRuleName.IsEnabled = true;

            // The enable popup is skipped only for the first call during init with parsing already
            // on, or once the user has asked not to see it. InitialIsEnabled is cleared in both
            // branches, so later re-enables show the popup.
            if (InitialIsEnabled == false && DoNotShowThisMessage == false)
            {
                this.Dispatcher.BeginInvoke(new OnEnableCBChecked(ShowDLEnablePopup), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                // Initialized to false
                InitialIsEnabled = false;
            }
            else
            {
                // Initialized
                InitialIsEnabled = false;
            }
        }

        /// <summary>
        /// Disables the editing areas, rule name and Set Default button together; the checkbox
        /// stays usable so parsing can be turned back on.
        /// </summary>
        private void DLParsingDisabled()
        {
            LeftOuterGrid.IsEnabled = false;
            LblOutputFormat.IsEnabled = false;
            BtnSetDefault.IsEnabled = false;
            OutputTab.IsEnabled = false;
            TxtRuleName.IsEnabled = false;
        }

        #endregion //DL init context change events

        #endregion

        #region Dispose

        /// <summary>
        /// This removes the handlers added in InitParams.
        /// </summary>
        public void UnregisterEvents()
        {
            try
            {
                chboxEnableDLParsing.Checked -= new System.Windows.RoutedEventHandler(this.chboxEnableDLParsing_Checked);
                chboxEnableDLParsing.Unchecked -= new System.Windows.RoutedEventHandler(this.chboxEnableDLParsing_Checked);
                ((INotifyCollectionChanged)outputFields.Items).CollectionChanged -= ListBox_CollectionChanged;
                DOMScannerObj.DLParsingParameterCat.IsDefaultChanged -= DLParsingParameterCat_IsDefaultChanged;
                DragDropManager.ShowNoInputDrag -= DragDropManager_ShowNoInputDrag;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region popups

        private void ShowDLEnablePopup()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DLEnablePopup,null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            // Check if do not show again is checked.
            if (dialog.ActionType == GlobalEnumerations.MessageActionType.Close)
            {
                DoNotShowThisMessage = true;
            }
        }

        /// <summary>
        /// shows the gender format popup for the selected field
        /// </summary>
        private void GenderFormatPopup(ref NGSolutionGlobals.DLParsingField SelectedGenderField)
        {
            MessageDialog dialog = new MessageDialog();
            // The dialog edits the selected field through DLCustomModifier, which also receives
            // the scanner object.
            DLCustomModifier modifierObject = new DLCustomModifier(SelectedGenderField,DOMScannerObj);
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.GenderFormatPopup, modifierObject);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            modifierObject = null;
        }


        /// <summary>
        /// shows the date format popup for the selected field
        /// </summary>
        private void DateFormatPopup(ref NGSolutionGlobals.DLParsingField SelectedDateField)
        {
            MessageDialog dialog = new MessageDialog();
            DLCustomModifier modifierObject = new DLCustomModifier(SelectedDateField,DOMScannerObj);
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DateFormatPopup, modifierObject);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
            modifierObject = null;
        }

       

        /// <summary>
        /// shows popup when ClearAll is called on Ouputfields for confirmation
        /// </summary>
        private void ShowPopupClear()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.ClearConfirmationPopup,null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();

            // Clearing happens only on OK, and it also re-allows the memory-full popup because
            // memory is freed.
            if (dialog.ActionType == GlobalEnumerations.MessageActionType.OK)
            {
                OnClearAll();
                memoryPopupShown = false;
            }
        }

        /// <summary>
        /// shows info popup when first Date field is dropped on ouput window
        /// </summary>
        private void ShowDLDateInfoPopup()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DateInformationalPopup,null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }

        /// <summary>
        /// shows error popup when a field cannot be added to the output
        /// </summary>
        private void ShowAddInputDisabledError()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DLParsingFieldDragNoMemoryErrorPopup, null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }

        /// <summary>
        /// shows info popup when first Gender field is dropped on ouput window
        /// </summary>
        private void ShowDLGenderInfoPopup()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.GenderInformationalPopup,null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Show popup when active id is in memory full state
        /// </summary>
        private void ShowPopupMemoryFull()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.MemoryFullPopup,null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }


        /// <summary>
        /// Shows the pop up for ResetToDefault action
        /// </summary>
        private void ShowResetWarning()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.ResetWarning,null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();

            // On Yes, the outputs are cleared, the category is reset to defaults, and the enabled
            // state and DL setting captured before the reset are written back afterwards.
            if (dialog.ActionType == GlobalEnumerations.MessageActionType.Yes)
            {
                selectedParameters.Clear();
                // The first-drop flags are held at true during the reset, so fields the reset adds
                // do not trigger date or gender help popups. They are set back to false once the
                // reset is done.
                IsDateFieldFirstDrop = true; // To avoid two pop-ups
                IsGenderFieldFirstDrop = true;
                // The reset keeps parsing's on/off and setting as the screen shows them.
                bool isEnabled = DOMScannerObj.DLParsingParameterCat.IsEnabled;
                GlobalEnumerations.DataFormattingSettings setting = DOMScannerObj.DLParsingParameterCat.DLSetting;
                NGApplicationManager.ApplicationManager.GetManager().ResetToDefaults(DOMScannerObj.DLParsingParameterCat);
                DOMScannerObj.DLParsingParameterCat.IsEnabled = isEnabled;
                DOMScannerObj.DLParsingParameterCat.DLSetting = setting;
                IsDateFieldFirstDrop = false;
                IsGenderFieldFirstDrop = false;
                BtnSetDefault.IsEnabled = false;
                memoryPopupShown = false;
            }
        }

        /// <summary>
        /// Shows the pop up for DL Enable contextual help
        /// </summary>
        private void ShowDLEnableHelp()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DLEnableHelp,null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Shows the pop up for DL Delete error Messages
        /// </summary>
        private void ShowDLDeleteError()
        {
            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.DLDeleteError,null);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;

            dialog.ShowDialog();
        }

        /// <summary>
        /// shows report dialog for all parameters
        /// </summary>
        private void ShowPrintRule()
        {
            // The report dialog receives the whole scanner object to build its DL parsing report.
            ConfigPopupDialog dialog = new ConfigPopupDialog();
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.SetReportDialogDisplayType(GlobalEnumerations.LoadDialogType.ShowDLPReportDialog, DOMScannerObj);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Clears the rule
        /// </summary>
        private void OnClearAll()
        {
            // The Reset notification from Clear reaches ListBox_CollectionChanged, which then
            // updates the buttons and memory gating.
            selectedParameters.Clear();
            IsDateFieldFirstDrop = false;
            IsGenderFieldFirstDrop = false;
        }
        #endregion



        private void EnableGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks on the disabled left area explain how to turn parsing on; once the area is
            // enabled, clicks do nothing here.
            if (LeftOuterGrid.IsEnabled == false)
            {
                ShowDLEnableHelp();
            }
        }

        private void OutputLabel_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Right-clicking an output label only shows an error dialog; removal is through the
            // delete button.
            ShowDLDeleteError();
        }

        private void OutputSepLabel_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowDLDeleteError();
        }

        /// <summary>
        /// shows interpreted dl data help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWhatIsThis_Click(object sender, RoutedEventArgs e)
        {
            // The first entry is the title and the second is the body text for the multiline
            // message dialog.
            string[] messageLines = new string[] { "Interpreted Data", "Interpreted data fields output driver’s license data in a more consistent, application friendly format. Interpreted data is generated from the fields in the driver’s license barcode to ensure the output data is consistent when scanning any state’s driver’s license." + Environment.NewLine + Environment.NewLine + "For example, Interpreted Data field ‘First name’ will return the AAMVA field ‘First Name’ if present and populated otherwise the first name shall be derived from a portion of the AAMVA field Full Name." + Environment.NewLine + Environment.NewLine + "To determine if your host application works better with the “interpreted data” or standard AAMVA formatted data, test the scanner’s output using your host application and 123Scan2’s Data View tab." };

            MessageDialog dialog = new MessageDialog();
            dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.MultilineMessage,messageLines);
            dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Generic method to find the first visual child of a given type
        /// </summary>
        /// <typeparam name="T">type of the child</typeparam>
        /// <param name="parent">element whose visual tree is searched</param>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            // confirm parent is valid. 
            if (parent == null) return null;

            T foundChild = null;

            // Depth-first search in child order: the first matching child wins, and each
            // non-matching child's subtree is searched fully before its next sibling. If no match
            // is found, the result is null.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                T childType = child as T;
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }

        /// <summary>
        /// Group toggle handlers keep the data list's button label and flag in step when groups are
        /// opened or closed individually.
        /// </summary>
        private void InputFieldToggleChecked(object sender, RoutedEventArgs e)
        {
            DataShowAllButton.Text = "Collapse";
            DataShowAllButton.ToolTip = "Click on Collapse to close all categories.";
            dataShowAll = true;
		}

        private void InputFieldToggleUnChecked(object sender, RoutedEventArgs e)
        {
            DataShowAllButton.Text = "Expand";
            DataShowAllButton.ToolTip = "Click on Expand to open all categories. ";
            dataShowAll = false;
		}

        /// <summary>
        /// The same sync for the separator list's button label and separatorShowAll.
        /// </summary>
        private void InputSepFieldToggleChecked(object sender, RoutedEventArgs e)
        {
            ShowAllButton.Text = "Collapse";
            ShowAllButton.ToolTip = "Click on Collapse to close all categories.";
            separatorShowAll = true;
		}

        private void InputSepFieldToggleUnChecked(object sender, RoutedEventArgs e)
        {
            ShowAllButton.Text = "Expand";
            ShowAllButton.ToolTip = "Click on Expand to open all categories. ";
            separatorShowAll = false;
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks a data field click so memoryProgressUpdate treats the next memory-full state
            // as user-caused.
            IsFieldClicked = true;
        }

        private void Label_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // The separator counterpart of the data field click flag.
            IsSepClicked = true;
        }

        /// <summary>
        /// Used to enable the datafields from the scanner config form.
        /// </summary>
        public void EnableDataFields()
        {
            // Only the DataFields list is re-enabled; the item flags that memoryProgressUpdate
            // sets and LeftOuterGrid's state are left as they are.
            DataFields.IsEnabled = true;
        }
    }
}
