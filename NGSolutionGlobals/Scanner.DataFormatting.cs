namespace NGSolutionGlobals
{
    using static NGSolutionGlobals.GlobalEnumerations;

    public partial class Scanner
    {
        public void ClearPrefixSuffixSettings()
        {
            if (ADFParameterCat != null)
                ADFParameterCat.Prefix = ADFParameterCat.Suffix = "";
        }

        /// <summary>Removes the ADF rules of every rule set and the MDF and UDI rules.</summary>
        public void ClearAdvancedFormattingSettings()
        {
            if (ADFParameterCat != null)
                foreach (ADFRuleSet set in ADFParameterCat.RuleSets.Values)
                    set.Rules.Clear();
            ClearScriptingCapabilities(ConfigurationGenericActions.NA_OR_ALL_FORMAT_SETTINGS);
        }

        /// <summary>
        /// MDF and UDI exclude each other: keeping one (MODIFY_DATA_MDF or MODIFY_DATA_UDI) resets
        /// the other's rules.
        /// </summary>
        public void ClearScriptingCapabilities(ConfigurationGenericActions keep)
        {
            if (keep != ConfigurationGenericActions.MODIFY_DATA_UDI && UdiParameterCat != null)
                UdiParameterCat.LoadXml(null);
            if (keep != ConfigurationGenericActions.MODIFY_DATA_MDF && MDFParameterCat != null)
                foreach (MDFRuleSet set in MDFParameterCat.RuleSets.Values)
                    set.Rules.Clear();
        }
    }
}
