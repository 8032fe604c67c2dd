namespace NGSolutionGlobals
{
    /// <summary>What an update check asks for: one plug-in version, every version of a model, or the application.</summary>
    public class CheckForUpdatesInfo
    {
        public ScannerPlugInVersion PluginVersion { get; set; }
        public string Model { get; set; }
        public GlobalEnumerations.CheckForUpdatesType UpdateType { get; set; }
    }
}
