/*
 * Shows a 40-pixel ring that stays collapsed until StartAnimation makes it visible and spins it
 * once per second without end, and StopAnimation removes the spin and hides it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace NGCompositeControls
{
    /// <summary>A turning ring shown while the tab waits (reading scanners).</summary>
    public class NGBusyIndicator : UserControl
    {
        /// <summary>
        /// The centre (20, 20) is half the ring's 40-pixel size, so the ring turns about its own
        /// middle.
        /// </summary>
        private readonly RotateTransform _Turn = new RotateTransform(0, 20, 20);

        public NGBusyIndicator()
        {
            Content = new Ellipse
            {
                Width = 40, Height = 40, StrokeThickness = 5, RenderTransform = _Turn,
                Stroke = new LinearGradientBrush(Colors.SteelBlue, Colors.Transparent, 0),
                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center
            };
            Visibility = Visibility.Collapsed;
        }

        public void StartAnimation()
        {
            Visibility = Visibility.Visible;
            _Turn.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever });
        }

        public void StopAnimation()
        {
            // Passing null removes the animation, so the angle falls back to its base value 0 for
            // the next start.
            _Turn.BeginAnimation(RotateTransform.AngleProperty, null);
            Visibility = Visibility.Collapsed;
        }
    }
}
