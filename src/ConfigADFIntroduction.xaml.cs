using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for ConfigADFIntroduction.xaml
    /// </summary>
    public partial class ConfigADFIntroduction : UserControl
    {
        // Custom Events
        public event CreateNewRuleDelegate OnCreateNewRule;
        /// <summary>
        /// Raised when the Add From Library button is clicked; nothing happens if no one is
        /// subscribed.
        /// </summary>
        public event AddRuleFromLibDelegate OnAddRuleFromLib;

        public delegate void CreateNewRuleDelegate();
        public delegate void AddRuleFromLibDelegate();

        public ConfigADFIntroduction()
        {
            this.InitializeComponent();
        }


        #region Event Routines

        private void expMDFOverview_Expanded(object sender, RoutedEventArgs e)
        {
        }

        private void expHowItWorks_Expanded(object sender, RoutedEventArgs e)
        {
        }

        private void btnCreateNewRule_Click(object sender, RoutedEventArgs e)
        {
            // Raise event to inform content to go look at the data.
            if (OnCreateNewRule != null)
            {
                // Plain CLR event, not routed, so only direct subscribers such as the card
                // organiser hear it.
                this.OnCreateNewRule();
            }
        }

        private void btnAddRuleFromLib_Click(object sender, RoutedEventArgs e)
        {
            // Raise event to inform content to go look at the data.
            if (OnAddRuleFromLib != null)
            {
                this.OnAddRuleFromLib();
            }    
        }
        
        #endregion
    }
}
