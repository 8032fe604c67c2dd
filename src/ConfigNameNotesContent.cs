/*
 * Builds the name-and-notes screen in code as one vertical stack: a bold heading, then labelled
 * boxes for name, notes and version, in that order. The three boxes are public, so other code
 * reads and writes their text directly. Only the heading goes through ConfigurationName.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>
    /// The name and notes screen: the configuration's name, notes and file version.
    /// </summary>
    public class ConfigNameNotesContent : UserControl
    {
        public TextBox txtName = new TextBox();
        public TextBox txtNotes = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinHeight = 120, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        /// <summary>
        /// MaxLength stops typing after three characters, so a version such as "12" fits but "1234"
        /// cannot be entered. The box does not check that the characters are digits.
        /// </summary>
        public TextBox txtVersion = new TextBox { MaxLength = 3, Width = 60, HorizontalAlignment = HorizontalAlignment.Left };
        TextBlock tbkTitle = new TextBlock { FontWeight = FontWeights.Bold, FontSize = 16, Margin = new Thickness(0, 0, 0, 8) };

        public ConfigNameNotesContent()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(tbkTitle);
            panel.Children.Add(new TextBlock { Text = "Name" });
            panel.Children.Add(txtName);
            panel.Children.Add(new TextBlock { Text = "Notes", Margin = new Thickness(0, 8, 0, 0) });
            panel.Children.Add(txtNotes);
            panel.Children.Add(new TextBlock { Text = "Version", Margin = new Thickness(0, 8, 0, 0) });
            panel.Children.Add(txtVersion);
            Content = panel;
        }

        /// <summary>
        /// Reads and writes the bold heading above the fields, not txtName. Setting one therefore
        /// leaves the other unchanged.
        /// </summary>
        public string ConfigurationName
        {
            get { return tbkTitle.Text; }
            set { tbkTitle.Text = value; }
        }
    }
}
