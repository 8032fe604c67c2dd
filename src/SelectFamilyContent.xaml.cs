/*
 * Builds a wrap panel of buttons, one per scanner family whose name or any model name contains the
 * search text, each showing the family's picture, name and comma-joined model names. The search
 * runs once on load with empty text, and again whenever a caller passes new text. A click moves
 * the family to the front of the recent list and raises ScannerFamilySelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using NGApplicationManager;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// One button per scanner family of the plug-in catalogue. The instance named
    /// ucRecentFamilyContent shows the families chosen earlier in this session instead.
    /// </summary>
    public partial class SelectFamilyContent : UserControl
    {
        /// <summary>
        /// Family names, most recently chosen first, with no duplicates; static, so every instance
        /// reads and changes the same list.
        /// </summary>
        private static readonly List<string> RecentFamilies = new List<string>();

        public delegate void ScannerFamilySelectedDelegate(ScannerFamily SelectedItem);

        public event ScannerFamilySelectedDelegate ScannerFamilySelected;

        public SelectFamilyContent()
        {
            InitializeComponent();
            Loaded += (s, e) => SearchScannerFamilies("");
        }

        /// <summary>Shows the families whose name or one of whose model names contains the text.</summary>
        public void SearchScannerFamilies(string text)
        {
            IEnumerable<ScannerFamily> families = ApplicationManager.GetManager().ScannerFamilies;
            if (Name == "ucRecentFamilyContent")
                families = RecentFamilies.Select(n => families.FirstOrDefault(f => f.Name == n)).Where(f => f != null).ToList();
            wpFamilies.Children.Clear();
            foreach (ScannerFamily family in families.Where(f => Matches(f.Name, text) || f.Models.Any(m => Matches(m.Name, text))))
            {
                StackPanel content = new StackPanel { Width = 140 };
                content.Children.Add(new Image { Source = new BitmapImage(new Uri(family.Picture)), Height = 64 });
                content.Children.Add(new TextBlock { Text = family.Name, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center });
                content.Children.Add(new TextBlock { Text = string.Join(", ", family.Models.Select(m => m.Name)), TextWrapping = TextWrapping.Wrap, HorizontalAlignment = HorizontalAlignment.Center });
                Button button = new Button { Content = content, Margin = new Thickness(4) };
                button.Click += (s, e) =>
                {
                    // Removing before inserting keeps one entry per name: with [A, B], clicking B
                    // gives [B, A].
                    RecentFamilies.Remove(family.Name);
                    RecentFamilies.Insert(0, family.Name);
                    if (ScannerFamilySelected != null) ScannerFamilySelected(family);
                };
                wpFamilies.Children.Add(button);
            }
        }

        private static bool Matches(string name, string text)
        {
            // Empty or all-blank text gives index 0 and so matches every name.
            return name.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
