using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;

namespace NGCompositeControls
{
    /// <summary>
    /// Base of the controls that edit one Parameter: shows its title (bold when the value is not the
    /// default) and raises MasterDynamicEvents.PrimaryRoutedEvent when the user changes the value.
    /// </summary>
    public class NGParameterControl : UserControl
    {
        protected readonly TextBlock Caption = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 8, 0) };

        public NGParameterControl(Parameter parameter)
        {
            CurrentObject = parameter;
            Margin = new Thickness(0, 3, 0, 3);
            if (parameter != null)
            {
                UiControlType = parameter.UiControlType;
                UiControlName = parameter.Title;
                Caption.Text = parameter.Title;
            }
        }

        /// <summary>The parameter shown (the same object as in Scanner.RawParameterDictionary).</summary>
        public Parameter CurrentObject { get; private set; }
        public string UiControlType { get; set; }
        public string UiControlName { get; set; }
        /// <summary>Action sent with each change (preferred-symbol, SDI and scan-tone controls); null for plain parameters.</summary>
        public object EnumeratedValue { get; set; }

        /// <summary>Shows a value without raising an event; the title is bold when it differs from the default.</summary>
        public virtual void UpdateDisplayValue(string value)
        {
            ShowValue(value);
            if (CurrentObject != null)
                UpdateDisplayValue(!SameValue(value, CurrentObject.DefaultValue.Value));
        }

        /// <summary>Marks the control as changed from its default (bold title) or not.</summary>
        public void UpdateDisplayValue(bool changed)
        {
            Caption.FontWeight = changed ? FontWeights.Bold : FontWeights.Normal;
        }

        protected virtual void ShowValue(string value)
        {
        }

        /// <summary>Raises the edit; a plain parameter then shows what the handler stored (it may refuse the change).</summary>
        protected void RaiseChange(string newValue, object action)
        {
            RaiseEvent(new NGDynamicRoutedEventArgs(MasterDynamicEvents.PrimaryRoutedEvent, this)
            {
                ParamID = CurrentObject == null ? null : CurrentObject.ID,
                NewValue = newValue,
                PreviousValue = CurrentObject == null ? null : CurrentObject.CurrentValue.Value,
                UiControlType = UiControlType,
                UiControlName = UiControlName,
                EnumeratedValue = action,
                DependencyParameter = Attribute("dependency-param"),
                DependencyParameterVal = Attribute("dependency-value"),
                ParamGroup = Attribute("group"),
                ErrorTitle = Attribute("error-title"),
                ErrorText = Attribute("error-text")
            });
            if (action == null && CurrentObject != null)
                UpdateDisplayValue(CurrentObject.CurrentValue.Value);
        }

        protected string Attribute(string name)
        {
            string value;
            return CurrentObject != null && CurrentObject.Attributes.TryGetValue(name, out value) ? value : "";
        }

        public static bool SameValue(string a, string b)
        {
            return ParameterValue.Normalize(a) == ParameterValue.Normalize(b);
        }

        /// <summary>Reads "0x01", "0x00 0x37" (bytes, high first) or a decimal number.</summary>
        public static int ToNumber(string value)
        {
            string[] parts = ParameterValue.Normalize(value).Split(' ');
            if (!parts[0].StartsWith("0x"))
                return int.Parse(parts[0], CultureInfo.InvariantCulture);
            return parts.Aggregate(0, (n, b) => (n << 8) + int.Parse(b.Substring(2), NumberStyles.HexNumber));
        }

        /// <summary>Writes a number in the form (hex byte count or decimal) of the sample value.</summary>
        public static string FromNumber(int number, string sample)
        {
            string[] parts = ParameterValue.Normalize(sample).Split(' ');
            if (!parts[0].StartsWith("0x"))
                return number.ToString(CultureInfo.InvariantCulture);
            return string.Join(" ", parts.Select((p, i) => "0x" + ((number >> (8 * (parts.Length - 1 - i))) & 0xff).ToString("x2")));
        }

        /// <summary>Every logical descendant of type T.</summary>
        public static IEnumerable<T> FindControls<T>(DependencyObject root) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                DependencyObject node = child as DependencyObject;
                if (node == null)
                    continue;
                if (node is T)
                    yield return (T)node;
                foreach (T found in FindControls<T>(node))
                    yield return found;
            }
        }

        /// <summary>Shows every parameter control under root with its parameter's current value.</summary>
        public static void RefreshValues(DependencyObject root)
        {
            foreach (NGParameterControl control in FindControls<NGParameterControl>(root).Where(c => c.CurrentObject != null && c.EnumeratedValue == null))
                control.UpdateDisplayValue(control.CurrentObject.CurrentValue.Value);
        }

        /// <summary>Scrolls to and focuses the control of parameter id under root; false if there is none.</summary>
        public static bool BringParameterIntoView(DependencyObject root, string id)
        {
            NGParameterControl control = FindControls<NGParameterControl>(root).FirstOrDefault(c => c.CurrentObject != null && c.CurrentObject.ID == id);
            if (control == null)
                return false;
            control.BringIntoView();
            control.Focus();
            return true;
        }
    }
}
