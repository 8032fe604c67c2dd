using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGApplicationManager;
using NGCompositeControls;
using NGDialogs;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>The multicode (MDF) rule screen: rules of a rule set, each a list of code types sent together.</summary>
    public partial class ConfigMDFContent : UserControl
    {
        private Scanner _Scanner;
        private int _RuleSet;

        public ConfigMDFContent()
        {
            InitializeComponent();
        }

        public void SetGlobalScanner(ref Scanner GlobalScanner)
        {
            _Scanner = GlobalScanner;
            lstCodeTypes.ItemsSource = GlobalScanner.MDFParameterCat.GlobalData.BarcodeTypes;
            comboResultSet.ItemsSource = GlobalScanner.MDFParameterCat.RuleSets.Values;
        }

        public void SetDefaultRuleSet(int RuleSetToShow)
        {
            comboResultSet.SelectedIndex = RuleSetToShow;
        }

        public void UpdateMDFRuleView()
        {
            MDFParaCat mdf = _Scanner.MDFParameterCat;
            lsRules.ItemsSource = mdf.RuleSets[_RuleSet].Rules.Select(r => r.Name + ": " + String.Join(", ", r.Barcodes)).ToList();
            tbkMemory.Text = String.Format("Memory: {0} of {1} bytes used", mdf.MemoryUtilized, mdf.Memory);
        }

        private void comboResultSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboResultSet.SelectedItem != null)
                _RuleSet = ((MDFRuleSet)comboResultSet.SelectedItem).Index;
            UpdateMDFRuleView();
        }

        /// <summary>The selected code types, in the plug-in's order, become a new rule if the memory allows it.</summary>
        private void btnAddRule_Click(object sender, RoutedEventArgs e)
        {
            MDFParaCat mdf = _Scanner.MDFParameterCat;
            List<string> codes = mdf.GlobalData.BarcodeTypes.Where(b => lstCodeTypes.SelectedItems.Contains(b)).ToList();
            if (codes.Count == 0)
                return;
            List<MDFRule> rules = mdf.RuleSets[_RuleSet].Rules;
            MDFRule rule = new MDFRule { Name = txtRuleName.Text.Trim() == "" ? "Rule " + (rules.Count + 1) : txtRuleName.Text.Trim(), Barcodes = codes };
            if (mdf.RuleSets[_RuleSet].AddRule(rule) != GlobalEnumerations.MDFReturnCodes.OK)
            {
                MessageDialog dialog = new MessageDialog();
                dialog.SetMessageDialogType(GlobalEnumerations.MessageDialogType.MemoryExceeded, mdf.Memory.ToString());
                dialog.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
                dialog.ShowDialog();
                return;
            }
            lstCodeTypes.UnselectAll();
            txtRuleName.Text = "";
            RulesChanged();
        }

        private void btnDeleteRule_Click(object sender, RoutedEventArgs e)
        {
            if (lsRules.SelectedIndex < 0)
                return;
            _Scanner.MDFParameterCat.RuleSets[_RuleSet].Rules.RemoveAt(lsRules.SelectedIndex);
            RulesChanged();
        }

        private void RulesChanged()
        {
            UpdateMDFRuleView();
            RaiseEvent(new NGDynamicRoutedEventArgs(MasterDynamicEvents.ModifyDataRoutedEvent, this));
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            NGConfigChangeItemRoutedEventArgs args = new NGConfigChangeItemRoutedEventArgs();
            args.ChangeItem = GlobalEnumerations.ConfigurationGenericActions.ChangeRoot;
            args.RoutedEvent = ConfigSummary.ChangeItemSelectedEvent;
            args.Source = this;
            RaiseEvent(args);
        }
    }
}
