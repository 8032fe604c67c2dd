using System.Windows;
using System.Windows.Controls;

namespace NGDialogs
{
    /// <summary>
    /// Modal "please wait" window shown while the connected-scanner list is read; the caller
    /// closes it when the work is done.
    /// </summary>
    public class WaitAnimationDialog : Window
    {
        public WaitAnimationDialog()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            StackPanel panel = new StackPanel { Margin = new Thickness(24) };
            panel.Children.Add(new TextBlock { Text = "Searching for connected scanners...", Margin = new Thickness(0, 0, 0, 12) });
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 14, Width = 240 });
            Content = panel;
        }
    }
}
