/*
 * Fills the popup's content area for one of four data-formatting modes, picked by the dialog type.
 * The modes are an action editor whose OK handler builds the action, a Code 128 image of a rule's
 * match string, and read-only text reports of the driver's licence and UDI parsing rules. Each
 * mode replaces ContentHost.Content, and input a mode cannot use is reported through tbkStatus.
 * The reports are produced lazily as sequences of lines, which ShowReportText joins into one text
 * box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;

namespace NGDialogs
{
    /// <summary>The modes the data-formatting editors open: action choice, trigger barcode, DL and UDI rule reports.</summary>
    public partial class ConfigPopupDialog
    {
        partial void ShowDataFormattingMode(LoadDialogType type, Scanner scanner, object data, object data2)
        {
            switch (type)
            {
                case LoadDialogType.SelectActions:
                    // If data is not an ADFAction it becomes null, which opens the editor in add
                    // mode.
                    ShowActionChoice(data as ADFAction, (ADFRule)data2);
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
            // This handler is attached before the initial selection below, so that selection
            // already enables or disables the value box for the chosen type.
            types.SelectionChanged += (s, e) => value.IsEnabled = ((ADFAction)types.SelectedItem).HasValue;
            ADFAction currentType;
            // Falls back to the first type when no action is given or when its Type has no entry
            // in ActionTypes.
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
                // Fails when nothing is selected, or when a type that needs a value has an empty
                // one; it then returns null and shows a status message.
                if (type == null || (type.HasValue && value.Text == ""))
                {
                    tbkStatus.Text = "Choose an action and enter its value.";
                    return null;
                }
                // The value goes onto the object returned by Clone, not onto the ActionTypes
                // entry; types without a value get null even if text was typed.
                ADFAction action = type.Clone();
                action.Value = type.HasValue ? value.Text : null;
                // With no current action this is an add, otherwise an edit; either way the new
                // action is returned, even when the matching handler is null.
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
            // Accepts only characters from space through U+007F; empty text, or any character
            // outside that range, leaves the content unchanged and sets the status.
            if (text.Length == 0 || text.Any(c => c < ' ' || c > '\u007f'))
            {
                tbkStatus.Text = text.Length == 0 ? "The rule has no string to match: there is nothing to encode." : "The string holds characters a barcode cannot carry.";
                return;
            }
            ZXing.Rendering.PixelData code = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = { Width = 300, Height = 80, Margin = 10 } }.Write(text);
            // The stride is width times four because Bgra32 stores four bytes per pixel, so a
            // 300-pixel row takes 1200 bytes.
            Image bars = new Image { Source = BitmapSource.Create(code.Width, code.Height, 96, 96, PixelFormats.Bgra32, null, code.Pixels, code.Width * 4), Stretch = Stretch.None };
            StackPanel panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center };
            panel.Children.Add(bars);
            panel.Children.Add(new TextBlock { Text = text, HorizontalAlignment = HorizontalAlignment.Center });
            ContentHost.Content = panel;
        }

        private void ShowReportText(IEnumerable<string> lines)
        {
            // Consolas keeps the right-aligned numbers of the reports lined up, and a read-only
            // box still lets the text be selected.
            ContentHost.Content = new TextBox
            {
                Text = String.Join(Environment.NewLine, lines), IsReadOnly = true, FontFamily = new FontFamily("Consolas"),
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto, TextWrapping = TextWrapping.Wrap
            };
        }

        /// <summary>
        /// Reports only the first rule, so Rules must hold at least one entry.
        /// </summary>
        private static IEnumerable<string> DLRuleReport(DLParsingParaCat dl)
        {
            yield return "Rule: " + dl.Rules[0].RuleName;
            yield return "Parsing: " + (dl.IsEnabled ? "enabled" : "disabled");
            yield return "Memory available: " + dl.MemoryAvailable;
            yield return "Output, in order:";
            int n = 1;
            // Numbers the fields from 1, padded to three characters, as in "  1. Name (fmt)"; the
            // parenthesised format is left out when it is null or empty.
            foreach (DLParsingField field in dl.Rules[0].OutputFields)
                yield return String.Format("{0,3}. {1}{2}", n++, field.Name, String.IsNullOrEmpty(field.Format) ? "" : " (" + field.Format + ")");
        }

        private static IEnumerable<string> UDIRuleReport(UDIParaCat udi)
        {
            UDIStandard standard = udi.SelectedParsingStandard;
            yield return "Standard: " + standard.Name + (standard.IsEnabled ? " (enabled)" : " (disabled)");
            yield return "Output, in order:";
            // Index is printed plus one, so a field with Index 0 appears as "  1. value [category,
            // type]", followed by its format when one is present.
            foreach (UDIParsingField field in udi.OutputFields)
                yield return String.Format("{0,3}. {1} [{2}, {3}]{4}", field.Index + 1, field.FieldValue, field.FieldCategory, field.FieldType,
                    String.IsNullOrEmpty(field.Format) ? "" : " " + field.Format);
            yield return "Include parentheses in AI: " + (udi.IncludeParanthesisInAI ? "yes" : "no");
            yield return "Include AI number: " + (udi.IncludeNumberInAI ? "yes" : "no");
            yield return String.Format("Memory: {0} of {1} used", udi.MemoryUsed, udi.Memory);
        }
    }
}
