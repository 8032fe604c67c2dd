/*
 * Checks how scanner objects built from installed plug-ins behave in the shared application
 * manager: their defaults, parameter rules, saving and reopening configuration files, open and
 * save failures, cable slots, firmware comparison, scan tone and decode-image code selection.
 * Every scanner comes from NewScanner, which resolves a plug-in version with FindPlugin and passes
 * it to GetScanner, so each test starts from the catalogue the manager has loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NGApplicationManager;
using NGSolutionGlobals;
using Xunit;
using static NGSolutionGlobals.GlobalEnumerations;

/// <summary>
/// Sharing this collection keeps xUnit from running these tests alongside the update tests, which
/// swap the manager's resources and reload its plug-ins.
/// </summary>
[Collection("ApplicationManager")]
public class ScannerModelTests
{
    private static ApplicationManager Manager => ApplicationManager.GetManager();

    /// <summary>
    /// Defaults to VR-200 at FW-1.4.0, which the first test confirms is that model's latest
    /// available version.
    /// </summary>
    private static Scanner NewScanner(string model = "VR-200", string firmware = "FW-1.4.0")
    {
        return Manager.GetScanner(Manager.FindPlugin(model, firmware));
    }

    [Fact]
    public void PlugInBecomesScannerAtItsDefaults()
    {
        ScannerPlugIn vireo = Manager.ScannerPlugIns.Single(p => p.FullName == "VR-200");
        Assert.Equal("FW-1.4.0", vireo.LatestPlugIn.Firmware);
        // FW-1.5.0 is in the catalogue but unavailable, so GetScanner returns no scanner for it
        // further down.
        Assert.False(vireo.ScannerPlugInVersionList["FW-1.5.0"].IsAvailable);
        Assert.Equal(new[] { "Tallow", "Vireo" }, Manager.ScannerFamilies.Select(f => f.Name).OrderBy(n => n));

        Scanner s = NewScanner();
        Assert.Equal(ScannerObjectStates.Valid, s.State);
        Assert.Equal("0x00", s.RawParameterDictionary["140"].CurrentValue.Value);
        // A fresh scanner varies from defaults in no group, and the HIDDEN group is not listed at
        // all.
        Assert.All(s.RawParameterGroups.Values, g => Assert.Equal(0, g.VariationFromDefault));
        Assert.False(s.RawParameterGroups.ContainsKey("HIDDEN"));
        Assert.Equal("USB", s.DefaultCables[1]);
        Assert.Equal("USB", s.RebootDefaultCable);
        Assert.True(s.IsMDFSupported && Manager.Is2DBarcodeTypeSupported(s));
        Assert.False(Manager.Is2DBarcodeTypeSupported(NewScanner("TL-50", "FW-2.0.1")));
        Assert.Null(Manager.GetScanner(vireo.ScannerPlugInVersionList["FW-1.5.0"]));
    }

    [Fact]
    public void ChangingParameterAppliesRuleAndCountsVariation()
    {
        Scanner s = NewScanner();
        // The new value is stored before SetParamValues_NewValue is called, which returns only the
        // parameters its rule changed: 141 at 0x00 forces 140 from 0x00 to 0x02, so GENERAL then
        // varies by 2.
        s.RawParameterDictionary["141"].SetCurrentValue("0x00");
        Dictionary<string, Parameter> changed = TriggerParameterSettings.SetParamValues_NewValue("141", "0x00", ref s);
        Assert.Equal("0x02", changed["140"].CurrentValue.Value);
        Assert.Equal(2, s.RawParameterGroups["GENERAL"].VariationFromDefault);
        Assert.Equal(ConfigurablePropertySettings.DISABLED, TriggerParameterSettings.SetControlProperties("141", "0x00", ref s)["140"]);

        // Undoing follows the same order: store 0x01 first, then pass the previous value 0x00, so
        // 140 returns to its default and the count drops back to 0.
        s.RawParameterDictionary["141"].SetCurrentValue("0x01");
        changed = TriggerParameterSettings.SetParamValues_PrevValue("141", "0x00", ref s);
        Assert.True(changed["140"].IsDefault);
        Assert.Equal(0, s.RawParameterGroups["GENERAL"].VariationFromDefault);
        Assert.Equal(ConfigurablePropertySettings.ENABLED, TriggerParameterSettings.SetControlProperties("141", "0x01", ref s)["140"]);
        Assert.Empty(TriggerParameterSettings.SetParamValues_NewValue("141", "0x01", ref s));
    }

    /// <summary>
    /// Yields one theory case per available plug-in version, so the save test covers every
    /// installed model and not only VR-200.
    /// </summary>
    public static IEnumerable<object[]> InstalledPlugIns => Manager.ScannerPlugIns.SelectMany(p => p.ScannerPlugInVersionList.Values).Where(v => v.IsAvailable).Select(v => new object[] { v.FullName, v.Firmware });

    [Theory]
    [MemberData(nameof(InstalledPlugIns))]
    public void SavedConfigurationOpensEqual(string model, string firmware)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Scanner s = NewScanner(model, firmware);
        s.ConfigName = "Front desk";
        s.Notes = "Line one\nLine two";
        s.RawParameterDictionary["310"].SetCurrentValue("0x0b");
        s.ConfigOptionsDictionary["P1"].SetCurrentValue("0x01");
        s.ConfiguredCables[2] = "RS232";
        // Models without a decode-image configuration skip these steps and the later comparison
        // through null propagation.
        s.DecodeImageConfiguration?.SetSelectedBarcodes(new List<string> { "PDF417" });
        s.DecodeImageConfiguration?.CodeParameter.SetCurrentValue("0x00 0x0f 0x1f 0x4e 0x1f 0x4e");
        string path = Path.Combine(folder, "desk.scncfg");

        Assert.Equal(IOReturnCodes.NOERROR, Manager.SaveScannerConfiguration(s, path));
        Scanner opened = Manager.GetScanner(path);

        Assert.Equal(ScannerObjectStates.Valid, opened.State);
        Assert.Equal(path, opened.ConfigFileName);
        Assert.Equal(s.ToConfigurationXml().ToString(), opened.ToConfigurationXml().ToString());
        Assert.Equal(1, opened.RawParameterGroups["CABLE"].VariationFromDefault);
        Assert.Equal(s.DecodeImageConfiguration?.GetStateOfCodeSelection(), opened.DecodeImageConfiguration?.GetStateOfCodeSelection());
        // The overload without a path still writes a file and returns its path.
        Assert.True(File.Exists(Manager.SaveScannerConfiguration(s)));
    }

    [Fact]
    public void EachOpeningFailureSetsItsState()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        ScannerObjectStates Open(string text)
        {
            string path = Path.Combine(folder, Path.GetRandomFileName());
            File.WriteAllText(path, text);
            return Manager.GetScanner(path).State;
        }
        // Each case below alters one piece of a valid default VR-200 configuration and checks the
        // state that results.
        string good = NewScanner().ToConfigurationXml().ToString();

        Assert.Equal(ScannerObjectStates.InvalidConfiguration, Open("not xml"));
        Assert.Equal(ScannerObjectStates.InvalidConfiguration, Open(System.Text.RegularExpressions.Regex.Replace(good, "<modified>.*</modified>", "<modified>x</modified>")));
        Assert.Equal(ScannerObjectStates.ConfigFileClassUnsupported, Open(good.Replace(Scanner.FileClass, "other")));
        Assert.Equal(ScannerObjectStates.ConfigFileVersionUnsupported, Open(good.Replace("format=\"1\"", "format=\"2\"")));
        Assert.Equal(ScannerObjectStates.DeviceNotFound, Open(good.Replace("VR-200", "XX-1")));
        // Firmware newer than any installed version fails, while an older one still opens as
        // valid.
        Assert.Equal(ScannerObjectStates.InvalidLoadedConfigurationFirmware, Open(good.Replace("FW-1.4.0", "FW-9.0.0")));
        Assert.Equal(ScannerObjectStates.Valid, Open(good.Replace("FW-1.4.0", "FW-1.3.0")));
        // This relies on a default scanner writing an empty parameters element; a parameter id the
        // plug-in does not define then gives InvalidWithNewerConfigurationData.
        Assert.Equal(ScannerObjectStates.InvalidWithNewerConfigurationData, Open(good.Replace("<parameters />", "<parameters><param id=\"9999\" value=\"0x01\" /></parameters>")));
    }

    [Fact]
    public void SaveToReadOnlyOrMissingPlaceReturnsItsCode()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string path = Path.Combine(folder, "locked.scncfg");
        // An existing read-only file gives FILE_READONLY_ERROR, while a path inside a missing
        // folder gives GENERIC_ERROR.
        File.WriteAllText(path, "");
        File.SetAttributes(path, FileAttributes.ReadOnly);

        Assert.Equal(IOReturnCodes.FILE_READONLY_ERROR, Manager.SaveScannerConfiguration(NewScanner(), path));
        Assert.Equal(IOReturnCodes.GENERIC_ERROR, Manager.SaveScannerConfiguration(NewScanner(), Path.Combine(folder, "none", "x.scncfg")));
    }

    [Fact]
    public void CableValuesAreFilledAndDecodedBySlot()
    {
        Scanner s = NewScanner();
        // FillBuffer normalizes spacing and case and pads to four bytes, so 0x02  0X01 becomes
        // 0x02 0x01 0x00 0x00.
        Assert.Equal("0x02 0x01 0x00 0x00", Manager.FillBuffer("0x02  0X01"));
        Dictionary<string, List<string>> cables = Manager.AddDefaultCables(Manager.FillBuffer("0x02 0x01 0x03"), s);
        // Keys follow slot order and are trimmed of NUL padding; the padded fourth byte maps to an
        // empty name.
        Assert.Equal(new[] { "RS232", "USB", "KBW", "" }, cables.Keys.Select(k => k.Trim('\0')));
        Assert.Equal(new[] { "301", "302" }, cables.Values.ElementAt(1));

        // Resetting the RS232 group restores parameter 310 and also puts the configured cables
        // back to their defaults.
        s.RawParameterDictionary["310"].SetCurrentValue("0x07");
        s.SetGroupSettingsToDefault("RS232");
        Assert.True(s.RawParameterDictionary["310"].IsDefault);
        Assert.True(s.ConfiguredCables.EqualSortedDict(s.DefaultCables));
    }

    [Fact]
    public void FirmwareComparesByNumbers()
    {
        // Versions compare by number, so 1.10 is higher than 1.9 even though it sorts lower as
        // text; an empty argument gives BAD_PARAMETERS.
        Assert.Equal(FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_HIGHER, Manager.CompareFirmware("FW-1.10.0", "FW-1.9.0"));
        Assert.Equal(FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_LOWER, Manager.CompareFirmware("FW-1.2.0", "FW-1.4.0"));
        Assert.Equal(FirmwareCompareReturnCodes.FIRMWARE_IS_SAME, Manager.CompareFirmware("FW-1.4.0", "FW-1.4.0"));
        Assert.Equal(FirmwareCompareReturnCodes.BAD_PARAMETERS, Manager.CompareFirmware("", "FW-1.4.0"));
    }

    [Fact]
    public void ScanToneSetsItsDependentParameters()
    {
        Scanner s = NewScanner();
        Assert.Equal(ScanToneStates.VALID, Manager.ScanTone.SetDependentParametersForScanTone("SCANTONE", s));
        Assert.Equal("0x01", s.RawParameterDictionary["138"].CurrentValue.Value);
        Assert.Equal(ScanToneStates.INVALID, Manager.ScanTone.SetDependentParametersForScanTone("NONE", s));
    }

    [Fact]
    public void SlowestDecodeImageKeepsKnownCodesUpToTheMaximum()
    {
        Scanner s = NewScanner();
        DecodeImageConfiguration sdi = s.DecodeImageConfiguration;
        Assert.Equal("None", sdi.GetStateOfCodeSelection());
        // Unknown names and duplicates are dropped and the raw code value is shown as Code 128,
        // which leaves three codes in input order.
        sdi.SetSelectedBarcodes(new List<string> { "PDF417", "0x00 0x03", "Nope", "PDF417", "UPC-A" });
        Assert.Equal("PDF417, Code 128, UPC-A", sdi.GetStateOfCodeSelection());

        // ReadSelection reloads the selection from parameter 1755, written directly here, so only
        // UPC-A is left and the change is reported.
        s.RawParameterDictionary["1755"].SetCurrentValue("0x00 0x01 0x1f 0x4e 0x1f 0x4e");
        sdi.ReadSelection();
        Assert.Equal("UPC-A", sdi.GetStateOfCodeSelection());
        Assert.True(sdi.IsSDICodeTypeChanged());
    }
}
