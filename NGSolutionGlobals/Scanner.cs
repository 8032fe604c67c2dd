/*
 * Models one scanner configuration that is built from a plug-in XML tree and saved to or loaded
 * from a configuration XML file. FromPlugIn copies the plug-in's parameters and config options
 * into group trees, indexes each Parameter by ID in one of two dictionaries, and links it to a
 * per-category counter of non-default values. Edits made through a dictionary entry change the
 * same object that sits in the tree. ToConfigurationXml writes only values that differ from their
 * defaults, plus cables and data formatting. LoadConfigurationXml therefore needs a scanner
 * freshly built by FromPlugIn from the same plug-in, because it only applies those differences on
 * top of the defaults.
 */
namespace NGSolutionGlobals
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// One scanner configuration: the parameter tree of its plug-in with current values, cables,
    /// data-formatting categories and the configuration file's name, notes and version.
    /// </summary>
    public partial class Scanner
    {
        /// <summary>Cable slots in parameter "135": slot 0 the reboot-default cable, slots 1-3 the configured cables.</summary>
        public const int CableSlotCount = 4;
        /// <summary>
        /// Key into RawParameterDictionary. FromPlugIn decodes this parameter's default value into
        /// the cable slots.
        /// </summary>
        public const string CableParameter = "135";
        /// <summary>
        /// Written as the class and format attributes of the configuration root;
        /// LoadConfigurationXml does not read them back.
        /// </summary>
        public const string FileClass = "scanner-configuration";
        public const int FileFormat = 1;

        /// <summary>
        /// Sets all four slots of both cable maps to the empty string, so lookups of slots 0 to 3
        /// succeed before any plug-in is read.
        /// </summary>
        public Scanner()
        {
            State = GlobalEnumerations.ScannerObjectStates.InvalidConfiguration;
            for (int i = 0; i < CableSlotCount; i++)
            {
                ConfiguredCables[i] = "";
                DefaultCables[i] = "";
            }
        }

        public GlobalEnumerations.ScannerObjectStates State { get; set; }
        public GlobalEnumerations.PluginStates PluginState { get; set; }
        public ScannerPlugInVersion Plugin { get; set; }
        public string Family { get; set; }
        public string ConfigName { get; set; } = "";
        public string Notes { get; set; } = "";
        public string ConfigFileName { get; set; } = "";
        public string ConfigFileVersion { get; set; } = "";
        /// <summary>
        /// Stays at DateTime.MinValue unless FromPlugIn or a loaded file sets it.
        /// </summary>
        public DateTime ConfigFileModifiedDate { get; set; }

        public List<ParameterItem> ScannerParameters { get; } = new List<ParameterItem>();
        public List<ParameterItem> ConfigOptions { get; } = new List<ParameterItem>();
        /// <summary>
        /// The tree and these dictionaries share the same Parameter objects, because ReadGroup adds
        /// each one to both. A value set through RawParameterDictionary therefore shows up in
        /// ScannerParameters too.
        /// </summary>
        public Dictionary<string, Parameter> RawParameterDictionary { get; } = new Dictionary<string, Parameter>();
        public Dictionary<string, Parameter> ConfigOptionsDictionary { get; } = new Dictionary<string, Parameter>();
        /// <summary>
        /// Keyed by top-level group name; HIDDEN groups get no entry.
        /// </summary>
        public Dictionary<string, RawParameterGroup> RawParameterGroups { get; } = new Dictionary<string, RawParameterGroup>();
        public List<DependencyRule> DependencyRules { get; } = new List<DependencyRule>();
        /// <summary>Scan-tone group name to the parameter values scan tone needs.</summary>
        public Dictionary<string, Dictionary<string, string>> ScanToneSettings { get; } = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Null when the plug-in has no sdi element or when its param attribute names no known
        /// scanner parameter.
        /// </summary>
        public DecodeImageConfiguration DecodeImageConfiguration { get; set; }

        public List<GlobalEnumerations.EConfigurationProtocols> SupportedEProgrammingProtocols { get; } = new List<GlobalEnumerations.EConfigurationProtocols>();
        /// <summary>Programming barcode type name to its dimensions (1 or 2).</summary>
        public Dictionary<string, int> SupportedProgrammingBarcodeTypes { get; } = new Dictionary<string, int>();

        /// <summary>
        /// FromPlugIn replaces this map when parameter 135 exists. ConfiguredCables starts as a
        /// copy of DefaultCables, so editing it leaves DefaultCables untouched.
        /// </summary>
        public SortedDictionary<int, string> ConfiguredCables { get; set; } = new SortedDictionary<int, string>();
        public SortedDictionary<int, string> DefaultCables { get; set; } = new SortedDictionary<int, string>();
        public string RebootDefaultCable { get; set; } = "";
        public bool IsCableProgrammable { get; set; }
        /// <summary>Set by whoever had to change the cable setting when reading a device.</summary>
        public bool IsCableSettingChanged { get; set; }

        /// <summary>
        /// Each flag is true when the plug-in's dataformatting element has the matching child.
        /// FromPlugIn creates the four category objects below whatever these flags say.
        /// </summary>
        public bool IsADFSupported { get; set; }
        public bool IsMDFSupported { get; set; }
        public bool IsDLSupported { get; set; }
        public bool IsUDISupported { get; set; }
        public bool IsSuffixPrefixSupported { get; set; }
        /// <summary>
        /// These stay null on a scanner made by the constructor alone. DataFormattingXml and
        /// LoadDataFormattingXml need all four, which FromPlugIn creates.
        /// </summary>
        public ADFParaCat ADFParameterCat { get; set; }
        public MDFParaCat MDFParameterCat { get; set; }
        public DLParsingParaCat DLParsingParameterCat { get; set; }
        public UDIParaCat UdiParameterCat { get; set; }

        /// <summary>Builds a scanner at its defaults from the root element of a plug-in file.</summary>
        public static Scanner FromPlugIn(ScannerPlugInVersion plugin, XElement root)
        {
            // A fresh plug-in scanner starts as Valid, with version 1.0 and the current local time
            // as its modified date.
            Scanner s = new Scanner { Plugin = plugin, Family = plugin.Family, State = GlobalEnumerations.ScannerObjectStates.Valid, ConfigFileVersion = "1.0", ConfigFileModifiedDate = DateTime.Now };
            // Every top-level group becomes a tree entry. All groups except HIDDEN (in any case)
            // also get a RawParameterGroup, and every parameter beneath it counts its changes
            // there. Parameters in a HIDDEN group get a null Group, so changing them moves no
            // counter.
            foreach (XElement g in Children(root.Element("parameters"), "group"))
            {
                RawParameterGroup raw = null;
                if (!string.Equals((string)g.Attribute("name"), "HIDDEN", StringComparison.OrdinalIgnoreCase))
                    s.RawParameterGroups[(string)g.Attribute("name")] = raw = new RawParameterGroup { CategoryName = (string)g.Attribute("name"), Title = (string)g.Attribute("title") };
                s.ScannerParameters.Add(new ParameterItem { Item = ReadGroup(g, raw, s.RawParameterDictionary), ItemType = GlobalEnumerations.NGItemTypes.NGParameterGroup });
            }
            // Config option groups pass a null category, so their changes are never counted, and
            // they are indexed in ConfigOptionsDictionary instead.
            foreach (XElement g in Children(root.Element("configoptions"), "group"))
                s.ConfigOptions.Add(new ParameterItem { Item = ReadGroup(g, null, s.ConfigOptionsDictionary), ItemType = GlobalEnumerations.NGItemTypes.NGParameterGroup });
            foreach (XElement p in Children(root.Element("protocols"), "protocol"))
                s.SupportedEProgrammingProtocols.Add(Enum.Parse<GlobalEnumerations.EConfigurationProtocols>(p.Value.Trim()));
            // A barcode type without a dimensions attribute counts as 1. A repeated name keeps its
            // last entry.
            foreach (XElement b in Children(root.Element("barcodetypes"), "barcodetype"))
                s.SupportedProgrammingBarcodeTypes[(string)b.Attribute("name")] = (int?)b.Attribute("dimensions") ?? 1;
            foreach (XElement r in Children(root.Element("rules"), "rule"))
                s.DependencyRules.Add(DependencyRule.FromXml(r));
            // Each scantone element maps its group to param/value pairs. ToDictionary throws on a
            // repeated param within one element, while a repeated group overwrites the earlier
            // one.
            foreach (XElement t in root.Elements("scantone"))
                s.ScanToneSettings[(string)t.Attribute("group")] = t.Elements("set").ToDictionary(e => (string)e.Attribute("param"), e => (string)e.Attribute("value"));
            XElement sdi = root.Element("sdi");
            // The Parameter at this point still holds its default, so the constructor's
            // ReadSelection starts from the default codes. A missing max attribute makes the int
            // cast throw.
            if (sdi != null && s.RawParameterDictionary.TryGetValue((string)sdi.Attribute("param"), out Parameter sdiParam))
                s.DecodeImageConfiguration = new DecodeImageConfiguration(sdiParam, (int)sdi.Attribute("max"),
                    sdi.Elements("code").Select(c => new DecodeImageType { ID = (string)c.Attribute("id"), Name = (string)c.Attribute("name") }).ToList());
            // An absent attribute means not programmable. The bool cast accepts XML boolean text
            // only: true, false, 1 or 0.
            s.IsCableProgrammable = (bool?)root.Attribute("cable-programmable") ?? false;

            XElement df = root.Element("dataformatting");
            // When the dataformatting element is missing, the null-conditional makes every support
            // flag false.
            s.IsADFSupported = df?.Element("adf") != null;
            s.IsMDFSupported = df?.Element("mdf") != null;
            s.IsDLSupported = df?.Element("dl") != null;
            s.IsUDISupported = df?.Element("udi") != null;
            s.IsSuffixPrefixSupported = df?.Element("prefix-suffix") != null;
            s.ADFParameterCat = new ADFParaCat(root);
            s.MDFParameterCat = new MDFParaCat(root);
            s.DLParsingParameterCat = new DLParsingParaCat(root);
            s.UdiParameterCat = new UDIParaCat(root);

            // The cable maps come from the default of parameter 135. They are decoded only after
            // the tree exists, because DecodeCables searches the cable groups. For example, a
            // default of "0x05 0x00" with a cable group coded 0x05 and named USB gives slots {0:
            // USB, 1: "", 2: "", 3: ""}, and USB becomes the reboot default.
            if (s.RawParameterDictionary.TryGetValue(CableParameter, out Parameter cables))
            {
                s.DefaultCables = s.DecodeCables(cables.DefaultValue.Value);
                s.ConfiguredCables = new SortedDictionary<int, string>(s.DefaultCables);
                s.RebootDefaultCable = s.DefaultCables[0];
            }
            return s;
        }

        private static IEnumerable<XElement> Children(XElement node, string name)
        {
            // Returns an empty sequence when the section is null, so a plug-in or file without
            // that section simply adds nothing.
            return node == null ? Enumerable.Empty<XElement>() : node.Elements(name);
        }

        private static Dictionary<string, string> AttributesOf(XElement node)
        {
            // Copies every attribute by local name, including the ones also read into typed
            // properties.
            return node.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
        }

        /// <summary>
        /// Copies one group element recursively. Child groups recurse with the same category
        /// counter and dictionary, param elements become Parameters, and other elements are
        /// ignored. When a parameter ID repeats within one dictionary, the dictionary keeps the
        /// last Parameter while both stay in the tree.
        /// </summary>
        private static ParameterGroup ReadGroup(XElement node, RawParameterGroup raw, Dictionary<string, Parameter> dictionary)
        {
            ParameterGroup group = new ParameterGroup { Name = (string)node.Attribute("name"), Title = (string)node.Attribute("title"), Description = (string)node.Attribute("description") ?? "", UIType = (string)node.Attribute("uitype") ?? "", Attributes = AttributesOf(node) };
            foreach (XElement child in node.Elements())
            {
                if (child.Name == "group")
                    group.Items.Add(new ParameterItem { Item = ReadGroup(child, raw, dictionary), ItemType = GlobalEnumerations.NGItemTypes.NGParameterGroup });
                else if (child.Name == "param")
                {
                    Parameter p = new Parameter { ID = (string)child.Attribute("id"), Title = (string)child.Attribute("title"), UiControlType = (string)child.Attribute("control"), Attributes = AttributesOf(child), Group = raw };
                    // SetDefaultValue sets both the default and the current value, so a new
                    // parameter starts at its default and the counter stays at 0 without calling
                    // SetCurrentValue.
                    p.SetDefaultValue((string)child.Attribute("default"));
                    p.Choices.AddRange(child.Elements("choice").Select(c => new ParameterChoice { Name = (string)c.Attribute("name"), Value = (string)c.Attribute("value") }));
                    dictionary[p.ID] = p;
                    group.Items.Add(new ParameterItem { Item = p, ItemType = GlobalEnumerations.NGItemTypes.Parameter });
                }
            }
            return group;
        }

        /// <summary>The per-cable groups: children of the UIType "CABLE" groups in the CABLE category.</summary>
        public IEnumerable<ParameterGroup> CableGroups()
        {
            // Walks three levels: top-level groups named CABLE with UIType CATEGORY, then their
            // subgroups with UIType CABLE, then the groups inside those, each of which is one
            // cable. The query is lazy and re-evaluated on every enumeration.
            return ScannerParameters.Select(i => i.Item as ParameterGroup)
                .Where(g => g != null && g.Name.ToUpper() == "CABLE" && g.UIType.ToUpper() == "CATEGORY")
                .SelectMany(g => g.Items).Select(i => i.Item as ParameterGroup).Where(g => g != null && g.UIType.ToUpper() == "CABLE")
                .SelectMany(g => g.Items).Select(i => i.Item as ParameterGroup).Where(g => g != null);
        }

        /// <summary>Cable names per slot from a "135" value: one byte per slot holding a cable code, "0x00" for none.</summary>
        public SortedDictionary<int, string> DecodeCables(string value)
        {
            // Normalising lowercases the text and collapses whitespace, so " 0X05  0x00" reads as
            // the codes 0x05 and 0x00. Each cable's code attribute is normalised the same way
            // before comparing.
            string[] codes = ParameterValue.Normalize(value).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            SortedDictionary<int, string> slots = new SortedDictionary<int, string>();
            for (int i = 0; i < CableSlotCount; i++)
            {
                // A slot beyond the end of the value, or a code with no matching cable group,
                // gives "". With the value "0x05", only slot 0 can be filled and slots 1 to 3
                // become "".
                ParameterGroup cable = i < codes.Length ? CableGroups().FirstOrDefault(g => g.Attributes.TryGetValue("code", out string c) && ParameterValue.Normalize(c) == codes[i]) : null;
                slots[i] = cable == null ? "" : cable.Name;
            }
            return slots;
        }

        /// <summary>Sets every parameter of the named group (searched through the whole tree) to its default.</summary>
        public void SetGroupSettingsToDefault(string groupName)
        {
            // Starts from each top-level group with inside set to false, so the named group can
            // match at any depth.
            foreach (ParameterGroup g in ScannerParameters.Select(i => i.Item as ParameterGroup).Where(g => g != null))
                SetToDefault(g, groupName, false);
        }

        private static void SetToDefault(ParameterGroup group, string groupName, bool inside)
        {
            // Once a group matches, inside stays true for all of its descendants, so every
            // parameter below it resets. The name is trimmed of NULs and spaces and compared
            // ignoring case.
            inside = inside || string.Equals(group.Name, groupName?.Trim('\0', ' '), StringComparison.OrdinalIgnoreCase);
            foreach (ParameterItem item in group.Items)
            {
                // Resetting goes through SetCurrentValue so that each category counter stays in
                // step.
                if (item.Item is ParameterGroup sub)
                    SetToDefault(sub, groupName, inside);
                else if (inside && item.Item is Parameter p)
                    p.SetCurrentValue(p.DefaultValue.Value);
            }
        }

        /// <summary>The configuration file: name, notes, version, date, plug-in, values differing from default, cables, data formatting.</summary>
        public XElement ToConfigurationXml()
        {
            // Only non-default values are written. The date uses the round-trip "o" format in the
            // invariant culture, so the DateTime cast in LoadConfigurationXml reads it back.
            // Plugin must be set, because its FullName and Firmware are read here.
            return new XElement("configuration", new XAttribute("class", FileClass), new XAttribute("format", FileFormat),
                new XElement("name", ConfigName), new XElement("notes", Notes), new XElement("version", ConfigFileVersion),
                new XElement("modified", ConfigFileModifiedDate.ToString("o", CultureInfo.InvariantCulture)),
                new XElement("plugin", new XAttribute("model", Plugin.FullName), new XAttribute("firmware", Plugin.Firmware)),
                new XElement("parameters", ChangedValues(RawParameterDictionary)),
                new XElement("configoptions", ChangedValues(ConfigOptionsDictionary)),
                new XElement("cables", new XAttribute("reboot-default", RebootDefaultCable ?? ""),
                    ConfiguredCables.Select(c => new XElement("cable", new XAttribute("slot", c.Key), new XAttribute("name", c.Value ?? "")))),
                new XElement("dataformatting", DataFormattingXml()));
        }

        /// <summary>The four data-formatting categories as a configuration file or a device keeps them.</summary>
        public XElement[] DataFormattingXml()
        {
            // Each category's ToXml names its own element. LoadDataFormattingXml finds these
            // elements by name, not by position.
            return new[] { ADFParameterCat.ToXml(), MDFParameterCat.ToXml(), DLParsingParameterCat.ToXml(), UdiParameterCat.ToXml() };
        }

        /// <summary>Restores each category from the child of its name (what DataFormattingXml wrote); a missing child gives its defaults.</summary>
        public void LoadDataFormattingXml(XElement dataFormatting)
        {
            ADFParameterCat.LoadXml(dataFormatting?.Element("ADFParaCat"));
            MDFParameterCat.LoadXml(dataFormatting?.Element("MDFParaCat"));
            DLParsingParameterCat.LoadXml(dataFormatting?.Element("DLParsingParaCat"));
            UdiParameterCat.LoadXml(dataFormatting?.Element("UDIParaCat"));
        }

        private static IEnumerable<XElement> ChangedValues(Dictionary<string, Parameter> dictionary)
        {
            // IsDefault compares normalised text, so a current value of " 0X01 " against a default
            // of "0x01" counts as default and is not written.
            return dictionary.Values.Where(p => !p.IsDefault).Select(p => new XElement("param", new XAttribute("id", p.ID), new XAttribute("value", p.CurrentValue.Value)));
        }

        /// <summary>
        /// Applies a configuration file to this scanner made from its plug-in. A parameter the
        /// plug-in does not know sets InvalidWithNewerConfigurationData.
        /// </summary>
        public void LoadConfigurationXml(XElement root)
        {
            ConfigName = (string)root.Element("name") ?? "";
            Notes = (string)root.Element("notes") ?? "";
            ConfigFileVersion = (string)root.Element("version") ?? "";
            // A missing modified element keeps the current date. Text that is not an XML date
            // makes the cast throw.
            ConfigFileModifiedDate = (DateTime?)root.Element("modified") ?? ConfigFileModifiedDate;
            // Parameters are applied before config options. The first unknown ID stops the load:
            // values already applied stay, and cables, the reboot default and data formatting are
            // not read.
            if (!ApplyValues(root.Element("parameters"), RawParameterDictionary) || !ApplyValues(root.Element("configoptions"), ConfigOptionsDictionary))
            {
                State = GlobalEnumerations.ScannerObjectStates.InvalidWithNewerConfigurationData;
                return;
            }
            // Slot numbers come from the file, so a slot outside 0 to 3 adds a new key to the map.
            // A cable without a name attribute stores null.
            foreach (XElement c in Children(root.Element("cables"), "cable"))
                ConfiguredCables[(int)c.Attribute("slot")] = (string)c.Attribute("name");
            // The reboot default keeps its plug-in value when the cables element or its attribute
            // is missing.
            RebootDefaultCable = (string)root.Element("cables")?.Attribute("reboot-default") ?? RebootDefaultCable;
            LoadDataFormattingXml(root.Element("dataformatting"));
            // Re-reads the decode-image selection, because its parameter's value may have just
            // changed. This is skipped when the plug-in had no decode-image setup.
            DecodeImageConfiguration?.ReadSelection();
        }

        /// <summary>
        /// Returns false at the first param whose ID the dictionary lacks, and true when the node
        /// is missing. Each value goes through SetCurrentValue so that category counters follow the
        /// change.
        /// </summary>
        private static bool ApplyValues(XElement node, Dictionary<string, Parameter> dictionary)
        {
            foreach (XElement p in Children(node, "param"))
            {
                if (!dictionary.TryGetValue((string)p.Attribute("id"), out Parameter parameter))
                    return false;
                parameter.SetCurrentValue((string)p.Attribute("value"));
            }
            return true;
        }
    }
}
