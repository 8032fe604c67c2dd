/*
 * A WPF control for choosing a scanner family that combines a recent-families list, a searchable
 * families list and a search box. Selections from either child list are passed on unchanged
 * through this control's own ScannerFamilySelected event. The search box shows a resource
 * placeholder text while idle and sends any other text to the searchable list as a query.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using NGConfigTabContent.Properties;
using NGSolutionGlobals;
using NGDialogs;
using NGApplicationManager;

namespace NGConfigTabContent
{
    /// <summary>
    /// Interaction logic for SelectFamily.xaml
    /// </summary>
    public partial class SelectFamily : UserControl
    {
        #region Constructors
        public SelectFamily()
        {
            InitializeComponent();
            GenerateEventHandlers();
            // A no-op subscriber keeps the event non-null, so the forwarding handlers can invoke
            // it without a null check.
            ScannerFamilySelected += new ScannerFamilySelectedDelegate(delegate(ScannerFamily SelectedItem) { return; });
        }
        #endregion
        
        #region Public Delegate
        public delegate void ScannerFamilySelectedDelegate(ScannerFamily SelectedItem);
        #endregion

        #region Public Events
        public event ScannerFamilySelectedDelegate ScannerFamilySelected;
        #endregion

        #region Private Methods
        /// <summary>
        /// This runs after InitializeComponent in the constructor, so both child controls exist
        /// when their events are subscribed.
        /// </summary>
        private void GenerateEventHandlers()
        {
            this.ucRecentFamilyContent.ScannerFamilySelected +=
                        new SelectFamilyContent.ScannerFamilySelectedDelegate(ucRecentFamilyContent_ScannerFamilySelected);

            this.ucSelectedFamilyContent.ScannerFamilySelected +=
                        new SelectFamilyContent.ScannerFamilySelectedDelegate(ucSelectedFamilyContent_ScannerFamilySelected);
        }

        /// <summary>
        /// Both children forward the same way, so subscribers cannot tell which list the family
        /// came from.
        /// </summary>
        private void ucRecentFamilyContent_ScannerFamilySelected(ScannerFamily SelectedItem)
        {
            this.ScannerFamilySelected(SelectedItem);
        }

        private void ucSelectedFamilyContent_ScannerFamilySelected(ScannerFamily SelectedItem)
        {
            this.ScannerFamilySelected(SelectedItem);
        }

        #endregion

        #region Events
        private void ScannerFamilySearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire before the child field is assigned, so the handler returns when
            // it is still null.
            if (ucSelectedFamilyContent == null)
                return;

            // The placeholder text, compared after trimming, is never searched. Clearing it on
            // focus sends an empty query.
            if (this.ScannerFamilySearch.Text.Trim() != NGConfigTabContentRes.SearchForScannerFamily.Trim())
                this.ucSelectedFamilyContent.SearchScannerFamilies(ScannerFamilySearch.Text);
        }

        private void ScannerFamilySearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only the placeholder is cleared; text the user typed is left as it is.
            if (this.ScannerFamilySearch.Text.Trim() == NGConfigTabContentRes.SearchForScannerFamily.Trim())
                this.ScannerFamilySearch.Text = "";
        }

        private void ScannerFamilySearch_LostFocus(object sender, RoutedEventArgs e)
        {
            // The placeholder returns only for an empty box, and whitespace-only text stays. The
            // TextChanged this triggers skips the search.
            if (string.IsNullOrEmpty(this.ScannerFamilySearch.Text))
                this.ScannerFamilySearch.Text = NGConfigTabContentRes.SearchForScannerFamily;
        }
        #endregion
    }
}
