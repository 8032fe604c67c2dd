// Stand-in for the update service: newer plug-ins are taken from the update folder named in the
// settings, and installing one copies its file into the plug-in folder.
namespace NGApplicationManager
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using NGSolutionGlobals;

    public partial class ApplicationManager
    {
        /// <summary>Whether the updater program named in the settings is running.</summary>
        public bool IsC4URunning
        {
            get { return Process.GetProcessesByName(Resources.GetSettingNode("/appconfig/settings/updater/process")).Length > 0; }
        }

        /// <summary>
        /// The plug-in versions of the update folder that are newer than the installed ones of their
        /// model, limited to what the check asks for: one model (PLUGINVERSION_ONLY), every model
        /// of a family (ALL_PLUGIN_VERSIONS) or none (APPLICATION_ONLY: the folder holds only plug-ins).
        /// </summary>
        public List<ScannerPlugInVersion> CheckForUpdates(CheckForUpdatesInfo info)
        {
            return ScannerPlugIns
                .Where(p => info.UpdateType == GlobalEnumerations.CheckForUpdatesType.PLUGINVERSION_ONLY ? p.FullName == info.PluginVersion.FullName
                          : info.UpdateType == GlobalEnumerations.CheckForUpdatesType.ALL_PLUGIN_VERSIONS && p.Family == info.Model)
                .SelectMany(p => p.ScannerPlugInVersionList.Values.Where(v => !v.IsAvailable && (p.LatestPlugIn == null
                          || CompareFirmware(v.Firmware, p.LatestPlugIn.Firmware) == GlobalEnumerations.FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_HIGHER)))
                .ToList();
        }

        /// <summary>Copies the update's plug-in file (and its picture) into the plug-in folder and reads the catalogue again.</summary>
        public void InstallUpdate(ScannerPlugInVersion update)
        {
            string plugins = GetFolder("plugins");
            Directory.CreateDirectory(plugins);
            File.Copy(update.FileName, Path.Combine(plugins, Path.GetFileName(update.FileName)), true);
            string picture = new System.Uri(update.Picture).LocalPath;
            if (File.Exists(picture) && !File.Exists(Path.Combine(plugins, Path.GetFileName(picture))))
                File.Copy(picture, Path.Combine(plugins, Path.GetFileName(picture)));
            LoadPlugins();
        }
    }
}
