/*
 * Hosts one configuration entry in a WPF panel: a main text, a sub text, a status marker, an arrow
 * and a change button. A button click or mouse press on the panel turns its visible text into a
 * configuration area and raises one of three bubbling routed events. Containers hear these events
 * and open the matching screen. The dynamic event also carries this instance's hash code, so
 * several panels of the same kind can be told apart. Callers set the panel's text and state
 * through the public setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using NGSolutionGlobals;
using NGConfigTabContent.Properties;

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for NGScannerParameterPanel.xaml
    /// </summary>
    public partial class NGScannerParameterPanel : UserControl
    {
        /// <summary>
        /// Registered with NGNameAndNotesPanel as owner type, so the registration is tied to that
        /// class and not to this panel. All three events bubble up the element tree from this
        /// panel.
        /// </summary>
        public static readonly RoutedEvent ChangeItemSelectedEventSPP = EventManager.RegisterRoutedEvent(
         "ChangeItemSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGNameAndNotesPanel));

        public static readonly RoutedEvent ChangeItemSelectedEventMD = EventManager.RegisterRoutedEvent(
         "ChangeItemSelectedMD", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGNameAndNotesPanel));

        public static readonly RoutedEvent ChangeItemSelectedEventDynamic = EventManager.RegisterRoutedEvent(
         "ChangeItemSelectedDynamic", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGNameAndNotesPanel));

        /// <summary>
        /// Lets XAML or code subscribe with += to the ModifyData event; the SPP event has no such
        /// wrapper here, so its listeners attach through AddHandler with the field.
        /// </summary>
        public event RoutedEventHandler ChangeItemSelectedMD
        {
            add { AddHandler(ChangeItemSelectedEventMD, value); }
            remove { RemoveHandler(ChangeItemSelectedEventMD, value); }
        }

        public event RoutedEventHandler ChangeItemSelectedDynamic
        {
            add { AddHandler(ChangeItemSelectedEventDynamic, value); }
            remove { RemoveHandler(ChangeItemSelectedEventDynamic, value); }
        }

        public NGScannerParameterPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Builds the argument object with the chosen area and this panel as Source, then raises
        /// the SPP event from this element so it bubbles to ancestors.
        /// </summary>
        void RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            NGConfigChangeItemRoutedEventArgs newEventArgs = new NGConfigChangeItemRoutedEventArgs();
            newEventArgs.ChangeItem = AreaChoice;
            newEventArgs.RoutedEvent = NGScannerParameterPanel.ChangeItemSelectedEventSPP;
            newEventArgs.Source = this;
            this.RaiseEvent(newEventArgs);
        }

        void RaiseChangeItemEventMD(GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            NGConfigChangeItemRoutedEventArgs newEventArgs = new NGConfigChangeItemRoutedEventArgs();
            newEventArgs.ChangeItem = AreaChoice;
            newEventArgs.RoutedEvent = NGScannerParameterPanel.ChangeItemSelectedEventMD;
            newEventArgs.Source = this;
            this.RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Like RaiseChangeItemEvent, but the args also carry a hash that lets the receiver know
        /// which panel instance raised the event.
        /// </summary>
        void RaiseChangeItemEventDynamic(GlobalEnumerations.ConfigurationGenericActions AreaChoice, int Hash)
        {
            NGConfigChangeItemDynamicRoutedEventArgs newEventArgs = new NGConfigChangeItemDynamicRoutedEventArgs();
            newEventArgs.ChangeItem = AreaChoice;
            newEventArgs.MenuHashCode = Hash;
            newEventArgs.RoutedEvent = NGScannerParameterPanel.ChangeItemSelectedEventDynamic;
            newEventArgs.Source = this;
            this.RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Null or empty arguments leave the current text as it is, so callers can update one field
        /// and pass empty strings for the rest. The tooltip is trimmed, and a tooltip made only of
        /// spaces is skipped.
        /// </summary>
        public void SetTextValues(string MainText, string SubText, string ToolTip)
        {
            if (MainText != "" && MainText != null)
            {
                this.spnSymbologiesIn.Text = MainText;
            }
            if (SubText != "" && SubText != null)
            {
                this.tbkBarCodeSubItem.Text = SubText;
            }
            if ((ToolTip != null) && ((ToolTip.Trim()) != ""))
            {
                this.btnChangeBarcode.ToolTip = ToolTip.Trim();
            }
        }

        /// <summary>
        /// Lets other code fire the dynamic event for this panel without a click. Only Command,
        /// PrintingOptions, Symbologies and General are forwarded, each with this instance's hash;
        /// any other value raises nothing.
        /// </summary>
        public void RaiseEventCodeBehind(GlobalEnumerations.ConfigurationGenericActions screen)
        {
            /*si un nuevo evento debe llevar a traves de un router hacia el mainwindow, declararlo aca*/

            switch (screen)
            {
                case GlobalEnumerations.ConfigurationGenericActions.Command:
                    this.RaiseChangeItemEventDynamic((NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.Command), this.GetHashCode());
                    break;
                case GlobalEnumerations.ConfigurationGenericActions.PrintingOptions:
                    this.RaiseChangeItemEventDynamic((NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.PrintingOptions), this.GetHashCode());
                    break;
                case GlobalEnumerations.ConfigurationGenericActions.Symbologies:
                    this.RaiseChangeItemEventDynamic((NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.Symbologies), this.GetHashCode());
                    break;
                case GlobalEnumerations.ConfigurationGenericActions.General:
                    this.RaiseChangeItemEventDynamic((NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.General), this.GetHashCode());
                    break;
                default:
                    break;
            }
        }

        public void setStatus(Visibility vis)
        {
            this.tbkSymbologiesStatus.Visibility = vis;
        }

        /// <summary>
        /// Disabling also shows the arrow and bolds the main text; enabling does not hide the arrow
        /// again. Any exception is only written to the console.
        /// </summary>
        public void EnableItems(bool value)
        {
            try
            {
                if (value)
                {
                    this.btnChangeBarcode.IsEnabled = true;
                    this.spnSymbologiesIn.FontWeight = FontWeights.Normal;
                }
                else
                {
                    this.ToggleParamArrow(true);
                    this.btnChangeBarcode.IsEnabled = false;
                    this.spnSymbologiesIn.FontWeight = FontWeights.Bold;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Hidden keeps the arrow's layout space when it is not shown, so the row does not shift as
        /// the arrow toggles.
        /// </summary>
        public void ToggleParamArrow(bool show)
        {
            if (show)
            {
                this.ArrowBarcodes.Visibility = System.Windows.Visibility.Visible;
                return;
            }

            this.ArrowBarcodes.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Marks the button caption with a trailing " *" for custom settings and sets the sub text
        /// to a resource message for each state.
        /// </summary>
        public void CustomSettings(bool value)
        {
            if (value)
            {
                // The Contains check keeps repeated calls from adding a second marker.
                if (!this.btnChangeBarcode.Content.ToString().Contains("*"))
                {
                    this.btnChangeBarcode.Content = this.btnChangeBarcode.Content + " *";
                }
                this.tbkBarCodeSubItem.Text = NGConfigTabContentRes.CustomSettings;
            }
            else
            {
                if (this.btnChangeBarcode.Content.ToString().Contains("*"))
                {
                    // Removes the asterisk and the space before it: for "Edit *" the asterisk is
                    // at index 5, so two characters from index 4 are cut, giving "Edit".
                    this.btnChangeBarcode.Content = this.btnChangeBarcode.Content.ToString().Remove(this.btnChangeBarcode.Content.ToString().IndexOf("*") - 1, 2);
                }
                this.tbkBarCodeSubItem.Text = NGConfigTabContentRes.FactoryDefaultSettin_Message;
            }
        }

        /// <summary>
        /// Only the text is used; it replaces the name shown in the panel.
        /// </summary>
        public void InLines(string text, bool value)
        {
            this.spnSymbologiesNo.Text = text;
        }

        /// <summary>
        /// Picks the area by searching the name and main text joined together for localized
        /// resource words, in a fixed order where the first match wins. So a text that contains
        /// both the Symbologies word and the General word routes to Symbologies.
        /// </summary>
        private void btnChangeBarcode_Click(object sender, RoutedEventArgs e)
        {
            string name = this.spnSymbologiesNo.Text;
            string details = this.spnSymbologiesIn.Text;                                         
                                           
            // Works only as long as the displayed text still holds the resource word, so a new
            // entry needs that word in its text.
            if ((name + details).Contains(NGConfigTabContentRes.Symbologies))
            {
                /*si se agrega un evento se debe dejar la palabra reconocible en la propiedad de texto*/
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.Symbologies);
            }
            else if ((name + details).Contains(NGConfigTabContentRes.ModifyData))
            {
                // ModifyData goes out on its own MD event, not the SPP event the other named areas
                // use.
                RaiseChangeItemEventMD(GlobalEnumerations.ConfigurationGenericActions.ModifyData);
            }
            else if ((name + details).Contains(NGConfigTabContentRes.General))
            {
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.General);
            }
            else if ((name + details).Contains(NGConfigTabContentRes.PrintingOptions))
            {
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.PrintingOptions);
            }
            else if ((name + details).Contains(NGConfigTabContentRes.LoadAndPrint))
            {
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.LoadAndPrint);
            }
            else
            {
                // Text that matches no known word is treated as a command, and the event carries
                // this panel's hash.
                RaiseChangeItemEventDynamic(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.Command, this.GetHashCode());
            }
        }

        /// <summary>
        /// Returns the name when it is longer than four characters, and the main text otherwise.
        /// For example, a name of "Cmd1" (length 4) gives the main text, while "Print" (length 5)
        /// is returned as is.
        /// </summary>
        public string GetItemName()
        {
            string name = this.spnSymbologiesNo.Text;
            string details = this.spnSymbologiesIn.Text;

            // A null name would throw here, because Length is read without a check.
            if (name.Length > 4)           
            {
                return name;
            }
                
            return details;
        }

        /// <summary>
        /// Uses the same matching order and events as the button click, so a mouse press on the
        /// panel area opens the same screen as the button does.
        /// </summary>
        private void spBarCodes_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            string name = this.spnSymbologiesNo.Text;
            string details = this.spnSymbologiesIn.Text;

            if ((name + details).Contains(NGConfigTabContentRes.Symbologies))
            {
                /*si se agrega un evento se debe dejar la palabra reconocible en la propiedad de texto*/
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.Symbologies);
            }
            else if ((name + details).Contains(NGConfigTabContentRes.ModifyData))
            {
                RaiseChangeItemEventMD(GlobalEnumerations.ConfigurationGenericActions.ModifyData);
            }
            else if ((name + details).Contains(NGConfigTabContentRes.General))
            {
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.General);
            }
            else if ((name + details).Contains(NGConfigTabContentRes.PrintingOptions))
            {
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.PrintingOptions);
            }
            else if ((name + details).Contains(NGConfigTabContentRes.LoadAndPrint))
            {
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.LoadAndPrint);
            }
            else
            {
                RaiseChangeItemEventDynamic(NGSolutionGlobals.GlobalEnumerations.ConfigurationGenericActions.Command, this.GetHashCode());
            }
        }
    }
}
