/*
 * xUnit tests of a scanner's data formatting categories: ADF rules and actions with their memory
 * limits, MDF multicode rules and the preferred symbol, DL parsing output fields, UDI output
 * fields, the ADF rule library with its import and export, and a save-and-open round trip of all
 * of them. Every test works through the one ApplicationManager returned by GetManager and builds
 * its scanners from the VR-200 plug-in. The library test changes state that the manager keeps
 * between tests, so it saves that state first and writes it back in finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NGApplicationManager;
using NGSolutionGlobals;
using Xunit;
using static NGSolutionGlobals.GlobalEnumerations;

/// <summary>
/// xUnit runs classes of the same named collection one after another, so tests that share the
/// manager never run at the same time.
/// </summary>
[Collection("ApplicationManager")]
public class DataFormattingTests
{
    private static ApplicationManager Manager => ApplicationManager.GetManager();

    /// <summary>
    /// The firmware defaults to FW-1.4.0; passing FW-1.2.0 picks an older plug-in that lacks some
    /// action types, such as "pause".
    /// </summary>
    private static Scanner NewScanner(string firmware = "FW-1.4.0") => Manager.GetScanner(Manager.FindPlugin("VR-200", firmware));

    /// <summary>
    /// Clones the template from the rule's GlobalData before setting Value, so the entry in
    /// ActionTypes is not the object that gets the value.
    /// </summary>
    private static ADFAction Action(ADFRule rule, string type, string value = null)
    {
        ADFAction a = rule.GlobalData.ActionTypes[type].Clone();
        a.Value = value;
        return a;
    }

    /// <summary>
    /// Returns null when the first rule set refuses the rule, which the memory test uses to detect
    /// that even an empty rule no longer fits. AddRule takes the rule by ref, so the returned
    /// reference is whatever AddRule left in it.
    /// </summary>
    private static ADFRule NewScannerRule(ADFParaCat cat)
    {
        ADFGlobalData data = cat.GlobalData;
        ADFRule rule = new ADFRule(ref data, false);
        return cat.RuleSets[0].AddRule(ref rule) == ADFReturnCodes.Success ? rule : null;
    }

    [Fact]
    public void RuleGainsAndLosesActionsWithinMemory()
    {
        ADFParaCat cat = NewScanner().ADFParameterCat;
        ADFRule rule = NewScannerRule(cat);
        // A 40-character send-text takes 41 of the rule's 48 action bytes, so the next send-text
        // of 10 characters (11 bytes, 52 in total) is refused, while the one-byte send-enter still
        // fits (42).
        Assert.Equal(ADFReturnCodes.Success, rule.AddAction(Action(rule, "send-text", new string('x', 40))));
        Assert.Equal(ADFReturnCodes.CannotExceedActionMemory, rule.AddAction(Action(rule, "send-text", "0123456789")));
        Assert.Equal(ADFReturnCodes.Success, rule.InsertAction(0, Action(rule, "send-enter")));
        // A 25-character match string does not fit, and a null entry in the barcode list is
        // refused as InvalidData.
        Assert.Equal(ADFReturnCodes.CannotExceedMemory, rule.SetStringToMatch(new string('a', 25)));
        Assert.Equal(ADFReturnCodes.InvalidData, rule.SetSelectedBarcodes(new List<ADFBarcode> { null }));
        // Removes the send-enter inserted at index 0, leaving the single send-text, so utilisation
        // is 41 × 100 / 48 ≈ 85.417 percent.
        rule.RemoveAction(0);
        Assert.Equal("Send text", rule.ADFActions.Single().Name);
        Assert.Equal(41.0 * 100 / 48, rule.ActionMemoryUtilizedPercentage, 3);

        // 4 rules of 45 bytes + a new rule's 4-byte header leave 16 of the 200 bytes.
        for (int i = 0; i < 3; i++)
            NewScannerRule(cat).AddAction(Action(rule, "send-text", new string('x', 40)));
        // The empty fifth rule brings the category to 4 × 45 + 4 = 184 bytes.
        ADFRule last = NewScannerRule(cat);
        Assert.Equal(184, cat.MemoryUtilized);
        // A 20-character send-text needs 21 bytes and only 16 are left; 12 characters need 13,
        // reaching 197, so a further rule's 4-byte header would make 201 and is refused.
        Assert.Equal(ADFReturnCodes.CannotExceedTotalRuleMemory, last.AddAction(Action(last, "send-text", new string('x', 20))));
        Assert.Equal(ADFReturnCodes.Success, last.AddAction(Action(last, "send-text", new string('x', 12))));
        Assert.Null(NewScannerRule(cat));
        Assert.False(cat.IsDefault);
    }

    /// <summary>
    /// Whether an action can be pasted depends on the rule's plug-in: "pause" exists for FW-1.4.0
    /// but not for FW-1.2.0.
    /// </summary>
    [Fact]
    public void PastedActionFitsOnlyARuleWhosePlugInHasItsType()
    {
        ADFRule newer = NewScannerRule(NewScanner().ADFParameterCat), older = NewScannerRule(NewScanner("FW-1.2.0").ADFParameterCat);
        ADFAction pause = Action(newer, "pause", "5");
        Assert.True(newer.HasActionType(pause));
        Assert.False(older.HasActionType(pause));
    }

    [Fact]
    public void OnlyRulesMakeTheADFAndMDFCategoriesNonDefaultAndNoneClearsThem()
    {
        Scanner scanner = NewScanner();
        // The setting and the prefix alone leave both categories default; only the rules added
        // below change that.
        scanner.ADFParameterCat.ADFSetting = DataFormattingSettings.COMPLEX_EXISTING;
        scanner.ADFParameterCat.Prefix = "<";
        scanner.MDFParameterCat.MDFSetting = DataFormattingSettings.MDF_GENERIC;
        Assert.True(scanner.ADFParameterCat.IsDefault && scanner.MDFParameterCat.IsDefault);
        NewScannerRule(scanner.ADFParameterCat);
        scanner.MDFParameterCat.RuleSets[0].AddRule(new MDFRule { Name = "Pair", Barcodes = { "Code 128" } });
        Assert.False(scanner.ADFParameterCat.IsDefault || scanner.MDFParameterCat.IsDefault);
        scanner.ClearAdvancedFormattingSettings();
        Assert.True(scanner.ADFParameterCat.IsDefault && scanner.MDFParameterCat.IsDefault);
    }

    [Fact]
    public void CancelPutsBackTheBackedUpADFAndMDFRules()
    {
        Scanner scanner = NewScanner();
        DataFormattingSettings adfSetting = scanner.ADFParameterCat.ADFSetting, mdfSetting = scanner.MDFParameterCat.MDFSetting;
        // Both backups must come before the changes, because Restore puts back whatever state was
        // backed up last.
        scanner.ADFParameterCat.BackupModifyDataState();
        scanner.MDFParameterCat.BackupMDFDataState();
        scanner.ADFParameterCat.ADFSetting = DataFormattingSettings.ADV_TEMPLATE_EXTENDED;
        NewScannerRule(scanner.ADFParameterCat);
        scanner.MDFParameterCat.MDFSetting = DataFormattingSettings.MDF_GENERIC;
        scanner.MDFParameterCat.RuleSets[0].AddRule(new MDFRule { Name = "Pair", Barcodes = { "Code 128" } });

        scanner.ADFParameterCat.RestoreModifyDataState();
        scanner.MDFParameterCat.RestoreMDFDataState();
        Assert.True(scanner.ADFParameterCat.IsDefault && scanner.MDFParameterCat.IsDefault);
        Assert.Equal(adfSetting, scanner.ADFParameterCat.ADFSetting);
        Assert.Equal(mdfSetting, scanner.MDFParameterCat.MDFSetting);
    }

    [Fact]
    public void MulticodeRulesAndPreferredSymbolShareTheMemory()
    {
        Scanner scanner = NewScanner();
        MDFParaCat mdf = scanner.MDFParameterCat;
        // Starts from a default preferred symbol so that the changed checks below are caused only
        // by this test.
        Assert.True(mdf.IsPSDefault());
        MDFRule Triple() => new MDFRule { Name = "Triple", Barcodes = { "Code 128", "UPC-A", "PDF417" } };
        // 32 bytes: six rules of a 2-byte header and three code types fill 30.
        for (int i = 0; i < 6; i++)
            Assert.Equal(MDFReturnCodes.OK, mdf.RuleSets[0].AddRule(Triple()));
        // A seventh rule would need 35 of the 32 bytes.
        Assert.Equal(MDFReturnCodes.MEMORY_EXCEEDED, mdf.RuleSets[0].AddRule(Triple()));
        // With 30 bytes in use, the preferred symbol list fits two code types but not three, so
        // the rules and the list draw on the same memory.
        Assert.Equal(MDFReturnCodes.MEMORY_EXCEEDED, mdf.SetPreferredSymbolBarcodes(new List<string> { "Code 128", "UPC-A", "PDF417" }));
        Assert.Equal(MDFReturnCodes.OK, mdf.SetPreferredSymbolBarcodes(new List<string> { "Code 128", "UPC-A" }));
        Assert.Equal("Code 128, UPC-A", mdf.SetPreferredSymbolSelection());
        Assert.True(mdf.IsPSCriteriaChanged());
        // The prioritization time is refused at 3001 and the earlier values are kept.
        Assert.Equal(MDFReturnCodes.INVALID_VALUE, mdf.SetPSPrioritizationTime("3001"));
        mdf.SetPreferredSymbol("1");
        Assert.True(mdf.IsPSSettingChanged());
        Assert.False(mdf.IsPSDefault());

        // Choosing UDI clears the multicode rules; the preferred symbol goes back to its defaults apart.
        scanner.ClearScriptingCapabilities(ConfigurationGenericActions.MODIFY_DATA_UDI);
        // Needed as a separate call because clearing for UDI resets the multicode rules only.
        mdf.RevertPreferredSymbolSettingsToDefault();
        Assert.True(mdf.IsDefault && mdf.IsPSDefault() && mdf.MemoryUtilized == 0);
    }

    [Fact]
    public void LibrarySavesReloadsImportsAndExportsRules()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        Dictionary<int, ADFRule> library;
        // Keeps the current library and empties it, so the indexes and names asserted below start
        // from zero; the finally block writes the kept library back.
        Manager.GetADFLibrary(out library);
        Manager.SaveADFLibrary(new ObservableCollection<ADFRule>());
        try
        {
            ADFRule rule = Manager.GetNewRule();
            rule.Name = "Strip";
            // A rule with a name but no actions or match string is refused.
            Assert.Equal(ADFReturnCodes.InvalidData, Manager.SaveRuleToLibrary(rule));
            rule.AddAction(Action(rule, "pause", "5"));
            rule.SetStringToMatch("AB");
            Assert.Equal(ADFReturnCodes.Success, Manager.SaveRuleToLibrary(rule.Clone()));

            Dictionary<int, ADFRule> read;
            Manager.GetADFLibrary(out read);
            Assert.Equal(new[] { "Pause \"5\"" }, read[0].ADFActions.Select(a => a.DisplayNameWithValue));
            Assert.Equal("AB", read[0].StringToMatch);

            string file = Path.Combine(dir, "Strip.adfrule");
            Assert.Equal(IOReturnCodes.OK, Manager.ExportADFRule(read[0], file));
            // Importing a rule whose name is already in the library stores it under a suffixed
            // name, Strip_1.
            Assert.Equal(IOReturnCodes.ADF_Rule_import_OK, Manager.ImportADFRule(file, false, out read));
            Manager.GetADFLibrary(out read);
            Assert.Equal(new[] { "Strip", "Strip_1" }, read.Values.Select(r => r.Name));
            // Exporting an empty collection is reported as ADF_Library_Empty rather than written
            // as a file.
            Assert.Equal(IOReturnCodes.ADF_Library_Empty, Manager.ExportADFLibrary(new ObservableCollection<ADFRule>(), file));
            Assert.Equal(IOReturnCodes.ADF_Library_Export_OK, Manager.ExportADFLibrary(new ObservableCollection<ADFRule>(read.Values), file));

            // A file whose action type no plug-in knows is refused as UserError.
            File.WriteAllText(file, "<adfrules><rule name=\"x\"><action type=\"unknown\" /></rule></adfrules>");
            Assert.Equal(IOReturnCodes.UserError, Manager.ImportADFRule(file, false, out read));
            Assert.Equal(IOReturnCodes.File_DoesNotExist, Manager.ImportADFRule(Path.Combine(dir, "none"), false, out read));

            // A library rule is rebuilt for the scanner; a scanner without its action type refuses it.
            ADFRule toAdd = rule;
            ADFParaCat cat = NewScanner().ADFParameterCat;
            // AddRule replaces toAdd with a copy bound to this scanner's GlobalData, so toAdd is
            // set back to the library rule before the second attempt.
            Assert.Equal(ADFReturnCodes.Success, cat.RuleSets[1].AddRule(ref toAdd));
            Assert.Same(cat.GlobalData, toAdd.GlobalData);
            toAdd = rule;
            // The FW-1.2.0 plug-in has no "pause" type, so the rule is refused as
            // Incompatible_Rule.
            Assert.Equal(ADFReturnCodes.Incompatible_Rule, NewScanner("FW-1.2.0").ADFParameterCat.RuleSets[0].AddRule(ref toAdd));
        }
        finally
        {
            Manager.SaveADFLibrary(new ObservableCollection<ADFRule>(library.Values));
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void DLOutputFieldsChangeTheMemoryTiers()
    {
        DLParsingParaCat dl = NewScanner().DLParsingParameterCat;
        int changes = 0;
        // Counts IsDefaultChanged events; the expected 3 come from the changes to non-default
        // after the first field, back to default on reset, and to non-default again on the format
        // change, so the event fires only when IsDefault flips.
        dl.IsDefaultChanged += (s, e) => changes++;
        Assert.Equal(13, dl.MemoryAvailable);
        Assert.True(dl.IsDefault);

        dl.Rules[0].OutputFields.Add(dl.GlobalData.NewOutputField("DBA"));
        dl.Rules[0].OutputFields.Add(dl.GlobalData.NewOutputField("DBC"));
        // Two fields take 8 of the 13 bytes; the third field leaves 0.
        Assert.Equal(5, dl.MemoryAvailable);
        Assert.False(dl.IsDefault);
        dl.Rules[0].OutputFields.Add(dl.GlobalData.NewOutputField("DBB"));
        Assert.Equal(0, dl.MemoryAvailable);

        Manager.ResetToDefaults(dl);
        Assert.True(dl.IsDefault);
        // The modifier is given a Scanner that holds only this category, which is enough for its
        // Format change to reach dl.
        DLCustomModifier modifier = new DLCustomModifier(dl.Rules[0].OutputFields.Last(), new Scanner { DLParsingParameterCat = dl });
        modifier.Format = modifier.Formats[2];
        Assert.False(dl.IsDefault);
        Assert.Equal(3, changes);
    }

    [Fact]
    public void UDIOutputThatNoLongerFitsIsReported()
    {
        UDIParaCat udi = NewScanner().UdiParameterCat;
        bool reset = false;
        udi.IsResetToDefault += (s, e) => reset = true;
        // Copies every data and separator field of standards 0 and 1 into the output, six fields
        // in all.
        foreach (int standard in new[] { 0, 1 })
        {
            udi.SelectedParsingStandardIndex = standard;
            foreach (UDIParsingField f in udi.ParsingStandardDataFields.Concat(udi.ParsingStandardSeparatorFields))
                udi.OutputFields.Add(f.ShallowCopy());
        }
        Assert.Equal(UDIReturnCodes.NoError, udi.RefreshMemory());
        // RefreshMemory numbers the output fields from 0 in their order.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, udi.OutputFields.Select(f => f.Index));

        // Adding the AI number and parentheses and replacing decimal points makes the same six
        // fields too long for the memory.
        udi.IncludeNumberInAI = udi.IncludeParanthesisInAI = true;
        udi.ReplaceDecimalPointsValue = 1;
        Assert.Equal(UDIReturnCodes.MEMORY_EXCEEDED, udi.RefreshMemory());
        Assert.False(udi.IsDefault);
        // Loading null XML puts the category back to its defaults and raises IsResetToDefault.
        udi.LoadXml(null);
        Assert.True(reset && udi.IsDefault && udi.RefreshMemory() == UDIReturnCodes.NoError);
    }

    [Fact]
    public void ConfigurationWithRulesOfEveryKindSurvivesSaveAndOpen()
    {
        Scanner scanner = NewScanner();
        ADFRule rule = NewScannerRule(scanner.ADFParameterCat);
        rule.Name = "Rule 1";
        rule.SetStringToMatch("99");
        rule.SetSelectedBarcodes(new List<ADFBarcode> { rule.GlobalData.BarcodeTypes["UPC-A"] });
        rule.AddAction(Action(rule, "skip-ahead", "2"));
        scanner.ADFParameterCat.Prefix = "<";
        scanner.ADFParameterCat.ADFSetting = DataFormattingSettings.ADV_TEMPLATE_EXTENDED;
        scanner.MDFParameterCat.RuleSets[0].AddRule(new MDFRule { Name = "Pair", Barcodes = { "Code 128", "UPC-A" } });
        scanner.MDFParameterCat.SetPreferredSymbolBarcodes(new List<string> { "PDF417" });
        scanner.DLParsingParameterCat.IsEnabled = true;
        scanner.DLParsingParameterCat.Rules[0].OutputFields.Add(scanner.DLParsingParameterCat.GlobalData.NewOutputField("DBC"));
        scanner.UdiParameterCat.SelectedParsingStandardIndex = 1;
        scanner.UdiParameterCat.OutputFields.Add(scanner.UdiParameterCat.ParsingStandardDataFields[0].ShallowCopy());
        scanner.UdiParameterCat.ReplaceDecimalPointsValue = 1;

        // The temp folder is deleted right after opening, since the opened scanner is then held in
        // memory and the asserts no longer need the file.
        string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "df.scncfg");
        Manager.SaveScannerConfiguration(scanner, file);
        Scanner opened = Manager.GetScanner(file);
        Directory.Delete(Path.GetDirectoryName(file), true);

        // Comparing each category's ToXml checks every rule and setting at once; the later asserts
        // check what the XML cannot show, such as the barcode being rebuilt from its name.
        Assert.True(XNode.DeepEquals(scanner.ADFParameterCat.ToXml(), opened.ADFParameterCat.ToXml()));
        Assert.True(XNode.DeepEquals(scanner.MDFParameterCat.ToXml(), opened.MDFParameterCat.ToXml()));
        Assert.True(XNode.DeepEquals(scanner.DLParsingParameterCat.ToXml(), opened.DLParsingParameterCat.ToXml()));
        Assert.True(XNode.DeepEquals(scanner.UdiParameterCat.ToXml(), opened.UdiParameterCat.ToXml()));
        Assert.Equal("UPC-A", opened.ADFParameterCat.RuleSets[0].Rules[0].SelectedBarcodes.Single().Name);
        Assert.False(opened.MDFParameterCat.IsPSDefault() || opened.DLParsingParameterCat.IsDefault || opened.UdiParameterCat.IsDefault);
    }
}
