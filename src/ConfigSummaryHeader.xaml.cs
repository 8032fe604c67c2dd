/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout; the class
 * defines no other behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for ConfigSummaryHeader.xaml
    /// </summary>
    public partial class ConfigSummaryHeader : UserControl
    {
        #region Constructor
        public ConfigSummaryHeader()
        {
            InitializeComponent();
        }
        #endregion
    }
}
