namespace NGSolutionGlobals
{
    public static class GlobalEnumerations
    {
        public enum ConfigurationCompatibilities
        {
        }

        public enum ConfigurationGenericActions
        {
        }

        public enum FindScannerMode
        {
        }

        public enum FirmwareCompareReturnCodes
        {
        }

        public enum IOCategory
        {
        }

        public enum IOReturnCodes
        {
        }

        public enum MessageActionType
        {
        }

        public enum MessageDialogType
        {
        }

        public enum ModifyDataMode
        {
        }

        public enum PluginStates
        {
        }

        public enum ScannerObjectStates
        {
        }
    }
}
