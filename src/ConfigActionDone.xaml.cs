using System;
using System.Windows;
using System.Windows.Controls;
using NGApplicationManager;

namespace NGConfigTabContent
{
    #region class ConfigActionDone
    /// <summary>
    /// Displays the result of Configuratin Action User Control
    /// </summary>
    public partial class ConfigActionDone : UserControl
    {
        #region public constructor ConfigActionDone
        /// <summary>
        /// Public Constructor of the Class
        /// </summary>
        public ConfigActionDone()
        {
            // Loads the title and description text blocks from XAML; the control has no behavior
            // of its own.
            InitializeComponent();
        }
        #endregion
    }
    #endregion
}
