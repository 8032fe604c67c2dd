/*
 * Colours a progress bar by its value: green up to CriticalPoint and red above it. The colour is
 * recomputed whenever Value or CriticalPoint changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGCompositeControls
{
    /// <summary>A memory-use bar (percent) that turns red above CriticalPoint.</summary>
    public class NGProgressBar : ProgressBar
    {
        /// <summary>
        /// Defaults to 90; the change callback recolours the bar when the threshold moves.
        /// </summary>
        public static readonly DependencyProperty CriticalPointProperty = DependencyProperty.Register("CriticalPoint", typeof(double), typeof(NGProgressBar),
            new PropertyMetadata(90.0, (d, e) => ((NGProgressBar)d).ShowState()));

        public NGProgressBar()
        {
            Height = 12;
            MinWidth = 100;
            ShowState();
        }

        public double CriticalPoint
        {
            get { return (double)GetValue(CriticalPointProperty); }
            set { SetValue(CriticalPointProperty, value); }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            ShowState();
        }

        private void ShowState()
        {
            // The test is strictly greater: with the default 90, a value of 90 stays green and
            // 90.5 turns red.
            Foreground = Value > CriticalPoint ? Brushes.Red : Brushes.Green;
        }
    }
}
