/*
 * A WPF user control that shows one configuration area as a label, a sub-text line, a status
 * marker and a change button, and turns a click or press on it into a bubbling routed event naming
 * that area. The area is chosen by matching the label text against resource strings in a fixed
 * order: ModifyData goes out through this control's ChangeItemSelectedMD event, the other known
 * areas through ConfigStartContentItem.ChangeItemSelectedEvent, and any other label through
 * ChangeDynamicItemSelected with the label text attached. Because the label drives the routing,
 * SetTextValues should set the label before the user can click. CustomSettings marks the button
 * and sub-text to show whether custom or factory settings apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using NGScannerCommunication;
using NGConfigTabContent.Properties;
using NGDialogs;
using System.Security.Cryptography;


namespace NGConfigTabContent
{
    public partial class NGConfigScannerParameterPanel : UserControl
    {
        



        #region Constructors

        public NGConfigScannerParameterPanel()
        {
            InitializeComponent();

        }
        #endregion

        #region Properties
        #endregion

        #region Methods
        bool IsDLEventRaised = false;
        public void SetSelectorFlag()
        {
            IsDLEventRaised = false;
        }
        /// <summary>
        /// Null or empty MainText or SubText leaves the current text unchanged, and a null or
        /// whitespace-only ToolTip leaves both tooltips unchanged. A non-blank tooltip is trimmed
        /// and put on both the button and the label.
        /// </summary>
        public void SetTextValues(string MainText, string SubText, string ToolTip)
        {
            if (!string.IsNullOrEmpty(MainText))
            {
                tbkBarCodesLabel.Text = MainText;

            }
            if (!string.IsNullOrEmpty(SubText))
            {
                tbkBarCodeSubItem.Text = SubText;

            }
            if (ToolTip != (null) && ToolTip.Trim() != "")
            {
                btnChangeBarcode.ToolTip = ToolTip.Trim();
                tbkBarCodesLabel.ToolTip = ToolTip.Trim();

            }

        }
        public void setStatus(Visibility vis)
        {
            tbkSymbologiesStatus.Visibility = vis;
        }

        /// <summary>
        /// Adds a " *" marker to the button content once, since the Contains check stops a second
        /// marker. Clearing removes the star and the one character before it, which is the space
        /// added here. For example, "Change" becomes "Change *" and then returns to "Change".
        /// </summary>
        public void CustomSettings(bool value)
        {
            if (value)
            {
                if (!btnChangeBarcode.Content.ToString().Contains("*"))
                    btnChangeBarcode.Content = btnChangeBarcode.Content + " *";
                tbkBarCodeSubItem.Text = NGConfigTabContentRes.CustomSettings;
            }
            else
            {
                if (btnChangeBarcode.Content.ToString().Contains("*"))
                    btnChangeBarcode.Content = btnChangeBarcode.Content.ToString().Remove(btnChangeBarcode.Content.ToString().IndexOf("*") - 1, 2);
                tbkBarCodeSubItem.Text = NGConfigTabContentRes.FactoryDefaultSettin_Message;
            }
        }

        public void InLines(string text, bool value)
        {
        }



        private void btnChangeBarcode_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the label trimmed, but the click routing below compares the untrimmed label.
        /// </summary>
        public string GetItemName()
        {
            return tbkBarCodesLabel.Text.Trim();
        }


        /// <summary>
        /// The checks use Contains in this order, so a label holding more than one of these
        /// resource strings goes to the first match. For example, a label containing both the
        /// Symbologies and General strings is sent as Symbologies. Any label that matches none of
        /// them is raised as a dynamic item and carries the full label text.
        /// </summary>
        private void btnChangeBarcode_Click_1(object sender, RoutedEventArgs e)
        {

            string title = tbkBarCodesLabel.Text;

            if (title.Contains(NGConfigTabContentRes.Symbologies))
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.Symbologies);
            else if (title.Contains(NGConfigTabContentRes.ModifyData))
                RaiseChangeItemEventMD(GlobalEnumerations.ConfigurationGenericActions.ModifyData);
            else if (title.Contains(NGConfigTabContentRes.General))
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.DeviceDefaults);
            else if (title.Contains(NGConfigTabContentRes.PrintingOptions))
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.PrintingSettings);
            else if (title.Contains(NGConfigTabContentRes.LoadAndPrint))
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.LoadActions);
            else
                RaiseChangeItemEventDynamic(GlobalEnumerations.ConfigurationGenericActions.DynamicItem, title);

            
        }

        /// <summary>
        /// MenuName carries the label text so a handler can tell which dynamic item was chosen,
        /// because every dynamic item shares the one DynamicItem action.
        /// </summary>
        private void RaiseChangeItemEventDynamic(GlobalEnumerations.ConfigurationGenericActions AreaChoice, string title)
        {
            NGConfigSummaryDynamicRoutedEventArgs DynamicItemChoiceEventArgs = new NGConfigSummaryDynamicRoutedEventArgs();

            DynamicItemChoiceEventArgs.ChangeItem = AreaChoice;
            DynamicItemChoiceEventArgs.MenuName = title;
            DynamicItemChoiceEventArgs.RoutedEvent = ChangeDynamicItemSelectedEvent;
            DynamicItemChoiceEventArgs.Source = this;

            RaiseEvent(DynamicItemChoiceEventArgs);
        }


        /// <summary>
        /// The event is registered with the plain RoutedEventHandler type, so handlers must cast
        /// the arguments to NGConfigSummaryDynamicRoutedEventArgs to read MenuName.
        /// </summary>
        public static readonly RoutedEvent ChangeDynamicItemSelectedEvent = EventManager.RegisterRoutedEvent("ChangeDynamicItemSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGConfigScannerParameterPanel));
        public event RoutedEventHandler ChangeDynamicItemSelected
        {
            add { AddHandler(ChangeDynamicItemSelectedEvent, value); }
            remove { RemoveHandler(ChangeDynamicItemSelectedEvent, value); }
        }

        private void RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            NGConfigChangeItemRoutedEventArgs newEventArgs = new NGConfigChangeItemRoutedEventArgs();

            newEventArgs.ChangeItem = AreaChoice;
            // The event uses ConfigStartContentItem's event identifier, so anything listening for
            // that class's ChangeItemSelected also receives this panel's choice as it bubbles up.
            newEventArgs.RoutedEvent = ConfigStartContentItem.ChangeItemSelectedEvent;
            newEventArgs.Source = this;

            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// ModifyData has its own bubbling event, so ancestors can handle it apart from the other
        /// areas.
        /// </summary>
        public static readonly RoutedEvent ChangeItemSelectedEventMD = EventManager.RegisterRoutedEvent("ChangeItemSelectedMD",RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGConfigScannerParameterPanel));
        public event RoutedEventHandler ChangeItemSelectedMD
        {
            add { AddHandler(ChangeItemSelectedEventMD, value); }
            remove { RemoveHandler(ChangeItemSelectedEventMD, value); }
        }

        private void RaiseChangeItemEventMD(GlobalEnumerations.ConfigurationGenericActions AreaChoice)
        {
            NGConfigChangeItemRoutedEventArgs newEventArgs = new NGConfigChangeItemRoutedEventArgs();

            newEventArgs.ChangeItem = AreaChoice;
            newEventArgs.RoutedEvent = ChangeItemSelectedEventMD;
            newEventArgs.Source = this;

            RaiseEvent(newEventArgs);
        }

        #endregion

        /// <summary>
        /// On the second press of a double click, the press is marked handled and nothing is
        /// raised, so a double click raises the event only once. A single press then uses the same
        /// label-to-action mapping as the button click.
        /// </summary>
        private void spBarCodes_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                e.Handled = true;
                return;
            }
            string title = tbkBarCodesLabel.Text;


            if (title.Contains(NGConfigTabContentRes.Symbologies))
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.Symbologies);
            else if (title.Contains(NGConfigTabContentRes.ModifyData))
                RaiseChangeItemEventMD(GlobalEnumerations.ConfigurationGenericActions.ModifyData);
            else if (title.Contains(NGConfigTabContentRes.General))
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.DeviceDefaults);
            else if (title.Contains(NGConfigTabContentRes.PrintingOptions))
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.PrintingSettings);
            else if (title.Contains(NGConfigTabContentRes.LoadAndPrint))
                RaiseChangeItemEvent(GlobalEnumerations.ConfigurationGenericActions.LoadActions);
            else
                RaiseChangeItemEventDynamic(GlobalEnumerations.ConfigurationGenericActions.DynamicItem,title);
            

        }

        /// <summary>
        /// Marks the double click handled so it does not bubble on to ancestors.
        /// </summary>
        private void spBarCodes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }


    }
}
