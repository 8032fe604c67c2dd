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

/// <summary>The path of "Load to Scanner": temp configuration file, read back, checked, loaded into a fresh copy of the simulated scanners.</summary>
[Collection("ApplicationManager")]
public class LoadToScannerTests : IDisposable
{
    private static ApplicationManager Manager => ApplicationManager.GetManager();
    private readonly string _Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public LoadToScannerTests()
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

    [Fact]
    public void SavedConfigurationReadBackIsLoadedIntoTheChosenScanner()
    {
        Scanner edited = Manager.GetScanner(Manager.FindPlugin("VR-200", "FW-1.4.0"));
        edited.RawParameterDictionary["140"].SetCurrentValue("0x01");
        string file = Manager.SaveScannerConfiguration(edited);
        FindScannerFlow flow = new FindScannerFlow { Conntext = ScannerContext.CONFIGMANAGER, Mode = FindScannerMode.LOADCONFIG, ConfigurationFile = file, ScannerObject = Manager.GetScanner(file) };

        List<RSMScanner> scanners;
        Manager.RSMControl.GetLocalScanners(out scanners);
        RSMScanner device = scanners.Single(s => s.Model == "VR-200");
        Assert.Equal(ConfigurationCompatibilities.MODEL_SAME, Manager.RSMScannerCompatibility(device, flow.ScannerObject));
        Assert.Equal(RSMStatus.RSM_RETURN_SUCCESS, Manager.LoadConfigurationToScanner(device, flow.ScannerObject));
        // 140 takes the configuration's value; 141, at its default there, is cleared on the device.
        Dictionary<string, string> values = XDocument.Load(Path.Combine(_Folder, "usb-VR200-0001.xml")).Root.Elements("param").ToDictionary(p => (string)p.Attribute("id"), p => (string)p.Attribute("value"));
        Assert.Equal(new Dictionary<string, string> { ["140"] = "0x01" }, values);

        // The scanner with no installed plug-in is another model: refused, its file unchanged.
        RSMScanner other = scanners.Single(s => s.Model == "QX-900");
        string before = File.ReadAllText(Path.Combine(_Folder, "usb-QX900-0007.xml"));
        Assert.Equal(RSMStatus.RSM_RETURN_MODEL_MISMATCH, Manager.LoadConfigurationToScanner(other, flow.ScannerObject));
        Assert.Equal(before, File.ReadAllText(Path.Combine(_Folder, "usb-QX900-0007.xml")));
    }
}
