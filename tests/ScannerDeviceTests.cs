/*
 * xUnit tests of reading scanners through RSMControl and loading configurations into them. xUnit
 * creates a class instance per test, so the constructor copies the simulated scanner files into a
 * new temp folder and points the shared manager's RSMControl at it, and Dispose clears RSMControl
 * and deletes the folder afterwards. The tests change a device by editing its XML file with Edit
 * or Device and check what GetScanner, RSMScannerCompatibility and LoadConfigurationToScanner make
 * of it, or what a load wrote into the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NGApplicationManager;
using NGScannerCommunication;
using NGSolutionGlobals;
using Xunit;
using static NGSolutionGlobals.GlobalEnumerations;

/// <summary>Each test works on a fresh temp copy of the shipped simulated scanners.</summary>
[Collection("ApplicationManager")]
public class ScannerDeviceTests : IDisposable
{
    private static ApplicationManager Manager => ApplicationManager.GetManager();
    /// <summary>
    /// A random name per instance keeps each test's copies apart.
    /// </summary>
    private readonly string _Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public ScannerDeviceTests()
    {
        Directory.CreateDirectory(_Folder);
        foreach (string file in Directory.GetFiles(Manager.GetFolder("scanners")))
            File.Copy(file, Path.Combine(_Folder, Path.GetFileName(file)));
        Manager.RSMControl = new RSMControl(_Folder);
    }

    public void Dispose()
    {
        Manager.RSMControl = null;
        Directory.Delete(_Folder, true);
    }

    /// <summary>
    /// Lists the devices again on every call, so edits made to the files beforehand are read;
    /// Single throws if the serial number is missing or appears twice.
    /// </summary>
    private RSMScanner Usb(string serial)
    {
        List<RSMScanner> scanners;
        Manager.RSMControl.GetLocalScanners(out scanners);
        return scanners.Single(s => s.SerialNumber == serial);
    }

    /// <summary>
    /// Changes one attribute of the device file's root element, such as its firmware.
    /// </summary>
    private void Edit(string file, string attribute, string value)
    {
        XDocument doc = XDocument.Load(Path.Combine(_Folder, file));
        doc.Root.SetAttributeValue(attribute, value);
        doc.Save(Path.Combine(_Folder, file));
    }

    private XElement Device(string file) => XDocument.Load(Path.Combine(_Folder, file)).Root;

    [Fact]
    public void ListsUsbScannersAndSerialScannersApart()
    {
        List<RSMScanner> usb;
        List<SPCIScanner> serial;
        Assert.Equal(RSMStatus.RSM_RETURN_SUCCESS, Manager.RSMControl.GetLocalScanners(out usb));
        // The USB list holds the three USB files' devices, sorted here so the order of listing
        // does not matter.
        Assert.Equal(new[] { "QX900-0007", "VR200-0001", "VR200-0002" }, usb.Select(s => s.SerialNumber).OrderBy(s => s));
        Assert.Equal(RSMStatus.RSM_RETURN_SUCCESS, Manager.RSMControl.GetSerialScanners(out serial));
        Assert.Equal(3, serial.Single().PortNumber);
        Assert.Equal("TL-50", serial.Single().Model);
        // A folder that does not exist gives RSM_RETURN_FAILURE with an empty list, not null.
        Assert.Equal(RSMStatus.RSM_RETURN_FAILURE, new RSMControl(Path.Combine(_Folder, "none")).GetLocalScanners(out usb));
        Assert.Empty(usb);
    }

    [Fact]
    public void ReadingAScannerGivesItsValues()
    {
        Scanner s = Manager.GetScanner(Usb("VR200-0001"));
        Assert.Equal(ScannerObjectStates.Valid, s.State);
        Assert.Equal("FW-1.4.0", s.Plugin.Firmware);
        Assert.Equal("0x02", s.RawParameterDictionary["140"].CurrentValue.Value);
        Assert.Equal("0x00", s.RawParameterDictionary["141"].CurrentValue.Value);
        Assert.True(s.RawParameterDictionary["8"].IsDefault);
        Assert.False(s.IsCableSettingChanged);

        List<SPCIScanner> serial;
        Manager.RSMControl.GetSerialScanners(out serial);
        Scanner t = Manager.GetScanner(serial.Single());
        Assert.Equal(ScannerObjectStates.Valid, t.State);
        Assert.Equal("0x1e", t.RawParameterDictionary["611"].CurrentValue.Value);
    }

    [Fact]
    public void UnknownOrUnlicensedScannerGetsItsState()
    {
        // QX900 has no plug-in, so it is reported as DeviceNotFound.
        Assert.Equal(ScannerObjectStates.DeviceNotFound, Manager.GetScanner(Usb("QX900-0007")).State);

        // A firmware that no plug-in has makes the configuration invalid.
        Edit("usb-VR200-0001.xml", "firmware", "FW-9.0.0");
        Assert.Equal(ScannerObjectStates.InvalidConfiguration, Manager.GetScanner(Usb("VR200-0001")).State);

        RSMScanner device = Usb("VR200-0002");
        Scanner s = Manager.GetScanner(device);
        Assert.Equal(ScannerObjectStates.ScannedDeviceUnlicensed, s.State);
        // An unlicensed device's values are not read, so its parameters stay at their defaults.
        Assert.True(s.RawParameterDictionary["140"].IsDefault);
        // The file text is kept so that the refused load can be shown to have written nothing.
        string before = Device("usb-VR200-0002.xml").ToString();
        Assert.Equal(RSMStatus.RSM_RETURN_UNLICENSED, Manager.LoadConfigurationToScanner(device, Manager.GetScanner(Manager.FindPlugin("VR-200", "FW-1.4.0"))));
        Assert.Equal(before, Device("usb-VR200-0002.xml").ToString());

        File.Delete(Path.Combine(_Folder, "usb-VR200-0002.xml"));
        // The device object outlives its file; reading it again gives DeviceNotFound.
        Assert.Equal(ScannerObjectStates.DeviceNotFound, Manager.GetScanner(device).State);
    }

    [Fact]
    public void UnknownDeviceValueMarksTheScannerAndOlderFileFirmwareIsKeptForTheLoadCheck()
    {
        XElement root = Device("usb-VR200-0001.xml");
        // A parameter ID that the plug-in does not know marks the scanner as holding newer
        // configuration data.
        root.Add(new XElement("param", new XAttribute("id", "9999"), new XAttribute("value", "0x01")));
        root.Save(Path.Combine(_Folder, "usb-VR200-0001.xml"));
        Assert.Equal(ScannerObjectStates.InvalidWithNewerConfigurationData, Manager.GetScanner(Usb("VR200-0001")).State);

        // A file made for a firmware that is not installed opens with the latest plug-in; the
        // load-to-scanner check compares the device with the file's own firmware.
        string file = Path.Combine(_Folder, "old.scncfg");
        // Replace changes every occurrence of FW-1.4.0 in the XML text, so the file names FW-1.3.0
        // throughout.
        File.WriteAllText(file, Manager.GetScanner(Manager.FindPlugin("VR-200", "FW-1.4.0")).ToConfigurationXml().ToString().Replace("FW-1.4.0", "FW-1.3.0"));
        Scanner opened = Manager.GetScanner(file);
        Assert.Equal(PluginStates.FIRMWARE_MISMATCH, opened.PluginState);
        Assert.Equal(ConfigurationCompatibilities.MODEL_SAME, Manager.RSMScannerCompatibility(Usb("VR200-0001"), opened));
        // The incompatible-data lookup reads the firmware from the file itself, not from the
        // plug-in it was opened with.
        Assert.Equal("FW-1.3.0", Manager.GetIncompatibleMDFData(file)[IncompatibleMDFInfo.FIRMWARE]);
    }

    [Fact]
    public void UnknownCableIsPutBackToTheDefault()
    {
        XElement root = Device("usb-VR200-0001.xml");
        // A cable value that the plug-in does not know is set back to its default, and
        // IsCableSettingChanged records that this happened.
        root.Add(new XElement("param", new XAttribute("id", "135"), new XAttribute("value", "0x09 0x01 0x00 0x00")));
        root.Save(Path.Combine(_Folder, "usb-VR200-0001.xml"));
        Scanner s = Manager.GetScanner(Usb("VR200-0001"));
        Assert.True(s.IsCableSettingChanged);
        Assert.True(s.RawParameterDictionary["135"].IsDefault);
        Assert.Equal("USB", s.RebootDefaultCable);
    }

    [Fact]
    public void LoadingAConfigurationChangesTheScannersValues()
    {
        Scanner configuration = Manager.GetScanner(Manager.FindPlugin("VR-200", "FW-1.4.0"));
        configuration.RawParameterDictionary["140"].SetCurrentValue("0x01");
        configuration.RawParameterDictionary["8"].SetCurrentValue("0x00");
        RSMScanner device = Usb("VR200-0001");
        Assert.Equal(RSMStatus.RSM_RETURN_SUCCESS, Manager.LoadConfigurationToScanner(device, configuration));

        Dictionary<string, string> values = Device("usb-VR200-0001.xml").Elements("param").ToDictionary(p => (string)p.Attribute("id"), p => (string)p.Attribute("value"));
        // Only the two changed parameters are in the file afterwards, and 141, which the device
        // had at 0x00, is gone, so a load replaces the device's parameters rather than merging
        // with them.
        Assert.Equal(new Dictionary<string, string> { ["140"] = "0x01", ["8"] = "0x00" }, values);
        Assert.NotNull(Device("usb-VR200-0001.xml").Element("dataformatting"));
        Scanner s = Manager.GetScanner(device);
        Assert.Equal("0x01", s.RawParameterDictionary["140"].CurrentValue.Value);
        Assert.True(s.RawParameterDictionary["141"].IsDefault);

        // The parsing defaults leave the parameters as they are.
        configuration.RawParameterDictionary["140"].SetCurrentValue("0x02");
        // The third argument is true; 140 keeps the 0x01 written by the first load although the
        // configuration now holds 0x02.
        Assert.Equal(RSMStatus.RSM_RETURN_SUCCESS, Manager.LoadConfigurationToScanner(device, configuration, true));
        Assert.Equal("0x01", Manager.GetScanner(device).RawParameterDictionary["140"].CurrentValue.Value);
    }

    [Fact]
    public void FirmwareTooNewOrAnotherModelIsRefused()
    {
        Scanner configuration = Manager.GetScanner(Manager.FindPlugin("VR-200", "FW-1.4.0"));
        configuration.RawParameterDictionary["140"].SetCurrentValue("0x01");
        // The device runs FW-1.2.0, older than the FW-1.4.0 configuration, so the load is refused
        // as FIRMWARE_TOO_NEW; the file text is read after this edit so the final assert checks
        // that neither refusal wrote to it.
        Edit("usb-VR200-0001.xml", "firmware", "FW-1.2.0");
        string before = Device("usb-VR200-0001.xml").ToString();
        Assert.Equal(RSMStatus.RSM_RETURN_FIRMWARE_TOO_NEW, Manager.LoadConfigurationToScanner(Usb("VR200-0001"), configuration));

        List<SPCIScanner> serial;
        Manager.RSMControl.GetSerialScanners(out serial);
        // The serial device is a TL-50, so a VR-200 configuration is reported as another model and
        // its load is refused as a model mismatch.
        Assert.Equal(ConfigurationCompatibilities.MODEL_DIFF_PLUGIN_DIFFERS, Manager.RSMScannerCompatibility(serial.Single(), configuration));
        Assert.Equal(RSMStatus.RSM_RETURN_MODEL_MISMATCH, Manager.LoadConfigurationToScanner(serial.Single(), configuration));
        Assert.Equal(before, Device("usb-VR200-0001.xml").ToString());
    }
}
