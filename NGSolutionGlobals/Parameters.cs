namespace NGSolutionGlobals
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>A parameter value: hex bytes such as "0x01" or "0x00 0x03". Equal when their normalised forms are.</summary>
    public class ParameterValue
    {
        public ParameterValue(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public static string Normalize(string value)
        {
            return string.Join(" ", (value ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToLowerInvariant();
        }

        public override bool Equals(object obj)
        {
            return obj is ParameterValue other && Normalize(Value) == Normalize(other.Value);
        }

        public override int GetHashCode()
        {
            return Normalize(Value).GetHashCode();
        }

        public static bool operator ==(ParameterValue a, ParameterValue b)
        {
            return a is null ? b is null : a.Equals(b);
        }

        public static bool operator !=(ParameterValue a, ParameterValue b)
        {
            return !(a == b);
        }
    }

    public class ParameterChoice
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>One scanner parameter as the plug-in describes it.</summary>
    public class Parameter
    {
        public Parameter()
        {
            CurrentValue = new ParameterValue("");
            DefaultValue = new ParameterValue("");
        }

        public string ID { get; set; }
        public string Title { get; set; }
        /// <summary>Control that edits it: RADIO-LIST, CHECK-BOX, RANGE-BOX, CODE-LENGTH, CODE-TYPE-LIST, PS-CODE-LIST, PS-TICK, SLOWEST-IMAGE-CODE-GROUP, VISUAL-COMBO, SCAN-TONE.</summary>
        public string UiControlType { get; set; }
        public ParameterValue CurrentValue { get; private set; }
        public ParameterValue DefaultValue { get; private set; }
        public List<ParameterChoice> Choices { get; } = new List<ParameterChoice>();
        /// <summary>Every attribute of the plug-in element (min, max, dependency-param, dependency-value, group, ...).</summary>
        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
        /// <summary>The category whose VariationFromDefault this parameter counts in (null for hidden and config options).</summary>
        public RawParameterGroup Group { get; set; }

        public bool IsDefault
        {
            get { return CurrentValue == DefaultValue; }
        }

        /// <summary>Sets the value and keeps the category's count of non-default parameters in step.</summary>
        public void SetCurrentValue(string value)
        {
            bool wasDefault = IsDefault;
            CurrentValue.Value = value;
            if (Group != null && wasDefault != IsDefault)
                Group.VariationFromDefault += wasDefault ? 1 : -1;
        }

        internal void SetDefaultValue(string value)
        {
            DefaultValue.Value = value;
            CurrentValue.Value = value;
        }
    }

    public class ParameterGroup
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>"CATEGORY" for a screen, "CABLE" for the group holding one subgroup per cable.</summary>
        public string UIType { get; set; }
        public List<ParameterItem> Items { get; } = new List<ParameterItem>();
        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
    }

    public class ParameterItem
    {
        public object Item { get; set; }
        public GlobalEnumerations.NGItemTypes ItemType { get; set; }
    }

    /// <summary>Change tracking of one top-level category.</summary>
    public class RawParameterGroup
    {
        public string CategoryName { get; set; }
        public string Title { get; set; }
        /// <summary>Number of parameters differing from their default (0 = factory default).</summary>
        public int VariationFromDefault { get; set; }
        public bool ChangedByPS { get; set; }
    }

    public class DecodeImageType
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>The slowest-decode-image code list kept in one parameter (pairs of bytes, "0x1f 0x4e" = empty slot).</summary>
    public class DecodeImageConfiguration
    {
        public const string EmptySlot = "0x1f 0x4e";
        private List<DecodeImageType> _Selected = new List<DecodeImageType>();

        public DecodeImageConfiguration(Parameter parameter, int maxAllowedCodeTypes, List<DecodeImageType> codeTypes)
        {
            CodeParameter = parameter;
            MaxAllowedCodeTypes = maxAllowedCodeTypes;
            AvailableCodeTypes = codeTypes;
            ReadSelection();
        }

        public Parameter CodeParameter { get; private set; }
        public int MaxAllowedCodeTypes { get; private set; }
        public List<DecodeImageType> AvailableCodeTypes { get; private set; }

        public IEnumerable<DecodeImageType> SelectedDecodeImageCodes
        {
            get { return _Selected; }
        }

        /// <summary>Takes code IDs or names; unknown ones are ignored, at most MaxAllowedCodeTypes are kept.</summary>
        public void SetSelectedBarcodes(List<string> codes)
        {
            _Selected = codes.Select(c => AvailableCodeTypes.FirstOrDefault(t => ParameterValue.Normalize(t.ID) == ParameterValue.Normalize(c) || t.Name == c))
                             .Where(t => t != null).Distinct().Take(MaxAllowedCodeTypes).ToList();
        }

        /// <summary>Re-reads the selection from the parameter's current value.</summary>
        public void ReadSelection()
        {
            string[] bytes = ParameterValue.Normalize(CodeParameter.CurrentValue.Value).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            List<string> ids = new List<string>();
            for (int i = 0; i + 1 < bytes.Length; i += 2)
                if (bytes[i] + " " + bytes[i + 1] != EmptySlot)
                    ids.Add(bytes[i] + " " + bytes[i + 1]);
            SetSelectedBarcodes(ids);
        }

        public string GetStateOfCodeSelection()
        {
            return _Selected.Count == 0 ? "None" : string.Join(", ", _Selected.Select(t => t.Name));
        }

        public bool IsSDICodeTypeChanged()
        {
            return !CodeParameter.IsDefault;
        }
    }
}
