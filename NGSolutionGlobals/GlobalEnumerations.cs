/*
 * Groups the program's shared enumerations as nested types of one static class, so callers write
 * GlobalEnumerations.X or import them with using static. Every enum keeps the default int backing
 * and numbers its members from 0 in declaration order. Many of them declare alias members that
 * reuse an earlier member's value, so several names stand for one number and cannot both appear as
 * case labels in one switch. The scanner model reads and sets some of them: object states, item
 * types, programming protocols, and the generic actions that decide which formatting rules survive
 * a clear.
 */
namespace NGSolutionGlobals
{
    public static class GlobalEnumerations
    {
        /// <summary>
        /// Members run from Success at 0 to IO_Error at 7 with no aliases, so a field that was
        /// never set reads as Success.
        /// </summary>
        public enum ADFReturnCodes
        {
            Success, InvalidData, CannotExceedMemory, CannotExceedTotalRuleMemory, CannotExceedActionMemory, Memory_Full,
            Incompatible_Rule, IO_Error,
        }

        public enum CheckForUpdatesType
        {
            PLUGINVERSION_ONLY, APPLICATION_ONLY, ALL_PLUGIN_VERSIONS,
        }

        public enum ConfigDialogAction
        {
            Cancel, Select,
        }

        /// <summary>
        /// A field that was never set reads as MODIFY, which is 0.
        /// </summary>
        public enum ConfigWizardMode
        {
            /// <summary>
            /// OFFLINE shares 1 with WIZARD and ONLINE shares 0 with MODIFY, so a value of 0 is
            /// both MODIFY and ONLINE; calling ToString on such a value may give either name.
            /// </summary>
            MODIFY, WIZARD, OFFLINE = WIZARD, ONLINE = MODIFY,
        }

        public enum ConfigurationBottomMenu
        {
            CANCEL_BUTTON, PREVIOUS_BUTTON, NEXT_BUTTON, FINISH_BUTTON, BACK_TO_CONFIGURATION_BUTTON, SAVE_BUTTON,
        }

        /// <summary>
        /// MODEL_SAME sits in the middle at 1, so comparing these values with &lt; or &gt; does not
        /// order them by how close the match is.
        /// </summary>
        public enum ConfigurationCompatibilities
        {
            MODEL_DIFF_PLUGIN_MATCHES, MODEL_SAME, MODEL_DIFF_PLUGIN_DIFFERS,
        }

        /// <summary>
        /// Twenty-three distinct values run from MDF at 0 to GV_OPTIONAL_ELEMENTS at 22. The
        /// remaining names are aliases that reuse those values.
        /// </summary>
        public enum ConfigurationGenericActions
        {
            MDF, UDI, CABLE_BASIC, SEARCH_NO_ELEMENT_FOUND, CONFIG_OPTIONS, BAR_CODES, MODIFY_DATA, MODIFY_DATA_RULE,
            MODIFY_DATA_PREFIX_SUFFIX, GENERAL, DYNAMIC_SCREEN, SETUP_WIZARD_TOP, NA_OR_ALL_FORMAT_SETTINGS,
            MODIFY_DATA_DUMB_DATA_FORMATTER, MODIFY_DATA_DEST, MODIFY_DATA_MDF, MDF_OR_NONE_SETTINGS,
            MODIFY_DATA_UDI_DUMB_DATA_FORMATTER, MODIFY_DATA_UDI, DL_PARSE, DL_DATA_FORMATTER, LOAD_PRINT_SETTINGS,
            /// <summary>
            /// From NAMEANDNOTES on, every member is an alias that takes the value of the member it
            /// names; for example, NameAndNotes, WIZARD_START and FilenameAndNotes are all
            /// SETUP_WIZARD_TOP, which is 11.
            /// </summary>
            GV_OPTIONAL_ELEMENTS, NAMEANDNOTES = SETUP_WIZARD_TOP, FilenameAndNotes = SETUP_WIZARD_TOP,
            NameAndNotes = SETUP_WIZARD_TOP, WIZARD_START = SETUP_WIZARD_TOP, CABLECONNECTIONSLINECLICK = CABLE_BASIC,
            Cables = CABLE_BASIC, SYMBOLOGIESLINECLICK = BAR_CODES, Symbologies = BAR_CODES, MODIFYDATA = MODIFY_DATA,
            ModifyData = MODIFY_DATA, GENERALLINECLICK = GENERAL, General = GENERAL, DeviceDefaults = GENERAL,
            CONFIGPREFERENCES = CONFIG_OPTIONS, PrintingOptions = CONFIG_OPTIONS, PrintingSettings = CONFIG_OPTIONS,
            CONFIGANDPRINT = LOAD_PRINT_SETTINGS, LoadAndPrint = LOAD_PRINT_SETTINGS, LoadActions = LOAD_PRINT_SETTINGS,
            FACTORYDEFAULTLASERONLINECLICK = DYNAMIC_SCREEN, Command = DYNAMIC_SCREEN, DynamicItem = DYNAMIC_SCREEN,
            DynamicGroup = DYNAMIC_SCREEN, DYNAMIC_WIZARD_PAGE_MODIFY = DYNAMIC_SCREEN, MODIFYDATALINECLICK = MODIFY_DATA_RULE,
            MODIFYDATACLICK = MODIFY_DATA_PREFIX_SUFFIX, DATALOGICDEFAULT = MODIFY_DATA_MDF, PSADAPTINVOICE = MODIFY_DATA_UDI,
            /// <summary>
            /// ChangeViewToSimple, ChangeRoot, LeftPanelHome, UDIConfig, BASIC_ADV_RESET and
            /// ChangeRuleView all equal MODIFY_DATA (6), so a handler cannot tell them apart by
            /// value.
            /// </summary>
            DYNAMICLINECLICK = DL_DATA_FORMATTER, NOTCONFIGURED = DL_PARSE, ChangeViewToSimple = MODIFY_DATA,
            ChangeRoot = MODIFY_DATA, LeftPanelHome = MODIFY_DATA, UDIConfig = MODIFY_DATA,
            /// <summary>
            /// DATA_FORMATTING_CONFIG_CHANGED equals NA_OR_ALL_FORMAT_SETTINGS (12). Passing either
            /// one to Scanner.ClearScriptingCapabilities therefore clears both the MDF rules and
            /// the UDI rules.
            /// </summary>
            DATA_FORMATTING_CONFIG_CHANGED = NA_OR_ALL_FORMAT_SETTINGS, BASIC_ADV_RESET = MODIFY_DATA,
            ChangeViewToPrefixSuffix = MODIFY_DATA_PREFIX_SUFFIX, ADF_CONFIG_CHANGED = MODIFY_DATA_PREFIX_SUFFIX,
            ChangeViewToAdvanced = MODIFY_DATA_RULE, ChangeRuleView = MODIFY_DATA,
            ADF_EXTENDED_CONFIG_CHANGED = MODIFY_DATA_RULE, DL_CONFIG_CHANGED = DL_DATA_FORMATTER,
            /// <summary>
            /// MDF_CONFIG_CHANGED equals MODIFY_DATA_MDF (15) and UDI_CONFIG_CHANGED equals
            /// MODIFY_DATA_UDI (18). ClearScriptingCapabilities compares against exactly those two
            /// values, so passing either alias keeps the same rule set as the member it names.
            /// </summary>
            MDF_CONFIG_CHANGED = MODIFY_DATA_MDF, UDI_CONFIG_CHANGED = MODIFY_DATA_UDI,
        }

        /// <summary>
        /// Thirty-four distinct values run from NOT_USED at 0 to ClearRulesAndAddUDIRuleToRuleType1
        /// at 33. Every name after that is an alias.
        /// </summary>
        public enum DataFormattingSettings
        {
            NOT_USED, APPEND_ENTER, APPEND_TAB, BASIC_PREFIX, BASIC_SUFFIX, ADV_TEMPLATE, ADV_TEMPLATE_EXTENDED, COMPLEX_EXISTING,
            IDENTIFY_AND_PARSE, IDENTIFY_AND_PARSE_EXTENDED, MDF_GENERIC, MDF_CIP, MDF_EMEA, UDI_ICC, UDI_GS1, UDI_UIDI, UDI_UII,
            ADD_CUSTOM_FIELDS, ADD_CSV, FIXED_LENGTH, FORMAT, DEFINE_SYMBOL, APPEND_DOT_AI, UDI_FIXED_LENGTH, UDI_FORMAT,
            UDI_DEFINE_SYMBOL, DUMB_DATA_FORMAT, DATA_EDIT, MDF_AS_TRANSMITTION_DATA, UNIQUE_DEVICE_IDENTIFIER_ONLINE,
            DUMB_EMBEDDED, DUMB_PAYLOAD, AddRuleType1AndMaintainUserRules, ClearRulesAndAddUDIRuleToRuleType1,
            /// <summary>
            /// DISABLED, NONE and default_adf all equal NOT_USED (0), the value of a field that was
            /// never set. ADD_ENTER and enter_adf equal APPEND_ENTER (1).
            /// </summary>
            DISABLED = NOT_USED, NONE = NOT_USED, default_adf = NOT_USED, ADD_ENTER = APPEND_ENTER, enter_adf = APPEND_ENTER,
            ADD_TAB = APPEND_TAB, tab_adf = APPEND_TAB, ADVANCED_FORMAT_PREFIX_SUFFIX = BASIC_PREFIX,
            /// <summary>
            /// eDL_Track1 maps to IDENTIFY_AND_PARSE_EXTENDED (9) and eDL_Track2 maps to
            /// IDENTIFY_AND_PARSE (8). DUMB_DL_DATA_FORMAT and DRIVER_LICENSE_ONLINE reuse those
            /// same two values.
            /// </summary>
            ADVANCED_FORMAT_ONLINE = ADV_TEMPLATE_EXTENDED, eDL_Track1 = IDENTIFY_AND_PARSE_EXTENDED,
            /// <summary>
            /// productcode_mdf and MDF equal MDF_GENERIC (10). upcecode_mdf is MDF_CIP (11) and
            /// upcacode_mdf is MDF_EMEA (12).
            /// </summary>
            eDL_Track2 = IDENTIFY_AND_PARSE, MDF = MDF_GENERIC, productcode_mdf = MDF_GENERIC, upcecode_mdf = MDF_CIP,
            upcacode_mdf = MDF_EMEA, UNIQUE_DEVICE_IDENTIFIER = UDI_ICC, UNIQUE_DEVICE_IDENTIFIER_PAYLOAD = UDI_GS1,
            /// <summary>
            /// Si_Rules and Ignore_Rules reuse UDI_ICC (13) and UDI_GS1 (14), the same values as
            /// UNIQUE_DEVICE_IDENTIFIER and its payload alias. automotive_ind is UDI_UII (16) and
            /// health_ind is UDI_UIDI (15).
            /// </summary>
            Si_Rules = UDI_ICC, Ignore_Rules = UDI_GS1, automotive_ind = UDI_UII, health_ind = UDI_UIDI,
            DUMB_DL_DATA_FORMAT = IDENTIFY_AND_PARSE_EXTENDED, DRIVER_LICENSE_ONLINE = IDENTIFY_AND_PARSE,
        }

        /// <summary>
        /// Scanner.FromPlugIn fills its protocol list by calling Enum.Parse on each protocol
        /// element's trimmed text, and that parse is case-sensitive. Any name other than
        /// DOTNET_PROTOCOL or EDT throws ArgumentException out of FromPlugIn, while numeric text
        /// parses as that number.
        /// </summary>
        public enum EConfigurationProtocols
        {
            DOTNET_PROTOCOL, EDT,
        }

        /// <summary>
        /// None is 3, not 0, so a field that was never set reads as Move.
        /// </summary>
        public enum FieldAction
        {
            Move, Add, Del, None,
        }

        public enum FindScannerMode
        {
            LOADCONFIG,
        }

        /// <summary>
        /// BAD_PARAMETERS is 0, so a result that was never set reads as bad parameters; the values
        /// that follow are 1 for higher, 2 for same and 3 for lower.
        /// </summary>
        public enum FirmwareCompareReturnCodes
        {
            BAD_PARAMETERS, GATEWAY_FIRMWARE_IS_HIGHER, FIRMWARE_IS_SAME, GATEWAY_FIRMWARE_IS_LOWER,
        }

        /// <summary>
        /// Thirty-one distinct values run from GlobalActionOpenConfiguration at 0 to
        /// GlobalActionViewUSBScanners at 30. Every name after that is an alias.
        /// </summary>
        public enum GlobalActions
        {
            GlobalActionOpenConfiguration, GlobalActionExitApplication, GlobalActionNewSMSPackage, GlobalActionOpenSMSPackage,
            GlobalActionOpenStatistics, GlobalActionShowFormStatistics, GlobalActionCloseRTFViewer, CHECK_FOR_UPDATES_CLICK,
            MENU_CONFIG_SAVE, MENU_CONFIG_SAVE_AS, MENU_CONFIG_EMAIL, MENU_CONFIG_SAVE_TO_SCANER, MENU_VIEW_GEN_PARAM_RPT,
            MENU_CONFIG_GENERATE_BARCODE, MENU_CONFIG_PRINT, MENU_VIEW_PARAM_RPT, MENU_PRINT_APPDEV_RPT, MENU_CONFIG_BACK,
            INTERNAL_CONFIG_PARSING_DEFAULTS_CHANGED, INTERNAL_CONFIG_ITEM_CHANGED, INTERNAL_CONFIG_PARAMETER_CHANGED,
            INTERNAL_CONFIG_TREE_ITEM_CHANGED, MENU_PRINT_FIRMWARE_RPT, MENU_CONFIG_SCANNER_REFRESH,
            MENU_CONFIG_SCANNER_MODEL_LIST, MENU_CONFIG_SAVE_TO_SCANER_PARSING_DEFAULTS, INFOPOPUP, CABLE_LIMITATION_ERROR,
            APPDEVRPT, MENU_CONFIG_LOAD_PROGRAM_SCANNER_CONFIRMED_EXIT, GlobalActionViewUSBScanners, GlobalActionPluginCancel = MENU_CONFIG_BACK,
            GlobalActionConfigSave2PC = MENU_CONFIG_SAVE, GlobalActionConfigSave2Device = MENU_CONFIG_SAVE_TO_SCANER,
            /// <summary>
            /// GlobalActionConfigGenerateBarcode takes MENU_VIEW_GEN_PARAM_RPT (12) and
            /// GlobalActionConfigEmailParameterBarcode takes MENU_CONFIG_GENERATE_BARCODE (13).
            /// Each alias shares the number of the member written on its right-hand side.
            /// </summary>
            GlobalActionConfigGenerateBarcode = MENU_VIEW_GEN_PARAM_RPT,
            GlobalActionConfigEmailParameterBarcode = MENU_CONFIG_GENERATE_BARCODE,
            GlobalActionConfigPrintExportParameterReport = MENU_VIEW_PARAM_RPT,
            GlobalActionRefreshPluginList = MENU_CONFIG_SCANNER_REFRESH, 
            /// <summary>
            /// CONFIG_SAVE_MODIFICATION is 20 and CONFIG_DISCARD_MODIFICATION is 19, two separate
            /// values. CONFIGURATION_TAB_MODIFIED, CONFIG_MODIFIED and
            /// CONFIGURATION_SETUP_WIZARD_END all equal INTERNAL_CONFIG_TREE_ITEM_CHANGED, which is
            /// 21.
            /// </summary>
            CONFIG_SAVE_MODIFICATION = INTERNAL_CONFIG_PARAMETER_CHANGED,
            CONFIG_DISCARD_MODIFICATION = INTERNAL_CONFIG_ITEM_CHANGED,
            CONFIGURATION_TAB_MODIFIED = INTERNAL_CONFIG_TREE_ITEM_CHANGED, CONFIG_MODIFIED = INTERNAL_CONFIG_TREE_ITEM_CHANGED,
            /// <summary>
            /// APPDEV_REPORT equals APPDEVRPT (28) and DEFAULTS equals INFOPOPUP (26).
            /// </summary>
            CONFIGURATION_SETUP_WIZARD_END = INTERNAL_CONFIG_TREE_ITEM_CHANGED, APPDEV_REPORT = APPDEVRPT, DEFAULTS = INFOPOPUP,
        }

        public enum IOCategory
        {
            ActionFile, ADFLibrary, ADFRule, CONFIG,
        }

        /// <summary>
        /// ErrorSavingFile is 0, so a result that was never set reads as a save error rather than
        /// OK, which is 6. OK and NOERROR (20) are two distinct values.
        /// </summary>
        public enum IOReturnCodes
        {
            ErrorSavingFile, ErrorWritePermission, ErrorDeletingFile, ErrorDuringFileWrite, ErrorExportingFile,
            ADF_Rule_import_OK, OK, ADF_Library_Export_OK, ADF_Library_Empty, ADF_Library_Save_Io_Error,
            ADF_Library_Save_Dir_Access_Error, ADF_Library_Save_File_Access_Error, ADF_Library_Save_File_DOES_NOT_EXIST,
            ADF_Library_Save_Dir_DOES_NOT_EXIST, ADF_Library_Save_OK, Directory_DoesNotExist, File_DoesNotExist, UserError,
            IoError, DirectoryAccessError, NOERROR, FILE_READONLY_ERROR, FILE_UNAUTHORIZED_ERROR, FILE_CORRUPTED_ERROR,
            GENERIC_ERROR, FILE_UPGRADE_ERROR,
        }

        public enum InCardRuleActions
        {
            /// <summary>
            /// RemoveRule, MoveLeft and MoveRight are aliases with the values 0, 1 and 2.
            /// </summary>
            DeleteRule, ShiftLeft, ShiftRight, RemoveRule = DeleteRule, MoveLeft = ShiftLeft, MoveRight = ShiftRight,
        }

        public enum IncompatibleMDFInfo
        {
            FIRMWARE,
        }

        public enum LoadDialogType
        {
            SelectBarcodeTypes, SelectActions, ShowBarcodeTrigger, ADFLibrary, SDICODESELECTION, PSCODESELECTION, PSCRITERIA,
            ShowDLPReportDialog, CHECK_FOR_UPDATES, INFORMATION_REPORT, PARAMETER_REPORT, FIRMWARE_REPORT, APPDEVELOPER_REPORT,
            SCANNERCONFIGURATION_LOAD_PARSING_DEFAULTS, SCANNERCONFIGURATION_LOAD_TEST_SPCI, SCANNERCONFIGURATION_LOAD_TEST,
            ParsingPreview,
        }

        /// <summary>
        /// MEMORY_EXCEEDED is 0 and OK is 1, so a result that was never set reads as memory
        /// exceeded.
        /// </summary>
        public enum MDFReturnCodes
        {
            MEMORY_EXCEEDED, OK, INVALID_VALUE,
        }

        public enum MessageActionType
        {
            Yes, CONTINUE_WITHOUT_SAVE, AgreeAction, CONTINUE_BUTTON, Close, OK, No, Cancel, UPGRADE_LATEST, USE_CURRENT_VERSION,
            /// <summary>
            /// YES, MessageYes and YES_BUTTON all equal Yes (0), and ACTION_OK equals OK (5). No is
            /// 6 and Cancel is 7.
            /// </summary>
            ACTION_APPLY, ACTION_NON, YES = Yes, MessageYes = Yes, YES_BUTTON = Yes, ACTION_OK = OK,
        }

        /// <summary>
        /// This enum has no aliases. NONE is not 0; it sits among the UDI members, so a field that
        /// was never set reads as LibraryRuleAlreadyExists rather than NONE.
        /// </summary>
        public enum MessageDialogType
        {
            LibraryRuleAlreadyExists, LibraryInvalidRuleFormat, InternalError, FileSaveIOFailure, FileWritePermission,
            FileDeleteIOFailure, FileWriteIOFailure, FileExportIOError, MemoryLimitCriteria, ExceededRuleTotalMemoryLimit,
            MemoryLimitAction, DeleteActionConfirmation, InsufficientMemory_GenericMessage, UnexpectedError_GenericMessage,
            IncompatibleRule_Message, RemoveADFCard, COMPLEX_FORMAT, PRESERVE_DATA_SETTINGS, KEEP_UDI_DATA, KEEP_MDF_DATA,
            SWITCH_SETTINGS, WarningNavigateViewWithoutSaving, WarningBackButton, DISABLE_123SCAN_WARNING_SAVE_PARAM,
            RELATED_PARAMETER_UPDATED, SAVECURRENTSINGULATION_FORSCANTONE, SCANTONE_ERROR, ERROR_INFOMESSAGE,
            PREFERRED_SYMBOL_MEMORY_EXCEED, REMOVE_CABLE_TAB, MDF_EDIT_INFO, DLEnablePopup, GenderFormatPopup, DateFormatPopup,
            ClearConfirmationPopup, DateInformationalPopup, DLParsingFieldDragNoMemoryErrorPopup, GenderInformationalPopup,
            MemoryFullPopup, ResetWarning, DLEnableHelp, DLDeleteError, MultilineMessage, ImportADFRuleCompleate,
            MetadataImportInvalid, ExportADFLibraryCompleate, ADFLibraryEmpty, SaveRuleChanges,
            AdfLibraryRuleNameInvalidDuplicate, AdfLibraryRuleNameInvalid, ADFRuleFIleIO_Directory_DoesNotExist,
            ADFRuleFIleIO_File_DoesNotExist, ADFRuleFIleIO_UserError, ADFRuleFIleIO_IoError, ADFRuleFIleIO_DirectoryAccessError,
            DeleteRuleFromADFLibrary, C4U_ALREADY_RUNNING_WARNING, UPDATE_PLUGINS_INFO, USE_MULTICODE_PLUGIN_INFO_DIALOG,
            USE_FIRST_PLUGIN_INFO_DIALOG, APPLICATIONERROR, FILE_CORRUPT, CABLE_LIMIT_SETTING_NOT_FOUND, DSL_CONFIGURATION_LOAD,
            MDF_SAVE, ERROR_IO_READ_ONLY, ERROR_IO_UNAUTHORIZED, ERROR_IO_FILE_CORRUPTED, ERROR_IO_GENERIC_ERROR,
            ERROR_IO_UPGRADE_ERROR, MODEL_LIST_POPUP, CONFIG_INFO, ERROR_GENERAL_EMAIL_FAILURE, MULTICODE_LOAD_CONFIG,
            ERROR_CONFIGURATION_FIRMWARE_TOO_NEW, ERROR_INVALID_CONFIGURATION, ERROR_CONFIGURATION_PLUGIN_NOT_FOUND,
            ERROR_CONFIGURATION_READ, ERROR_INVALID_CONFIGURATION_MISSING_PARAMETER, CABLE_LIMITATION_SETTING_AUTO_CHANGE,
            UDIMemory, UDIOtherSettings, UDIActivateParsing, NONE, UDIType1Rule, UDIType1Rule2, UDIPartialWT, UDIPrioritizationWT,
            UDIParsingWT, UDIParsingInfo, MemoryExceeded, AddingToNonEnabledUDIParsingStandard,
            UDIConfigParsingFormatInValidMessageBox, UDIConfigClearQuestion, UDIConfigDatePopupInformation,
            UDIConfigEditPausePopupInformation, UDIConfigConfigPausePopup, UDIConfigDatePopup, UDIConfigGraiPopupInformation,
            UDIConfigGraiPopup, UDIConfigRightClickInformation, MaxUDIMemForAddingFieldsFull,
        }

        public enum ModifyDataMode
        {
            SimpleMode, AddRuleFromGlobal, AddRuleFromLib, AdvancedADFView, AdvancedView, PrefixSuffixView,
        }

        public enum NGItemTypes
        {
            /// <summary>
            /// NGParameterGroup is an alias of ParameterGroup (0). Parameter, the next implicit
            /// member, counts on from that alias and so equals 1. Scanner tags groups with
            /// NGParameterGroup, so a test against either group name matches them.
            /// </summary>
            ParameterGroup, NGParameterGroup = ParameterGroup, Parameter,
        }

        public enum NGPluginTypes
        {
            NORMAL, DIFFERENTFAMILY, NEWFAMILY,
        }

        public enum NGScannerParaTypes
        {
            SYMBOLOGIES, DYNAMIC, MODIFY_DATA, MDF, UDI, DRIVER_LICENSE, GENERAL, CONFIG_OPTIONS,
        }

        public enum PluginStates
        {
            /// <summary>
            /// The Scanner constructor and FromPlugIn leave PluginState unset, so it starts at
            /// NOERROR (0).
            /// </summary>
            NOERROR, FIRMWARE_MISMATCH,
        }

        public enum PreferredSymbolActions
        {
            EDIT_CODE_TYPES, EDIT_CRITERIA, ERROR, TIMEOUT_CHANGED, ENABLE_PREF_SYMBOL_NO_BARCODE, AIM_ID_DISABLE,
            MULTICODE_OVERRIDE_CHANGED, ENABLE_DISABLE_CHANGED,
        }

        public enum PrefixSuffixSettings
        {
            NO_PREFIX_SUFFIX, PREFIX, SUFFIX, PREFIX_SUFFIX,
        }

        public enum ScanToneStates
        {
            DISABLE, ENABLE, VALID, INVALID,
        }

        /// <summary>
        /// Valid is 0, yet the Scanner constructor sets InvalidConfiguration (2). FromPlugIn sets
        /// Valid. LoadConfigurationXml sets InvalidWithNewerConfigurationData (6) when a file names
        /// a parameter the plug-in lacks.
        /// </summary>
        public enum ScannerObjectStates
        {
            Valid, InvalidLoadedConfigurationFirmware, InvalidConfiguration, DeviceNotFound, ConfigFileVersionUnsupported,
            ConfigFileClassUnsupported, InvalidWithNewerConfigurationData, ScannedDeviceUnlicensed,
        }

        /// <summary>
        /// ACCESS_GRANTED is 0, so an unset value grants access.
        /// </summary>
        public enum SetLoadAndPrintAccess
        {
            ACCESS_GRANTED, ACCESS_DENIED_NO_2D_PROGRAMMING_BARCODES, ACCESS_DENIED_NO_SUPPORTED_PROGRAMMING_BARCODES,
        }

        public enum SlowestDecodeImageConfigFileAction
        {
            EDIT_CODE_TYPES,
        }

        public enum UDIFieldCategories
        {
            Data, Constant, Separator,
        }

        public enum UDIFieldType
        {
            Date, GRAI, Pause, Text,
        }

        public enum UDIReturnCodes
        {
            /// <summary>
            /// NoError is an alias of SUCCESS (0).
            /// </summary>
            SUCCESS, MEMORY_EXCEEDED, NoError = SUCCESS,
        }

        /// <summary>
        /// The values run from 0 to 3 and the enum has no Flags attribute. A single value therefore
        /// holds one of the four states, not a combination such as enabled and hidden together.
        /// </summary>
        public enum ConfigurablePropertySettings
        {
            ENABLED, DISABLED, VISIBLE, HIDDEN,
        }
    }
}
