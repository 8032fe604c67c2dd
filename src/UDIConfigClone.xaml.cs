using System.Windows.Controls;

namespace NGConfigTabContent
{
    /// <summary>Shown by UDIConfigContent instead of the organizer while the scanner's UDI rules cannot be decoded.</summary>
    public partial class UDIConfigClone : UserControl
    {
        public UDIConfigClone()
        {
            InitializeComponent();
        }
    }
}
