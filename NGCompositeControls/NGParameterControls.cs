using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using NGSolutionGlobals;
using XCodersSpinnerControl;

namespace NGCompositeControls
{
    /// <summary>
    /// A check box for an on/off parameter: off is the choice whose value is zero, on the other one.
    /// A SCAN-TONE parameter sends ScanToneStates.ENABLE or DISABLE as its action.
    /// </summary>
    public class NGCheckBoxExtended : NGParameterControl
    {
        protected readonly CheckBox Box = new CheckBox { VerticalContentAlignment = VerticalAlignment.Center };

        public NGCheckBoxExtended(Parameter parameter) : base(parameter)
        {
            Box.Content = Caption;
            Box.Click += (s, e) => RaiseChange(OnOffValue(Box.IsChecked == true), UiControlType == "SCAN-TONE"
                ? (Box.IsChecked == true ? GlobalEnumerations.ScanToneStates.ENABLE : GlobalEnumerations.ScanToneStates.DISABLE) : EnumeratedValue);
            Content = Box;
            UpdateDisplayValue(parameter.CurrentValue.Value);
        }

        protected override void ShowValue(string value)
        {
            Box.IsChecked = ToNumber(value) != 0;
        }

        private string OnOffValue(bool on)
        {
            ParameterChoice choice = CurrentObject.Choices.FirstOrDefault(c => (ToNumber(c.Value) != 0) == on);
            return choice != null ? choice.Value : FromNumber(on ? 1 : 0, CurrentObject.DefaultValue.Value);
        }
    }

    /// <summary>A check box styled as a link, for preferred-symbol switches; sends the action it is given.</summary>
    public class NGLinkCheckBox : NGCheckBoxExtended
    {
        public NGLinkCheckBox(Parameter parameter, object action) : base(parameter)
        {
            EnumeratedValue = action;
            Caption.Foreground = Brushes.RoyalBlue;
        }
    }

    /// <summary>One radio button per choice of the parameter.</summary>
    public class NGRadioList : NGParameterControl
    {
        private readonly List<RadioButton> _Buttons = new List<RadioButton>();

        public NGRadioList(Parameter parameter) : base(parameter)
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(Caption);
            string groupName = "NGRadioList" + GetHashCode();
            foreach (ParameterChoice choice in parameter.Choices)
            {
                RadioButton button = new RadioButton { Content = choice.Name, Tag = choice.Value, GroupName = groupName, Margin = new Thickness(12, 2, 0, 0) };
                button.Click += (s, e) => RaiseChange((string)button.Tag, EnumeratedValue);
                _Buttons.Add(button);
                panel.Children.Add(button);
            }
            Content = panel;
            UpdateDisplayValue(parameter.CurrentValue.Value);
        }

        protected override void ShowValue(string value)
        {
            foreach (RadioButton button in _Buttons)
                button.IsChecked = SameValue((string)button.Tag, value);
        }
    }

    /// <summary>A number between the parameter's "min" and "max" attributes, kept in the form of its default value.</summary>
    public class NGRangeBox : NGParameterControl
    {
        private readonly Spinner _Spinner = new Spinner { MinWidth = 70 };
        private bool _Showing;

        public NGRangeBox(Parameter parameter) : base(parameter)
        {
            string min = Attribute("min"), max = Attribute("max");
            _Spinner.UpperRange = ToNumber(max == "" ? FromNumber(int.MaxValue, parameter.DefaultValue.Value) : max);
            _Spinner.LowerRange = min == "" ? 0 : ToNumber(min);
            _Spinner.ValueChanged += (s, v) =>
            {
                if (!_Showing)
                    RaiseChange(FromNumber((int)v, CurrentObject.DefaultValue.Value), EnumeratedValue);
            };
            DockPanel panel = new DockPanel();
            panel.Children.Add(Caption);
            panel.Children.Add(_Spinner);
            Content = panel;
            UpdateDisplayValue(parameter.CurrentValue.Value);
        }

        protected override void ShowValue(string value)
        {
            _Showing = true;
            _Spinner.Value = ToNumber(value);
            _Showing = false;
        }
    }

    /// <summary>The length parameters of one code type (for example L1 and L2), one range box each.</summary>
    public class NGCodeLengthBox : UserControl
    {
        private readonly List<NGRangeBox> _Boxes;

        public NGCodeLengthBox(string title, IEnumerable<Parameter> lengths)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(0, 3, 0, 3) };
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.SemiBold });
            _Boxes = lengths.Select(p => new NGRangeBox(p) { Margin = new Thickness(12, 2, 0, 0) }).ToList();
            _Boxes.ForEach(b => panel.Children.Add(b));
            Content = panel;
        }

        /// <summary>Shows the given values in the range boxes, in order.</summary>
        public void SetSelectionForVariants(List<string> values)
        {
            for (int i = 0; i < _Boxes.Count && i < values.Count; i++)
                _Boxes[i].UpdateDisplayValue(values[i]);
        }
    }

    /// <summary>A link that asks for an edit done elsewhere (a dialog); sends the action it is given.</summary>
    public class NGLinkItem : NGParameterControl
    {
        public NGLinkItem(Parameter parameter, object action) : base(parameter)
        {
            EnumeratedValue = action;
            Caption.Inlines.Clear();
            Hyperlink link = new Hyperlink(new Run(parameter.Title));
            link.Click += (s, e) => RaiseChange(CurrentObject.CurrentValue.Value, EnumeratedValue);
            Caption.Inlines.Add(link);
            Content = Caption;
            UpdateDisplayValue(!parameter.IsDefault);
        }
    }

    /// <summary>
    /// The preferred-symbol code types: the chosen list as text and an Edit link that sends the action
    /// (PreferredSymbolActions.EDIT_CODE_TYPES unless told otherwise).
    /// </summary>
    public class NGCodeTypeList : NGParameterControl
    {
        private readonly TextBlock _Codes = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12, 2, 0, 0) };

        public NGCodeTypeList(Parameter parameter, object action) : base(parameter)
        {
            EnumeratedValue = action;
            Hyperlink edit = new Hyperlink(new Run("Edit"));
            edit.Click += (s, e) => RaiseChange(CurrentObject.CurrentValue.Value, EnumeratedValue);
            TextBlock link = new TextBlock(edit) { Margin = new Thickness(12, 2, 0, 0) };
            StackPanel panel = new StackPanel();
            panel.Children.Add(Caption);
            panel.Children.Add(_Codes);
            panel.Children.Add(link);
            Content = panel;
        }

        public NGCodeTypeList(Parameter parameter) : this(parameter, GlobalEnumerations.PreferredSymbolActions.EDIT_CODE_TYPES)
        {
        }

        /// <summary>The multicode-override control that only makes sense while code types are chosen.</summary>
        public UIElement MulticodeOverride { get; set; }

        public void SetCodetypeText(string text)
        {
            _Codes.Text = text;
        }

        public void ToggleMulticodeOverride(bool enable)
        {
            if (MulticodeOverride != null)
                MulticodeOverride.IsEnabled = enable;
        }
    }

    /// <summary>The slowest-decode-image code types: list text and an Edit link (SlowestDecodeImageConfigFileAction.EDIT_CODE_TYPES).</summary>
    public class NGSDICodeSelectionList : NGCodeTypeList
    {
        public NGSDICodeSelectionList(Parameter parameter) : base(parameter, GlobalEnumerations.SlowestDecodeImageConfigFileAction.EDIT_CODE_TYPES)
        {
        }
    }

    /// <summary>The search list's row shown when nothing matches.</summary>
    public class NGSearchBarNoItem : UserControl
    {
        public NGSearchBarNoItem()
        {
            Content = new TextBlock { Text = "No setting matches the search.", FontStyle = FontStyles.Italic, Margin = new Thickness(4) };
        }
    }
}
