// Stand-in for the third-party spinner control library (XCodersSpinnerControl): only the members
// that the tab uses (Value, UpperRange, IsEnabled, ValueChanged).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace XCodersSpinnerControl
{
    /// <summary>
    /// A WPF user control that edits one two-way-bound double: the up and down repeat buttons add
    /// or subtract Increment, and typed text is committed on Enter or when focus is lost. Every
    /// value is rounded to one decimal and clamped to LowerRange..UpperRange before it is stored.
    /// Each stored change redraws the text and raises ValueChanged.
    /// </summary>
    public delegate void ValueChangedEventHandler(object sender, double Value);

    /// <summary>A number box with up and down buttons, kept between LowerRange and UpperRange.</summary>
    public class Spinner : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(Spinner),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceRange));

        private readonly TextBox _Text = new TextBox { MinWidth = 40, VerticalContentAlignment = VerticalAlignment.Center };
        private double _UpperRange = 100, _LowerRange, _Increment = 1;

        public event ValueChangedEventHandler ValueChanged;

        public Spinner()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            StackPanel buttons = new StackPanel();
            RepeatButton up = new RepeatButton { Content = "▲", FontSize = 7 };
            RepeatButton down = new RepeatButton { Content = "▼", FontSize = 7 };
            up.Click += (s, e) => Value += Increment;
            down.Click += (s, e) => Value -= Increment;
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            Grid.SetColumn(buttons, 1);
            grid.Children.Add(_Text);
            grid.Children.Add(buttons);
            _Text.LostFocus += (s, e) => CommitText();
            _Text.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Enter) CommitText(); };
            Content = grid;
            ShowValue();
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double UpperRange
        {
            get { return _UpperRange; }
            set { _UpperRange = value; CoerceValue(ValueProperty); }
        }

        public double LowerRange
        {
            get { return _LowerRange; }
            set { _LowerRange = value; CoerceValue(ValueProperty); }
        }

        /// <summary>Step of the up and down buttons.</summary>
        public double Increment
        {
            get { return _Increment; }
            set { _Increment = value; ShowValue(); }
        }

        private void CommitText()
        {
            double typed;
            if (double.TryParse(_Text.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
                Value = typed;
            ShowValue();
        }

        private void ShowValue()
        {
            _Text.Text = Value.ToString(_Increment < 1 ? "0.0" : "0", CultureInfo.CurrentCulture);
        }

        private static object CoerceRange(DependencyObject d, object value)
        {
            Spinner spinner = (Spinner)d;
            return Math.Max(spinner._LowerRange, Math.Min(spinner._UpperRange, Math.Round((double)value, 1)));
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Spinner spinner = (Spinner)d;
            spinner.ShowValue();
            if (spinner.ValueChanged != null)
                spinner.ValueChanged(spinner, (double)e.NewValue);
        }
    }
}
