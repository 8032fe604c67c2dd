/*
 * Reads the plug-in's dataformatting/mdf node into MDFGlobalData, and keeps in MDFParaCat a fixed
 * number of rule sets and a preferred-symbol setting that share one memory budget. Both adding a
 * rule and choosing preferred-symbol code types test the new total against Memory, and refuse with
 * MEMORY_EXCEEDED rather than storing the change. LoadXml and ToXml round-trip the setting, the
 * preferred symbol and the rules. BackupMDFDataState and RestoreMDFDataState use the same XML to
 * undo edits. The IsPS… and Is…Changed methods compare the preferred symbol, part by part, with
 * the plug-in's defaults.
 */
namespace NGSolutionGlobals
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using static NGSolutionGlobals.GlobalEnumerations;

    /// <summary>What the plug-in's mdf node says: code types, memory and the preferred-symbol defaults.</summary>
    public class MDFGlobalData
    {
        public MDFGlobalData(XElement mdfNode)
        {
            XElement node = mdfNode ?? new XElement("mdf");
            Memory = (int?)node.Attribute("memory") ?? 0;
            // Defaults to one rule set; MDFParaCat creates this many, keyed 0 to count-1.
            RuleSetCount = (int?)node.Attribute("rulesets") ?? 1;
            // Header bytes per rule, charged on top of one byte per code type in the rule.
            RuleHeaderSize = (int?)node.Attribute("ruleheader") ?? 0;
            // Together with the maximum, this is the inclusive range SetPSPrioritizationTime
            // accepts; both are 0 when absent, so then only 0 passes.
            MinPSTimeout = (int?)node.Attribute("psmintimeout") ?? 0;
            MaxPSTimeout = (int?)node.Attribute("psmaxtimeout") ?? 0;
            BarcodeTypes = node.Elements("barcode").Select(b => (string)b.Attribute("name")).ToList();
            // Kept as a template: RevertPreferredSymbolSettingsToDefault hands out clones, and the
            // comparison methods test against this object.
            DefaultPreferredSymbol = new MDFPreferredSymbol
            {
                SelectedBarcodes = node.Elements("psbarcode").Select(b => (string)b.Attribute("name")).ToList(),
                PrioritizationTime = (int?)node.Attribute("pstimeout") ?? 0,
                MulticodeOverride = (bool?)node.Attribute("psoverride") ?? false,
                IsEnabled = (bool?)node.Attribute("psenabled") ?? false
            };
        }

        public List<string> BarcodeTypes { get; private set; }
        public int Memory { get; private set; }
        public int RuleSetCount { get; private set; }
        public int RuleHeaderSize { get; private set; }
        public int MinPSTimeout { get; private set; }
        public int MaxPSTimeout { get; private set; }
        public MDFPreferredSymbol DefaultPreferredSymbol { get; private set; }
    }

    /// <summary>Preferred symbol: the code types that win within the prioritization time.</summary>
    public class MDFPreferredSymbol
    {
        public List<string> SelectedBarcodes { get; set; } = new List<string>();
        public int PrioritizationTime { get; set; }
        public bool MulticodeOverride { get; set; }
        public bool IsEnabled { get; set; }

        /// <summary>
        /// MemberwiseClone would share the list, so the list is copied; adding to or removing from
        /// the clone's list then leaves this object's list as it is.
        /// </summary>
        public MDFPreferredSymbol Clone()
        {
            MDFPreferredSymbol ps = (MDFPreferredSymbol)MemberwiseClone();
            ps.SelectedBarcodes = new List<string>(SelectedBarcodes);
            return ps;
        }
    }

    /// <summary>A multicode rule: the code types whose data are sent together, in order.</summary>
    public class MDFRule
    {
        public string Name { get; set; }
        public List<string> Barcodes { get; set; } = new List<string>();
    }

    public class MDFRuleSet
    {
        private readonly MDFParaCat _Category;

        public MDFRuleSet(int index, MDFParaCat category)
        {
            Index = index;
            _Category = category;
        }

        public int Index { get; private set; }
        public List<MDFRule> Rules { get; } = new List<MDFRule>();
        /// <summary>
        /// A set is valid when at least one rule names a code type; a set of only empty rules is
        /// not.
        /// </summary>
        public bool IsValid { get { return Rules.Any(r => r.Barcodes.Count > 0); } }

        public MDFReturnCodes AddRule(MDFRule rule)
        {
            // MemoryUtilized counts every rule set and the preferred symbol, since they share one
            // memory. Example: Memory 50, 40 used, header 4 and a rule with 5 code types gives 49
            // and is added; 7 code types gives 51 and the rule is refused.
            if (_Category.MemoryUtilized + _Category.GlobalData.RuleHeaderSize + rule.Barcodes.Count > _Category.Memory)
                return MDFReturnCodes.MEMORY_EXCEEDED;
            Rules.Add(rule);
            return MDFReturnCodes.OK;
        }

        /// <summary>
        /// Index is zero-based and shown one-based: index 0 shows as "Rule set 1".
        /// </summary>
        public override string ToString() { return "Rule set " + (Index + 1); }
    }

    public class MDFParaCat
    {
        private readonly DataFormattingSettings _DefaultSetting;
        /// <summary>
        /// Snapshot taken by BackupMDFDataState; until the first backup it is null and
        /// RestoreMDFDataState does nothing.
        /// </summary>
        private XElement _Backup;

        /// <summary>Builds the category from the plug-in root; without an mdf node it is not valid.</summary>
        public MDFParaCat(XElement pluginRoot)
        {
            XElement node = pluginRoot.Element("dataformatting")?.Element("mdf");
            IsValid = node != null;
            GlobalData = new MDFGlobalData(node);
            // The setting default is kept here rather than in GlobalData; LoadXml falls back to
            // it.
            _DefaultSetting = ADFParaCat.ParseSetting((string)node?.Attribute("setting"), DataFormattingSettings.NOT_USED);
            // Rule sets must exist before LoadXml, which only refills existing sets; saved rule
            // sets with any other index are not read.
            for (int i = 0; i < GlobalData.RuleSetCount; i++)
                RuleSets[i] = new MDFRuleSet(i, this);
            LoadXml(null);
        }

        public bool IsValid { get; private set; }
        public MDFGlobalData GlobalData { get; private set; }
        public Dictionary<int, MDFRuleSet> RuleSets { get; } = new Dictionary<int, MDFRuleSet>();
        public DataFormattingSettings MDFSetting { get; set; }
        /// <summary>Null when the plug-in has no multicode formatting.</summary>
        public MDFPreferredSymbol PreferredSymbol { get; private set; }
        public int Memory { get { return GlobalData.Memory; } }

        /// <summary>Rules take a header and one byte per code type; preferred-symbol code types one byte each.</summary>
        public int MemoryUtilized
        {
            // Example: header 4, two rules with 3 and 2 code types, and 5 preferred code types
            // give (4+3)+(4+2)+5 = 18.
            get { return RuleSets.Values.Sum(s => s.Rules.Sum(r => GlobalData.RuleHeaderSize + r.Barcodes.Count)) + (PreferredSymbol == null ? 0 : PreferredSymbol.SelectedBarcodes.Count); }
        }

        /// <summary>No multicode rule; the setting and the preferred symbol (IsPSDefault) are tested apart.</summary>
        public bool IsDefault { get { return RuleSets.Values.All(s => s.Rules.Count == 0); } }

        /// <summary>
        /// ToXml builds new elements, so later edits do not change the snapshot.
        /// </summary>
        public void BackupMDFDataState() { _Backup = ToXml(); }

        public void RestoreMDFDataState()
        {
            if (_Backup != null)
                LoadXml(_Backup);
        }

        public MDFReturnCodes SetPreferredSymbolBarcodes(List<string> barcodes)
        {
            // Swaps the old preferred count for the new one: with 18 used, 5 of them preferred, a
            // new list of 8 tests 21 against Memory. The list is copied, so later changes to the
            // caller's list have no effect.
            if (MemoryUtilized - PreferredSymbol.SelectedBarcodes.Count + barcodes.Count > Memory)
                return MDFReturnCodes.MEMORY_EXCEEDED;
            PreferredSymbol.SelectedBarcodes = new List<string>(barcodes);
            return MDFReturnCodes.OK;
        }

        /// <summary>The text that names the selected preferred-symbol code types.</summary>
        public string SetPreferredSymbolSelection()
        {
            // Reads only: gives "None" for an empty selection, or else the code types joined by a
            // comma and a space.
            return PreferredSymbol.SelectedBarcodes.Count == 0 ? "None" : String.Join(", ", PreferredSymbol.SelectedBarcodes);
        }

        public MDFReturnCodes SetPSPrioritizationTime(string value)
        {
            int time;
            // Non-numeric text, or a value outside the inclusive min–max range, leaves the time as
            // it was. Example with range 0–1000: "500" is stored, "1500" gives INVALID_VALUE.
            if (!Int32.TryParse(value, out time) || time < GlobalData.MinPSTimeout || time > GlobalData.MaxPSTimeout)
                return MDFReturnCodes.INVALID_VALUE;
            PreferredSymbol.PrioritizationTime = time;
            return MDFReturnCodes.OK;
        }

        public void SetMulticodeOverrideSelection(string value) { PreferredSymbol.MulticodeOverride = IsOn(value); }

        public void SetPreferredSymbol(string value) { PreferredSymbol.IsEnabled = IsOn(value); }

        /// <summary>
        /// Replaces the object, so a reference held to the previous PreferredSymbol no longer
        /// reflects the category.
        /// </summary>
        public void RevertPreferredSymbolSettingsToDefault() { PreferredSymbol = GlobalData.DefaultPreferredSymbol.Clone(); }

        /// <summary>
        /// Order counts: the same code types in a different order count as changed.
        /// </summary>
        public bool IsPSCodeTypeChanged() { return !PreferredSymbol.SelectedBarcodes.SequenceEqual(GlobalData.DefaultPreferredSymbol.SelectedBarcodes); }
        public bool IsPSCriteriaChanged() { return IsPSCodeTypeChanged() || PreferredSymbol.PrioritizationTime != GlobalData.DefaultPreferredSymbol.PrioritizationTime; }
        public bool IsMDFOverrideChanged() { return PreferredSymbol.MulticodeOverride != GlobalData.DefaultPreferredSymbol.MulticodeOverride; }
        public bool IsPSSettingChanged() { return PreferredSymbol.IsEnabled != GlobalData.DefaultPreferredSymbol.IsEnabled; }
        public bool IsPSOptionsDefault() { return !IsPSCriteriaChanged() && !IsMDFOverrideChanged(); }
        /// <summary>
        /// IsPSOptionsDefault covers the criteria and the override; this adds the enabled flag.
        /// </summary>
        public bool IsPSDefault() { return IsPSOptionsDefault() && !IsPSSettingChanged(); }

        /// <summary>The category's settings, rules and preferred symbol as kept in a configuration file.</summary>
        public XElement ToXml()
        {
            // XElement skips null content, so the ps element is left out when there is no
            // preferred symbol.
            return new XElement("MDFParaCat", new XAttribute("setting", MDFSetting),
                PreferredSymbol == null ? null : new XElement("ps", new XAttribute("time", PreferredSymbol.PrioritizationTime), new XAttribute("override", PreferredSymbol.MulticodeOverride),
                    new XAttribute("enabled", PreferredSymbol.IsEnabled), PreferredSymbol.SelectedBarcodes.Select(b => new XElement("barcode", b))),
                RuleSets.Values.Select(s => new XElement("ruleset", new XAttribute("index", s.Index),
                    s.Rules.Select(r => new XElement("rule", new XAttribute("name", r.Name ?? ""), r.Barcodes.Select(b => new XElement("barcode", b)))))));
        }

        /// <summary>Restores what ToXml wrote; null gives the defaults.</summary>
        public void LoadXml(XElement node)
        {
            MDFSetting = ADFParaCat.ParseSetting((string)node?.Attribute("setting"), _DefaultSetting);
            // Defaults come first, so a null node, or a node without ps, leaves them in place. A
            // ps element replaces them wholly; its attributes are cast to non-nullable types, so a
            // missing one throws.
            RevertPreferredSymbolSettingsToDefault();
            XElement ps = node?.Element("ps");
            if (ps != null)
                PreferredSymbol = new MDFPreferredSymbol
                {
                    PrioritizationTime = (int)ps.Attribute("time"), MulticodeOverride = (bool)ps.Attribute("override"),
                    IsEnabled = (bool)ps.Attribute("enabled"), SelectedBarcodes = ps.Elements("barcode").Select(b => b.Value).ToList()
                };
            // Without an mdf node the preferred symbol is null, whatever was saved. The
            // preferred-symbol methods use it without a null check, so they are meant only for a
            // valid category.
            if (!IsValid)
                PreferredSymbol = null;
            foreach (MDFRuleSet set in RuleSets.Values)
            {
                set.Rules.Clear();
                // Saved rule sets are matched by index, and loaded rules go in directly, without
                // AddRule's memory check.
                XElement saved = node?.Elements("ruleset").FirstOrDefault(e => (int)e.Attribute("index") == set.Index);
                if (saved != null)
                    set.Rules.AddRange(saved.Elements("rule").Select(r => new MDFRule { Name = (string)r.Attribute("name"), Barcodes = r.Elements("barcode").Select(b => b.Value).ToList() }));
            }
        }

        /// <summary>
        /// "1", or "true" in any letter case, counts as on; anything else, null included, is off.
        /// </summary>
        private static bool IsOn(string value)
        {
            bool on;
            return value == "1" || (Boolean.TryParse(value, out on) && on);
        }
    }
}
