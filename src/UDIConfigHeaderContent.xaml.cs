using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using NGSolutionGlobals;

using NGApplicationManager;
using NGScannerCommunication;

namespace NGConfigTabContent
{
    public partial class UDIConfigHeaderContent : UserControl
    {
        private Scanner DOMScannerObj;

        public static readonly RoutedEvent ParsingStandardChangeEvent = EventManager.RegisterRoutedEvent("ParsingStandardChange", RoutingStrategy.Bubble,
                                                                                                    typeof(RoutedEventHandler), typeof(UDIConfigHeaderContent));
        public event RoutedEventHandler ParsingStandardChange
        {
            add { AddHandler(ParsingStandardChangeEvent, value); }
            remove { RemoveHandler(ParsingStandardChangeEvent, value); }
        }

        public UDIConfigHeaderContent()
        {
            InitializeComponent();
        }

        
        /// <summary>
        /// Stores the scanner and binds the header, menu bar and combobox to its UDI parameters;
        /// UdiParameterCat must not be null.
        /// </summary>
        public void SetScanner(ref Scanner globalScanner)
        {
            DOMScannerObj = globalScanner;

            this.udiConfigMenuBar.DataContext = this.DOMScannerObj.UdiParameterCat;
            this.LayoutRoot.DataContext = this.DOMScannerObj.UdiParameterCat;
            // The combobox shows the dictionary values, so item order follows the dictionary's
            // enumeration order.
            cmbParsingStandard.ItemsSource = this.DOMScannerObj.UdiParameterCat.ParsingStandards.Values;
            cmbParsingStandard.DataContext = this.DOMScannerObj.UdiParameterCat;
        }

        private void btnSessionTimeoutWT_Click(object sender, RoutedEventArgs e)
        {
            NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
            msgBox.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UDIPartialWT ,this.DOMScannerObj);

            //Keeping owner as the main window
            msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

            //Showing the message box
            msgBox.ShowDialog();
        }

        private void btnPrioritizationTimeWT_Click(object sender, RoutedEventArgs e)
        {
            NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
            msgBox.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UDIPrioritizationWT, this.DOMScannerObj);

            //Keeping owner as the main window
            msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

            //Showing the message box
            msgBox.ShowDialog();
        }

        private void ParsingStandardWT_Click(object sender, RoutedEventArgs e)
        {
            NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
            // The parsing help dialog needs no scanner data, so null is passed.
            msgBox.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UDIParsingWT, null);

            //Keeping owner as the main window
            msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

            //Showing the message box
            msgBox.ShowDialog();
        }

        /// <summary>
        /// This method will get called when the UDI info image has been clicked. This will show a read only window
        /// with the details of all the parsing standards that are available.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UDIInfo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
            msgBox.SetMessageDialogType(GlobalEnumerations.MessageDialogType.UDIParsingInfo, this.DOMScannerObj.UdiParameterCat.GlobalData);

            //Keeping owner as the main window
            msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;
            
            //Showing the message box
            msgBox.ShowDialog();
        }

        private void ShowExceedMemoryDialog()
        {
            // Message Box Creation
            NGDialogs.MessageDialog msgBox = new NGDialogs.MessageDialog();
            // Reports the MDF parameter memory, not the UDI one, as a string.
            msgBox.SetMessageDialogType(GlobalEnumerations.MessageDialogType.MemoryExceeded, this.DOMScannerObj.MDFParameterCat.Memory.ToString());

            //Keeping owner as the main window
            msgBox.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;

            //Showing the message box
            msgBox.ShowDialog();
        }

        /// <summary>
        /// Show all the UI related to programming -> applies only when UDI 
        /// is not in cloning mode.
        /// </summary>
        public void ShowProgrammingUI()
        {
            ShowHideProgrammingUI(Visibility.Visible);
        }

        /// <summary>
        /// Hide all the UI related to programming -> applies only when UDI 
        /// is in cloning mode.
        /// </summary>
        public void HideProgrammingUI()
        {
            ShowHideProgrammingUI(Visibility.Collapsed);
        }

        /// <summary>
        /// Common method to show or hide UI related to programming based
        /// on the parameter passed.
        /// </summary>
        /// <param name="visibility"></param>
        private void ShowHideProgrammingUI(Visibility visibility)
        {
            SessionTimeout.Visibility = visibility;
            PrioritizationTime.Visibility = visibility;
            ParsingStandard.Visibility = visibility;
            // The enable-parsing button works inversely: it shows only when the programming UI is
            // hidden, so parsing can be turned on from clone mode.
            udiConfigMenuBar.dkInsertRule.Visibility = (visibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
            udiConfigMenuBar.dkSettings.Visibility = visibility;
        }

        /// <summary>
        /// This method raises a dynamic routed event.
        /// </summary>
        private void RaiseDynamicRoutedEvent()
        {
            NGDynamicRoutedEventArgs newRoutedEvent = new NGDynamicRoutedEventArgs();
            newRoutedEvent.RoutedEvent = NGCompositeControls.MasterDynamicEvents.ModifyDataRoutedEvent;
            RaiseEvent(newRoutedEvent);
        }
    }
}
