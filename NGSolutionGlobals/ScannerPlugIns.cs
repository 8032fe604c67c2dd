namespace NGSolutionGlobals
{
    using System.Collections.Generic;

    /// <summary>A family of scanner models, as grouped by the installed plug-ins.</summary>
    public class ScannerFamily
    {
        public string Name { get; set; }
        public string Picture { get; set; }
        public List<ScannerModel> Models { get; } = new List<ScannerModel>();
    }

    public class ScannerModel
    {
        public string Name { get; set; }
        public ScannerPlugIn PlugIn { get; set; }
    }

    /// <summary>One scanner model with every firmware version known for it, keyed by firmware.</summary>
    public class ScannerPlugIn
    {
        public string FullName { get; set; }
        public string Family { get; set; }
        public string Description { get; set; }
        /// <summary>Absolute URI of the model picture.</summary>
        public string Picture { get; set; }
        public SortedDictionary<string, ScannerPlugInVersion> ScannerPlugInVersionList { get; } = new SortedDictionary<string, ScannerPlugInVersion>();
        public ScannerPlugInVersion LatestPlugIn { get; set; }
    }

    /// <summary>One plug-in file: a model at one firmware.</summary>
    public class ScannerPlugInVersion
    {
        public string FullName { get; set; }
        public string Family { get; set; }
        public string Firmware { get; set; }
        public string FirmwareDisplayName { get; set; }
        public string Picture { get; set; }
        public GlobalEnumerations.NGPluginTypes Type { get; set; }
        /// <summary>The plug-in XML file.</summary>
        public string FileName { get; set; }
        /// <summary>False for a version known only from the update folder.</summary>
        public bool IsAvailable { get; set; }
        public bool IsLatest { get; set; }
        public bool IsConnected { get; set; }
    }
}
