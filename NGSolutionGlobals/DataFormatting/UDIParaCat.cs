/*
 * Reads the plug-in's dataformatting/udi node into UDI parsing standards and two option lists for
 * the other settings. Each standard has data fields and separators, plus an output list that is
 * filled with copies of them. UDIParaCat keys the standards by load order and tracks the selected
 * one. RefreshMemory weighs the output sizes of all standards, plus the other settings that are
 * on, against one memory budget. LoadXml and ToXml round-trip the whole state, and keep saved
 * standards that cannot be rebuilt as raw XML that is written back unchanged. Events tell screens
 * when the selected standard changes, when a standard's enabled flag changes, or when the category
 * is reset to its defaults.
 */
namespace NGSolutionGlobals
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Linq;
    using static NGSolutionGlobals.GlobalEnumerations;

    /// <summary>A UDI data field, constant or separator of one parsing standard.</summary>
    public class UDIParsingField : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, and the setter raises PropertyChanged on every assignment, even when the
        /// value does not change.
        /// </summary>
        private bool _IsFieldEnabled = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public string FieldValue { get; set; }
        public string FieldGroup { get; set; }
        /// <summary>
        /// Parsed by enum name in the UDIParaCat constructor, with Text when the attribute is
        /// absent.
        /// </summary>
        public UDIFieldType FieldType { get; set; }
        public UDIFieldCategories FieldCategory { get; set; }
        /// <summary>Position in its list; for output entries RefreshMemory keeps it equal to the output position.</summary>
        public int Index { get; set; }
        public int Size { get; set; }
        /// <summary>Date format, GRAI format or pause interval of such an entry.</summary>
        public string Format { get; set; }
        /// <summary>
        /// Starts as None; ShallowCopy carries the current value over to output copies.
        /// </summary>
        public FieldAction Action { get; set; } = FieldAction.None;

        public bool IsFieldEnabled
        {
            get { return _IsFieldEnabled; }
            set
            {
                _IsFieldEnabled = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsFieldEnabled"));
            }
        }

        /// <summary>
        /// MemberwiseClone also copies the event's delegate field, so clearing it stops the copy
        /// from notifying the original's listeners.
        /// </summary>
        public UDIParsingField ShallowCopy()
        {
            UDIParsingField copy = (UDIParsingField)MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }

        public override string ToString() { return FieldValue; }
    }

    public class UDIStandard
    {
        private bool _IsEnabled;

        public event EventHandler IsEnabledChanged;

        public string AttributeID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// LoadXml resets IsEnabled to this before applying any saved value.
        /// </summary>
        public bool DefaultEnabled { get; set; }
        public ObservableCollection<UDIParsingField> DataFields { get; } = new ObservableCollection<UDIParsingField>();
        public ObservableCollection<UDIParsingField> SeparatorFields { get; } = new ObservableCollection<UDIParsingField>();
        /// <summary>
        /// Holds copies from NewOutputField; LoadXml clears and refills this same instance.
        /// </summary>
        public ObservableCollection<UDIParsingField> OutputFields { get; } = new ObservableCollection<UDIParsingField>();

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // Raises IsEnabledChanged only on a real change, so assigning the current value is
                // silent.
                if (_IsEnabled == value)
                    return;
                _IsEnabled = value;
                IsEnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>A fresh copy of the field with this value, or null when the standard has none.</summary>
        public UDIParsingField NewOutputField(string value)
        {
            // Data fields are searched before separators, so when both share a value the data
            // field is returned.
            UDIParsingField field = DataFields.Concat(SeparatorFields).FirstOrDefault(f => f.FieldValue == value);
            return field == null ? null : field.ShallowCopy();
        }

        public override string ToString() { return Name; }
    }

    public class UDIOtherSettingsOption : INotifyPropertyChanged
    {
        private bool _IsSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Value { get; set; }
        public string Name { get; set; }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                // Raises PropertyChanged on every assignment, even when the value does not change.
                _IsSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        public override string ToString() { return Name; }
    }

    public class UDIGlobalData
    {
        public ObservableCollection<UDIStandard> UDIStandards { get; } = new ObservableCollection<UDIStandard>();
        public int Memory { get; set; }
        /// <summary>Bytes each other setting takes while it is on.</summary>
        public int SettingSize { get; set; }
    }

    public class UDIParaCat
    {
        private readonly DataFormattingSettings _DefaultSetting;
        private int _SelectedParsingStandardIndex;
        /// <summary>Saved standards this plug-in cannot decode, written back unchanged.</summary>
        private readonly Dictionary<string, XElement> _Undecodable = new Dictionary<string, XElement>();

        public event EventHandler SelectedParsingStandardIndexChanged;
        public event EventHandler IsResetToDefault;

        /// <summary>Builds the category from the plug-in root; without a udi node it is not supported.</summary>
        public UDIParaCat(XElement pluginRoot)
        {
            // A missing udi node is replaced by a new element with no parent, and the next line
            // uses that to tell the two cases apart.
            XElement node = pluginRoot.Element("dataformatting")?.Element("udi") ?? new XElement("udi");
            // A node that was found always has its dataformatting parent; the new element has
            // none.
            IsSupported = node.Parent != null;
            GlobalData = new UDIGlobalData { Memory = (int?)node.Attribute("memory") ?? 0, SettingSize = (int?)node.Attribute("settingsize") ?? 1 };
            _DefaultSetting = ADFParaCat.ParseSetting((string)node.Attribute("setting"), DataFormattingSettings.NOT_USED);
            foreach (XElement s in node.Elements("standard"))
            {
                // DefaultEnabled is false when the attribute is absent.
                UDIStandard standard = new UDIStandard { AttributeID = (string)s.Attribute("attribute"), Name = (string)s.Attribute("name"), DefaultEnabled = (bool?)s.Attribute("enabled") ?? false };
                foreach (XElement f in s.Elements("field"))
                {
                    // Size defaults to 1, the type to Text and the category to Data. Enum.Parse is
                    // case-sensitive and throws on a name the enum does not have.
                    UDIParsingField field = new UDIParsingField
                    {
                        FieldValue = (string)f.Attribute("value"), FieldGroup = (string)f.Attribute("group"), Size = (int?)f.Attribute("size") ?? 1,
                        FieldType = Enum.Parse<UDIFieldType>((string)f.Attribute("type") ?? "Text"),
                        FieldCategory = Enum.Parse<UDIFieldCategories>((string)f.Attribute("category") ?? "Data"), Format = (string)f.Attribute("format")
                    };
                    // Every category other than Data goes to the separator list.
                    ObservableCollection<UDIParsingField> list = field.FieldCategory == UDIFieldCategories.Data ? standard.DataFields : standard.SeparatorFields;
                    // Index counts within each list on its own: data fields 0, 1, 2 and separators
                    // 0, 1.
                    field.Index = list.Count;
                    list.Add(field);
                }
                // The key equals the standard's position in GlobalData.UDIStandards, so the first
                // standard is key 0 in both.
                ParsingStandards[GlobalData.UDIStandards.Count] = standard;
                GlobalData.UDIStandards.Add(standard);
            }
            // Each option's value is cast to a non-nullable int, so an option element without a
            // value attribute throws.
            DecimalPointContentOptions = node.Elements("decimaloption").Select(e => new UDIOtherSettingsOption { Value = (int)e.Attribute("value"), Name = (string)e.Attribute("name") }).ToList();
            DiscardBarcodesOptions = node.Elements("discardoption").Select(e => new UDIOtherSettingsOption { Value = (int)e.Attribute("value"), Name = (string)e.Attribute("name") }).ToList();
            LoadXml(null);
        }

        public bool IsSupported { get; private set; }
        public UDIGlobalData GlobalData { get; private set; }
        public Dictionary<int, UDIStandard> ParsingStandards { get; } = new Dictionary<int, UDIStandard>();
        public DataFormattingSettings UDISetting { get; set; }
        public bool UndecodableRulesPresent { get { return _Undecodable.Count > 0; } }
        public bool IncludeParanthesisInAI { get; set; }
        public bool IncludeNumberInAI { get; set; }
        public int ReplaceDecimalPointsValue { get; set; }
        public int DiscardBarcodesNotMatchingWithUdiRuleValue { get; set; }
        public IEnumerable<UDIOtherSettingsOption> DecimalPointContentOptions { get; private set; }
        public IEnumerable<UDIOtherSettingsOption> DiscardBarcodesOptions { get; private set; }

        public int SelectedParsingStandardIndex
        {
            get { return _SelectedParsingStandardIndex; }
            set
            {
                if (_SelectedParsingStandardIndex == value)
                    return;
                _SelectedParsingStandardIndex = value;
                SelectedParsingStandardIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Works only while the index is a key of ParsingStandards; a Dictionary lookup of a
        /// missing key throws KeyNotFoundException.
        /// </summary>
        public UDIStandard SelectedParsingStandard { get { return ParsingStandards[_SelectedParsingStandardIndex]; } }
        /// <summary>
        /// These three follow the selected standard, so they return other collections after the
        /// index changes.
        /// </summary>
        public ObservableCollection<UDIParsingField> ParsingStandardDataFields { get { return SelectedParsingStandard.DataFields; } }
        public ObservableCollection<UDIParsingField> ParsingStandardSeparatorFields { get { return SelectedParsingStandard.SeparatorFields; } }
        public ObservableCollection<UDIParsingField> OutputFields { get { return SelectedParsingStandard.OutputFields; } }

        public int Memory { get { return GlobalData.Memory; } }

        /// <summary>Output entries of every standard plus each other setting that is on.</summary>
        public int MemoryUsed
        {
            get
            {
                // Example: parenthesis on, decimal value 2, the others off gives 2 settings; with
                // SettingSize 3 and output sizes totalling 15 across the standards, MemoryUsed is
                // 15 + 6 = 21.
                int settingsOn = new[] { IncludeParanthesisInAI, IncludeNumberInAI, ReplaceDecimalPointsValue != 0, DiscardBarcodesNotMatchingWithUdiRuleValue != 0 }.Count(on => on);
                return ParsingStandards.Values.Sum(s => s.OutputFields.Sum(f => f.Size)) + settingsOn * GlobalData.SettingSize;
            }
        }

        public bool IsDefault
        {
            get
            {
                // Any kept undecodable standard makes the category non-default; the selected index
                // is not compared.
                return UDISetting == _DefaultSetting && !UndecodableRulesPresent && !IncludeParanthesisInAI && !IncludeNumberInAI
                    && ReplaceDecimalPointsValue == 0 && DiscardBarcodesNotMatchingWithUdiRuleValue == 0
                    && ParsingStandards.Values.All(s => s.OutputFields.Count == 0 && s.IsEnabled == s.DefaultEnabled);
            }
        }

        /// <summary>Numbers the output entries by position and tells whether the rules still fit the memory.</summary>
        public UDIReturnCodes RefreshMemory()
        {
            // Each standard is renumbered from 0 in output order: after the first of three entries
            // is removed, the other two become 0 and 1.
            foreach (UDIStandard standard in ParsingStandards.Values)
                for (int i = 0; i < standard.OutputFields.Count; i++)
                    standard.OutputFields[i].Index = i;
            // Use exactly equal to Memory still fits.
            return MemoryUsed <= Memory ? UDIReturnCodes.NoError : UDIReturnCodes.MEMORY_EXCEEDED;
        }

        /// <summary>The category's settings and rules as kept in a configuration file.</summary>
        public XElement ToXml()
        {
            // Live standards whose attribute is kept as undecodable are skipped, and the saved
            // elements are appended as they were, so no attribute is written twice. A null Format
            // is written as an empty string, which WithFormat ignores on load.
            return new XElement("UDIParaCat", new XAttribute("setting", UDISetting), new XAttribute("standard", SelectedParsingStandardIndex),
                new XAttribute("parenthesis", IncludeParanthesisInAI), new XAttribute("number", IncludeNumberInAI),
                new XAttribute("decimal", ReplaceDecimalPointsValue), new XAttribute("discard", DiscardBarcodesNotMatchingWithUdiRuleValue),
                ParsingStandards.Values.Where(s => !_Undecodable.ContainsKey(s.AttributeID)).Select(s => new XElement("standard",
                    new XAttribute("attribute", s.AttributeID), new XAttribute("enabled", s.IsEnabled),
                    s.OutputFields.Select(f => new XElement("field", new XAttribute("value", f.FieldValue), new XAttribute("format", f.Format ?? ""))))),
                _Undecodable.Values);
        }

        /// <summary>
        /// Restores what ToXml wrote; null gives the defaults and tells the screens so. Output lists
        /// are refilled in place; a saved standard with an entry this plug-in does not know is kept
        /// as it was and marks undecodable rules.
        /// </summary>
        public void LoadXml(XElement node)
        {
            UDISetting = ADFParaCat.ParseSetting((string)node?.Attribute("setting"), _DefaultSetting);
            IncludeParanthesisInAI = (bool?)node?.Attribute("parenthesis") ?? false;
            IncludeNumberInAI = (bool?)node?.Attribute("number") ?? false;
            ReplaceDecimalPointsValue = (int?)node?.Attribute("decimal") ?? 0;
            DiscardBarcodesNotMatchingWithUdiRuleValue = (int?)node?.Attribute("discard") ?? 0;
            // Cleared first, so only the undecodable standards of this node remain.
            _Undecodable.Clear();
            foreach (UDIStandard standard in ParsingStandards.Values)
            {
                standard.OutputFields.Clear();
                // Reset first, so standards absent from the node end up with their default enabled
                // flag; each real change raises IsEnabledChanged.
                standard.IsEnabled = standard.DefaultEnabled;
            }
            // A null node gives an empty sequence, so only the resets above apply.
            foreach (XElement saved in node?.Elements("standard") ?? Enumerable.Empty<XElement>())
            {
                UDIStandard standard = ParsingStandards.Values.FirstOrDefault(s => s.AttributeID == (string)saved.Attribute("attribute"));
                // All entries are built before any is added, so a standard is either restored
                // whole or not at all.
                List<UDIParsingField> fields = saved.Elements("field").Select(f => WithFormat(standard?.NewOutputField((string)f.Attribute("value")), (string)f.Attribute("format"))).ToList();
                // An unknown attribute, or any field value the standard lacks, keeps the raw
                // element under its attribute; if two saved elements share an attribute, the later
                // one replaces the earlier.
                if (standard == null || fields.Contains(null))
                {
                    _Undecodable[(string)saved.Attribute("attribute")] = saved;
                    continue;
                }
                // Cast to a non-nullable bool, so a saved standard without an enabled attribute
                // throws.
                standard.IsEnabled = (bool)saved.Attribute("enabled");
                fields.ForEach(f => standard.OutputFields.Add(f));
            }
            // Set after the outputs are refilled, so listeners see the loaded lists; the event
            // fires only when the index actually changes.
            SelectedParsingStandardIndex = (int?)node?.Attribute("standard") ?? 0;
            // Called here for its renumbering of the output entries' Index values; the returned
            // code is not used.
            RefreshMemory();
            // Only a reset to defaults raises IsResetToDefault; loading a saved node does not.
            if (node == null)
                IsResetToDefault?.Invoke(this, EventArgs.Empty);
        }

        private static UDIParsingField WithFormat(UDIParsingField field, string format)
        {
            // An empty or missing saved format keeps the template's Format, so a null that ToXml
            // wrote as an empty string comes back as the template's value.
            if (field != null && !String.IsNullOrEmpty(format))
                field.Format = format;
            return field;
        }
    }
}
