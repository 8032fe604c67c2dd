using System.Windows;
using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>
    /// The arrow in front of the summary item whose screen is shown.
    /// </summary>
    public class CategoryArrow : UserControl
    {
        public CategoryArrow()
        {
            Content = new TextBlock { Text = "\u25B6", Margin = new Thickness(0, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center };
        }
    }
}
