using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>The driver's licence parsing screen that Configuration shows: it hosts DLParsingControl.</summary>
    public partial class ConfigDLContent : UserControl
    {
        public ConfigDLContent()
        {
            InitializeComponent();
        }
    }
}
