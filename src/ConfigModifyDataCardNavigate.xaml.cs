/*
 * Provides the navigation strip of a rule card, with buttons to move the card left or right,
 * remove it, or add its rule to a library, plus a label showing the rule number. A host calls
 * SetRuleValues to store the rule's hash and display number, then turns buttons on or off through
 * the Enable and Disable methods. Move clicks and confirmed remove clicks go through
 * BuildADFCardEvent, which raises the bubbling ADFRuleCard routed event carrying the stored hash
 * and the chosen action, so an ancestor can tell which rule to act on.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGConfigTabContent
{
    public partial class ConfigModifyDataCardNavigate : UserControl
    {
        /// <summary>
        /// Bubbling routed event, so handlers on any ancestor element receive move and remove
        /// requests coming from this card.
        /// </summary>
        public static readonly RoutedEvent ADFRuleCardEvent =
            EventManager.RegisterRoutedEvent("ADFRuleCard", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ConfigModifyDataCardNavigate));

        /// <summary>
        /// Raised directly, not routed, when the add-to-library button is clicked.
        /// </summary>
        public event AddToLibraryDelegate AddToLibrary;
        public delegate void AddToLibraryDelegate();

        public event RoutedEventHandler ADFRuleCard
        {
            add { AddHandler(ADFRuleCardEvent, value); }
            remove { RemoveHandler(ADFRuleCardEvent, value); }
        }

        /// <summary>
        /// Identifies the rule this card belongs to; it stays -1 until SetRuleValues is called and
        /// is copied into every raised ADFRuleCard event.
        /// </summary>
        int RuleHash = -1;

        public ConfigModifyDataCardNavigate()
        {
            this.InitializeComponent();
        }

        #region Exposed Methods

        public void EnableMoveRight()
        {
            this.btnMDCardOrderRight.IsEnabled = true;
        }

        public void DisableMoveRight()
        {
            this.btnMDCardOrderRight.IsEnabled = false;
        }

        public void EnableMoveLeft()
        {
            this.btnMDCardOrderLeft.IsEnabled = true;
        }

        public void DisableMoveLeft()
        {
            this.btnMDCardOrderLeft.IsEnabled = false;
        }

        public void EnableAddToLibrary()
        {
            this.btnAddToLibrary.IsEnabled = true;
            // The warning image is hidden when adding is enabled and shown when it is disabled, so
            // the button state and the warning always change together.
            this.imgInvalidRuleWarning.Visibility = Visibility.Hidden;
        }

        public void DisableAddToLibrary()
        {
            this.btnAddToLibrary.IsEnabled = false;
            this.imgInvalidRuleWarning.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Example: DisplayNumber 3 gives a label made of the localized Rule resource, a space and
        /// 3.
        /// </summary>
        public void SetRuleValues(int DisplayNumber, int RuleHashCode)
        {
            this.RuleHash = RuleHashCode;
            this.tbkMDCardNumber.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.Rule + " " + DisplayNumber.ToString();
        }

        /// <summary>
        /// Only the label changes; the stored hash stays, so later events still refer to the same
        /// rule after renumbering.
        /// </summary>
        public void UpdateRuleNumber(int DisplayNumber)
        {
            this.tbkMDCardNumber.Text = NGConfigTabContent.Properties.NGConfigTabContentRes.Rule + " " + DisplayNumber.ToString();
        }

        private void btnAddToLibrary_Click(object sender, RoutedEventArgs e)
        {
                AddToLibrary();
        }

        #endregion

        #region ADF RuleEvents

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            NGDialogs.MessageDialog _msgDialog = new NGDialogs.MessageDialog();
            _msgDialog.SetMessageDialogType(NGSolutionGlobals.GlobalEnumerations.MessageDialogType.RemoveADFCard, null);
            // Setting the owner keeps the dialog on top of the main window while it is shown.
            _msgDialog.Owner = NGApplicationManager.ApplicationManager.GetManager().MainWindowObject as Window;
            _msgDialog.ShowDialog();

            // Only an explicit Yes removes the card; any other answer raises nothing.
            if (_msgDialog.ActionType == NGSolutionGlobals.GlobalEnumerations.MessageActionType.Yes)
            {
                this.BuildADFCardEvent(NGSolutionGlobals.GlobalEnumerations.InCardRuleActions.RemoveRule);
            }
        }

        private void btnMDCardOrderLeft_Click(object sender, RoutedEventArgs e)
        {
            this.BuildADFCardEvent(NGSolutionGlobals.GlobalEnumerations.InCardRuleActions.MoveLeft);
        }

        private void btnMDCardOrderRight_Click(object sender, RoutedEventArgs e)
        {
            this.BuildADFCardEvent(NGSolutionGlobals.GlobalEnumerations.InCardRuleActions.MoveRight);
        }

        #endregion

        /// <summary>
        /// Packs the stored hash and the action into the custom args; RoutedEvent and Source are
        /// set before RaiseEvent because the event is routed by the RoutedEvent on the args.
        /// </summary>
        private void BuildADFCardEvent(NGSolutionGlobals.GlobalEnumerations.InCardRuleActions ActionType)
        {
            NGSolutionGlobals.NGDynamicRoutedEventArgs newOrgaEventArgs =
                new NGSolutionGlobals.NGDynamicRoutedEventArgs();
            newOrgaEventArgs.ControlHash = this.RuleHash;
            newOrgaEventArgs.EnumeratedValue = ActionType;

            newOrgaEventArgs.RoutedEvent = ADFRuleCardEvent;
            newOrgaEventArgs.Source = this;
            RaiseEvent(newOrgaEventArgs);
        }
    }
}
