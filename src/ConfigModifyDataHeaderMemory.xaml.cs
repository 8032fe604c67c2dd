using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>The rule screen's header note of the ADF memory the scanner has for all rules (DataContext: ADFParaCat).</summary>
    public partial class ConfigModifyDataHeaderMemory : UserControl
    {
        public ConfigModifyDataHeaderMemory()
        {
            InitializeComponent();
        }
    }
}
