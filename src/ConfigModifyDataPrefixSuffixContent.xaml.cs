using System.Windows;
using System.Windows.Controls;
using NGCompositeControls;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>Edits the ADF prefix and suffix of the scanner.</summary>
    public partial class ConfigModifyDataPrefixSuffixContent : UserControl
    {
        public ConfigModifyDataPrefixSuffixContent()
        {
            InitializeComponent();
        }

        public void SetGlobalScanner(ref Scanner GlobalScanner)
        {
            LayoutRoot.DataContext = GlobalScanner.ADFParameterCat;
        }

        /// <summary>Tells Configuration that the configuration changed, once the screen shows a scanner.</summary>
        private void PrefixSuffix_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsLoaded)
                RaiseEvent(new NGDynamicRoutedEventArgs(MasterDynamicEvents.ModifyDataRoutedEvent, this));
        }
    }
}
