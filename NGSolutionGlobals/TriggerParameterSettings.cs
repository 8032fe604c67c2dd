namespace NGSolutionGlobals
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// A dependency rule of the plug-in: while parameter Param has value Value, the Set parameters
    /// take the given values and the Property parameters take the given enabled/visible state
    /// (the opposite state otherwise).
    /// </summary>
    public class DependencyRule
    {
        public string Param { get; set; }
        public string Value { get; set; }
        public Dictionary<string, string> Set { get; } = new Dictionary<string, string>();
        public Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings> Property { get; } = new Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings>();

        /// <summary>Reads &lt;rule param value&gt; with children &lt;set param value/&gt;, &lt;enable|disable|show|hide param/&gt;.</summary>
        public static DependencyRule FromXml(XElement node)
        {
            DependencyRule rule = new DependencyRule { Param = (string)node.Attribute("param"), Value = (string)node.Attribute("value") };
            foreach (XElement child in node.Elements())
            {
                string id = (string)child.Attribute("param");
                switch (child.Name.LocalName)
                {
                    case "set": rule.Set[id] = (string)child.Attribute("value"); break;
                    case "enable": rule.Property[id] = GlobalEnumerations.ConfigurablePropertySettings.ENABLED; break;
                    case "disable": rule.Property[id] = GlobalEnumerations.ConfigurablePropertySettings.DISABLED; break;
                    case "show": rule.Property[id] = GlobalEnumerations.ConfigurablePropertySettings.VISIBLE; break;
                    case "hide": rule.Property[id] = GlobalEnumerations.ConfigurablePropertySettings.HIDDEN; break;
                }
            }
            return rule;
        }

        public bool Matches(string id, string value)
        {
            return Param == id && ParameterValue.Normalize(Value) == ParameterValue.Normalize(value);
        }
    }

    public static class TriggerParameterSettings
    {
        /// <summary>Undoes the rules of the value being left: parameters they set go back to their default. Returns the parameters changed.</summary>
        public static Dictionary<string, Parameter> SetParamValues_PrevValue(string id, string value, ref Scanner scanner)
        {
            Dictionary<string, Parameter> changed = new Dictionary<string, Parameter>();
            foreach (DependencyRule rule in scanner.DependencyRules.Where(r => r.Matches(id, value)))
                foreach (KeyValuePair<string, string> set in rule.Set)
                    if (scanner.RawParameterDictionary.TryGetValue(set.Key, out Parameter p) && p.CurrentValue == new ParameterValue(set.Value) && !p.IsDefault)
                    {
                        p.SetCurrentValue(p.DefaultValue.Value);
                        changed[p.ID] = p;
                    }
            return changed;
        }

        /// <summary>Applies the rules of the new value. Returns the parameters whose value changed.</summary>
        public static Dictionary<string, Parameter> SetParamValues_NewValue(string id, string value, ref Scanner scanner)
        {
            Dictionary<string, Parameter> changed = new Dictionary<string, Parameter>();
            foreach (DependencyRule rule in scanner.DependencyRules.Where(r => r.Matches(id, value)))
                foreach (KeyValuePair<string, string> set in rule.Set)
                    if (scanner.RawParameterDictionary.TryGetValue(set.Key, out Parameter p) && p.CurrentValue != new ParameterValue(set.Value))
                    {
                        p.SetCurrentValue(set.Value);
                        changed[p.ID] = p;
                    }
            return changed;
        }

        /// <summary>The enabled/visible state of every parameter a rule on this parameter governs, for its new value.</summary>
        public static Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings> SetControlProperties(string id, string value, ref Scanner scanner)
        {
            Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings> states = new Dictionary<string, GlobalEnumerations.ConfigurablePropertySettings>();
            foreach (DependencyRule rule in scanner.DependencyRules.Where(r => r.Param == id).OrderBy(r => r.Matches(id, value)))
                foreach (KeyValuePair<string, GlobalEnumerations.ConfigurablePropertySettings> prop in rule.Property)
                    states[prop.Key] = rule.Matches(id, value) ? prop.Value : Opposite(prop.Value);
            return states;
        }

        private static GlobalEnumerations.ConfigurablePropertySettings Opposite(GlobalEnumerations.ConfigurablePropertySettings state)
        {
            switch (state)
            {
                case GlobalEnumerations.ConfigurablePropertySettings.ENABLED: return GlobalEnumerations.ConfigurablePropertySettings.DISABLED;
                case GlobalEnumerations.ConfigurablePropertySettings.DISABLED: return GlobalEnumerations.ConfigurablePropertySettings.ENABLED;
                case GlobalEnumerations.ConfigurablePropertySettings.VISIBLE: return GlobalEnumerations.ConfigurablePropertySettings.HIDDEN;
                default: return GlobalEnumerations.ConfigurablePropertySettings.VISIBLE;
            }
        }
    }
}
