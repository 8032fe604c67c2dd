/*
 * Reads a scanner plug-in's data-formatting description into limits and lookup tables
 * (ADFGlobalData), then builds a category (ADFParaCat) that owns a fixed set of numbered rule sets
 * bound to those tables. The category sets itself as the global data's Category, which rules use
 * to check the category-wide memory total when they grow. Rules enter a rule set through AddRule,
 * which rebuilds foreign rules against this scanner's tables and refuses ones that do not fit. The
 * category's state round-trips through ToXml and LoadXml, and BackupModifyDataState and
 * RestoreModifyDataState use that same pair to snapshot and undo edits.
 */
namespace NGSolutionGlobals
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using static NGSolutionGlobals.GlobalEnumerations;

    public class ADFBarcode
    {
        public string Name { get; set; }
        public override string ToString() { return Name; }
    }

    /// <summary>What the plug-in's adf node says: code types, position options, action types and memory sizes.</summary>
    public class ADFGlobalData
    {
        public ADFGlobalData(XElement adfNode)
        {
            // A missing adf node is read as an empty one, so every limit falls back to its
            // default: one rule set and zero memory everywhere.
            XElement node = adfNode ?? new XElement("adf");
            Memory = (int?)node.Attribute("memory") ?? 0;
            RuleSetCount = (int?)node.Attribute("rulesets") ?? 1;
            CriteriaMemory = (int?)node.Attribute("criteriamemory") ?? 0;
            ActionMemory = (int?)node.Attribute("actionmemory") ?? 0;
            RuleHeaderSize = (int?)node.Attribute("ruleheader") ?? 0;
            MaxBarcodeLength = (int?)node.Attribute("maxbarcodelength") ?? 0;
            // Keyed by name, so a repeated name keeps the last entry; FromXml looks code types up
            // by this key.
            foreach (XElement b in node.Elements("barcode"))
                BarcodeTypes[(string)b.Attribute("name")] = new ADFBarcode { Name = (string)b.Attribute("name") };
            // Keys follow document order (0, 1, 2, ...), which is what
            // ADFRule.StringToMatchPositionOption indexes.
            foreach (XElement p in node.Elements("position"))
                StringAtPositionOptions[StringAtPositionOptions.Count] = p.Value;
            // These entries act as templates: FromXml clones one per action, so Size, Name and
            // HasValue come from here. A repeated type keeps the last entry.
            foreach (XElement a in node.Elements("action"))
                ActionTypes[(string)a.Attribute("type")] = new ADFAction
                {
                    Type = (string)a.Attribute("type"), Name = (string)a.Attribute("name"),
                    Size = (int?)a.Attribute("size") ?? 1, HasValue = (bool?)a.Attribute("value") ?? false
                };
        }

        public Dictionary<string, ADFBarcode> BarcodeTypes { get; } = new Dictionary<string, ADFBarcode>();
        public Dictionary<int, string> StringAtPositionOptions { get; } = new Dictionary<int, string>();
        public Dictionary<string, ADFAction> ActionTypes { get; } = new Dictionary<string, ADFAction>();
        public int MaxBarcodeLength { get; private set; }
        public int Memory { get; private set; }
        public int RuleSetCount { get; private set; }
        public int CriteriaMemory { get; private set; }
        public int ActionMemory { get; private set; }
        public int RuleHeaderSize { get; private set; }
        /// <summary>The scanner category these data belong to; null for the rule library's.</summary>
        public ADFParaCat Category { get; internal set; }
    }

    public class ADFRuleSet
    {
        private readonly ADFParaCat _Category;

        public ADFRuleSet(int index, ADFParaCat category)
        {
            Index = index;
            _Category = category;
        }

        public int Index { get; private set; }
        public List<ADFRule> Rules { get; } = new List<ADFRule>();

        /// <summary>
        /// A rule made for other global data (a library rule) is rebuilt against this scanner's,
        /// and the reference then points at the rebuilt rule.
        /// </summary>
        public ADFReturnCodes AddRule(ref ADFRule rule)
        {
            ADFRule toAdd = rule;
            if (rule.GlobalData != _Category.GlobalData)
            {
                // A round trip through XML re-resolves code and action types by name in this
                // scanner's tables; FromXml gives null when a name is unknown here or the rule
                // exceeds this scanner's per-rule limits.
                toAdd = ADFRule.FromXml(rule.ToXml(), _Category.GlobalData, false);
                if (toAdd == null)
                    return ADFReturnCodes.Incompatible_Rule;
            }
            // Whole-category check: with Memory 200 and 150 used, a 60-byte rule returns
            // Memory_Full.
            if (_Category.MemoryUtilized + toAdd.MemoryUsed > _Category.Memory)
                return ADFReturnCodes.Memory_Full;
            Rules.Add(toAdd);
            // The caller's reference is replaced only on success, so afterwards it points at the
            // object actually held in Rules.
            rule = toAdd;
            return ADFReturnCodes.Success;
        }

        public void RemoveRule(int pos)
        {
            Rules.RemoveAt(pos);
        }

        public override string ToString() { return "Rule set " + (Index + 1); }
    }

    public class ADFParaCat
    {
        private readonly DataFormattingSettings _DefaultSetting;
        private XElement _Backup;

        /// <summary>Builds the category from the plug-in root; without an adf node it is not valid.</summary>
        public ADFParaCat(XElement pluginRoot)
        {
            XElement node = pluginRoot.Element("dataformatting")?.Element("adf");
            IsValid = node != null;
            // Rules reach the category through GlobalData.Category, which their memory checks use
            // for the category total.
            GlobalData = new ADFGlobalData(node) { Category = this };
            // Must be set before LoadXml below, which falls back to this value.
            _DefaultSetting = ParseSetting((string)node?.Attribute("setting"), DataFormattingSettings.NOT_USED);
            // Rule sets are keyed 0 to RuleSetCount - 1, matching the index attribute that ToXml
            // writes.
            for (int i = 0; i < GlobalData.RuleSetCount; i++)
                RuleSets[i] = new ADFRuleSet(i, this);
            // Null input leaves every rule set empty, the prefix and suffix empty, and ADFSetting
            // at the plug-in's default.
            LoadXml(null);
        }

        public bool IsValid { get; private set; }
        public ADFGlobalData GlobalData { get; private set; }
        public Dictionary<int, ADFRuleSet> RuleSets { get; } = new Dictionary<int, ADFRuleSet>();
        public DataFormattingSettings ADFSetting { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public int Memory { get { return GlobalData.Memory; } }
        public int MemoryUtilized { get { return RuleSets.Values.Sum(s => s.Rules.Sum(r => r.MemoryUsed)); } }

        public PrefixSuffixSettings PrefixSuffixSetting
        {
            get
            {
                // Only an empty or null string counts as absent: Prefix "X" with Suffix "" gives
                // PREFIX.
                if (String.IsNullOrEmpty(Prefix))
                    return String.IsNullOrEmpty(Suffix) ? PrefixSuffixSettings.NO_PREFIX_SUFFIX : PrefixSuffixSettings.SUFFIX;
                return String.IsNullOrEmpty(Suffix) ? PrefixSuffixSettings.PREFIX : PrefixSuffixSettings.PREFIX_SUFFIX;
            }
        }

        /// <summary>No ADF rule in any rule set. The basic choice (ADFSetting) and the prefix/suffix are not rules: the screens test them apart.</summary>
        public bool IsDefault
        {
            get { return RuleSets.Values.All(s => s.Rules.Count == 0); }
        }

        public void BackupModifyDataState() { _Backup = ToXml(); }

        public void RestoreModifyDataState()
        {
            // Without an earlier backup, nothing changes. Restoring rebuilds every rule as a new
            // object, so rule references held from before the restore are no longer in any rule
            // set.
            if (_Backup != null)
                LoadXml(_Backup);
        }

        /// <summary>The category's settings and rules as kept in a configuration file.</summary>
        public XElement ToXml()
        {
            return new XElement("ADFParaCat", new XAttribute("setting", ADFSetting), new XAttribute("prefix", Prefix), new XAttribute("suffix", Suffix),
                RuleSets.Values.Select(s => new XElement("ruleset", new XAttribute("index", s.Index), s.Rules.Select(r => r.ToXml()))));
        }

        /// <summary>Restores what ToXml wrote; null gives the defaults.</summary>
        public void LoadXml(XElement node)
        {
            ADFSetting = ParseSetting((string)node?.Attribute("setting"), _DefaultSetting);
            Prefix = (string)node?.Attribute("prefix") ?? "";
            Suffix = (string)node?.Attribute("suffix") ?? "";
            foreach (ADFRuleSet set in RuleSets.Values)
            {
                set.Rules.Clear();
                // Saved rule sets are matched by their index attribute, not by their order in the
                // file.
                XElement saved = node?.Elements("ruleset").FirstOrDefault(e => (int)e.Attribute("index") == set.Index);
                if (saved != null)
                    set.Rules.AddRange(saved.Elements("rule").Select(r => ADFRule.FromXml(r, GlobalData, false)).Where(r => r != null));
            }
        }

        internal static DataFormattingSettings ParseSetting(string text, DataFormattingSettings fallback)
        {
            DataFormattingSettings setting;
            // Null or unparsable text gives the fallback.
            return Enum.TryParse(text, out setting) ? setting : fallback;
        }
    }
}
