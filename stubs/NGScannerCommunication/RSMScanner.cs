// Stand-in for the scanner driver's device objects: each one is a simulated scanner read from
// one XML file of the simulated-scanner folder (see RSMControl).
namespace NGSolutionGlobals
{
    /// <summary>
    /// A scanner connected by USB. Configuration.xaml.cs names it without a using of
    /// NGScannerCommunication, so it keeps this namespace.
    /// </summary>
    public class RSMScanner
    {
        public string Model { get; internal set; }

        public string SerialNumber { get; internal set; }

        public string Firmware { get; internal set; }

        /// <summary>Whether the device reports a licence, as its file says.</summary>
        public bool IsLicensed { get; internal set; }

        internal string FilePath;
    }
}

namespace NGScannerCommunication
{
    using NGSolutionGlobals;

    /// <summary>A scanner connected by a serial port.</summary>
    public class SPCIScanner : RSMScanner
    {
        public int PortNumber { get; internal set; }
    }

    public enum RSMStatus
    {
        RSM_RETURN_SUCCESS,
        RSM_RETURN_FAILURE,
        RSM_RETURN_SCANNER_NOT_FOUND,
        RSM_RETURN_UNLICENSED,
        RSM_RETURN_MODEL_MISMATCH,
        RSM_RETURN_FIRMWARE_TOO_NEW
    }
}
