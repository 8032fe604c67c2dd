using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;

namespace NGDialogs
{
    /// <summary>
    /// Popup window whose content is switched on LoadDialogType. The modes that only pick from a
    /// list are here; the other modes are written in partial files (ConfigPopupDialog.*.cs) that
    /// implement the partial methods below. How a mode works with the window:
    /// - put its content into ContentHost.Content; the title is in tbkTitle (SetDialogTitle
    ///   overrides it), a short status line in tbkStatus;
    /// - the OK/Cancel row is spButtons (btnOK, btnCancel): set OkResult to a function giving the
    ///   object that OK returns (ReturnDataObject, with DialogResult true); returning null keeps
    ///   the window open; without OkResult OK just closes. Cancel closes with ReturnDataObject
    ///   null. A mode with its own buttons collapses spButtons and calls CloseWithResult(result)
    ///   or Close();
    /// - the data-formatting modes also get data2 (for SelectActions: data is the action or null, data2 the rule).
    /// </summary>
    public partial class ConfigPopupDialog : Window
    {
        public delegate void EditActionFromLibaryDelegate(ADFAction action);
        public delegate void AddActionFromLibaryDelegate(ADFAction action);
        public delegate void AddRuleFromLibaryDelegate(ADFRule rule);

        public event EditActionFromLibaryDelegate EditActionFromLibary;
        public event AddActionFromLibaryDelegate AddActionFromLibary;
        public event AddRuleFromLibaryDelegate AddRuleFromLibary;

        private Func<object> OkResult;

        public ConfigPopupDialog()
        {
            InitializeComponent();
        }

        /// <summary>What the dialog gives back: null when cancelled.</summary>
        public object ReturnDataObject { get; private set; }

        partial void ShowReport(LoadDialogType type, Scanner scanner);
        partial void ShowLoadToScanner(LoadDialogType type, object data);
        partial void ShowCheckForUpdates(object data);
        partial void ShowDataFormattingMode(LoadDialogType type, Scanner scanner, object data, object data2);

        public void SetDialogDisplayType(LoadDialogType type, object data)
        {
            SetDialogDisplayType(type, data, null);
        }

        public void SetDialogDisplayType(LoadDialogType type, object data, object data2)
        {
            switch (type)
            {
                case LoadDialogType.SelectBarcodeTypes:
                    ADFRule rule = (ADFRule)data;
                    SetDialogTitle("Select Code Types");
                    ShowPickList(rule.GlobalData.BarcodeTypes.Values.Select(b => b.Name), rule.SelectedBarcodes.Select(b => b.Name), 0);
                    break;
                case LoadDialogType.SDICODESELECTION:
                    DecodeImageConfiguration sdi = (DecodeImageConfiguration)data;
                    SetDialogTitle("Select Code Types");
                    ShowPickList(sdi.AvailableCodeTypes.Select(c => c.Name), sdi.SelectedDecodeImageCodes.Select(c => c.Name), sdi.MaxAllowedCodeTypes);
                    break;
                case LoadDialogType.PSCODESELECTION:
                    MDFParaCat mdf = (MDFParaCat)data;
                    SetDialogTitle("Select Preferred Symbol Code Types");
                    ShowPickList(mdf.GlobalData.BarcodeTypes, mdf.PreferredSymbol.SelectedBarcodes, 0);
                    break;
                case LoadDialogType.PSCRITERIA:
                    ShowCriteriaList(((Scanner)data).MDFParameterCat);
                    break;
                case LoadDialogType.ADFLibrary:
                    SetDialogTitle("Data Formatting Library");
                    spButtons.Visibility = Visibility.Collapsed;
                    ContentHost.Content = data;
                    AddHandler(NGDialogsRoutedEvents.NGDialogsRoutedEvent, new RoutedEventHandler(OnLibraryAction));
                    break;
                case LoadDialogType.INFORMATION_REPORT:
                case LoadDialogType.PARAMETER_REPORT:
                case LoadDialogType.FIRMWARE_REPORT:
                case LoadDialogType.APPDEVELOPER_REPORT:
                    ShowReport(type, data as Scanner);
                    break;
                case LoadDialogType.SCANNERCONFIGURATION_LOAD_TEST:
                case LoadDialogType.SCANNERCONFIGURATION_LOAD_TEST_SPCI:
                case LoadDialogType.SCANNERCONFIGURATION_LOAD_PARSING_DEFAULTS:
                    ShowLoadToScanner(type, data);
                    break;
                case LoadDialogType.CHECK_FOR_UPDATES:
                    ShowCheckForUpdates(data);
                    break;
                default:
                    ShowDataFormattingMode(type, data as Scanner, data, data2);
                    break;
            }
        }

        /// <summary>Report-style modes: same switch, the object is the scanner or the text shown.</summary>
        public void SetReportDialogDisplayType(LoadDialogType type, object data)
        {
            SetDialogDisplayType(type, data, null);
        }

        public void SetDialogTitle(string title)
        {
            Title = title;
            tbkTitle.Text = title;
        }

        private void CloseWithResult(object result)
        {
            ReturnDataObject = result;
            DialogResult = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (OkResult == null)
                DialogResult = true;
            else if (OkResult() is object result)
                CloseWithResult(result);
        }

        /// <summary>
        /// One check box per item, the selected ones checked; OK returns the checked items as a
        /// List&lt;string&gt; in list order. With maxSelected above 0 no more can be checked.
        /// </summary>
        private void ShowPickList(IEnumerable<string> items, IEnumerable<string> selected, int maxSelected)
        {
            StackPanel list = new StackPanel();
            foreach (string item in items)
            {
                CheckBox box = new CheckBox { Content = item, IsChecked = selected.Contains(item), Margin = new Thickness(2) };
                box.Checked += (s, e) =>
                {
                    int count = list.Children.OfType<CheckBox>().Count(c => c.IsChecked == true);
                    if (maxSelected > 0 && count > maxSelected)
                        box.IsChecked = false;
                    ShowSelectionCount(list, maxSelected);
                };
                box.Unchecked += (s, e) => ShowSelectionCount(list, maxSelected);
                list.Children.Add(box);
            }
            ShowSelectionCount(list, maxSelected);
            ContentHost.Content = new ScrollViewer { Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            OkResult = () => list.Children.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (string)c.Content).ToList();
        }

        private void ShowSelectionCount(StackPanel list, int maxSelected)
        {
            int count = list.Children.OfType<CheckBox>().Count(c => c.IsChecked == true);
            tbkStatus.Text = maxSelected > 0 ? string.Format("{0} of at most {1} selected", count, maxSelected) : string.Format("{0} selected", count);
        }

        /// <summary>
        /// The preferred symbol's criterion: the prioritization time, picked from the plug-in's
        /// range (about twenty steps, plus the current value). OK sets it on the MDF category and
        /// returns it as text.
        /// </summary>
        private void ShowCriteriaList(MDFParaCat mdf)
        {
            SetDialogTitle("Preferred Symbol Prioritization Time");
            int min = mdf.GlobalData.MinPSTimeout, max = mdf.GlobalData.MaxPSTimeout, step = Math.Max(1, (max - min) / 20);
            List<int> times = Enumerable.Range(0, (max - min) / step + 1).Select(i => min + i * step).Union(new[] { mdf.PreferredSymbol.PrioritizationTime, max }).OrderBy(t => t).ToList();
            ListBox list = new ListBox { ItemsSource = times, SelectedItem = mdf.PreferredSymbol.PrioritizationTime };
            ContentHost.Content = list;
            tbkStatus.Text = string.Format("From {0} to {1}", min, max);
            OkResult = () => list.SelectedItem != null && mdf.SetPSPrioritizationTime(list.SelectedItem.ToString()) == MDFReturnCodes.OK ? list.SelectedItem.ToString() : null;
        }

        /// <summary>The hosted library control says Select (with a rule) or Cancel.</summary>
        private void OnLibraryAction(object sender, RoutedEventArgs e)
        {
            NGDialogsRoutedEventSource source = ((NGDialogsRoutedEventArgs)e).NGDialogReturnObject;
            e.Handled = true;
            ADFRule rule = source.DataObject as ADFRule;
            if (source.DialogAction == ConfigDialogAction.Select && rule != null)
            {
                if (AddRuleFromLibary != null)
                    AddRuleFromLibary(rule);
                CloseWithResult(rule);
            }
            else if (source.DialogAction == ConfigDialogAction.Cancel)
                Close();
        }
    }
}
