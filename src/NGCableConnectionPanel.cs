/*
 * Builds the cable-connections summary item in code. A five-row grid holds the header in row 0: an
 * arrow, a title button with an index run, and a changed marker. Row 1 holds the default/custom
 * line, and rows 2 to 4 each hold a cable slot with a name and an italic label. A stack of extra
 * sub-item lines sits below the grid. Clicking the title raises a routed event built from
 * ClickEvent and ClickItem, which a derived class can replace. The host drives everything else
 * through the small setters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NGSolutionGlobals;
using NGConfigTabContent.Properties;

namespace NGConfigTabContent
{
    /// <summary>
    /// The cable connections item of the summary: title, changed marker, default/custom line and
    /// up to three configured cables (rows 2-4), the reboot-default one labelled.
    /// A click asks the host for the cable screen (ChangeItemSelectedEventCCP).
    /// </summary>
    public class NGCableConnectionPanel : UserControl
    {
        public static readonly RoutedEvent ChangeItemSelectedEventCCP = EventManager.RegisterRoutedEvent("ChangeItemSelectedCCP", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGCableConnectionPanel));

        /// <summary>
        /// Protected so a derived class can redirect the click to another routed event and screen.
        /// The base class asks for CABLE_BASIC through ChangeItemSelectedEventCCP.
        /// </summary>
        protected RoutedEvent ClickEvent = ChangeItemSelectedEventCCP;
        protected GlobalEnumerations.ConfigurationGenericActions ClickItem = GlobalEnumerations.ConfigurationGenericActions.CABLE_BASIC;
        /// <summary>
        /// Hidden rather than Collapsed keeps the arrow's column width reserved, so the title does
        /// not shift sideways when the arrow appears.
        /// </summary>
        CategoryArrow ArrowCables = new CategoryArrow { Visibility = Visibility.Hidden };
        Button btnChangeCables = new Button { HorizontalContentAlignment = HorizontalAlignment.Left };
        TextBlock tbkCablesLink = new TextBlock();
        /// <summary>
        /// An empty run placed before the title text. InLines fills it with an index prefix.
        /// </summary>
        Run spnCablesIndex = new Run();
        TextBlock tbkCablesStatus = new TextBlock { Text = " *", Visibility = Visibility.Collapsed };
        TextBlock tbkSubText = new TextBlock { Text = NGConfigTabContentRes.FactoryDefaultSettin_Message };
        StackPanel spSubItems = new StackPanel();
        Grid gdCables = new Grid();

        public NGCableConnectionPanel()
        {
            tbkCablesLink.Inlines.Add(spnCablesIndex);
            tbkCablesLink.Inlines.Add(new Run("Cable Connections"));
            btnChangeCables.Content = tbkCablesLink;
            btnChangeCables.Click += (s, e) => RaiseEventCodeBehind();

            Grid header = new Grid();
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition());
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(btnChangeCables, 1);
            Grid.SetColumn(tbkCablesStatus, 2);
            header.Children.Add(ArrowCables);
            header.Children.Add(btnChangeCables);
            header.Children.Add(tbkCablesStatus);

            // The children below are added in row order: header first, sub-text second, then the
            // three cable panels. UpdateCableConnections depends on that order, because it uses
            // the row number as the child index.
            for (int row = 0; row < 5; row++)
                gdCables.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gdCables.Children.Add(header);
            Grid.SetRow(tbkSubText, 1);
            gdCables.Children.Add(tbkSubText);
            for (int row = 2; row <= 4; row++)
            {
                // Each slot stays collapsed until UpdateCableConnections shows it. Child 0 takes
                // the cable text and child 1 the italic label.
                StackPanel cable = new StackPanel { Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed, Margin = new Thickness(10, 0, 0, 0) };
                cable.Children.Add(new TextBlock());
                cable.Children.Add(new TextBlock { Margin = new Thickness(6, 0, 0, 0), FontStyle = FontStyles.Italic });
                Grid.SetRow(cable, row);
                gdCables.Children.Add(cable);
            }
            StackPanel panel = new StackPanel();
            panel.Children.Add(gdCables);
            panel.Children.Add(spSubItems);
            Content = panel;
        }

        /// <summary>
        /// The event bubbles, so any ancestor handling ClickEvent receives ClickItem as the
        /// requested screen. ClickEvent and ClickItem are read at click time.
        /// </summary>
        public void RaiseEventCodeBehind()
        {
            NGConfigChangeItemRoutedEventArgs args = new NGConfigChangeItemRoutedEventArgs();
            args.ChangeItem = ClickItem;
            args.RoutedEvent = ClickEvent;
            args.Source = this;
            RaiseEvent(args);
        }

        /// <summary>Disabling marks this item as the one shown: arrow, bold title.</summary>
        public void EnableItems(bool value)
        {
            // Disabling also shows the arrow, but enabling leaves the arrow as it is. Hiding it
            // again takes a separate ToggleCableArrow(false) call.
            if (!value)
                ToggleCableArrow(true);
            btnChangeCables.IsEnabled = value;
            tbkCablesLink.FontWeight = value ? FontWeights.Normal : FontWeights.Bold;
        }

        public void ToggleCableArrow(bool show)
        {
            ArrowCables.Visibility = show ? Visibility.Visible : Visibility.Hidden;
        }

        public void setStatus(Visibility vis)
        {
            tbkCablesStatus.Visibility = vis;
        }

        public void InLines(string text, bool value)
        {
            // With value true the prefix is shown. For example, InLines("2. ", true) makes the
            // title read "2. Cable Connections", and value false removes the prefix.
            spnCablesIndex.Text = value ? text : string.Empty;
        }

        public void setText(bool isDefault)
        {
            // Chooses between the factory-default and the custom-settings resource text.
            tbkSubText.Text = isDefault ? NGConfigTabContentRes.FactoryDefaultSettin_Message : NGConfigTabContentRes.CustomSettings;
        }

        /// <summary>Adds a sub-item line, or with add false clears them all.</summary>
        public void subItems(UIElement item, bool add)
        {
            // With add false the item argument is ignored and every line is removed. With add true
            // a null item adds nothing.
            if (!add)
                spSubItems.Children.Clear();
            else if (item != null)
                spSubItems.Children.Add(item);
        }

        /// <summary>Row 2-4 shows cable slot 1-3; label (the reboot-default text) is shown when not null.</summary>
        public void UpdateCableConnections(string label, string text, bool visible, int row)
        {
            // row must be 2, 3 or 4. Children[row] is the matching cable panel only because of the
            // construction order. Children 0 and 1 are the header grid and the sub-text, so the
            // cast fails for them.
            StackPanel cable = (StackPanel)gdCables.Children[row];
            ((TextBlock)cable.Children[0]).Text = text;
            ((TextBlock)cable.Children[1]).Text = label ?? string.Empty;
            // A slot can be filled while kept collapsed. Its text then shows the next time visible
            // is true.
            cable.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// The cable item of the start page's summary: asks TabConfig for the cable screen.
    /// </summary>
    public class NGConfigCableConnectionPanel : NGCableConnectionPanel
    {
        /// <summary>
        /// The base constructor has already wired the click lambda. That lambda reads ClickEvent
        /// and ClickItem only when clicked, so these reassignments take effect for every click.
        /// </summary>
        public NGConfigCableConnectionPanel()
        {
            ClickEvent = ConfigStartContentItem.ChangeItemSelectedEvent;
            ClickItem = GlobalEnumerations.ConfigurationGenericActions.Cables;
        }
    }
}
