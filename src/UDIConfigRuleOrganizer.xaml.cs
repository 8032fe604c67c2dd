/*
 * Lets the user build the ordered output field list of the selected UDI parsing standard, which is
 * the scanner category's own OutputFields collection. Adding a field, for instance by
 * double-clicking an enabled source entry, triggers ListBox_CollectionChanged. That handler checks
 * the sequence against separator and pause rules, reverts a change that breaks them, greys out
 * data values in use, refreshes the category's memory use and drops an addition that does not fit.
 * SetScanner must run before Initialize, which wires the category events and binds the lists.
 * removedIndex and removedFieldValue carry a removal over to the following addition.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NGApplicationManager;
using NGCompositeControls;
using NGDialogs;
using NGSolutionGlobals;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using NGConfigTabContent.Properties;

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for UDIConfigRuleOrganizer.xaml
    /// </summary>
    public partial class UDIConfigRuleOrganizer : UserControl
    {
        #region Declarations

        /// <summary>
        /// Upper bound on separator letters between two anchors (regex2) and after the last anchor
        /// (regex4); the other two patterns use a literal 9 instead.
        /// </summary>
        private const int MaxSeparatorsCount = 10;
        /// <summary>
        /// True while the data field groups use the expanded container style; ToggleFieldsViewStyle
        /// flips it through its ref parameter, and InitializeDataFileds sets it back to true.
        /// </summary>
        private bool expandedDataFields;
        /// <summary>
        /// Same as expandedDataFields, for the separator list.
        /// </summary>
        private bool expandaedSeparatorFields;
        /// <summary>
        /// Set by a double-click on a source entry and consumed by the following preview mouse-up,
        /// which adds a field only while it is true; it is cleared after every mouse-up that
        /// completes.
        /// </summary>
        private bool isMouseDoubleClick;
        /// <summary>
        /// Each first-drop flag lets the matching information dialog appear once; the flags are
        /// reset when the list is emptied by a delete or by Clear.
        /// </summary>
        private bool isDateFieldFirstDrop;
        private bool isGraiFieldFirstDrop;
        private bool isPauseFieldFirstDrop;
        /// <summary>
        /// Position of the most recent removal from the output list, or -1 when none is pending;
        /// paired with removedFieldValue so that a following addition of the same value can be
        /// recognised as the second half of a move.
        /// </summary>
        private int removedIndex = -1;
        /// <summary>
        /// FieldValue of the most recently removed output field; empty when no removal is pending.
        /// </summary>
        private string removedFieldValue = string.Empty;
        /// <summary>
        /// Scanner whose UdiParameterCat supplies the source fields, the output list, the parsing
        /// standards and the memory check; set through SetScanner and used by the handlers below.
        /// </summary>
        public Scanner DOMScannerObj;
        /// <summary>
        /// True only while the handler itself reinserts a rejected field, so that the nested Add
        /// event skips the invalid-format dialog that has already been shown.
        /// </summary>
        private bool selfFieldAdded;
        /// <summary>
        /// Same collection object as DOMScannerObj.UdiParameterCat.OutputFields once
        /// InitializeOutputFields runs, so every edit here changes the scanner's model directly.
        /// </summary>
        private ObservableCollection<UDIParsingField> selecedFields;

        #endregion

        #region Constructors

        public UDIConfigRuleOrganizer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In this code the left grid is disabled only by DisableUDIParsing, so clicking here while
        /// it is off explains why fields cannot be added.
        /// </summary>
        private void EnableGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!LeftOuterGrid.IsEnabled)
            {
                ShowMessageDialog(GlobalEnumerations.MessageDialogType.AddingToNonEnabledUDIParsingStandard, null);
            }
        }

        /// <summary>
        /// The toggle handlers keep the button caption, tooltip and expansion flag in step with the
        /// toggle state; ToggleFieldsViewStyle sets the same three things when it changes the group
        /// style.
        /// </summary>
        private void InputFieldToggleChecked(object sender, RoutedEventArgs e)
        {
            DataShowAllButton.Text = NGConfigTabContentRes.Collapse;
            DataShowAllButton.ToolTip = NGConfigTabContentRes.ClickOnCollapseToClo_Message;
            expandedDataFields = true;
        }

        private void InputFieldToggleUnChecked(object sender, RoutedEventArgs e)
        {
            DataShowAllButton.Text = NGConfigTabContentRes.Expand;
            DataShowAllButton.ToolTip = NGConfigTabContentRes.ClickOnExpandToOpenA_Message;
            expandedDataFields = false;
        }

        private void InputSepFieldToggleChecked(object sender, RoutedEventArgs e)
        {
            ShowAllButton.Text = NGConfigTabContentRes.Collapse;
            ShowAllButton.ToolTip = NGConfigTabContentRes.ClickOnCollapseToClo_Message;
            expandaedSeparatorFields = true;
        }

        private void InputSepFieldToggleUnChecked(object sender, RoutedEventArgs e)
        {
            ShowAllButton.Text = NGConfigTabContentRes.Expand;
            ShowAllButton.ToolTip = NGConfigTabContentRes.ClickOnExpandToOpenA_Message;
            expandaedSeparatorFields = false;
        }

        /// <summary>
        /// Both output lists answer a right click with the same information dialog.
        /// </summary>
        private void DataOutput_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            OutputRightClickMessage();
        }

        private void SeparatorOutput_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            OutputRightClickMessage();
        }

        /// <summary>
        /// Handles every change of the output list. It first enables Clear and Preview only while
        /// the list has entries. An addition is then validated and its data value greyed out in the
        /// source list. A removal is validated unless it is a move, and its value is re-enabled.
        /// Any other action, such as Clear's reset, recomputes the source fields from the current
        /// list. The result is pushed to the scanner's memory and reported with a routed event.
        /// </summary>
        private void ListBox_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                var disableFields = new List<UDIParsingField>();

                if (selecedFields.Count > 0)
                {
                    ClearButton.IsEnabled = true;
                    PreviewButton.IsEnabled = true;
                }
                else
                {
                    ClearButton.IsEnabled = false;
                    PreviewButton.IsEnabled = false;
                }

                // NewItems is set for Add and Replace; only the first new item is handled, so a
                // change carrying several items checks just one of them.
                if (e.NewItems != null)
                {
                    var newParsingField = (UDIParsingField)e.NewItems[0];

                    // ValidateInputEntry reads the list as it is now, with the new field already
                    // inside it, so a rejected field has to be taken back out.
                    if (!ValidateInputEntry(newParsingField))
                    {
                        if (!selfFieldAdded)
                        {
                            ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigParsingFormatInValidMessageBox, null);
                        }
                        // The added value equals the last removed one, so this addition is the
                        // second half of a move, and the field is put back at the index it was
                        // removed from. Removing it raises a nested Remove event that overwrites
                        // removedIndex and removedFieldValue. That is why the index is copied
                        // first and the value is cleared again after the Remove. selfFieldAdded
                        // silences the dialog on the reinsert's own Add event.
                        if (removedFieldValue == newParsingField.FieldValue)
                        {
                            int restoreIndex = removedIndex;
                            removedFieldValue = string.Empty;
                            selecedFields.Remove(newParsingField);
                            removedFieldValue = string.Empty;
                            selfFieldAdded = true;
                            selecedFields.Insert(restoreIndex, newParsingField);
                            selfFieldAdded = false;
                            removedIndex = -1;
                        }
                        else
                        {
                            // A plain invalid addition is dropped and any pending removal is
                            // forgotten.
                            selecedFields.Remove(newParsingField);
                            removedFieldValue = string.Empty;
                            removedIndex = -1;
                        }
                        return;
                    }
                    // Reached only for a valid addition whose value was recorded by a removal
                    // while no removal index is pending; that addition is taken out again and the
                    // recorded value cleared.
                    if ((removedIndex == -1) && (newParsingField.FieldValue == removedFieldValue))
                    {
                        selecedFields.Remove(newParsingField);
                        removedFieldValue = string.Empty;
                    }

                    // Every source data field with the same FieldValue is disabled, which stops
                    // DragItem_OnPreviewMouseUp from adding that value a second time.
                    disableFields = DOMScannerObj.UdiParameterCat.ParsingStandardDataFields.Where(o => o.FieldValue.Equals(newParsingField.FieldValue)).ToList();
                    disableFields.ToList().ForEach((u) => { u.IsFieldEnabled = false; });
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    // A removal arrives with the field already gone from the list.
                    if (e.OldItems != null)
                    {
                        var removedParsingField = (UDIParsingField)e.OldItems[0];
                        // Index and value are kept so that a following addition of the same value
                        // can be treated as a move back to this position.
                        this.removedIndex = e.OldStartingIndex;
                        this.removedFieldValue = removedParsingField.FieldValue;

                        // Fields marked Move skip validation; otherwise the shortened list is
                        // checked and, if it breaks the rules, the field goes back to its old
                        // index. Example: Data, Pause, Data, Pause, Data reads APAPA; removing the
                        // middle Data leaves APPA, which regex3 rejects, so the field is
                        // reinserted.
                        if (removedParsingField.Action != GlobalEnumerations.FieldAction.Move)
                        {
                            if (!ValidateInputEntry(removedParsingField))
                            {
                                ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigParsingFormatInValidMessageBox, null);
                                selecedFields.Insert(this.removedIndex, removedParsingField);
                                removedIndex = -1;
                                // Nothing moved: a later add of the same value must not be taken for a move's second half.
                                removedFieldValue = string.Empty;
                                return;
                            }
                        }

                        // The value is free again, so every source data field carrying it is
                        // re-enabled.
                        disableFields = DOMScannerObj.UdiParameterCat.ParsingStandardDataFields.Where(o => o.FieldValue.Equals(removedParsingField.FieldValue)).ToList();
                        disableFields.ToList().ForEach((u) => { u.IsFieldEnabled = true; });
                    }
                }
                else if (selecedFields != null && selecedFields.Count > 0)
                {
                    // Rebuilds the disabled set from scratch: every source data field whose value
                    // appears anywhere in the output list is disabled.
                    foreach (var selectedField in selecedFields)
                    {
                        disableFields.AddRange(DOMScannerObj.UdiParameterCat.ParsingStandardDataFields.Where(o => o.FieldValue.Equals(selectedField.FieldValue)).ToList());
                    }
                    disableFields.ToList().ForEach((u) => { u.IsFieldEnabled = false; });
                }
                else
                {
                    // An empty list leaves every source data field selectable.
                    DOMScannerObj.UdiParameterCat.ParsingStandardDataFields.ToList().ForEach((u) => { u.IsFieldEnabled = true; });
                }

                // RefreshMemory runs after every change that gets this far, and its return code
                // decides below whether an addition is kept.
                var retCode = DOMScannerObj.UdiParameterCat.RefreshMemory();
                RaiseDynamicRoutedEvent();

                // The follow-up concerns Add events only: a successful one may show a one-time
                // information dialog, and a failed one is undone.
                if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
                {
                    var addedField = (UDIParsingField)e.NewItems[0];

                    if (retCode == GlobalEnumerations.UDIReturnCodes.NoError)
                    {
                        if (addedField == null) return;

                        if (addedField.FieldType == GlobalEnumerations.UDIFieldType.Date)
                        {
                            // The dialog appears only for the first Date field added while the
                            // standard is enabled; the flag stays set until the list is emptied.
                            if (!isDateFieldFirstDrop && DOMScannerObj.UdiParameterCat.SelectedParsingStandard.IsEnabled)
                            {
                                isDateFieldFirstDrop = true;
                                // BeginInvoke at SystemIdle defers the dialog until the dispatcher
                                // is idle, so it opens after the current collection change and its
                                // bindings have completed rather than inside this handler.
                                this.Dispatcher.BeginInvoke(new OnEnableCBChecked(DateFormatInfo), DispatcherPriority.SystemIdle);
                            }
                        }
                        else if (addedField.FieldType == GlobalEnumerations.UDIFieldType.GRAI)
                        {
                            if (!isGraiFieldFirstDrop && DOMScannerObj.UdiParameterCat.SelectedParsingStandard.IsEnabled)
                            {
                                isGraiFieldFirstDrop = true;
                                this.Dispatcher.BeginInvoke(new OnEnableCBChecked(GraiFormatInfo), DispatcherPriority.SystemIdle);
                            }
                        }
                        else if (addedField.FieldType == GlobalEnumerations.UDIFieldType.Pause)
                        {
                            if (!isPauseFieldFirstDrop && DOMScannerObj.UdiParameterCat.SelectedParsingStandard.IsEnabled)
                            {
                                isPauseFieldFirstDrop = true;
                                this.Dispatcher.BeginInvoke(new OnEnableCBChecked(ShowEditPauseIntervalInformationDialog), DispatcherPriority.SystemIdle);
                            }
                        }
                    }
                    else
                    {
                        // Any return code other than NoError is treated as a full memory.
                        ShowPopupMemoryFull();

                        // A field added past the memory limit is removed again. That removal
                        // re-enters this handler as a Remove.
                        if (addedField != null)
                        {
                            selecedFields.Remove(addedField);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks the whole output list. GetSerializedString turns each field into one letter: P
        /// for any Pause, A for a Data or Constant field (an anchor), S for anything else. The list
        /// is valid when the part before the first anchor, each span between neighbouring anchors
        /// and the part after the last anchor all match their patterns. A list without anchors, or
        /// an empty one, is always valid.
        /// </summary>
        private bool ValidateInputEntry(UDIParsingField field)
        {
            if (selecedFields != null && selecedFields.Count > 0)
            {
                var inputFields = new Dictionary<int, UDIParsingField>();
                int i = 0;

                foreach (var selectedField in selecedFields)
                {
                    // Anchors are Data fields and Constant fields other than Pause; the key is the
                    // field's position in the full list, so the spans below can be cut out of it.
                    if (selectedField.FieldCategory == GlobalEnumerations.UDIFieldCategories.Data)
                    {
                        inputFields.Add(i, selectedField);
                    }
                    else if (selectedField.FieldCategory == GlobalEnumerations.UDIFieldCategories.Constant && selectedField.FieldType != GlobalEnumerations.UDIFieldType.Pause)
                    {
                        inputFields.Add(i, selectedField);
                    }
                    i++;
                }

                // Leading part, from the list start through the first anchor: one to ten
                // separators, or a pause followed by up to nine separators, and then the anchor;
                // or the anchor alone.
                string matchRegEX1 = @"^((S[S]{0," + (9) + @"}A)|(P[S]{0," + (9) + @"}A)|(A))$";
                // Between two anchors, both included: at most MaxSeparatorsCount separator or
                // pause letters.
                string matchRegEX2 = @"^(A[SP]{0," + MaxSeparatorsCount + @"}A)$";
                // Also between anchors: up to nine separators, at most one separator or pause,
                // then up to nine more. Together with regex2 this allows at most one pause and ten
                // letters in all. Example: ASPSA passes both, APPA fails this pattern, and an A
                // followed by eleven S letters and another A fails regex2.
                string matchRegEX3 = @"^(A[S]{0," + (9) + @"}[SP]?[S]{0," + (9) + @"}A)$";
                // Trailing part, from the last anchor to the list end: the anchor alone, the
                // anchor and up to ten separators, or the anchor, up to nine separators and a
                // final pause.
                string matchRegEX4 = @"^((A)|(A[S]{0," + MaxSeparatorsCount + @"})|(A[S]{0," + (9) + @"}P))$";

                Regex regex1 = new Regex(matchRegEX1);
                Regex regex2 = new Regex(matchRegEX2);
                Regex regex3 = new Regex(matchRegEX3);
                Regex regex4 = new Regex(matchRegEX4);

                string serializedString;

                if (inputFields.Count > 0)
                {
                    // Pairs each anchor with the next one; both anchors lie inside the span, so it
                    // starts and ends with A.
                    for (int j = 0; j < inputFields.Count - 1; j++)
                    {
                        int leftAnchorIndex = inputFields.ElementAtOrDefault(j).Key;
                        int rightAnchorIndex = inputFields.ElementAtOrDefault(j + 1).Key;
                        serializedString = GetSerializedString(leftAnchorIndex, rightAnchorIndex);
                        if (!string.IsNullOrEmpty(serializedString))
                        {
                            if (!regex2.IsMatch(serializedString) || !regex3.IsMatch(serializedString))
                            {
                                return false;
                            }
                        }
                    }

                    // When the first field is itself an anchor, firstAnchorIndex is 0 and the span is just "A",
                    // which regex1 accepts.
                    int firstAnchorIndex = inputFields.First().Key;
                    serializedString = GetSerializedString(0, firstAnchorIndex);
                    if (!string.IsNullOrEmpty(serializedString))
                    {
                        if (!regex1.IsMatch(serializedString))
                        {
                            return false;
                        }
                    }

                    // Worked example: Separator, Data, Separator, Pause, Data, Separator
                    // serialises to SASPAS; the leading SA, the middle ASPA and the trailing AS
                    // each match, so the list is accepted.
                    int lastAnchorIndex = inputFields.Last().Key;
                    serializedString = GetSerializedString(lastAnchorIndex, selecedFields.Count - 1);
                    if (!string.IsNullOrEmpty(serializedString))
                    {
                        if (!regex4.IsMatch(serializedString))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the letter string for positions start through end, both included. Pause is tested
        /// first, so a Pause field reads as P whatever its category. A start greater than end gives
        /// an empty string.
        /// </summary>
        private string GetSerializedString(int start, int end)
        {
            string str = string.Empty;

            for (int i = start; i <= end; i++)
            {
                if (selecedFields[i].FieldType == GlobalEnumerations.UDIFieldType.Pause)
                {
                    str += "P";
                    continue;
                }
                if (selecedFields[i].FieldCategory == GlobalEnumerations.UDIFieldCategories.Data || selecedFields[i].FieldCategory == GlobalEnumerations.UDIFieldCategories.Constant)
                {
                    str += "A";
                    continue;
                }

                str += "S";
            }

            return str;
        }

        /// <summary>
        /// The Expand/Collapse text acts as a button: each click swaps the group container style of
        /// its list and flips the stored state.
        /// </summary>
        private void DataShowAll_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ToggleFieldsViewStyle(DataFields, DataShowAllButton, ref expandedDataFields);
        }

        private void SeparatorShowAll_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ToggleFieldsViewStyle(SeparatorList, ShowAllButton, ref expandaedSeparatorFields);
        }

        /// <summary>
        /// Opens the edit dialog for the clicked row's Date, GRAI or Pause settings, passing the
        /// field and the scanner; other field types return at once. Afterwards the category's
        /// memory is refreshed, and a memory-full message is shown when it reports anything but
        /// NoError.
        /// </summary>
        private void CustomLinkButton_Click(object sender, RoutedEventArgs e)
        {
            Button control = sender as Button;

            if (control != null && control.DataContext is UDIParsingField)
            {
                UDIParsingField row = control.DataContext as UDIParsingField;

                if (row != null)
                {
                    switch (row.FieldType)
                    {
                        case GlobalEnumerations.UDIFieldType.Date:
                            DateFormatPopup(ref row);
                            break;
                        case GlobalEnumerations.UDIFieldType.GRAI:
                            GraiFormatPopup(ref row);
                            break;
                        case GlobalEnumerations.UDIFieldType.Pause:
                            PauseFormatPopup(ref row);
                            break;
                        default:
                            return;
                    }

                    if (DOMScannerObj.UdiParameterCat.RefreshMemory() != GlobalEnumerations.UDIReturnCodes.NoError)
                    {
                        row = control.DataContext as UDIParsingField;
                        ShowPopupMemoryFull();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A double-click only sets isMouseDoubleClick; the addition itself happens in
        /// DragItem_OnPreviewMouseUp, which follows it.
        /// </summary>
        private void Parameters_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            isMouseDoubleClick = true;
            e.Handled = true;
        }

        /// <summary>
        /// Adds a shallow copy of the double-clicked source field, marked as an Add, to the end of
        /// the output list. This happens only when the source field is enabled, a flag this code
        /// clears for values already in the list and for a disabled standard. Adding the copy
        /// triggers ListBox_CollectionChanged, which may still remove it. The output list then
        /// scrolls to its end.
        /// </summary>
        private void DragItem_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (isMouseDoubleClick)
                {
                    Label control = sender as Label;

                    if (control != null && control.DataContext is UDIParsingField)
                    {
                        UDIParsingField item = (UDIParsingField)control.DataContext;

                        if (item != null)
                        {
                            CurrentList.SelectedItem = item;

                            if (item.IsFieldEnabled)
                            {
                                UDIParsingField tmp = item.ShallowCopy();
                                tmp.Action = GlobalEnumerations.FieldAction.Add;
                                selecedFields.Add(tmp);
                            }
                        }
                        FindChild<ScrollViewer>(outputFields).ScrollToBottom();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            isMouseDoubleClick = false;
            e.Handled = true;
        }

        /// <summary>
        /// Deletes the entry at CurrentList.SelectedListIndex rather than reading an index from the
        /// clicked button's row, so that selection must point at the intended output entry. Action
        /// is set to Del before removal so that ListBox_CollectionChanged validates the shortened
        /// list and can reinsert the field.
        /// </summary>
        private void DeleteOutput_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                int index = -1;
                index = CurrentList.SelectedListIndex;
                Button control = sender as Button;

                if (control != null && control.DataContext is UDIParsingField)
                {
                    if (control.DataContext is UDIParsingField)
                    {
                        selecedFields[index].Action = GlobalEnumerations.FieldAction.Del;
                        selecedFields.RemoveAt(index);
                    }

                    // Once the list is empty, the first-drop dialogs for Date, GRAI and Pause
                    // become possible again.
                    if (selecedFields.Count == 0)
                    {
                        isDateFieldFirstDrop = false;
                        isGraiFieldFirstDrop = false;
                        isPauseFieldFirstDrop = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// After confirmation, Clear empties the list in one reset, which makes
        /// ListBox_CollectionChanged re-enable every source data field; the first-drop flags are
        /// reset as when the last entry is deleted.
        /// </summary>
        private void ClearButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigClearQuestion, null) == GlobalEnumerations.MessageActionType.OK)
            {
                selecedFields.Clear();
                isDateFieldFirstDrop = false;
                isGraiFieldFirstDrop = false;
                isPauseFieldFirstDrop = false;
            }
        }

        /// <summary>
        /// Shows the parsing preview for the current scanner as a modal dialog owned by the main
        /// window.
        /// </summary>
        private void PreviewButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ConfigPopupDialog configDialogWin = new ConfigPopupDialog
            {
                Owner = ApplicationManager.GetManager().MainWindowObject as Window
            };
            configDialogWin.SetReportDialogDisplayType(GlobalEnumerations.LoadDialogType.ParsingPreview, DOMScannerObj);
            configDialogWin.ShowDialog();
        }

        /// <summary>
        /// Detaches this control from the category and from each parsing standard once the category
        /// resets to defaults, including this handler itself.
        /// </summary>
        private void UdiParameterCat_IsResetToDefault(object sender,EventArgs e)
        {
            DOMScannerObj.UdiParameterCat.IsResetToDefault -= new EventHandler(UdiParameterCat_IsResetToDefault);
            DOMScannerObj.UdiParameterCat.SelectedParsingStandardIndexChanged -= new EventHandler(UdiParameterCat_SelectedParsingStandardIndexChanged);
            foreach (var item in DOMScannerObj.UdiParameterCat.ParsingStandards.Values)
            {
                item.IsEnabledChanged -= new EventHandler(Item_IsEnabledChanged);
            }
        }
        
        /// <summary>
        /// On a switch of parsing standard, both group lists are forced back to the expanded style.
        /// The data field and output lists are rebound to the new standard's collections, and the
        /// controls are enabled or disabled to match it. The separator list is not rebound here.
        /// </summary>
        private void UdiParameterCat_SelectedParsingStandardIndexChanged(object sender, EventArgs e)
        {
            if(!expandedDataFields)
                ToggleFieldsViewStyle(DataFields, DataShowAllButton, ref expandedDataFields);

            if (!expandaedSeparatorFields)
                ToggleFieldsViewStyle(SeparatorList, ShowAllButton, ref expandaedSeparatorFields);

            InitializeDataFileds();
            InitializeOutputFields();
            if (DOMScannerObj.UdiParameterCat.SelectedParsingStandard.IsEnabled)
                EnableUDIParsing();
            else
                DisableUDIParsing();
        }

        /// <summary>
        /// Any parsing standard can raise this, but only the selected standard's state decides the
        /// result.
        /// </summary>
        private void Item_IsEnabledChanged(object sender, EventArgs e)
        {
            if (DOMScannerObj.UdiParameterCat.SelectedParsingStandard.IsEnabled)
                EnableUDIParsing();
            else
                DisableUDIParsing();
        }

        private void DragDropManager_ShowNoInputDrag(int HashCode)
        {
        }

        /// <summary>
        /// Only stores the reference; the ref parameter is not written back. Must run before
        /// Initialize.
        /// </summary>
        public void SetScanner(ref Scanner scanner)
        {
            DOMScannerObj = scanner;
        }

        /// <summary>
        /// Wires the output list, drag-drop and category events, binds the lists and applies the
        /// selected standard's enabled state. Each call adds another subscription to each event;
        /// UdiParameterCat_IsResetToDefault removes the category and standard subscriptions again.
        /// </summary>
        public void Initialize()
        {
            ((INotifyCollectionChanged)outputFields.Items).CollectionChanged += new NotifyCollectionChangedEventHandler(ListBox_CollectionChanged);
            DragDropManager.ShowNoInputDrag += new DragDropManager.ShowNoInputDragDelegate(DragDropManager_ShowNoInputDrag);
            DOMScannerObj.UdiParameterCat.IsResetToDefault += new EventHandler(UdiParameterCat_IsResetToDefault);
            DOMScannerObj.UdiParameterCat.SelectedParsingStandardIndexChanged += new EventHandler(UdiParameterCat_SelectedParsingStandardIndexChanged);
            foreach (var item in DOMScannerObj.UdiParameterCat.ParsingStandards.Values)
            {
                item.IsEnabledChanged += new EventHandler(Item_IsEnabledChanged);
            }
            InitializeDataFileds();
            InitializeSeparatorFields();
            InitializeOutputFields();
            EnableGrid.DataContext = DOMScannerObj.UdiParameterCat;
            if (DOMScannerObj.UdiParameterCat.SelectedParsingStandard.IsEnabled)
                EnableUDIParsing();
            else
                DisableUDIParsing();            
        }

        private delegate void OnInsertRequest(int index, UDIParsingField field);

        private delegate void OnAddRequest(UDIParsingField field);

        private delegate void OnRemoveRequest(UDIParsingField field);

        private delegate void OnNewDateGenderFieldAdded();

        /// <summary>
        /// Signature of the parameterless information dialogs queued with Dispatcher.BeginInvoke in
        /// ListBox_CollectionChanged.
        /// </summary>
        private delegate void OnEnableCBChecked();

        private void InitializeDataFileds()
        {
            // The default view is the same object for every binding to this collection, so its
            // group descriptions are cleared before the FieldGroup grouping is added again.
            ICollectionView view = CollectionViewSource.GetDefaultView(DOMScannerObj.UdiParameterCat.ParsingStandardDataFields);
            view.GroupDescriptions.Clear();
            view.GroupDescriptions.Add(new PropertyGroupDescription("FieldGroup"));
            DataFields.ItemsSource = view;
            expandedDataFields = true;
        }

        private void InitializeSeparatorFields()
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(DOMScannerObj.UdiParameterCat.ParsingStandardSeparatorFields);
            view.GroupDescriptions.Clear();
            view.GroupDescriptions.Add(new PropertyGroupDescription("FieldGroup"));
            SeparatorList.ItemsSource = view;
            expandaedSeparatorFields = true;
        }

        private void InitializeOutputFields()
        {
            selecedFields = new ObservableCollection<UDIParsingField>();
            // selecedFields now points at the category's OutputFields, and the output list's
            // DataContext follows it, so the list shows and edits the scanner's own collection.
            selecedFields = DOMScannerObj.UdiParameterCat.OutputFields;
            outputFields.DataContext = selecedFields;
        }

        /// <summary>
        /// Enables the grids and recomputes the source fields: every data field is first enabled,
        /// then those whose value is already in the output list are disabled again. In this code
        /// separator fields are disabled only with the standard as a whole, so a separator can be
        /// added repeatedly.
        /// </summary>
        private void EnableUDIParsing()
        {
            LeftOuterGrid.IsEnabled = true;
            RightOuterGrid.IsEnabled = true;
            DOMScannerObj.UdiParameterCat.ParsingStandardDataFields.ToList().ForEach((u) => { u.IsFieldEnabled = true; });
            if (selecedFields != null && selecedFields.Count > 0)
            {
                var disableFields = new List<UDIParsingField>();

                foreach (var selectedField in selecedFields)
                {
                    // Output entries themselves are kept enabled.
                    selectedField.IsFieldEnabled = true;
                    disableFields.AddRange(DOMScannerObj.UdiParameterCat.ParsingStandardDataFields.Where(o => o.FieldValue.Equals(selectedField.FieldValue)).ToList());
                }
                disableFields.ToList().ForEach((u) => { u.IsFieldEnabled = false; });
            }

            DOMScannerObj.UdiParameterCat.ParsingStandardSeparatorFields.ToList().ForEach((u) => { u.IsFieldEnabled = true; });
        }

        /// <summary>
        /// With every source field disabled, DragItem_OnPreviewMouseUp adds nothing until the
        /// standard is enabled again.
        /// </summary>
        private void DisableUDIParsing()
        {
            LeftOuterGrid.IsEnabled = false;
            RightOuterGrid.IsEnabled = false;
            DOMScannerObj.UdiParameterCat.ParsingStandardDataFields.ToList().ForEach((u) => { u.IsFieldEnabled = false; });
            DOMScannerObj.UdiParameterCat.ParsingStandardSeparatorFields.ToList().ForEach((u) => { u.IsFieldEnabled = false; });
        }

        /// <summary>
        /// Switches the group container style to the opposite of the current state. expanded true
        /// selects CollapseContainerStyle and sets the caption to Expand; false does the reverse.
        /// The first ScrollViewer inside the control is scrolled to the top, and the caller's flag
        /// is flipped through ref.
        /// </summary>
        private void ToggleFieldsViewStyle(ItemsControl control, TextBlock textblock, ref bool expanded)
        {
            control.GroupStyle.Clear();
            GroupStyle groupStyle = new GroupStyle();
            groupStyle.ContainerStyle = FindResource(expanded ? "CollapseContainerStyle" : "ExpandContainerStyle") as Style;
            control.GroupStyle.Add(groupStyle);
            textblock.Text = expanded ? NGConfigTabContentRes.Expand : NGConfigTabContentRes.Collapse;
            textblock.ToolTip = expanded ? NGConfigTabContentRes.ClickOnExpandToOpenA_Message : NGConfigTabContentRes.ClickOnCollapseToClo_Message;
            FindChild<ScrollViewer>(control).ScrollToTop();
            expanded = !expanded;
        }

        /// <summary>
        /// Queued from ListBox_CollectionChanged the first time a Date field is added; the GRAI and
        /// Pause information dialogs below work the same way.
        /// </summary>
        private void DateFormatInfo()
        {
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigDatePopupInformation, null);
        }

        private void ShowEditPauseIntervalInformationDialog()
        {
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigEditPausePopupInformation, null);            
        }

        /// <summary>
        /// The Date, GRAI and Pause popups pass the field and the scanner to the three-argument
        /// overload; the ref parameter is never reassigned here.
        /// </summary>
        private void PauseFormatPopup(ref UDIParsingField field)
        {
            this.ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigConfigPausePopup, field, DOMScannerObj);
        }

        private void DateFormatPopup(ref UDIParsingField field)
        {
            this.ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigDatePopup, field,DOMScannerObj);
        }

        private void GraiFormatInfo()
        {
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigGraiPopupInformation, null);
        }

        private void GraiFormatPopup(ref UDIParsingField field)
        {
            this.ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigGraiPopup, field, DOMScannerObj);
        }

        private void OutputRightClickMessage()
        {
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.UDIConfigRightClickInformation, null);
        }

        /// <summary>
        /// Opens a modal dialog owned by the main window and returns the action chosen once it
        /// closes; ClearButton reads it to ask for confirmation, and the other callers ignore it.
        /// </summary>
        private GlobalEnumerations.MessageActionType ShowMessageDialog(GlobalEnumerations.MessageDialogType dialogType, object dataObject)
        {
            MessageDialog messageDialog = new MessageDialog();
            messageDialog.SetMessageDialogType(dialogType, dataObject);
            messageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            messageDialog.ShowDialog();

            return messageDialog.ActionType;
        }

        private GlobalEnumerations.MessageActionType ShowMessageDialog(GlobalEnumerations.MessageDialogType dialogType, object dataObject1, object dataObject2)
        {
            MessageDialog messageDialog = new MessageDialog();
            messageDialog.SetMessageDialogType(dialogType, dataObject1, dataObject2);
            messageDialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
            messageDialog.ShowDialog();

            return messageDialog.ActionType;
        }

        private void RaiseDynamicRoutedEvent()
        {
            // Raises MasterDynamicEvents.ModifyDataRoutedEvent on this control after every output
            // list change that reaches the memory refresh.
            NGDynamicRoutedEventArgs dynamicInternalRoutedEventArgs = new NGDynamicRoutedEventArgs();
            dynamicInternalRoutedEventArgs.RoutedEvent = MasterDynamicEvents.ModifyDataRoutedEvent;
            this.RaiseEvent(dynamicInternalRoutedEventArgs);
        }

        //Helper to find a child of given type
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            // Depth-first search of the visual tree below parent, without testing parent itself.
            // Each child is checked, and if it is not a T its whole subtree is searched before the
            // next sibling. Returns the first match, or null when there is none or parent is null.
            if (parent == null) return null;

            T foundChild = null;

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child as T == null)
                {
                    foundChild = FindChild<T>(child);
                    if (foundChild == null)
                        continue;
                    else
                        break;
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }

        #endregion

        private void ShowAddInputDisabledError()
        {
            // Shows the same message as a click on the disabled area in
            // EnableGrid_MouseLeftButtonDown.
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.AddingToNonEnabledUDIParsingStandard, null);
        }

        private void ShowPopupMemoryFull()
        {
            // Shown whenever RefreshMemory reports anything but NoError after an addition or a
            // field edit.
            ShowMessageDialog(GlobalEnumerations.MessageDialogType.MaxUDIMemForAddingFieldsFull, null);
        }
    }
}
