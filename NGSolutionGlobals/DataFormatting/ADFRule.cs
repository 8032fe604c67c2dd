/*
 * Models one advanced data-formatting rule bound to a plug-in's ADFGlobalData, whose tables supply
 * the code types, action templates and memory limits. Changes to the match string, code types or
 * actions go through setters. Each setter first checks the rule's own criteria or action limit,
 * then, for a rule held in its category, the category total, and it changes nothing when a check
 * fails. ToXml stores code and action types by name. FromXml resolves them again against whatever
 * global data it is given, which is how ADFRuleSet.AddRule moves a rule between scanners or out of
 * the library.
 */
namespace NGSolutionGlobals
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using static NGSolutionGlobals.GlobalEnumerations;

    /// <summary>One action of a rule: a type from the plug-in's action list and its value.</summary>
    public class ADFAction
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        /// <summary>Bytes the action type takes; the value's characters come on top.</summary>
        public int Size { get; set; }
        /// <summary>True when the action type takes a value from the user.</summary>
        public bool HasValue { get; set; }
        public int Index { get; set; }
        public bool IsCurrent { get; set; }
        public string DisplayNameWithValue { get { return String.IsNullOrEmpty(Value) ? Name : Name + " \"" + Value + "\""; } }
        /// <summary>
        /// For example, an action type of size 2 with value "ABC" takes 5 bytes.
        /// </summary>
        public int Memory { get { return Size + (Value ?? "").Length; } }
        /// <summary>
        /// A shallow copy gives an independent action here, since every field is a string, int or
        /// bool.
        /// </summary>
        public ADFAction Clone() { return (ADFAction)MemberwiseClone(); }
        public override string ToString() { return DisplayNameWithValue; }
    }

    /// <summary>
    /// An advanced data-formatting rule: criteria (match string, position, code length, code
    /// types) and an ordered list of actions, each within the plug-in's per-rule memory.
    /// </summary>
    public class ADFRule
    {
        private readonly bool _IsLibraryRule;
        private string _StringToMatch = "";
        private List<ADFBarcode> _SelectedBarcodes = new List<ADFBarcode>();
        private List<ADFAction> _Actions = new List<ADFAction>();

        public ADFRule(ref ADFGlobalData globalData, bool isLibraryRule)
        {
            GlobalData = globalData;
            _IsLibraryRule = isLibraryRule;
            Name = "";
        }

        public ADFGlobalData GlobalData { get; private set; }
        public string Name { get; set; }
        public bool IsSavedToLibrary { get; set; }
        public string StringToMatch { get { return _StringToMatch; } }
        /// <summary>0 = any length, 1 = exactly CodeLength.</summary>
        public int CodeLengthSelection { get; set; }
        public int CodeLength { get; set; }
        /// <summary>Index into GlobalData.StringAtPositionOptions.</summary>
        public int StringToMatchPositionOption { get; set; }
        public int StringToMatchPosition { get; set; }
        /// <summary>Empty means every code type.</summary>
        public IList<ADFBarcode> SelectedBarcodes { get { return _SelectedBarcodes; } }
        public IList<ADFAction> ADFActions { get { return _Actions; } }

        public int CriteriaMemory { get { return GlobalData.CriteriaMemory; } }
        public int ActionMemory { get { return GlobalData.ActionMemory; } }
        /// <summary>
        /// One byte per match character plus one per selected code type: "AB" with 3 code types
        /// uses 5.
        /// </summary>
        public int CriteriaMemoryUsed { get { return CriteriaSize(_StringToMatch, _SelectedBarcodes); } }
        public int ActionMemoryUsed { get { return _Actions.Sum(a => a.Memory); } }
        /// <summary>Bytes the rule takes in the scanner: header, criteria and actions.</summary>
        public int MemoryUsed { get { return GlobalData.RuleHeaderSize + CriteriaMemoryUsed + ActionMemoryUsed; } }
        /// <summary>
        /// A limit of zero reads as fully used rather than dividing by zero.
        /// </summary>
        public double CriteriaMemoryUtilizedPercentage { get { return CriteriaMemory == 0 ? 100 : CriteriaMemoryUsed * 100.0 / CriteriaMemory; } }
        public double ActionMemoryUtilizedPercentage { get { return ActionMemory == 0 ? 100 : ActionMemoryUsed * 100.0 / ActionMemory; } }

        public ADFReturnCodes SetStringToMatch(string text)
        {
            // The size is computed with the new text and the current code types; on failure the
            // old text stays.
            ADFReturnCodes ret = CheckCriteria(CriteriaSize(text, _SelectedBarcodes));
            if (ret == ADFReturnCodes.Success)
                _StringToMatch = text;
            return ret;
        }

        public ADFReturnCodes SetSelectedBarcodes(List<ADFBarcode> barcodes)
        {
            if (barcodes.Contains(null))
                return ADFReturnCodes.InvalidData;
            ADFReturnCodes ret = CheckCriteria(CriteriaSize(_StringToMatch, barcodes));
            if (ret == ADFReturnCodes.Success)
                _SelectedBarcodes = new List<ADFBarcode>(barcodes);
            return ret;
        }

        public ADFReturnCodes AddAction(ADFAction action)
        {
            return InsertAction(_Actions.Count, action);
        }

        public ADFReturnCodes InsertAction(int index, ADFAction action)
        {
            ADFReturnCodes ret = CheckActions(ActionMemoryUsed + action.Memory);
            if (ret == ADFReturnCodes.Success)
                _Actions.Insert(Math.Min(Math.Max(index, 0), _Actions.Count), action);
            return ret;
        }

        /// <summary>True when the rule's plug-in has the action's type; a rule holding another type is dropped when read back.</summary>
        public bool HasActionType(ADFAction action) { return GlobalData.ActionTypes.ContainsKey(action.Type); }

        public ADFReturnCodes EditAction(int index, ADFAction action)
        {
            // The replaced action's memory is taken out first: with 10 used, swapping a 4-byte
            // action for a 6-byte one checks 12.
            ADFReturnCodes ret = CheckActions(ActionMemoryUsed - _Actions[index].Memory + action.Memory);
            if (ret == ADFReturnCodes.Success)
                _Actions[index] = action;
            return ret;
        }

        public void RemoveAction(int index)
        {
            _Actions.RemoveAt(index);
        }

        /// <summary>
        /// The clone shares the ADFBarcode objects and the global data, but its actions are copies.
        /// It belongs to no rule set, so CheckTotal does not apply to it until it is added to one.
        /// </summary>
        public ADFRule Clone()
        {
            ADFGlobalData data = GlobalData;
            ADFRule rule = new ADFRule(ref data, _IsLibraryRule);
            rule.CopyFrom(this);
            rule._SelectedBarcodes = new List<ADFBarcode>(_SelectedBarcodes);
            rule._Actions = _Actions.Select(a => a.Clone()).ToList();
            return rule;
        }

        public override string ToString() { return Name; }

        public XElement ToXml()
        {
            // A null action value is written as "". Only the code-type names and action types are
            // stored; sizes and display names come back from the global data on load.
            return new XElement("rule", new XAttribute("name", Name ?? ""), new XAttribute("match", _StringToMatch),
                new XAttribute("lengthoption", CodeLengthSelection), new XAttribute("length", CodeLength),
                new XAttribute("positionoption", StringToMatchPositionOption), new XAttribute("position", StringToMatchPosition),
                _SelectedBarcodes.Select(b => new XElement("barcode", new XAttribute("name", b.Name))),
                _Actions.Select(a => new XElement("action", new XAttribute("type", a.Type), new XAttribute("value", a.Value ?? ""))));
        }

        /// <summary>
        /// Builds a rule from its XML against the given global data. Code types and action types
        /// are looked up by name; null when one is unknown there or the rule does not fit its
        /// per-rule memory.
        /// </summary>
        public static ADFRule FromXml(XElement node, ADFGlobalData globalData, bool isLibraryRule)
        {
            ADFRule rule = new ADFRule(ref globalData, isLibraryRule);
            rule.Name = (string)node.Attribute("name") ?? "";
            rule._StringToMatch = (string)node.Attribute("match") ?? "";
            rule.CodeLengthSelection = (int?)node.Attribute("lengthoption") ?? 0;
            rule.CodeLength = (int?)node.Attribute("length") ?? 0;
            rule.StringToMatchPositionOption = (int?)node.Attribute("positionoption") ?? 0;
            rule.StringToMatchPosition = (int?)node.Attribute("position") ?? 0;
            foreach (XElement b in node.Elements("barcode"))
            {
                ADFBarcode barcode;
                // A code type unknown to the given global data rejects the whole rule.
                if (!globalData.BarcodeTypes.TryGetValue((string)b.Attribute("name") ?? "", out barcode))
                    return null;
                rule._SelectedBarcodes.Add(barcode);
            }
            foreach (XElement a in node.Elements("action"))
            {
                ADFAction type;
                if (!globalData.ActionTypes.TryGetValue((string)a.Attribute("type") ?? "", out type))
                    return null;
                // The plug-in's template is cloned so that Size and Name come from this global
                // data. A stored value is kept only when the type takes one.
                ADFAction action = type.Clone();
                action.Value = type.HasValue ? (string)a.Attribute("value") : null;
                rule._Actions.Add(action);
            }
            // Checked only after the whole rule is built, against per-rule limits only; the
            // category total is left to the caller, as in ADFRuleSet.AddRule.
            if (rule.CriteriaMemoryUsed > rule.CriteriaMemory || rule.ActionMemoryUsed > rule.ActionMemory)
                return null;
            return rule;
        }

        private void CopyFrom(ADFRule other)
        {
            // Only the scalar fields are copied here; Clone copies the two lists itself, and the
            // global data and library flag come from the constructor.
            Name = other.Name;
            IsSavedToLibrary = other.IsSavedToLibrary;
            _StringToMatch = other._StringToMatch;
            CodeLengthSelection = other.CodeLengthSelection;
            CodeLength = other.CodeLength;
            StringToMatchPositionOption = other.StringToMatchPositionOption;
            StringToMatchPosition = other.StringToMatchPosition;
        }

        private static int CriteriaSize(string text, IList<ADFBarcode> barcodes)
        {
            return (text ?? "").Length + barcodes.Count;
        }

        private ADFReturnCodes CheckCriteria(int newCriteria)
        {
            if (newCriteria > CriteriaMemory)
                return ADFReturnCodes.CannotExceedMemory;
            // The growth passed on is the new size minus the current one, so shrinking never fails
            // the total check.
            return CheckTotal(newCriteria - CriteriaMemoryUsed);
        }

        private ADFReturnCodes CheckActions(int newActions)
        {
            if (newActions > ActionMemory)
                return ADFReturnCodes.CannotExceedActionMemory;
            return CheckTotal(newActions - ActionMemoryUsed);
        }

        /// <summary>A scanner rule that is in its category may not push the category past its memory.</summary>
        private ADFReturnCodes CheckTotal(int growth)
        {
            ADFParaCat cat = GlobalData.Category;
            // Rule-set membership is tested by reference, so a clone or a rule not yet added is
            // skipped. A library rule, a rule without a category, or an unchanged or shrinking
            // size also passes.
            if (_IsLibraryRule || cat == null || growth <= 0 || !cat.RuleSets.Values.Any(s => s.Rules.Contains(this)))
                return ADFReturnCodes.Success;
            // For example, with Memory 200, 195 used and growth 6, the change is refused.
            return cat.MemoryUtilized + growth > cat.Memory ? ADFReturnCodes.CannotExceedTotalRuleMemory : ADFReturnCodes.Success;
        }
    }
}
