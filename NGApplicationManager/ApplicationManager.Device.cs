namespace NGApplicationManager
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using NGScannerCommunication;
    using NGSolutionGlobals;
    using static NGSolutionGlobals.GlobalEnumerations;

    public enum ScannerContext
    {
        CONFIGMANAGER
    }

    /// <summary>What the load-to-scanner dialog is given: the configuration to load, as a file and as a scanner object.</summary>
    public class FindScannerFlow
    {
        public ScannerContext Conntext { get; set; }
        public FindScannerMode Mode { get; set; }
        public string ConfigurationFile { get; set; }
        public Scanner ScannerObject { get; set; }
    }

    /// <summary>Connected scanners: reading them and loading configurations into them.</summary>
    public partial class ApplicationManager
    {
        private RSMControl _RSMControl;

        /// <summary>The scanner driver, over the simulated-scanner folder of the settings.</summary>
        public RSMControl RSMControl
        {
            get { return _RSMControl ?? (_RSMControl = new RSMControl(GetFolder("scanners"))); }
            set { _RSMControl = value; }
        }

        /// <summary>
        /// Reads a connected scanner (USB, or serial: SPCIScanner is one too): its plug-in by model
        /// and firmware with the device's values applied. State: DeviceNotFound (device gone or no
        /// plug-in of the model),
        /// InvalidConfiguration (no plug-in of the device's firmware), ScannedDeviceUnlicensed (as
        /// the device reports it; its values are then not read), InvalidWithNewerConfigurationData
        /// (values the plug-in does not know), else Valid. Cables the plug-in does not know are put
        /// back to the default cables, with IsCableSettingChanged set.
        /// </summary>
        public Scanner GetScanner(RSMScanner device)
        {
            Dictionary<string, string> values;
            XElement dataFormatting;
            if (RSMControl.GetAttributes(device, out values, out dataFormatting) != RSMStatus.RSM_RETURN_SUCCESS
                || !ScannerPlugIns.Any(p => p.FullName == device.Model))
                return new Scanner { State = ScannerObjectStates.DeviceNotFound };
            Scanner scanner = GetScanner(FindPlugin(device.Model, device.Firmware));
            if (scanner == null)
                return new Scanner { State = ScannerObjectStates.InvalidConfiguration };
            if (!device.IsLicensed)
            {
                scanner.State = ScannerObjectStates.ScannedDeviceUnlicensed;
                return scanner;
            }
            foreach (KeyValuePair<string, string> value in values)
            {
                if (scanner.RawParameterDictionary.ContainsKey(value.Key))
                    scanner.RawParameterDictionary[value.Key].SetCurrentValue(value.Value);
                else
                    scanner.State = ScannerObjectStates.InvalidWithNewerConfigurationData;
            }
            Parameter cables;
            if (scanner.RawParameterDictionary.TryGetValue(Scanner.CableParameter, out cables))
            {
                string[] codes = ParameterValue.Normalize(cables.CurrentValue.Value).Split(' ');
                scanner.ConfiguredCables = scanner.DecodeCables(cables.CurrentValue.Value);
                if (scanner.ConfiguredCables.Any(c => c.Value == "" && c.Key < codes.Length && codes[c.Key] != "0x00"))
                {
                    cables.SetCurrentValue(cables.DefaultValue.Value);
                    scanner.ConfiguredCables = new SortedDictionary<int, string>(scanner.DefaultCables);
                    scanner.IsCableSettingChanged = true;
                }
                scanner.RebootDefaultCable = scanner.ConfiguredCables[0];
            }
            if (dataFormatting != null)
                scanner.LoadDataFormattingXml(dataFormatting);
            return scanner;
        }

        /// <summary>
        /// MODEL_SAME when the device is the configuration's model; MODEL_DIFF_PLUGIN_MATCHES when
        /// another model whose installed plug-in is of the configuration's family; else
        /// MODEL_DIFF_PLUGIN_DIFFERS.
        /// </summary>
        public ConfigurationCompatibilities RSMScannerCompatibility(RSMScanner device, Scanner configuration)
        {
            if (device.Model == configuration.Plugin.FullName)
                return ConfigurationCompatibilities.MODEL_SAME;
            ScannerPlugInVersion plugin = FindPlugin(device.Model, device.Firmware);
            return plugin != null && plugin.Family == configuration.Plugin.Family
                ? ConfigurationCompatibilities.MODEL_DIFF_PLUGIN_MATCHES : ConfigurationCompatibilities.MODEL_DIFF_PLUGIN_DIFFERS;
        }

        /// <summary>
        /// The firmware a configuration file was made for, when it differs from the plug-in it was
        /// opened with (the file's MDF data belongs to that firmware).
        /// </summary>
        public Dictionary<IncompatibleMDFInfo, string> GetIncompatibleMDFData(string file)
        {
            Dictionary<IncompatibleMDFInfo, string> data = new Dictionary<IncompatibleMDFInfo, string>();
            string firmware = (string)XDocument.Load(file).Root.Element("plugin")?.Attribute("firmware");
            if (firmware != null)
                data[IncompatibleMDFInfo.FIRMWARE] = firmware;
            return data;
        }

        /// <summary>
        /// Loads a configuration into a connected scanner (USB or serial): every parameter the
        /// device's plug-in knows gets the configuration's value, and the data-formatting settings
        /// are written; with parsingDefaultsOnly, only the driver's-licence parsing settings.
        /// Refused for an unlicensed device, another model's configuration, or a configuration
        /// made for a firmware newer than the device's.
        /// </summary>
        public RSMStatus LoadConfigurationToScanner(RSMScanner device, Scanner configuration, bool parsingDefaultsOnly = false)
        {
            Dictionary<string, string> values;
            XElement dataFormatting;
            RSMStatus status = RSMControl.GetAttributes(device, out values, out dataFormatting);
            if (status != RSMStatus.RSM_RETURN_SUCCESS)
                return status;
            if (!device.IsLicensed)
                return RSMStatus.RSM_RETURN_UNLICENSED;
            ConfigurationCompatibilities compatibility = RSMScannerCompatibility(device, configuration);
            if (compatibility == ConfigurationCompatibilities.MODEL_DIFF_PLUGIN_DIFFERS)
                return RSMStatus.RSM_RETURN_MODEL_MISMATCH;
            if (compatibility == ConfigurationCompatibilities.MODEL_SAME
                && CompareFirmware(device.Firmware, configuration.Plugin.Firmware) == FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_LOWER)
                return RSMStatus.RSM_RETURN_FIRMWARE_TOO_NEW;

            Scanner target = GetScanner(FindPlugin(device.Model, device.Firmware)) ?? configuration;
            Dictionary<string, string> changes = new Dictionary<string, string>();
            if (!parsingDefaultsOnly)
                foreach (Parameter p in configuration.RawParameterDictionary.Values.Where(p => target.RawParameterDictionary.ContainsKey(p.ID)))
                {
                    string value = p.CurrentValue == target.RawParameterDictionary[p.ID].DefaultValue ? null : p.CurrentValue.Value;
                    if (values.ContainsKey(p.ID) ? value == null || new ParameterValue(value) != new ParameterValue(values[p.ID]) : value != null)
                        changes[p.ID] = value;
                }
            return RSMControl.SetAttributes(device, changes, parsingDefaultsOnly ? new[] { configuration.DLParsingParameterCat.ToXml() } : configuration.DataFormattingXml());
        }
    }
}
