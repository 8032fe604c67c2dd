using System.Windows;
using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>
    /// The help row the search list shows before anything is typed.
    /// </summary>
    public class ConfigSearchHelpText : UserControl
    {
        public ConfigSearchHelpText()
        {
            Content = new TextBlock
            {
                Text = "Type part of a parameter's name. Change a value here, or double-click a result to open its screen.",
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(4)
            };
        }
    }
}
