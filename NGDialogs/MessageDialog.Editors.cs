/*
 * Builds the editing controls that MessageDialog shows under its message, and the text it gives
 * data-formatting objects. BuildEditor picks an editor by message type, and each editor sets
 * ApplyEdit, which MessageDialog runs when a button other than Cancel or No closes it. Until then
 * the controls only hold the user's choices, and nothing is written to the model objects.
 * DescribeDataFormatting is the last fallback of MessageDialog's Describe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;

namespace NGDialogs
{
    /// <summary>The message types that edit what they are given, and the data-formatting texts.</summary>
    public partial class MessageDialog
    {
        /// <summary>
        /// Returns null for every other type; the message then has no editor and ApplyEdit is left
        /// as it was.
        /// </summary>
        private UIElement BuildEditor(MessageDialogType type, object data, object data2)
        {
            switch (type)
            {
                case MessageDialogType.DateFormatPopup:
                case MessageDialogType.GenderFormatPopup:
                    // Date and gender formats both come from a DLCustomModifier; data of another
                    // type throws InvalidCastException.
                    DLCustomModifier modifier = (DLCustomModifier)data;
                    // If the current Format is not among Formats nothing is selected, and OK then
                    // leaves the format unchanged.
                    ComboBox formats = new ComboBox { ItemsSource = modifier.Formats, SelectedItem = modifier.Format };
                    ApplyEdit = () => { if (formats.SelectedItem != null) modifier.Format = (string)formats.SelectedItem; };
                    return formats;
                case MessageDialogType.UDIConfigDatePopup:
                case MessageDialogType.UDIConfigGraiPopup:
                case MessageDialogType.UDIConfigConfigPausePopup:
                    // The field comes in data and the scanner in data2, whose UdiParameterCat
                    // supplies the known formats.
                    return UDIFieldEditor((UDIParsingField)data, ((Scanner)data2).UdiParameterCat);
                case MessageDialogType.UDIOtherSettings:
                    return UDIOtherSettingsEditor(((Scanner)data).UdiParameterCat);
            }
            return null;
        }

        /// <summary>
        /// A date or GRAI format, or a pause interval (a whole number), for one output field; the
        /// list offers the formats the plug-in gives fields of that type, and another can be typed.
        /// </summary>
        private UIElement UDIFieldEditor(UDIParsingField field, UDIParaCat udi)
        {
            ComboBox format = new ComboBox { IsEditable = true, Text = field.Format };
            // The suggestions are the formats of every data and separator field, in every UDI
            // standard, that share this field's type, without empty formats or duplicates.
            format.ItemsSource = udi.GlobalData.UDIStandards.SelectMany(s => s.DataFields.Concat(s.SeparatorFields))
                .Where(f => f.FieldType == field.FieldType && !string.IsNullOrEmpty(f.Format)).Select(f => f.Format).Distinct().ToList();
            ApplyEdit = () =>
            {
                int interval;
                string text = format.Text.Trim();
                // Empty text is ignored, and a pause must also parse as a whole number of zero or
                // more, so "250" is stored while "-5" or "abc" leaves Format as it was; the
                // trimmed text is stored, not the parsed number.
                if (text.Length > 0 && (field.FieldType != UDIFieldType.Pause || (int.TryParse(text, out interval) && interval >= 0)))
                    field.Format = text;
            };
            return format;
        }

        /// <summary>The UDI settings that apply to all rules; set on OK.</summary>
        private UIElement UDIOtherSettingsEditor(UDIParaCat udi)
        {
            StackPanel panel = new StackPanel();
            CheckBox parenthesis = new CheckBox { Content = "Put parentheses around application identifiers", IsChecked = udi.IncludeParanthesisInAI, Margin = new Thickness(0, 4, 0, 0) };
            CheckBox number = new CheckBox { Content = "Include the application identifier number", IsChecked = udi.IncludeNumberInAI, Margin = new Thickness(0, 4, 0, 0) };
            panel.Children.Add(parenthesis);
            panel.Children.Add(number);
            // Each AddOptions call returns a function that is read only when ApplyEdit runs, so
            // the radio buttons hold the choice until OK.
            Func<int> decimalPoint = AddOptions(panel, "Decimal point in content", udi.DecimalPointContentOptions, udi.ReplaceDecimalPointsValue);
            Func<int> discard = AddOptions(panel, "Barcodes that match no UDI rule", udi.DiscardBarcodesOptions, udi.DiscardBarcodesNotMatchingWithUdiRuleValue);
            ApplyEdit = () =>
            {
                udi.IncludeParanthesisInAI = parenthesis.IsChecked == true;
                udi.IncludeNumberInAI = number.IsChecked == true;
                udi.ReplaceDecimalPointsValue = decimalPoint();
                udi.DiscardBarcodesNotMatchingWithUdiRuleValue = discard();
                // Once the values are set, each option's IsSelected is matched to them: with a new
                // value of 2, only the options whose Value is 2 are flagged.
                foreach (UDIOtherSettingsOption option in udi.DecimalPointContentOptions)
                    option.IsSelected = option.Value == udi.ReplaceDecimalPointsValue;
                foreach (UDIOtherSettingsOption option in udi.DiscardBarcodesOptions)
                    option.IsSelected = option.Value == udi.DiscardBarcodesNotMatchingWithUdiRuleValue;
            };
            return panel;
        }

        /// <summary>Adds a titled radio group; the function gives the chosen option's value.</summary>
        private static Func<int> AddOptions(StackPanel panel, string title, IEnumerable<UDIOtherSettingsOption> options, int value)
        {
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 10, 0, 2) });
            // The title doubles as GroupName, which keeps the two groups independent; an option
            // starts checked when its Value equals the current value.
            List<RadioButton> buttons = options.Select(o => new RadioButton { Content = o.Name, Tag = o.Value, GroupName = title, IsChecked = o.Value == value }).ToList();
            buttons.ForEach(b => panel.Children.Add(b));
            // If no button is checked, for example because the current value matches no option,
            // the current value is returned unchanged.
            return () => buttons.Where(b => b.IsChecked == true).Select(b => (int)b.Tag).DefaultIfEmpty(value).First();
        }

        private static string DescribeDataFormatting(object data)
        {
            if (data is UDIParaCat)
            {
                UDIParaCat udi = (UDIParaCat)data;
                // Free bytes are Memory minus MemoryUsed: with Memory 1024 and MemoryUsed 300 the
                // text reads "300 of 1024 bytes (724 bytes free)".
                return string.Format("Memory used by the UDI rules: {0} of {1} bytes ({2} bytes free).", udi.MemoryUsed, udi.Memory, udi.Memory - udi.MemoryUsed);
            }
            if (data is UDIGlobalData)
                return string.Join("\n", ((UDIGlobalData)data).UDIStandards.Select(s => string.Format("{0}: {1} ({2} data fields)", s.Name, s.IsEnabled ? "enabled" : "not enabled", s.DataFields.Count)));
            // Any other object gives its own ToString; Describe has already turned null into an
            // empty string.
            return data.ToString();
        }
    }
}
