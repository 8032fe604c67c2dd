/*
 * Tests update checking and installation against temporary copies of the plug-in and update
 * folders, so installing a version never touches the real folders. The constructor copies both
 * folders, points a rewritten appconfig.xml at the copies and loads plug-ins from it; Dispose
 * restores the previous resources, reloads and deletes the copies. Because xUnit builds a new
 * instance for each test, every test starts from unmodified copies.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NGApplicationManager;
using NGSolutionGlobals;
using Xunit;
using static NGSolutionGlobals.GlobalEnumerations;

[Collection("ApplicationManager")]
public class UpdateTests : IDisposable
{
    private readonly ApplicationManager Manager = ApplicationManager.GetManager();
    /// <summary>
    /// Kept so that Dispose can put back the resources the other tests use.
    /// </summary>
    private readonly ApplicationResources OriginalResources;
    private readonly string TempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    /// <summary>Points the manager at temp copies of the plug-in and update folders.</summary>
    public UpdateTests()
    {
        OriginalResources = Manager.Resources;
        XDocument settings = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "appconfig.xml"));
        foreach (string name in new[] { "plugins", "updates" })
        {
            string copy = Path.Combine(TempFolder, name);
            Directory.CreateDirectory(copy);
            foreach (string file in Directory.GetFiles(Manager.GetFolder(name)))
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            // Each folder element in the copied settings is redirected to its temporary copy.
            settings.Root.Element("settings").Element("folders").Element(name).Value = copy;
        }
        settings.Save(Path.Combine(TempFolder, "appconfig.xml"));
        SetResources(new ApplicationResources(Path.Combine(TempFolder, "appconfig.xml")));
    }

    public void Dispose()
    {
        SetResources(OriginalResources);
        Directory.Delete(TempFolder, true);
    }

    private void SetResources(ApplicationResources resources)
    {
        // Resources is assigned through reflection, and LoadPlugins must follow so that the
        // catalogue is rebuilt from the new folders.
        typeof(ApplicationManager).GetProperty("Resources").SetValue(Manager, resources);
        Manager.LoadPlugins();
    }

    private CheckForUpdatesInfo Info(string model, CheckForUpdatesType type)
    {
        ScannerPlugIn plugIn = Manager.ScannerPlugIns.Single(p => p.FullName == model);
        // Describes the check from the model's latest plug-in version and its family.
        return new CheckForUpdatesInfo { PluginVersion = plugIn.LatestPlugIn, Model = plugIn.Family, UpdateType = type };
    }

    [Fact]
    public void CheckListsNewerPlugInAndInstallPutsItInTheCatalogue()
    {
        Assert.Null(Manager.FindPlugin("VR-200", "FW-1.5.0"));
        ScannerPlugInVersion update = Assert.Single(Manager.CheckForUpdates(Info("VR-200", CheckForUpdatesType.PLUGINVERSION_ONLY)));
        Assert.Equal("FW-1.5.0", update.Firmware);

        // Installing copies the update file into the temporary plug-ins folder and makes FW-1.5.0
        // the latest version.
        Manager.InstallUpdate(update);

        Assert.True(File.Exists(Path.Combine(TempFolder, "plugins", Path.GetFileName(update.FileName))));
        Assert.True(Manager.FindPlugin("VR-200", "FW-1.5.0").IsLatest);
        // The model list is built from the family, so the family must hold the installed version.
        Assert.True(Manager.ScannerFamilies.Single(f => f.Name == "Vireo").Models.Single().PlugIn.ScannerPlugInVersionList["FW-1.5.0"].IsAvailable);
        Assert.Empty(Manager.CheckForUpdates(Info("VR-200", CheckForUpdatesType.PLUGINVERSION_ONLY)));
    }

    [Fact]
    public void CheckFollowsTheUpdateType()
    {
        Assert.Single(Manager.CheckForUpdates(Info("VR-200", CheckForUpdatesType.ALL_PLUGIN_VERSIONS)));
        // For TL-50 the all-versions check returns TL-60's plug-in, a version-only check finds
        // nothing, and an application-only check returns no plug-ins.
        Assert.Equal("TL-60", Assert.Single(Manager.CheckForUpdates(Info("TL-50", CheckForUpdatesType.ALL_PLUGIN_VERSIONS))).FullName);
        Assert.Empty(Manager.CheckForUpdates(Info("TL-50", CheckForUpdatesType.PLUGINVERSION_ONLY)));
        Assert.Empty(Manager.CheckForUpdates(Info("VR-200", CheckForUpdatesType.APPLICATION_ONLY)));
    }
}
