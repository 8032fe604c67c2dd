namespace NGApplicationManager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using NGSolutionGlobals;

    /// <summary>Reads the shipped appconfig.xml.</summary>
    public class ApplicationResources
    {
        private readonly XDocument _Settings;

        public ApplicationResources(string file)
        {
            _Settings = XDocument.Load(file);
        }

        /// <summary>Text of the node at the XPath, or null when there is none.</summary>
        public string GetSettingNode(string xpath)
        {
            return _Settings.XPathSelectElement(xpath)?.Value.Trim();
        }
    }

    /// <summary>Applies what the plug-in says scan tone needs.</summary>
    public class ScanToneManager
    {
        /// <summary>paramGroup is the scan-tone group name (or a ParameterGroup). VALID once every listed parameter is set.</summary>
        public GlobalEnumerations.ScanToneStates SetDependentParametersForScanTone(object paramGroup, Scanner scanner)
        {
            string name = paramGroup as string ?? (paramGroup as ParameterGroup)?.Name ?? "";
            if (!scanner.ScanToneSettings.TryGetValue(name, out Dictionary<string, string> settings) || settings.Keys.Any(id => !scanner.RawParameterDictionary.ContainsKey(id)))
                return GlobalEnumerations.ScanToneStates.INVALID;
            foreach (KeyValuePair<string, string> set in settings)
                scanner.RawParameterDictionary[set.Key].SetCurrentValue(set.Value);
            return GlobalEnumerations.ScanToneStates.VALID;
        }
    }

    /// <summary>The application's single manager: settings, plug-in catalogue, scanner objects and configuration files.</summary>
    public partial class ApplicationManager
    {
        private static ApplicationManager _Manager;

        private ApplicationManager()
        {
            Resources = new ApplicationResources(Path.Combine(AppContext.BaseDirectory, "appconfig.xml"));
            LoadPlugins();
        }

        public static ApplicationManager GetManager()
        {
            if (_Manager == null)
                _Manager = new ApplicationManager();
            return _Manager;
        }

        /// <summary>The main window, set by the start; dialogs use it as owner.</summary>
        public object MainWindowObject { get; set; }
        public ApplicationResources Resources { get; private set; }
        public ScanToneManager ScanTone { get; } = new ScanToneManager();
        /// <summary>Set by whoever opens or closes a DSL tab.</summary>
        public bool IsDSLTabOpen { get; set; }
        public List<ScannerFamily> ScannerFamilies { get; private set; }
        public List<ScannerPlugIn> ScannerPlugIns { get; private set; }

        /// <summary>Absolute path of /appconfig/settings/folders/&lt;name&gt;, relative ones taken from the program folder.</summary>
        public string GetFolder(string name)
        {
            return Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, Resources.GetSettingNode("/appconfig/settings/folders/" + name)));
        }

        /// <summary>Reads the plug-in folder, then the update folder (versions there that are not installed get IsAvailable false).</summary>
        public void LoadPlugins()
        {
            ScannerFamilies = new List<ScannerFamily>();
            ScannerPlugIns = new List<ScannerPlugIn>();
            AddPlugins(GetFolder("plugins"), true);
            AddPlugins(GetFolder("updates"), false);
            foreach (ScannerPlugIn plugIn in ScannerPlugIns)
            {
                plugIn.LatestPlugIn = plugIn.ScannerPlugInVersionList.Values.Where(v => v.IsAvailable).OrderBy(v => v.Firmware, Comparer<string>.Create(CompareVersions)).LastOrDefault();
                if (plugIn.LatestPlugIn != null)
                    plugIn.LatestPlugIn.IsLatest = true;
            }
        }

        private void AddPlugins(string folder, bool installed)
        {
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
            {
                XElement root = XDocument.Load(file).Root;
                string model = (string)root.Attribute("model"), firmware = (string)root.Attribute("firmware"), family = (string)root.Attribute("family");
                string picture = new Uri(Path.Combine(folder, (string)root.Attribute("picture"))).AbsoluteUri;
                ScannerPlugIn plugIn = ScannerPlugIns.FirstOrDefault(p => p.FullName == model);
                if (plugIn == null)
                {
                    plugIn = new ScannerPlugIn { FullName = model, Family = family, Description = (string)root.Attribute("description") ?? "", Picture = picture };
                    ScannerPlugIns.Add(plugIn);
                    ScannerFamily scannerFamily = ScannerFamilies.FirstOrDefault(f => f.Name == family);
                    if (scannerFamily == null)
                        ScannerFamilies.Add(scannerFamily = new ScannerFamily { Name = family, Picture = picture });
                    scannerFamily.Models.Add(new ScannerModel { Name = model, PlugIn = plugIn });
                }
                if (!plugIn.ScannerPlugInVersionList.ContainsKey(firmware))
                    plugIn.ScannerPlugInVersionList.Add(firmware, new ScannerPlugInVersion
                    {
                        FullName = model, Family = family, Firmware = firmware, FirmwareDisplayName = (string)root.Attribute("firmware-name") ?? firmware, Picture = picture,
                        Type = Enum.Parse<GlobalEnumerations.NGPluginTypes>((string)root.Attribute("type") ?? "NORMAL"), FileName = file, IsAvailable = installed
                    });
            }
        }

        /// <summary>The installed plug-in of this model and firmware, or null.</summary>
        public ScannerPlugInVersion FindPlugin(string model, string firmware)
        {
            ScannerPlugIn plugIn = ScannerPlugIns.FirstOrDefault(p => p.FullName == model);
            return plugIn != null && firmware != null && plugIn.ScannerPlugInVersionList.TryGetValue(firmware, out ScannerPlugInVersion v) && v.IsAvailable ? v : null;
        }

        /// <summary>A scanner at the plug-in's defaults; null for a version that is not installed.</summary>
        public Scanner GetScanner(ScannerPlugInVersion plugin)
        {
            if (plugin == null || !plugin.IsAvailable)
                return null;
            return Scanner.FromPlugIn(plugin, XDocument.Load(plugin.FileName).Root);
        }

        /// <summary>
        /// Opens a configuration file. The State tells the outcome: InvalidConfiguration (not a
        /// configuration or damaged), ConfigFileClassUnsupported, ConfigFileVersionUnsupported, DeviceNotFound
        /// (no plug-in of the model), InvalidLoadedConfigurationFirmware (firmware newer than any
        /// installed plug-in; the latest is used), InvalidWithNewerConfigurationData (parameters the
        /// plug-in does not know), Valid.
        /// </summary>
        public Scanner GetScanner(string file)
        {
            XElement root;
            try
            {
                root = XDocument.Load(file).Root;
            }
            catch (Exception)
            {
                return new Scanner();
            }
            if (root.Name != "configuration" || root.Element("plugin") == null)
                return new Scanner();
            if ((string)root.Attribute("class") != Scanner.FileClass)
                return new Scanner { State = GlobalEnumerations.ScannerObjectStates.ConfigFileClassUnsupported };
            if ((string)root.Attribute("format") != Scanner.FileFormat.ToString())
                return new Scanner { State = GlobalEnumerations.ScannerObjectStates.ConfigFileVersionUnsupported };

            string model = (string)root.Element("plugin").Attribute("model"), firmware = (string)root.Element("plugin").Attribute("firmware");
            ScannerPlugInVersion plugin = FindPlugin(model, firmware) ?? ScannerPlugIns.FirstOrDefault(p => p.FullName == model)?.LatestPlugIn;
            if (plugin == null)
                return new Scanner { State = GlobalEnumerations.ScannerObjectStates.DeviceNotFound };
            Scanner scanner = GetScanner(plugin);
            if (plugin.Firmware != firmware)
            {
                scanner.PluginState = GlobalEnumerations.PluginStates.FIRMWARE_MISMATCH;
                if (CompareFirmware(firmware, plugin.Firmware) == GlobalEnumerations.FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_HIGHER)
                    scanner.State = GlobalEnumerations.ScannerObjectStates.InvalidLoadedConfigurationFirmware;
            }
            try
            {
                scanner.LoadConfigurationXml(root);
            }
            catch (Exception)
            {
                return new Scanner();
            }
            scanner.ConfigFileName = file;
            return scanner;
        }

        /// <summary>Writes the configuration file (format: see Scanner.ToConfigurationXml).</summary>
        public GlobalEnumerations.IOReturnCodes SaveScannerConfiguration(Scanner scanner, string path)
        {
            if (File.Exists(path) && File.GetAttributes(path).HasFlag(FileAttributes.ReadOnly))
                return GlobalEnumerations.IOReturnCodes.FILE_READONLY_ERROR;
            try
            {
                scanner.ToConfigurationXml().Save(path);
            }
            catch (UnauthorizedAccessException)
            {
                return GlobalEnumerations.IOReturnCodes.FILE_UNAUTHORIZED_ERROR;
            }
            catch (IOException)
            {
                return GlobalEnumerations.IOReturnCodes.GENERIC_ERROR;
            }
            return GlobalEnumerations.IOReturnCodes.NOERROR;
        }

        /// <summary>Writes the configuration to a temporary file; returns its path, or null when it could not be written.</summary>
        public string SaveScannerConfiguration(Scanner scanner)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Resources.GetSettingNode("/appconfig/settings/file/configuration/extension"));
            return SaveScannerConfiguration(scanner, path) == GlobalEnumerations.IOReturnCodes.NOERROR ? path : null;
        }

        /// <summary>Compares firmware by its numbers in order (then as text). "Gateway" is the device.</summary>
        public GlobalEnumerations.FirmwareCompareReturnCodes CompareFirmware(string deviceFirmware, string configurationFirmware)
        {
            if (string.IsNullOrWhiteSpace(deviceFirmware) || string.IsNullOrWhiteSpace(configurationFirmware))
                return GlobalEnumerations.FirmwareCompareReturnCodes.BAD_PARAMETERS;
            int result = CompareVersions(deviceFirmware, configurationFirmware);
            return result > 0 ? GlobalEnumerations.FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_HIGHER
                : result < 0 ? GlobalEnumerations.FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_LOWER
                : GlobalEnumerations.FirmwareCompareReturnCodes.FIRMWARE_IS_SAME;
        }

        private static int CompareVersions(string a, string b)
        {
            int[] x = Regex.Matches(a, @"\d+").Select(m => int.Parse(m.Value)).ToArray(), y = Regex.Matches(b, @"\d+").Select(m => int.Parse(m.Value)).ToArray();
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
                if (x[i] != y[i])
                    return x[i].CompareTo(y[i]);
            return x.Length != y.Length ? x.Length.CompareTo(y.Length) : string.CompareOrdinal(a, b);
        }

        public bool Is2DBarcodeTypeSupported(Scanner scanner)
        {
            return scanner.SupportedProgrammingBarcodeTypes.Values.Any(d => d >= 2);
        }

        /// <summary>A cable value ("135") in one form: lower-case bytes, single spaces, padded with "0x00" to every cable slot.</summary>
        public string FillBuffer(string value)
        {
            List<string> bytes = ParameterValue.Normalize(value).Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            while (bytes.Count < Scanner.CableSlotCount)
                bytes.Add("0x00");
            return string.Join(" ", bytes);
        }

        /// <summary>
        /// The cables of a "135" value, in slot order: cable name (NUL-padded by slot number so
        /// that every slot has its own key) to the IDs of that cable's parameters.
        /// </summary>
        public Dictionary<string, List<string>> AddDefaultCables(string value, Scanner scanner)
        {
            Dictionary<string, List<string>> cables = new Dictionary<string, List<string>>();
            foreach (KeyValuePair<int, string> slot in scanner.DecodeCables(value))
            {
                ParameterGroup group = scanner.CableGroups().FirstOrDefault(g => g.Name == slot.Value);
                cables.Add(slot.Value + new string('\0', slot.Key), group == null ? new List<string>() : group.Items.Select(i => i.Item).OfType<Parameter>().Select(p => p.ID).ToList());
            }
            return cables;
        }
    }
}
