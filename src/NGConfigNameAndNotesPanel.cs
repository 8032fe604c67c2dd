/*
 * Builds the summary item for name and notes in code. A header row holds a Change button, the
 * changed marker and a bold title. Below it, the file name, notes and version are shown on
 * separate lines. Change raises ConfigStartContentItem.ChangeItemSelectedEvent with NameAndNotes
 * as the requested screen. The host fills the lines through setText and shows the marker through
 * setStatus.
 */
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// The name and notes item of the start page's summary: file name, notes, version and the
    /// changed marker. A click asks TabConfig for the name and notes screen.
    /// </summary>
    public class NGConfigNameAndNotesPanel : UserControl
    {
        TextBlock tbkNameNotesStatus = new TextBlock { Text = " *", Visibility = Visibility.Collapsed };
        TextBlock tbkFileName = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis };
        /// <summary>
        /// MaxHeight and trimming cut long notes to a few lines. setText puts the full text in the
        /// tooltip.
        /// </summary>
        TextBlock tbkNotes = new TextBlock { TextWrapping = TextWrapping.Wrap, MaxHeight = 60, TextTrimming = TextTrimming.CharacterEllipsis };
        TextBlock tbkVersion = new TextBlock();

        public NGConfigNameAndNotesPanel()
        {
            Button btnChange = new Button { Content = "Change" };
            btnChange.Click += (s, e) =>
            {
                NGConfigChangeItemRoutedEventArgs args = new NGConfigChangeItemRoutedEventArgs();
                args.ChangeItem = GlobalEnumerations.ConfigurationGenericActions.NameAndNotes;
                args.RoutedEvent = ConfigStartContentItem.ChangeItemSelectedEvent;
                args.Source = this;
                RaiseEvent(args);
            };
            DockPanel header = new DockPanel();
            // DockPanel docks children in the order they are added. The button takes the right
            // edge first, the marker docks to its left, and the last child (the title) fills the
            // remaining space.
            DockPanel.SetDock(btnChange, Dock.Right);
            header.Children.Add(btnChange);
            header.Children.Add(tbkNameNotesStatus);
            DockPanel.SetDock(tbkNameNotesStatus, Dock.Right);
            header.Children.Add(new TextBlock { Text = "Name and Notes", FontWeight = FontWeights.Bold });

            StackPanel panel = new StackPanel();
            panel.Children.Add(header);
            panel.Children.Add(tbkFileName);
            panel.Children.Add(tbkNotes);
            panel.Children.Add(tbkVersion);
            Content = panel;
        }

        /// <summary>Null arguments leave that text as it is; the full notes go to the tooltip.</summary>
        public void setText(string FileName, string NotesLabel, string Notes, string Version)
        {
            if (FileName != null)
                tbkFileName.Text = FileName;
            if (Notes != null)
            {
                tbkNotes.Text = Notes;
                tbkNotes.ToolTip = Notes;
            }
            if (Version != null)
                tbkVersion.Text = "Version " + Version;
        }

        public void setStatus(Visibility vis)
        {
            tbkNameNotesStatus.Visibility = vis;
        }
    }
}
