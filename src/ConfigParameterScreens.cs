using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NGCompositeControls;

namespace NGConfigTabContent
{
    /// <summary>
    /// The cable screen: the cable selector (filled by NGDOMParser) and a warning shown while the
    /// scanner's cable cannot be programmed.
    /// </summary>
    public class ConfigCableBasic : UserControl
    {
        public NGCableSelector ucCableSelector = new NGCableSelector();
        TextBlock tbkWarning = new TextBlock { Text = "The scanner's cable type cannot be programmed; the settings below apply to the cables you add.", TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 6) };

        public ConfigCableBasic()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(tbkWarning, Dock.Top);
            panel.Children.Add(tbkWarning);
            panel.Children.Add(ucCableSelector);
            Content = panel;
        }

        public void ShowWarningMessage(bool show)
        {
            tbkWarning.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// The symbologies screen: one entry per code type, its settings below.
    /// </summary>
    public class ConfigBarCodesContent : UserControl
    {
        public NGVisualComboBox ucNGVisualComboBox = new NGVisualComboBox();

        public ConfigBarCodesContent()
        {
            Content = ucNGVisualComboBox;
        }

        /// <summary>Refreshes the values and the changed markers of the code type list.</summary>
        public void UpdateSymbologyCaretSymbol()
        {
            ucNGVisualComboBox.RefreshSymbologyComboList();
        }

        /// <summary>Selects the code type that holds the control named uiControlName (NGDOMParser keeps the names in Tag).</summary>
        public void SetSymbologySelection(string uiControlName)
        {
            Dictionary<string, string> groupOfControl = ucNGVisualComboBox.Tag as Dictionary<string, string>;
            string group;
            if (groupOfControl != null && uiControlName != null && groupOfControl.TryGetValue(uiControlName, out group))
                ucNGVisualComboBox.SetSelection(group);
        }
    }

    /// <summary>The general screen.</summary>
    public class ConfigGeneralContent : UserControl
    {
        public NGMasterDetail ucNGMasterDetail = new NGMasterDetail();

        public ConfigGeneralContent()
        {
            Content = ucNGMasterDetail;
        }
    }

    /// <summary>The printing options screen (the plug-in's config options).</summary>
    public class ConfigPrintOptionsContent : UserControl
    {
        public NGMasterDetail ucNGMasterDetail = new NGMasterDetail();

        public ConfigPrintOptionsContent()
        {
            Content = ucNGMasterDetail;
        }
    }

    /// <summary>The screen of any other category (imaging, bluetooth, ...): title, description, settings.</summary>
    public class ConfigDynamicContent : UserControl
    {
        public TextBlock tbkDynamicTitle = new TextBlock { FontWeight = FontWeights.Bold, FontSize = 16 };
        public TextBlock tbkDynamicDescription = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 8) };
        public NGMasterDetail ucNGMasterDetail = new NGMasterDetail();

        public ConfigDynamicContent()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(tbkDynamicTitle, Dock.Top);
            DockPanel.SetDock(tbkDynamicDescription, Dock.Top);
            panel.Children.Add(tbkDynamicTitle);
            panel.Children.Add(tbkDynamicDescription);
            panel.Children.Add(ucNGMasterDetail);
            Content = panel;
        }
    }
}
