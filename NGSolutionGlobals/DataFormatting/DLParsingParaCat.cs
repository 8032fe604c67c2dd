/*
 * Reads the plug-in's dataformatting/dl node into DLGlobalData, which holds the date and gender
 * formats, the field and separator templates, the memory size and the default rule.
 * DLParsingParaCat keeps one editable rule whose output list holds copies of those templates.
 * LoadXml and ToXml round-trip the setting, the enabled flag, the rule name and the output entries
 * with their formats. Changes to the rule's entries or name, to IsEnabled, or to a format through
 * DLCustomModifier run UpdateState. UpdateState recomputes the free memory and raises
 * IsDefaultChanged only when the category moves into or out of its default state.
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

    /// <summary>A driver's-licence field or separator; ModifierType "0" plain, "1" date, "2" gender.</summary>
    public class DLParsingField : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, and the setter raises PropertyChanged on every assignment, even when the
        /// value does not change.
        /// </summary>
        private bool _IsFieldEnabled = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }
        public string Name { get; set; }
        public string Group { get; set; }
        /// <summary>
        /// Kept as text: DLCustomModifier trims it before comparing, while DLGlobalData.NewField
        /// and WithFormat compare the raw value.
        /// </summary>
        public string ModifierType { get; set; }
        /// <summary>Bytes the field takes in the rule.</summary>
        public int Size { get; set; }
        /// <summary>Date format or gender coding of a date or gender entry.</summary>
        public string Format { get; set; }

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
        /// from notifying the original's listeners. The method returns object, so callers cast the
        /// result.
        /// </summary>
        public object ShallowCopy()
        {
            DLParsingField copy = (DLParsingField)MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>Edits the date format or gender coding of one output entry.</summary>
    public class DLCustomModifier
    {
        private readonly DLParsingParaCat _Category;

        /// <summary>
        /// The category comes from the scanner so that a Format change can re-run that category's
        /// UpdateState.
        /// </summary>
        public DLCustomModifier(DLParsingField field, Scanner scanner)
        {
            Field = field;
            _Category = scanner.DLParsingParameterCat;
        }

        public DLParsingField Field { get; private set; }

        /// <summary>The choices the plug-in gives for this entry's kind.</summary>
        public List<string> Formats
        {
            // After trimming, "1" gets the date formats; any other value, including "2", gets the
            // gender codings.
            get { return Field.ModifierType.Trim() == "1" ? _Category.GlobalData.DateFormats : _Category.GlobalData.GenderFormats; }
        }

        public string Format
        {
            get { return Field.Format; }
            set
            {
                // The field is written first because UpdateState compares each output entry's
                // Format with its template's and must see the new value.
                Field.Format = value;
                _Category.UpdateState();
            }
        }
    }

    public class DLRule : INotifyPropertyChanged
    {
        private string _RuleName;

        public event PropertyChangedEventHandler PropertyChanged;

        public string RuleName
        {
            get { return _RuleName; }
            set
            {
                _RuleName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RuleName"));
            }
        }

        /// <summary>
        /// Get-only, so the instance never changes: DLParsingParaCat subscribes to its
        /// CollectionChanged once, and LoadXml clears and refills it rather than replacing it.
        /// </summary>
        public ObservableCollection<DLParsingField> OutputFields { get; } = new ObservableCollection<DLParsingField>();
    }

    /// <summary>What the plug-in's dl node says: fields, separators, formats, memory and the default rule.</summary>
    public class DLGlobalData
    {
        public DLGlobalData(XElement dlNode)
        {
            // A missing dl node is replaced by an empty element, so every list comes out empty,
            // Memory is 0 and the defaults apply, with no null checks further on.
            XElement node = dlNode ?? new XElement("dl");
            // Casting through a nullable type gives null for a missing attribute, which ?? turns
            // into the fallback; a present but non-numeric value throws FormatException.
            Memory = (int?)node.Attribute("memory") ?? 0;
            // The format lists must be filled before DataFields, because NewField takes the first
            // entry of each list as a field's starting Format.
            DateFormats = node.Elements("dateformat").Select(e => e.Value).ToList();
            GenderFormats = node.Elements("genderformat").Select(e => e.Value).ToList();
            DataFields = node.Elements("field").Select(e => NewField(e, (string)e.Attribute("modifier") ?? "0")).ToList();
            // Separators are always built as plain entries ("0"), whatever the node says, so they
            // carry no Format.
            SepFields = node.Elements("separator").Select(e => NewField(e, "0")).ToList();
            DefaultRuleName = (string)node.Attribute("rulename") ?? "";
            DefaultEnabled = (bool?)node.Attribute("enabled") ?? false;
            DefaultSetting = ADFParaCat.ParseSetting((string)node.Attribute("setting"), DataFormattingSettings.NOT_USED);
            // Ids of the default output entries, in order; LoadXml skips any id that matches no
            // field or separator.
            DefaultOutput = node.Elements("default").Select(e => (string)e.Attribute("id")).ToList();
        }

        public int Memory { get; private set; }
        public List<string> DateFormats { get; private set; }
        public List<string> GenderFormats { get; private set; }
        public List<DLParsingField> DataFields { get; private set; }
        public List<DLParsingField> SepFields { get; private set; }
        public string DefaultRuleName { get; private set; }
        public bool DefaultEnabled { get; private set; }
        public DataFormattingSettings DefaultSetting { get; private set; }
        public List<string> DefaultOutput { get; private set; }

        public ObservableCollection<DLParsingField> DataFieldsClone() { return Clone(DataFields); }

        public ObservableCollection<DLParsingField> SepFieldsClone() { return Clone(SepFields); }

        /// <summary>A fresh copy of the field or separator with this id, or null.</summary>
        public DLParsingField NewOutputField(string id)
        {
            // Data fields are searched before separators, so when both share an id the data field
            // is returned.
            DLParsingField field = DataFields.Concat(SepFields).FirstOrDefault(f => f.Id == id);
            return field == null ? null : (DLParsingField)field.ShallowCopy();
        }

        private static ObservableCollection<DLParsingField> Clone(List<DLParsingField> fields)
        {
            return new ObservableCollection<DLParsingField>(fields.Select(f => (DLParsingField)f.ShallowCopy()));
        }

        private DLParsingField NewField(XElement e, string modifier)
        {
            // Size defaults to 1 byte. Format starts as the first date format for "1" and the
            // first gender coding for "2"; it is null otherwise, or when that list is empty.
            return new DLParsingField
            {
                Id = (string)e.Attribute("id"), Name = (string)e.Attribute("name"), Group = (string)e.Attribute("group"),
                ModifierType = modifier, Size = (int?)e.Attribute("size") ?? 1,
                Format = modifier == "1" ? DateFormats.FirstOrDefault() : modifier == "2" ? GenderFormats.FirstOrDefault() : null
            };
        }
    }

    public class DLParsingParaCat : INotifyPropertyChanged
    {
        /// <summary>
        /// LoadXml writes this directly so that the setter's UpdateState does not run before the
        /// rule is refilled.
        /// </summary>
        private bool _IsEnabled;
        /// <summary>
        /// Starts true to match a freshly loaded default category; UpdateState raises
        /// IsDefaultChanged only when its result differs from this.
        /// </summary>
        private bool _IsDefault = true;
        private double _MemoryAvailable;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler IsDefaultChanged;

        /// <summary>Builds the category from the plug-in root; without a dl node it is not supported.</summary>
        public DLParsingParaCat(XElement pluginRoot)
        {
            // The ?. chain gives null if either the dataformatting or the dl element is absent.
            XElement node = pluginRoot.Element("dataformatting")?.Element("dl");
            IsSupported = node != null;
            // GlobalData is built even from null, so an unsupported category still has an empty,
            // usable state.
            GlobalData = new DLGlobalData(node);
            DLRule rule = new DLRule();
            // Only one rule is ever created; ToXml, LoadXml and UpdateState all work on Rules[0].
            Rules.Add(rule);
            // Subscribed before any screen, so MemoryAvailable is current when the screen hears the change.
            rule.OutputFields.CollectionChanged += (s, e) => UpdateState();
            rule.PropertyChanged += (s, e) => UpdateState();
            // Loads the defaults, which needs the rule and its handlers to be in place already.
            LoadXml(null);
        }

        public bool IsSupported { get; private set; }
        public DLGlobalData GlobalData { get; private set; }
        public List<DLRule> Rules { get; } = new List<DLRule>();
        public DataFormattingSettings DLSetting { get; set; }
        public bool IsDefault { get { return _IsDefault; } }
        public double MemoryAvailable { get { return _MemoryAvailable; } }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                _IsEnabled = value;
                UpdateState();
            }
        }

        /// <summary>The category's settings and rule as kept in a configuration file.</summary>
        public XElement ToXml()
        {
            // DLSetting is written by its enum name; a null Format is saved as an empty string.
            return new XElement("DLParsingParaCat", new XAttribute("setting", DLSetting), new XAttribute("enabled", IsEnabled),
                new XAttribute("rulename", Rules[0].RuleName ?? ""),
                Rules[0].OutputFields.Select(f => new XElement("field", new XAttribute("id", f.Id), new XAttribute("format", f.Format ?? ""))));
        }

        /// <summary>Restores what ToXml wrote; null gives the defaults. The output list is refilled in place.</summary>
        public void LoadXml(XElement node)
        {
            // Each value falls back to the plug-in default when the node or its attribute is
            // missing.
            DLSetting = ADFParaCat.ParseSetting((string)node?.Attribute("setting"), GlobalData.DefaultSetting);
            _IsEnabled = (bool?)node?.Attribute("enabled") ?? GlobalData.DefaultEnabled;
            Rules[0].RuleName = (string)node?.Attribute("rulename") ?? GlobalData.DefaultRuleName;
            // Clear raises CollectionChanged, and so does each Add below, so UpdateState also runs
            // once per change before the final call.
            Rules[0].OutputFields.Clear();
            // For a saved node, each entry is a fresh template copy carrying its saved format; ids
            // no longer offered give null, and the Where below drops them.
            IEnumerable<DLParsingField> fields = node == null
                ? GlobalData.DefaultOutput.Select(id => GlobalData.NewOutputField(id))
                : node.Elements("field").Select(e => WithFormat(GlobalData.NewOutputField((string)e.Attribute("id")), (string)e.Attribute("format")));
            foreach (DLParsingField field in fields.Where(f => f != null))
                Rules[0].OutputFields.Add(field);
            // Needed because _IsEnabled was set without its setter, and because an empty output
            // list runs no Add.
            UpdateState();
        }

        /// <summary>Recomputes the free memory and whether the category still equals its defaults.</summary>
        internal void UpdateState()
        {
            // Example: Memory 100 with entries of size 10, 1 and 20 gives 69; the result goes
            // below zero when the entries overrun the memory.
            _MemoryAvailable = GlobalData.Memory - Rules[0].OutputFields.Sum(f => f.Size);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MemoryAvailable"));
            // Being default needs the same enabled flag, the same rule name, the default ids in
            // the same order, and each entry's Format equal to its template's starting Format;
            // DLSetting is not compared.
            bool isDefault = IsEnabled == GlobalData.DefaultEnabled && Rules[0].RuleName == GlobalData.DefaultRuleName
                && Rules[0].OutputFields.Select(f => f.Id).SequenceEqual(GlobalData.DefaultOutput)
                && Rules[0].OutputFields.All(f => f.Format == GlobalData.NewOutputField(f.Id).Format);
            if (isDefault != _IsDefault)
            {
                _IsDefault = isDefault;
                IsDefaultChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private static DLParsingField WithFormat(DLParsingField field, string format)
        {
            // Plain entries keep the template's null Format whatever was saved; date and gender
            // entries take the saved value as it stands, null included.
            if (field != null && field.ModifierType != "0")
                field.Format = format;
            return field;
        }
    }
}
