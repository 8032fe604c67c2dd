/*
 * xUnit tests of what the manager produces from a configuration: parameter, information, firmware
 * and developer reports, programming barcodes, and e-mails. Programming barcodes are checked by
 * rendering them and decoding the images with ZXing back into ID and value pairs, which must match
 * the scanner's non-default parameters. The e-mail test swaps the manager's resources for a copy
 * whose mail pickup folder is a temp folder and puts the originals back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NGApplicationManager;
using NGSolutionGlobals;
using Xunit;
using ZXing;
using static NGSolutionGlobals.GlobalEnumerations;

[Collection("ApplicationManager")]
public class OutputTests
{
    private static ApplicationManager Manager => ApplicationManager.GetManager();

    /// <summary>A VR-200 (PDF417 and Code 128) or TL-50 (Code 128 only) configuration with a few changed parameters.</summary>
    private static Scanner Changed(string model, string firmware, params string[] idValues)
    {
        Scanner s = Manager.GetScanner(Manager.FindPlugin(model, firmware));
        s.ConfigName = "Front desk";
        for (int i = 0; i < idValues.Length; i += 2)
            s.RawParameterDictionary[idValues[i]].SetCurrentValue(idValues[i + 1]);
        return s;
    }

    /// <summary>
    /// Each image is decoded as BGRA32 pixels, and its text is read as "id=value" entries separated
    /// by ';', so "140=0x02;141=0x00" gives two entries. ToDictionary throws if an ID appears
    /// twice, even across barcodes, so a split configuration must not repeat a parameter.
    /// </summary>
    private static Dictionary<string, string> Decode(IEnumerable<ProgrammingBarcode> barcodes)
    {
        BarcodeReaderGeneric reader = new BarcodeReaderGeneric { Options = { PossibleFormats = new[] { BarcodeFormat.PDF_417, BarcodeFormat.CODE_128 }, TryHarder = true } };
        return barcodes.Select(b => reader.Decode(new RGBLuminanceSource(b.Image.Pixels, b.Image.Width, b.Image.Height, RGBLuminanceSource.BitmapFormat.BGRA32)).Text)
            .SelectMany(t => t.Split(';')).ToDictionary(e => e.Split('=')[0], e => e.Split('=')[1]);
    }

    private static Dictionary<string, string> ChangedValues(Scanner s)
    {
        // Holds only the non-default parameters, normalised by ParameterValue.Normalize, as the
        // expected side of the barcode comparisons.
        return s.RawParameterDictionary.Values.Where(p => !p.IsDefault).ToDictionary(p => p.ID, p => ParameterValue.Normalize(p.CurrentValue.Value));
    }

    [Fact]
    public void ParameterReportMarksExactlyTheChangedParameters()
    {
        Scanner s = Changed("VR-200", "FW-1.4.0", "141", "0x00", "140", "0x02", "310", "0x0B");
        s.ConfigOptionsDictionary["P2"].SetCurrentValue("0x06");
        // Parameter 8 is changed and set back, so it must not be marked as changed.
        s.RawParameterDictionary["8"].SetCurrentValue("0x00");
        s.RawParameterDictionary["8"].SetCurrentValue("0x01");
        ReportSection parameters = Manager.GetReport(LoadDialogType.PARAMETER_REPORT, s).Single(r => r.Heading == "Parameters");
        // Every raw parameter and configuration option has a row; column 5 holds "*" for the
        // changed ones, and the IDs are sorted ordinally, so "140" comes before "141", "310" and
        // "P2".
        Assert.Equal(s.RawParameterDictionary.Count + s.ConfigOptionsDictionary.Count, parameters.Rows.Count);
        Assert.Equal(new[] { "140", "141", "310", "P2" }, parameters.Rows.Where(r => r[5] == "*").Select(r => r[1]).OrderBy(id => id, StringComparer.Ordinal));
        // Column 3 holds the current value and column 4 the default, each as a name with its raw
        // value.
        Assert.Contains(parameters.Rows, r => r[1] == "140" && r[3] == "Low (0x02)" && r[4] == "High (0x00)");
        ReportSection changed = Manager.GetReport(LoadDialogType.INFORMATION_REPORT, s).Single(r => r.Heading == "Changed parameters");
        Assert.Equal(4, changed.Rows.Count);
        Assert.Contains("Cable Connections / Cables / RS-232 Cable", ApplicationManager.ReportText(new List<ReportSection> { changed }));
    }

    [Fact]
    public void FirmwareReportListsTheModelsVersionsAndDeveloperReportEveryParameter()
    {
        Scanner s = Changed("VR-200", "FW-1.4.0", "140", "0x02");
        ReportSection versions = Manager.GetReport(LoadDialogType.FIRMWARE_REPORT, s).Single(r => r.Heading == "Known versions of VR-200");
        // One row per known firmware of the model, joined with '|'; only 1.4.0, the scanner's own,
        // has the third column filled.
        Assert.Equal(new[] { "1.2.0|yes|", "1.4.0|yes|yes", "1.5.0|no|" }, versions.Rows.Select(r => string.Join("|", r)));
        List<ReportSection> developer = Manager.GetReport(LoadDialogType.APPDEVELOPER_REPORT, s);
        Assert.Equal(s.RawParameterDictionary.Count + s.ConfigOptionsDictionary.Count, developer[0].Rows.Count);
        // The developer report's first section gives raw values, with the default in column 3 and
        // the current value in column 4; its second section has one row per dependency rule.
        Assert.Contains(developer[0].Rows, r => r[0] == "140" && r[3] == "0x00" && r[4] == "0x02");
        Assert.Equal(s.DependencyRules.Count, developer[1].Rows.Count);
    }

    [Fact]
    public void ProgrammingBarcodesDecodeToTheChangedValues()
    {
        Scanner s = Changed("VR-200", "FW-1.4.0", "141", "0x00", "140", "0x02", "1755", "0x00 0x03 0x00 0x0F 0x1f 0x4e");
        List<ProgrammingBarcode> barcodes = Manager.GetProgrammingBarcodes(s);
        // A VR-200 puts all changed values into one PDF417 barcode.
        Assert.Equal("PDF417", Assert.Single(barcodes).BarcodeType);
        Assert.Equal(ChangedValues(s), Decode(barcodes));
    }

    [Fact]
    public void OneDimensionalScannerGetsOneBarcodePerParameterAndLongConfigurationsSplit()
    {
        Scanner tallow = Manager.GetScanner(Manager.ScannerPlugIns.Single(p => p.FullName == "TL-50").LatestPlugIn);
        // Sets the first three parameters that have more than one choice to their second choice; a
        // TL-50 then gets one Code 128 barcode per changed parameter.
        foreach (Parameter p in tallow.RawParameterDictionary.Values.Where(p => p.Choices.Count > 1).Take(3))
            p.SetCurrentValue(p.Choices[1].Value);
        List<ProgrammingBarcode> barcodes = Manager.GetProgrammingBarcodes(tallow);
        Assert.Equal(ChangedValues(tallow).Count, barcodes.Count);
        Assert.All(barcodes, b => Assert.Equal("CODE128", b.BarcodeType));
        Assert.Equal(ChangedValues(tallow), Decode(barcodes));

        Scanner vireo = Changed("VR-200", "FW-1.4.0");
        foreach (Parameter p in vireo.RawParameterDictionary.Values)
            p.SetCurrentValue(string.Join(" ", Enumerable.Repeat("0x7e", 6)));
        barcodes = Manager.GetProgrammingBarcodes(vireo);
        Assert.True(barcodes.Count > 1);
        Assert.All(barcodes, b => Assert.True(b.Text.Length <= ApplicationManager.MaxProgrammingBarcodeText));
        Assert.Equal(ChangedValues(vireo), Decode(barcodes));
        // A configuration with no changes gives no barcodes.
        Assert.Empty(Manager.GetProgrammingBarcodes(Changed("VR-200", "FW-1.4.0")));
    }

    [Fact]
    public void EmailsAreWrittenToThePickupFolderWithTheirAttachments()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ApplicationResources original = Manager.Resources;
        XDocument settings = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "appconfig.xml"));
        // The copy differs from the shipped settings only in the mail-pickup folder, so mail goes
        // to files in that folder.
        settings.Root.Element("settings").Element("folders").Element("mail-pickup").Value = folder;
        Directory.CreateDirectory(folder);
        settings.Save(Path.Combine(folder, "appconfig.xml"));
        // The manager is shared, so its Resources is replaced through reflection and set back in
        // finally.
        typeof(ApplicationManager).GetProperty("Resources").SetValue(Manager, new ApplicationResources(Path.Combine(folder, "appconfig.xml")));
        try
        {
            Scanner s = Changed("VR-200", "FW-1.4.0", "141", "0x00");
            Assert.True(Manager.EmailScannerConfiguration(s));
            string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(folder, "*.eml")));
            // The configuration is attached as a .scncfg named after ConfigName.
            Assert.Contains("name=\"Front desk.scncfg\"", mail);
            Assert.Contains("141", mail);

            Assert.True(Manager.Email2DBarcode(s, "VR-200"));
            // Each call writes its own .eml, so the second call makes two in the folder; its
            // attachment is the PDF417 image as a PNG.
            Assert.Equal(2, Directory.GetFiles(folder, "*.eml").Length);
            Assert.Contains(Directory.GetFiles(folder, "*.eml").Select(File.ReadAllText), m => m.Contains("VR-200_PDF417_1.png") && m.Contains("image/png"));
            // A TL-50 reads only Code 128, so no 2D barcode can be mailed for it.
            Assert.False(Manager.Email2DBarcode(Manager.GetScanner(Manager.ScannerPlugIns.Single(p => p.FullName == "TL-50").LatestPlugIn), "TL-50"));
        }
        finally
        {
            typeof(ApplicationManager).GetProperty("Resources").SetValue(Manager, original);
            Directory.Delete(folder, true);
        }
    }
}
