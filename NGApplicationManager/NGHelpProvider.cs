namespace NGHelp
{
    using System.Collections.Generic;

    /// <summary>The help screens a tab can show.</summary>
    public enum HelpScreenState
    {
        CONFIG_SELECT_USB,
        CONFIG_SELECT_SPCI,
        CONFIG_SELECT_NON_CONNECTED,
        CONFIG_SELECT_PLUGIN,
        SCANNER_NOT_SEEN,
        CENMainDefault,
        CENNAandNotes,
        CENCableConnections,
        CENSymbologies,
        CENModifyData,
        CENLowDensity,
        CENMediumDensity,
        CENHighDensity,
        CENGeneral,
        CENPrintOptions,
        CENImagingAndBluetooth,
        CENLoadAndPrint,
    }

    /// <summary>Records the help screen each tab shows.</summary>
    public static class NGHelpProvider
    {
        private static readonly Dictionary<object, HelpScreenState> _States = new Dictionary<object, HelpScreenState>();

        /// <summary>The tab in front, set by whoever switches tabs.</summary>
        public static object CurrentTab { get; set; } = "";

        public static void SetTabScreenState(object tab, HelpScreenState state)
        {
            _States[tab ?? ""] = state;
        }
    }
}
