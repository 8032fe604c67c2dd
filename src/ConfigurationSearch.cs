/*
 * Holds the search box and, below it, a collapsible list of result rows. Any change of the text
 * opens the expander and passes the whole text to SearchTextChanged. lvSearch is public and is
 * filled from outside with ConfigSearchItem rows. Each row is shown through a template that
 * presents the row's own Element. A double-click on a row reports where its parameter lives
 * through SearchDoubleClicked and then folds the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// The search bar above the screens: a text box and, below it, the expandable list of
    /// matching parameter rows (lvSearch, filled by Configuration).
    /// </summary>
    public class ConfigurationSearch : UserControl
    {
        public ItemsControl lvSearch = new ItemsControl();
        public Expander SearchExp = new Expander { Header = "Search results" };
        /// <summary>
        /// Starts with the default prompt string. The focus handler below compares against this
        /// same constant to know whether the user has typed anything yet.
        /// </summary>
        TextBox txtSearch = new TextBox { Text = GlobalConstants.SEARCH_BAR_DEFAULT_STRING, Margin = new Thickness(15, 5, 5, 0) };
        TextBlock tbkPermHelp = new TextBlock { Text = "Double-click a result to open its screen.", Visibility = Visibility.Collapsed, Margin = new Thickness(4) };

        public event Action<string> SearchTextChanged;
        public event Action<GlobalEnumerations.ConfigurationGenericActions, string, string, string, string> SearchDoubleClicked;

        public ConfigurationSearch()
        {
            // The row template is built in code: a ContentPresenter bound to Element, so each row
            // displays the editing control stored in its item rather than a text rendering of the
            // item.
            FrameworkElementFactory row = new FrameworkElementFactory(typeof(ContentPresenter));
            row.SetBinding(ContentPresenter.ContentProperty, new Binding("Element"));
            lvSearch.ItemTemplate = new DataTemplate { VisualTree = row };
            lvSearch.MouseDoubleClick += lvSearch_MouseDoubleClick;

            StackPanel list = new StackPanel();
            list.Children.Add(tbkPermHelp);
            list.Children.Add(new ScrollViewer { Content = lvSearch, MaxHeight = 300, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            SearchExp.Content = list;
            SearchExp.Margin = new Thickness(15, 0, 5, 0);

            // Clearing the prompt is itself a text change. Focusing the untouched box therefore
            // opens the list and reports an empty search text.
            txtSearch.GotKeyboardFocus += (s, e) => { if (txtSearch.Text == GlobalConstants.SEARCH_BAR_DEFAULT_STRING) txtSearch.Text = ""; };
            txtSearch.TextChanged += (s, e) =>
            {
                // Opens the list on every change, including deleting all text.
                SetExpander(true);
                if (SearchTextChanged != null)
                    SearchTextChanged(txtSearch.Text);
            };

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(txtSearch, Dock.Top);
            panel.Children.Add(txtSearch);
            panel.Children.Add(SearchExp);
            Content = panel;
        }

        public void SetExpander(bool expanded)
        {
            SearchExp.IsExpanded = expanded;
        }

        public void PermHelp(bool show)
        {
            tbkPermHelp.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The loop below steps to the visual parent for visuals and to the logical parent
        /// otherwise, such as a Run inside a TextBlock. It stops at lvSearch, so a click outside
        /// any row does nothing.
        /// </summary>
        private void lvSearch_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The row container carries the ConfigSearchItem as its DataContext.
            for (DependencyObject d = e.OriginalSource as DependencyObject; d != null && d != lvSearch; d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
            {
                ConfigSearchItem item = (d as FrameworkElement) == null ? null : (d as FrameworkElement).DataContext as ConfigSearchItem;
                if (item != null)
                {
                    if (SearchDoubleClicked != null)
                        SearchDoubleClicked(item.Screen, item.ElementType, item.ElementID, item.SubCategory, item.MainCategory);
                    // Folds the list after reporting, so the opened screen is not covered by the
                    // results.
                    SetExpander(false);
                    return;
                }
            }
        }
    }
}
