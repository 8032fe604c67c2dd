/*
 * A WPF user control that shows a configuration's file name and a short preview of its notes, with
 * a button and a link to change them. Both the button click and a press on the panel raise the
 * bubbling ChangeItemSelectedNAN event with the FilenameAndNotes action. setText shortens notes
 * that span several lines and keeps the full text in the tooltip. EnableItems and
 * ToggleNameAndNotesArrow together set the arrow, the button and the link weight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;


namespace NGConfigTabContent
{
    public partial class NGNameAndNotesPanel : UserControl
    {



        #region Constructors

        public NGNameAndNotesPanel()
        {
            InitializeComponent();

        }
        #endregion

        #region Properties
        #endregion

        #region Methods
        #endregion

        #region Handlers
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnChangeFileNameNotes_Click(object sender, RoutedEventArgs e)
        {

            // A press on the button also reaches the root Grid's preview handler, which skips the
            // press while the mouse is over the button, so this Click is the only place the
            // button's press raises the event.
            RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.FilenameAndNotes);
        }
        private void RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            NGConfigChangeItemRoutedEventArgs newEventArgs = new NGConfigChangeItemRoutedEventArgs();

            newEventArgs.ChangeItem = AreaChoice;
            newEventArgs.RoutedEvent = ChangeItemSelectedEventNAN;
            newEventArgs.Source = this;

            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Disabling shows the arrow, disables the button and makes the link bold. Enabling does
        /// not hide the arrow, so callers must call ToggleNameAndNotesArrow(false) themselves. Any
        /// exception here is swallowed.
        /// </summary>
        public void EnableItems(bool value)
        {
            try
            {
                if (value)
                {
                    btnChangeFileNameNotes.IsEnabled = true;
                    tbkNameNotesLink.FontWeight = FontWeights.Normal;

                }
                else
                {
                    ToggleNameAndNotesArrow(true);
                    btnChangeFileNameNotes.IsEnabled = false;
                    tbkNameNotesLink.FontWeight = FontWeights.Bold;

                }
            }
            catch (Exception /*ex*/)
            {


            }
        }

        /// <summary>
        /// Hidden keeps the arrow's layout space, so the surrounding layout does not shift when it
        /// is toggled.
        /// </summary>
        public void ToggleNameAndNotesArrow(bool show)
        {
            if (show)
            {
                ArrowNameAndNotes.Visibility = Visibility.Visible;
            }
            else
            {
                ArrowNameAndNotes.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// A null or empty FileName keeps the previous name, and null Notes leaves the notes text
        /// and tooltip unchanged.
        /// </summary>
        public void setText(string FileName, string NotesLabel, string Notes)
        {
            try
            {
                if (FileName != "" && FileName != null)
                {
                    tbkFileName.Text = FileName;
                }
                if (Notes != null)
                {
                    // Only notes split by CRLF are shortened; a single long line, or text using
                    // bare LF, is shown whole.
                    if (Notes.Contains("\r\n"))
                    {
                        int linecount = 0;
                        string shortenedNotes = "";
                        string[] delimiter = { "\r\n" };
                        string[] noteLines = Notes.Split(delimiter, StringSplitOptions.None);
                        List<string> allsections = new List<string>();

                        // A line longer than 35 characters is split once, into its first 35
                        // characters and the remainder, and the remainder is not split again. For
                        // example, a 100-character line gives sections of 35 and 65 characters.
                        foreach (string value in noteLines)
                        {
                            if (value.Length > 35)
                            {
                                allsections.Add(value.Substring(0, 35));
                                allsections.Add(value.Substring(35));

                            }
                            else
                            {
                                allsections.Add(value);
                            }
                        }
                        // With more than three sections, the third is replaced by "..." and the
                        // first three are kept, each followed by a newline. For example,
                        // "a\r\nb\r\nc\r\nd" becomes "a", "b", "...". With three or fewer sections
                        // the code falls through and shows the notes unchanged.
                        if (allsections.Count > 3)
                        {
                            allsections[2] = "...";
                            foreach (string value in allsections)
                            {
                                if (linecount >= 3)
                                    break;
                                shortenedNotes += value + Environment.NewLine;
                                linecount++;
                            }
                            spnNotes.Text = shortenedNotes;
                            // The tooltip keeps the full notes so the text cut from the preview
                            // can still be read.
                            spnNotes.ToolTip = Notes;
                            return;
                        }
                    }

                    spnNotes.Text = Notes;
                    spnNotes.ToolTip = Notes;
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        public void setStatus(Visibility vis)
        {
            tbkNameNotesStatus.Visibility = vis;
        }

        /// <summary>
        /// When value is true the given index text is shown; otherwise the index text is cleared.
        /// </summary>
        public void InLines(string text, bool value)
        {
            if (value)
            {
                spnNameAndNotesIndex.Text = text;
            }
            else
            {
                spnNameAndNotesIndex.Text = string.Empty;
            }
        }
        #endregion

        public static readonly RoutedEvent ChangeItemSelectedEventNAN = EventManager.RegisterRoutedEvent("ChangeItemSelectedNAN", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGNameAndNotesPanel));
        public event RoutedEventHandler ChangeItemSelectedNAN
        {
            add { AddHandler(ChangeItemSelectedEventNAN, value); }
            remove { RemoveHandler(ChangeItemSelectedEventNAN, value); }
        }

        /// <summary>
        /// This sits on the root Grid's PreviewMouseDown, so a press on the change button also
        /// reaches here before the button's Click; that press is left to the Click, so one click
        /// raises the event once.
        /// </summary>
        private void spFileNameNotes_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!btnChangeFileNameNotes.IsMouseOver)
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.FilenameAndNotes);
        }
    }
}
