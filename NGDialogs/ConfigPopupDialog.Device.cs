/*
 * Lets the user pick a connected scanner and write a configuration into it. ShowLoadToScanner gets
 * the configuration either directly, in parsing-defaults mode, or from a FindScannerFlow. It asks
 * the RSM control for USB or serial scanners and fills a list whose entries come from ScannerText,
 * which labels how each scanner matches the configuration. OK hands the selected scanner to
 * LoadConfigurationToScanner and shows LoadResultText's message. The window stays open either way;
 * only after a success is OkResult swapped, so that the next OK closes the dialog with that
 * scanner as its result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGApplicationManager;
using NGScannerCommunication;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;

namespace NGDialogs
{
    /// <summary>
    /// SCANNERCONFIGURATION_LOAD_TEST (USB), ..._LOAD_TEST_SPCI (serial), given a FindScannerFlow,
    /// and ..._LOAD_PARSING_DEFAULTS, given the Scanner: lists the connected scanners with how each
    /// one matches the configuration, writes the configuration (or only its parsing defaults) into
    /// the chosen one and reports the result; after a success OK closes with the scanner.
    /// </summary>
    public partial class ConfigPopupDialog
    {
        partial void ShowLoadToScanner(LoadDialogType type, object data)
        {
            ApplicationManager manager = ApplicationManager.GetManager();
            // The flag picks how data is read and is also captured by the OK handler, which passes
            // it on to LoadConfigurationToScanner.
            bool parsingDefaults = type == LoadDialogType.SCANNERCONFIGURATION_LOAD_PARSING_DEFAULTS;
            // In parsing-defaults mode data must be a Scanner, otherwise a FindScannerFlow; any
            // other type throws InvalidCastException at the cast.
            Scanner configuration = parsingDefaults ? (Scanner)data : ((FindScannerFlow)data).ScannerObject;
            List<RSMScanner> scanners;
            RSMStatus status;
            // Only the SPCI type lists serial scanners; both other types use the local list.
            if (type == LoadDialogType.SCANNERCONFIGURATION_LOAD_TEST_SPCI)
            {
                List<SPCIScanner> serial;
                status = manager.RSMControl.GetSerialScanners(out serial);
                // Serial scanners are turned into a list of the RSMScanner base type so the rest
                // of the method treats both kinds alike; ScannerText tells them apart again with
                // an "as SPCIScanner" test.
                scanners = serial.Cast<RSMScanner>().ToList();
            }
            else
                status = manager.RSMControl.GetLocalScanners(out scanners);

            SetDialogTitle(parsingDefaults ? "Load Parsing Defaults to Scanner" : "Load Configuration to Scanner");
            ListBox list = new ListBox();
            // Each item keeps its scanner in Tag, where the OK handler reads it back.
            foreach (RSMScanner scanner in scanners)
                list.Items.Add(new ListBoxItem { Content = ScannerText(manager, scanner, configuration), Tag = scanner });
            ContentHost.Content = list;
            // A failed query and an empty list give the same message, while OK is enabled by the
            // list count alone.
            tbkStatus.Text = status != RSMStatus.RSM_RETURN_SUCCESS || scanners.Count == 0 ? "No scanner is connected." : "Choose the scanner to load.";
            btnOK.Content = "Load";
            btnOK.IsEnabled = scanners.Count > 0;
            // This handler always returns null, so OK never closes the window directly: no
            // selection, a failed load and a successful load all leave it open.
            OkResult = () =>
            {
                ListBoxItem chosen = list.SelectedItem as ListBoxItem;
                if (chosen == null)
                    return null;
                RSMScanner scanner = (RSMScanner)chosen.Tag;
                RSMStatus result = manager.LoadConfigurationToScanner(scanner, configuration, parsingDefaults);
                tbkStatus.Text = LoadResultText(result, scanner);
                // After a success the dialog is tied to this scanner: its entry is relabelled from
                // the scanner's current state, the list and Cancel are taken away, and OkResult is
                // replaced so the next click on the button, now labelled Close, returns the
                // scanner and closes.
                if (result == RSMStatus.RSM_RETURN_SUCCESS)
                {
                    chosen.Content = ScannerText(manager, scanner, configuration);
                    list.IsEnabled = false;
                    btnCancel.Visibility = Visibility.Collapsed;
                    btnOK.Content = "Close";
                    OkResult = () => scanner;
                }
                // On a failed load tbkStatus shows the reason and the user can pick a scanner and
                // try again.
                return null;
            };
        }

        /// <summary>The scanner's model, serial number (or port) and firmware, and how it matches the configuration.</summary>
        private static string ScannerText(ApplicationManager manager, RSMScanner scanner, Scanner configuration)
        {
            // Non-null only for serial scanners, which are shown by port instead of serial number.
            SPCIScanner serial = scanner as SPCIScanner;
            string match;
            // An unlicensed scanner gets its label without RSMScannerCompatibility being asked.
            if (!scanner.IsLicensed)
                match = "not licensed";
            else switch (manager.RSMScannerCompatibility(scanner, configuration))
            {
                case ConfigurationCompatibilities.MODEL_SAME:
                    // Same model is also checked on firmware: only a GATEWAY_FIRMWARE_IS_LOWER
                    // result from comparing the scanner's firmware with the configuration
                    // plug-in's firmware gives the "older" text; every other result counts as the
                    // same model.
                    match = manager.CompareFirmware(scanner.Firmware, configuration.Plugin.Firmware) == FirmwareCompareReturnCodes.GATEWAY_FIRMWARE_IS_LOWER
                        ? "firmware older than the configuration's " + configuration.Plugin.Firmware : "same model";
                    break;
                case ConfigurationCompatibilities.MODEL_DIFF_PLUGIN_MATCHES:
                    match = "other model of the same family";
                    break;
                // Every other compatibility value, not only an explicit mismatch, is shown as not
                // loadable.
                default:
                    match = "other model: cannot be loaded";
                    break;
            }
            // Four fields separated by two spaces with the match in parentheses; a serial scanner
            // on port 3 shows its model, "port 3", its firmware and, say, "(same model)".
            return string.Format("{0}  {1}  {2}  ({3})", scanner.Model, serial != null ? "port " + serial.PortNumber : scanner.SerialNumber, scanner.Firmware, match);
        }

        private static string LoadResultText(RSMStatus result, RSMScanner scanner)
        {
            // Statuses not listed fall to the default text, which shows the status's enum name.
            switch (result)
            {
                case RSMStatus.RSM_RETURN_SUCCESS:
                    return "Loaded into " + scanner.Model + " " + scanner.SerialNumber + ".";
                case RSMStatus.RSM_RETURN_UNLICENSED:
                    return "The scanner is not licensed: nothing was loaded.";
                case RSMStatus.RSM_RETURN_MODEL_MISMATCH:
                    return "The configuration is for another model: nothing was loaded.";
                case RSMStatus.RSM_RETURN_FIRMWARE_TOO_NEW:
                    return "The configuration is for a firmware newer than the scanner's: nothing was loaded.";
                case RSMStatus.RSM_RETURN_SCANNER_NOT_FOUND:
                    return "The scanner is no longer connected.";
                default:
                    return "Loading failed (" + result + ").";
            }
        }
    }
}
