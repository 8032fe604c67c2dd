/*
 * Shows a modal message chosen by MessageDialogType, whose title, text and buttons come from the
 * static Messages table. SetMessageDialogType turns up to two data objects into text with Describe
 * and fills the {0} and {1} placeholders of the title and text. It then asks BuildEditor for an
 * optional editing control and creates one button per token in the entry's button string, looked
 * up in the Buttons table. Each button stores its MessageActionType in ActionType, runs ApplyEdit
 * unless it is Cancel or No, and closes the window; the caller reads ActionType after ShowDialog
 * returns. One overload of SetMessageDialogType has to be called before the window is shown, since
 * only it fills the message and the buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;
using T = NGSolutionGlobals.GlobalEnumerations.MessageDialogType;

namespace NGDialogs
{
    /// <summary>
    /// Modal message box of the tool. SetMessageDialogType picks title, text and buttons from one
    /// table; {0} and {1} in them are replaced by the data objects. ActionType tells which button
    /// closed it (Cancel when the window was closed without one).
    /// </summary>
    public partial class MessageDialog : Window
    {
        /// <summary>Button token: label and the action it reports.</summary>
        private static readonly Dictionary<string, Tuple<string, MessageActionType>> Buttons = new Dictionary<string, Tuple<string, MessageActionType>>
        {
            { "OK", Tuple.Create("OK", MessageActionType.OK) },
            { "Yes", Tuple.Create("Yes", MessageActionType.Yes) },
            { "No", Tuple.Create("No", MessageActionType.No) },
            { "Cancel", Tuple.Create("Cancel", MessageActionType.Cancel) },
            { "Continue", Tuple.Create("Continue", MessageActionType.CONTINUE_BUTTON) },
            { "Discard", Tuple.Create("Continue without saving", MessageActionType.CONTINUE_WITHOUT_SAVE) },
            { "Agree", Tuple.Create("Continue", MessageActionType.AgreeAction) },
            { "Apply", Tuple.Create("Load to scanner", MessageActionType.ACTION_APPLY) },
            { "SaveOnly", Tuple.Create("Save to file", MessageActionType.ACTION_NON) },
            { "Upgrade", Tuple.Create("Upgrade to latest", MessageActionType.UPGRADE_LATEST) },
            { "Current", Tuple.Create("Use current version", MessageActionType.USE_CURRENT_VERSION) },
            { "DontShow", Tuple.Create("Don't show again", MessageActionType.Close) },
        };

        /// <summary>Every message: title, text, buttons (tokens of the table above).</summary>
        private static readonly Dictionary<T, string[]> Messages = new Dictionary<T, string[]>
        {
            { T.APPLICATIONERROR, new[] { "Application Error", "The operation could not be completed.\n{0}", "OK" } },
            { T.FILE_CORRUPT, new[] { "File Error", "The configuration file is corrupt and cannot be opened.", "OK" } },
            { T.CABLE_LIMIT_SETTING_NOT_FOUND, new[] { "Cable Settings", "The cable limitation setting was not found in this configuration.", "OK" } },
            { T.CABLE_LIMITATION_SETTING_AUTO_CHANGE, new[] { "Cable Settings", "The cable limitation setting was changed automatically to suit the scanner.", "OK" } },
            { T.DSL_CONFIGURATION_LOAD, new[] { "Load Configuration", "Another tab is loading scanners. Load this configuration into the scanner now, or only save it to a file?", "Apply SaveOnly Cancel" } },
            { T.MDF_SAVE, new[] { "Save Configuration", "The configuration holds multicode rules that are not saved. Save it before loading it into the scanner?", "OK No" } },
            { T.ERROR_IO_READ_ONLY, new[] { "Save Error", "The configuration file is read-only and cannot be written.", "OK" } },
            { T.ERROR_IO_UNAUTHORIZED, new[] { "Save Error", "You do not have permission to write the configuration file.", "OK" } },
            { T.ERROR_IO_FILE_CORRUPTED, new[] { "Save Error", "The configuration file is corrupted.", "OK" } },
            { T.ERROR_IO_GENERIC_ERROR, new[] { "Save Error", "The configuration file could not be written.", "OK" } },
            { T.ERROR_IO_UPGRADE_ERROR, new[] { "Save Error", "The configuration file could not be upgraded to the current file version.", "OK" } },
            { T.MODEL_LIST_POPUP, new[] { "Scanner Model", "{0}", "OK" } },
            { T.CONFIG_INFO, new[] { "Configuration Information", "{0}\n\n{1}", "OK" } },
            { T.ERROR_GENERAL_EMAIL_FAILURE, new[] { "E-mail", "The e-mail could not be created.", "OK" } },
            { T.MULTICODE_LOAD_CONFIG, new[] { "Load Configuration", "The scanner's firmware is newer than the configuration's and the scanner has multicode programmed: the configuration cannot be loaded.", "OK" } },
            { T.ERROR_CONFIGURATION_FIRMWARE_TOO_NEW, new[] { "Load Configuration", "The configuration was made for newer firmware than any installed plug-in: it opens with the latest one.", "OK" } },
            { T.ERROR_INVALID_CONFIGURATION, new[] { "Invalid Configuration", "{0} does not hold a valid configuration.", "OK" } },
            { T.ERROR_CONFIGURATION_PLUGIN_NOT_FOUND, new[] { "Plug-in Not Found", "No installed plug-in matches {0}.", "OK" } },
            { T.ERROR_CONFIGURATION_READ, new[] { "Read Error", "The configuration could not be read: its file version or class is not supported.", "OK" } },
            { T.ERROR_INVALID_CONFIGURATION_MISSING_PARAMETER, new[] { "Invalid Configuration", "The configuration holds parameters that the installed plug-in does not know.", "OK" } },
            { T.UPDATE_PLUGINS_INFO, new[] { "Check for Updates", "These versions are not installed:\n{0}\n\nCheck for updates now?", "OK Cancel" } },
            { T.C4U_ALREADY_RUNNING_WARNING, new[] { "Check for Updates", "An update check is already running.", "OK" } },
            { T.USE_MULTICODE_PLUGIN_INFO_DIALOG, new[] { "Latest Version", "{0} is the latest version. Scanners with multicode programmed need this firmware before a configuration made with it works in them.", "OK Upgrade Current" } },
            { T.USE_FIRST_PLUGIN_INFO_DIALOG, new[] { "Latest Version", "{0} is the latest version. A configuration made with it may need the scanner's firmware upgraded first.", "OK Upgrade Current" } },
            { T.DISABLE_123SCAN_WARNING_SAVE_PARAM, new[] { "Warning", "With this setting the scanner no longer answers this tool once the configuration is loaded. Continue?", "Continue Cancel" } },
            { T.RELATED_PARAMETER_UPDATED, new[] { "Related Parameters", "Changing {0} also changed:\n{1}", "OK" } },
            { T.SAVECURRENTSINGULATION_FORSCANTONE, new[] { "{0}", "{1}", "Yes No" } },
            { T.SCANTONE_ERROR, new[] { "{0}", "{1}", "OK" } },
            { T.ERROR_INFOMESSAGE, new[] { "Information", "{1}\n\nValue: {0}", "OK" } },
            { T.PREFERRED_SYMBOL_MEMORY_EXCEED, new[] { "Memory", "The preferred symbol code types do not fit in the multicode memory ({0} bytes).", "OK" } },
            { T.REMOVE_CABLE_TAB, new[] { "Remove Cable", "Remove this cable's settings tab?", "Yes No" } },
            { T.MDF_EDIT_INFO, new[] { "Multicode", "Multicode rules are edited on the Modify Data screen.", "OK" } },
            { T.LibraryRuleAlreadyExists, new[] { "Library", "The rule \"{0}\" is in the data formatting library.", "OK" } },
            { T.LibraryInvalidRuleFormat, new[] { "Library", "The rule \"{0}\" is not complete and cannot be added to the library.", "OK" } },
            { T.InternalError, new[] { "Error", "An internal error occurred.", "OK" } },
            { T.FileSaveIOFailure, new[] { "File Error", "The file could not be saved.", "OK" } },
            { T.FileWritePermission, new[] { "File Error", "You do not have permission to write the file.", "OK" } },
            { T.FileDeleteIOFailure, new[] { "File Error", "The file could not be deleted.", "OK" } },
            { T.FileWriteIOFailure, new[] { "File Error", "An error occurred while writing the file.", "OK" } },
            { T.FileExportIOError, new[] { "File Error", "The file could not be exported.", "OK" } },
            { T.MemoryLimitCriteria, new[] { "Memory", "The criteria of a rule cannot use more than {0} bytes.", "OK" } },
            { T.MemoryLimitAction, new[] { "Memory", "The actions of a rule cannot use more than {0} bytes.", "OK" } },
            { T.ExceededRuleTotalMemoryLimit, new[] { "Memory", "All rules together cannot use more than {0} bytes.", "OK" } },
            { T.DeleteActionConfirmation, new[] { "Delete Action", "Delete this action?", "Yes No" } },
            { T.InsufficientMemory_GenericMessage, new[] { "Memory", "Not enough memory: the rules cannot use more than {0} bytes.", "OK" } },
            { T.UnexpectedError_GenericMessage, new[] { "Error", "An unexpected error occurred.", "OK" } },
            { T.IncompatibleRule_Message, new[] { "Incompatible Rule", "The rule \"{0}\" uses code types or actions that this scanner does not support.", "OK" } },
            { T.RemoveADFCard, new[] { "Remove Rule", "Remove this rule?", "Yes No" } },
            { T.WarningNavigateViewWithoutSaving, new[] { "Unsaved Rule", "The library rule has not been added. Go to {0} without it?", "Agree Cancel" } },
            { T.WarningBackButton, new[] { "Change View", "Going to {0} leaves the rules of this screen. Continue?", "Agree Cancel" } },
            { T.COMPLEX_FORMAT, new[] { "Data Formatting", "The advanced rules will be removed.", "Discard Cancel" } },
            { T.PRESERVE_DATA_SETTINGS, new[] { "Data Formatting", "Editing prefix and suffix removes the other data formatting rules.", "Discard Cancel" } },
            { T.SWITCH_SETTINGS, new[] { "Data Formatting", "Switching removes the prefix and suffix settings.", "Discard Cancel" } },
            { T.KEEP_UDI_DATA, new[] { "Data Formatting", "The UDI rules will be removed.", "Discard Cancel" } },
            { T.KEEP_MDF_DATA, new[] { "Data Formatting", "The multicode rules will be removed.", "Discard Cancel" } },
            { T.SaveRuleChanges, new[] { "Save Rule", "Save the changes to \"{0}\"?", "Yes No Cancel" } },
            { T.AdfLibraryRuleNameInvalid, new[] { "Rule Name", "The rule name cannot be empty.", "OK" } },
            { T.AdfLibraryRuleNameInvalidDuplicate, new[] { "Rule Name", "A rule named \"{0}\" is already in the library.", "OK" } },
            { T.ImportADFRuleCompleate, new[] { "Import", "The rules of {0} were imported.", "OK" } },
            { T.MetadataImportInvalid, new[] { "Import", "{0} does not hold valid rules.", "OK" } },
            { T.ExportADFLibraryCompleate, new[] { "Export", "The library was exported to {0}.", "OK" } },
            { T.ADFLibraryEmpty, new[] { "Export", "The library is empty: nothing was exported to {0}.", "OK" } },
            { T.DeleteRuleFromADFLibrary, new[] { "Delete Rule", "Delete the selected rule from the library?", "Yes No" } },
            { T.ADFRuleFIleIO_Directory_DoesNotExist, new[] { "File Error", "The folder of the data formatting file does not exist.", "OK" } },
            { T.ADFRuleFIleIO_File_DoesNotExist, new[] { "File Error", "The data formatting file does not exist.", "OK" } },
            { T.ADFRuleFIleIO_UserError, new[] { "File Error", "The data formatting file could not be used.", "OK" } },
            { T.ADFRuleFIleIO_IoError, new[] { "File Error", "An error occurred while reading or writing the data formatting file.", "OK" } },
            { T.ADFRuleFIleIO_DirectoryAccessError, new[] { "File Error", "You do not have access to the folder of the data formatting file.", "OK" } },
            { T.DLEnablePopup, new[] { "Driver's License Parsing", "Parsing is on: the scanner sends the chosen fields of a driver's license instead of its raw data.", "OK DontShow" } },
            { T.GenderFormatPopup, new[] { "Gender Format", "Choose how the gender is sent.", "OK Cancel" } },
            { T.DateFormatPopup, new[] { "Date Format", "Choose how the date is sent.", "OK Cancel" } },
            { T.ClearConfirmationPopup, new[] { "Clear", "Remove all fields from the output?", "OK Cancel" } },
            { T.DateInformationalPopup, new[] { "Date Field", "Click Format on a date field to choose how the date is sent.", "OK" } },
            { T.DLParsingFieldDragNoMemoryErrorPopup, new[] { "Memory", "There is not enough memory to add this field.", "OK" } },
            { T.GenderInformationalPopup, new[] { "Gender Field", "Click Format on the gender field to choose how the gender is sent.", "OK" } },
            { T.MemoryFullPopup, new[] { "Memory", "The memory is full: no more fields can be added.", "OK" } },
            { T.ResetWarning, new[] { "Reset", "Reset the driver's license rule to its defaults?", "Yes No" } },
            { T.DLEnableHelp, new[] { "Driver's License Parsing", "Turn on driver's license parsing to edit the rule.", "OK" } },
            { T.DLDeleteError, new[] { "Delete Field", "Use the field's delete button to remove it from the output.", "OK" } },
            { T.MultilineMessage, new[] { "Information", "{0}", "OK" } },
            { T.UDIMemory, new[] { "UDI Memory", "{0}", "OK" } },
            { T.UDIOtherSettings, new[] { "Other Settings", "Settings for all UDI rules:", "OK Cancel" } },
            { T.UDIActivateParsing, new[] { "UDI Parsing", "Turn on parsing of UDI barcodes and edit the rule?", "Yes No" } },
            { T.UDIType1Rule, new[] { "UDI Parsing", "The first parsing standard is disabled: the UDI rule added to rule type 1 does not parse until it is enabled. Your rules are kept.", "OK" } },
            { T.UDIType1Rule2, new[] { "UDI Parsing", "The first parsing standard is disabled: the UDI rule that replaced the rules of rule type 1 does not parse until it is enabled.", "OK" } },
            { T.UDIPartialWT, new[] { "Partial UDI Timeout", "How long the scanner waits for the rest of a UDI that is split over several barcodes.", "OK" } },
            { T.UDIPrioritizationWT, new[] { "Prioritization Time", "How long the scanner keeps looking for a UDI barcode before it sends another barcode.", "OK" } },
            { T.UDIParsingWT, new[] { "Parsing Standard", "The parsing standard tells how the fields of a UDI barcode are found.", "OK" } },
            { T.UDIParsingInfo, new[] { "Parsing Standards", "{0}", "OK" } },
            { T.MemoryExceeded, new[] { "Memory", "The rule does not fit in the memory ({0} bytes).", "OK" } },
            { T.AddingToNonEnabledUDIParsingStandard, new[] { "UDI Parsing", "The selected parsing standard is not enabled: fields cannot be added.", "OK" } },
            { T.UDIConfigParsingFormatInValidMessageBox, new[] { "Invalid Format", "The field cannot go there: the output format would be invalid.", "OK" } },
            { T.UDIConfigClearQuestion, new[] { "Clear", "Remove all fields from the output?", "OK Cancel" } },
            { T.UDIConfigDatePopup, new[] { "Date Format", "Choose how the date is sent.", "OK Cancel" } },
            { T.UDIConfigGraiPopup, new[] { "GRAI Format", "Choose which parts of the GRAI are sent.", "OK Cancel" } },
            { T.UDIConfigConfigPausePopup, new[] { "Pause", "Set the length of the pause.", "OK Cancel" } },
            { T.UDIConfigDatePopupInformation, new[] { "Date Field", "Click Format on a date field to choose how the date is sent.", "OK" } },
            { T.UDIConfigGraiPopupInformation, new[] { "GRAI Field", "Click Format on a GRAI field to choose which parts are sent.", "OK" } },
            { T.UDIConfigEditPausePopupInformation, new[] { "Pause Field", "Click Format on a pause field to set its length.", "OK" } },
            { T.UDIConfigRightClickInformation, new[] { "Delete Field", "Use the field's delete button to remove it from the output.", "OK" } },
            { T.MaxUDIMemForAddingFieldsFull, new[] { "Memory", "The memory is full: no more fields can be added.", "OK" } },
        };

        /// <summary>Run when a button other than Cancel/No closes an editing dialog.</summary>
        private Action ApplyEdit;

        public MessageDialog()
        {
            InitializeComponent();
            // Starting at Cancel means that a window closed by its close box, which runs no button
            // handler, reports Cancel.
            ActionType = MessageActionType.Cancel;
        }

        /// <summary>
        /// Set only by the constructor and the button handlers; the caller reads it once the dialog
        /// has closed.
        /// </summary>
        public MessageActionType ActionType { get; private set; }

        /// <summary>
        /// No data objects: both placeholders become empty strings, so an entry whose text is only
        /// "{0}" shows an empty message.
        /// </summary>
        public void SetMessageDialogType(MessageDialogType type)
        {
            SetMessageDialogType(type, null, null);
        }

        /// <summary>
        /// The one data object fills {0}, and {1} becomes empty.
        /// </summary>
        public void SetMessageDialogType(MessageDialogType type, object data)
        {
            SetMessageDialogType(type, data, null);
        }

        /// <summary>
        /// Describe turns the parameter into its title and the dictionary into one "title: value"
        /// line per changed parameter, as RELATED_PARAMETER_UPDATED's text expects.
        /// </summary>
        public void SetMessageDialogType(MessageDialogType type, Parameter parameter, Dictionary<string, Parameter> changedParameters)
        {
            // The casts to object make the call bind to the (object, object) overload; without
            // them it would bind to this same overload and recurse without end.
            SetMessageDialogType(type, (object)parameter, (object)changedParameters);
        }

        /// <summary>
        /// Works through the table entry in three steps: the text, an optional editor, then the
        /// buttons.
        /// </summary>
        public void SetMessageDialogType(MessageDialogType type, object data, object data2)
        {
            // A type with no entry in Messages throws KeyNotFoundException here; each entry holds
            // the title, the text and the button tokens, in that order.
            string[] message = Messages[type];
            // Both objects are described once, and the same two strings fill the title and the
            // text, so a placeholder can appear in either: for SAVECURRENTSINGULATION_FORSCANTONE
            // the first object becomes the title and the second the text.
            string first = Describe(data), second = Describe(data2);
            // string.Format ignores arguments a format does not use, so entries without
            // placeholders show their text as written; braces inside the described data are not
            // read as placeholders, because the data is an argument and not the format.
            Title = string.Format(message[0], first, second);
            // Trim removes what an empty argument leaves behind: CONFIG_INFO's "{0}\n\n{1}" with
            // no second object would otherwise end in two line breaks.
            tbkMessage.Text = string.Format(message[1], first, second).Trim();
            // BuildEditor returns null for types without an editor, which leaves ContentHost
            // empty; for editor types it also sets ApplyEdit.
            ContentHost.Content = BuildEditor(type, data, data2);
            // Clearing first lets a second call replace the buttons instead of adding to them.
            spButtons.Children.Clear();
            // Tokens are split on single spaces and keep their order, so "Yes No Cancel" gives
            // three buttons left to right; a token missing from Buttons throws
            // KeyNotFoundException at the lookup below.
            foreach (string token in message[2].Split(' '))
            {
                // The tuple holds the label shown, which can differ from the token, and the action
                // reported: "Discard" shows "Continue without saving" and reports
                // CONTINUE_WITHOUT_SAVE, and "DontShow" reports Close.
                Tuple<string, MessageActionType> button = Buttons[token];
                // Only a Cancel token makes its button IsCancel, which lets the Escape key press
                // it.
                Button b = new Button { Content = button.Item1, MinWidth = 80, Margin = new Thickness(8, 0, 0, 0), IsCancel = token == "Cancel" };
                // Each handler captures its own token and tuple, since a foreach variable is a new
                // variable in each iteration.
                b.Click += (s, e) =>
                {
                    // ActionType is set before ApplyEdit runs and before the window closes, so the
                    // caller finds it in place.
                    ActionType = button.Item2;
                    // Every token other than Cancel and No commits the editor's values, so OK in
                    // the format and UDI editors writes them to the model, while Cancel and No
                    // discard them.
                    if (ApplyEdit != null && token != "Cancel" && token != "No")
                        ApplyEdit();
                    // Close is used rather than setting DialogResult, so ShowDialog returns false
                    // whichever button was pressed and the caller has to read ActionType.
                    Close();
                };
                spButtons.Children.Add(b);
            }
            ((Button)spButtons.Children[0]).IsDefault = true;
        }

        /// <summary>The text a data object puts into a message.</summary>
        private static string Describe(object data)
        {
            // A missing object gives an empty string, which fills its placeholder with nothing.
            if (data == null)
                return string.Empty;
            if (data is string)
                return (string)data;
            // Several strings become paragraphs separated by a blank line.
            if (data is string[])
                return string.Join("\n\n", (string[])data);
            // An enum value gives its name with underscores turned into spaces: ERROR_IO_READ_ONLY
            // becomes "ERROR IO READ ONLY".
            if (data is Enum)
                return data.ToString().Replace('_', ' ');
            if (data is ScannerPlugInVersion)
            {
                ScannerPlugInVersion version = (ScannerPlugInVersion)data;
                // A plug-in version takes three lines: its full name, family and firmware.
                return string.Format("{0}\nFamily: {1}\nFirmware: {2}", version.FullName, version.Family, version.FirmwareDisplayName);
            }
            // For a string-keyed collection of plug-in versions only those whose IsAvailable is
            // false are listed, one firmware name per line; this fills UPDATE_PLUGINS_INFO's list
            // of versions that are not installed.
            if (data is IEnumerable<KeyValuePair<string, ScannerPlugInVersion>>)
                return string.Join("\n", ((IEnumerable<KeyValuePair<string, ScannerPlugInVersion>>)data).Where(v => !v.Value.IsAvailable).Select(v => v.Value.FirmwareDisplayName));
            if (data is Scanner)
            {
                Scanner scanner = (Scanner)data;
                // A configuration is described by its name, file, plug-in model, firmware and
                // modified date, one per line.
                return string.Format("Configuration: {0}\nFile: {1}\nModel: {2}\nFirmware: {3}\nModified: {4}", scanner.ConfigName, scanner.ConfigFileName, scanner.Plugin.FullName, scanner.Plugin.FirmwareDisplayName, scanner.ConfigFileModifiedDate);
            }
            if (data is RSMScanner)
            {
                RSMScanner device = (RSMScanner)data;
                // A connected scanner gives its model, serial number and firmware on three lines.
                return string.Format("Connected scanner: {0}\nSerial number: {1}\nFirmware: {2}", device.Model, device.SerialNumber, device.Firmware);
            }
            // A single parameter contributes only its title.
            if (data is Parameter)
                return ((Parameter)data).Title;
            // Matches the changed-parameters dictionary: each line pairs a parameter's title with
            // its CurrentValue.Value, in the order the collection enumerates them.
            if (data is IEnumerable<KeyValuePair<string, Parameter>>)
                return string.Join("\n", ((IEnumerable<KeyValuePair<string, Parameter>>)data).Select(p => p.Value.Title + ": " + p.Value.CurrentValue.Value));
            // Any other object, including the data-formatting ones, goes to
            // DescribeDataFormatting, which ends with ToString.
            return DescribeDataFormatting(data);
        }
    }
}
