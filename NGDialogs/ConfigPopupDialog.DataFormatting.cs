using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;

namespace NGDialogs
{
    /// <summary>The modes the data-formatting editors open: action choice, trigger barcode, DL and UDI rule reports.</summary>
    public partial class ConfigPopupDialog
    {
        /// <summary>Code 128 symbol widths (bar, space, ...) of values 0-105; the stop symbol follows.</summary>
        private const string Code128Widths =
            "212222222122222221121223121322131222122213122312132212221213221312231212112232122132122231113222123122123221223211221132" +
            "221231213212223112312131311222321122321221312212322112322211212123212321232121111323131123131321112313132113132311211313" +
            "231113231311112133112331132131113123113321133121313121211331231131213113213311213131311123311321331121312113312311332111" +
            "314111221411431111111224111422121124121421141122141221112214112412122114122411142112142211241211221114413111241112134111" +
            "111242121142121241114212124112124211411212421112421211212141214121412121111143111341131141114113114311411113411311113141" +
            "114131311141411131211412211214211232";
        private const string Code128Stop = "2331112";
        private const int Code128StartB = 104;

        partial void ShowDataFormattingMode(LoadDialogType type, Scanner scanner, object data)
        {
            switch (type)
            {
                case LoadDialogType.SelectActions:
                    ShowActionChoice(data as ADFAction, (ADFRule)DisplayData2);
                    break;
                case LoadDialogType.ShowBarcodeTrigger:
                    SetDialogTitle("Trigger Barcode");
                    ShowTriggerBarcode((string)data);
                    break;
                case LoadDialogType.ShowDLPReportDialog:
                    SetDialogTitle("Driver's License Parsing Rule");
                    ShowReportText(DLRuleReport(scanner.DLParsingParameterCat));
                    break;
                case LoadDialogType.ParsingPreview:
                    SetDialogTitle("UDI Parsing Rule Preview");
                    ShowReportText(UDIRuleReport(scanner.UdiParameterCat));
                    break;
            }
        }

        /// <summary>
        /// An action type from the rule's plug-in list and its value; OK raises AddActionFromLibary
        /// (no action given) or EditActionFromLibary with a new action and returns it.
        /// </summary>
        private void ShowActionChoice(ADFAction current, ADFRule rule)
        {
            ComboBox types = new ComboBox { ItemsSource = rule.GlobalData.ActionTypes.Values, DisplayMemberPath = "Name", Margin = new Thickness(2) };
            TextBox value = new TextBox { Margin = new Thickness(2) };
            types.SelectionChanged += (s, e) => value.IsEnabled = ((ADFAction)types.SelectedItem).HasValue;
            ADFAction currentType;
            if (current != null && rule.GlobalData.ActionTypes.TryGetValue(current.Type, out currentType))
                types.SelectedItem = currentType;
            else
                types.SelectedIndex = 0;
            value.Text = current == null ? "" : current.Value;
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "Action" });
            panel.Children.Add(types);
            panel.Children.Add(new TextBlock { Text = "Value" });
            panel.Children.Add(value);
            ContentHost.Content = panel;
            OkResult = () =>
            {
                ADFAction type = types.SelectedItem as ADFAction;
                if (type == null || (type.HasValue && value.Text == ""))
                {
                    tbkStatus.Text = "Choose an action and enter its value.";
                    return null;
                }
                ADFAction action = type.Clone();
                action.Value = type.HasValue ? value.Text : null;
                if (current == null && AddActionFromLibary != null)
                    AddActionFromLibary(action);
                else if (current != null && EditActionFromLibary != null)
                    EditActionFromLibary(action);
                return action;
            };
        }

        /// <summary>The match string as a Code 128 (set B) barcode, to scan when testing the rule.</summary>
        private void ShowTriggerBarcode(string text)
        {
            if (text.Any(c => c < ' ' || c > '\u007f'))
            {
                tbkStatus.Text = "The string holds characters a barcode cannot carry.";
                return;
            }
            StackPanel bars = new StackPanel { Orientation = Orientation.Horizontal, Height = 80, Margin = new Thickness(20), Background = Brushes.White };
            bool bar = true;
            foreach (char width in Code128Modules(text))
            {
                bars.Children.Add(new System.Windows.Shapes.Rectangle { Width = 2 * (width - '0'), Fill = bar ? Brushes.Black : Brushes.White });
                bar = !bar;
            }
            StackPanel panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center };
            panel.Children.Add(bars);
            panel.Children.Add(new TextBlock { Text = text, HorizontalAlignment = HorizontalAlignment.Center });
            ContentHost.Content = panel;
        }

        /// <summary>Bar and space widths of start B, the characters, the modulo-103 check symbol and stop.</summary>
        internal static string Code128Modules(string text)
        {
            List<int> values = new List<int> { Code128StartB };
            values.AddRange(text.Select(c => c - 32));
            int check = Code128StartB;
            for (int i = 1; i < values.Count; i++)
                check += values[i] * i;
            values.Add(check % 103);
            return String.Concat(values.Select(v => Code128Widths.Substring(v * 6, 6))) + Code128Stop;
        }

        private void ShowReportText(IEnumerable<string> lines)
        {
            ContentHost.Content = new TextBox
            {
                Text = String.Join(Environment.NewLine, lines), IsReadOnly = true, FontFamily = new FontFamily("Consolas"),
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto, TextWrapping = TextWrapping.Wrap
            };
        }

        private static IEnumerable<string> DLRuleReport(DLParsingParaCat dl)
        {
            yield return "Rule: " + dl.Rules[0].RuleName;
            yield return "Parsing: " + (dl.IsEnabled ? "enabled" : "disabled");
            yield return "Memory available: " + dl.MemoryAvailable;
            yield return "Output, in order:";
            int n = 1;
            foreach (DLParsingField field in dl.Rules[0].OutputFields)
                yield return String.Format("{0,3}. {1}{2}", n++, field.Name, String.IsNullOrEmpty(field.Format) ? "" : " (" + field.Format + ")");
        }

        private static IEnumerable<string> UDIRuleReport(UDIParaCat udi)
        {
            UDIStandard standard = udi.SelectedParsingStandard;
            yield return "Standard: " + standard.Name + (standard.IsEnabled ? " (enabled)" : " (disabled)");
            yield return "Output, in order:";
            foreach (UDIParsingField field in udi.OutputFields)
                yield return String.Format("{0,3}. {1} [{2}, {3}]{4}", field.Index + 1, field.FieldValue, field.FieldCategory, field.FieldType,
                    String.IsNullOrEmpty(field.Format) ? "" : " " + field.Format);
            yield return "Include parentheses in AI: " + (udi.IncludeParanthesisInAI ? "yes" : "no");
            yield return "Include AI number: " + (udi.IncludeNumberInAI ? "yes" : "no");
            yield return String.Format("Memory: {0} of {1} used", udi.MemoryUsed, udi.Memory);
        }
    }
}
