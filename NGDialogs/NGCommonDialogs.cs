using Microsoft.Win32;

namespace NGDialogs
{
    /// <summary>
    /// The file dialogs of the configuration tab and the data-formatting library. Each returns
    /// the chosen path(s), or null when the user cancels. A relative folder is taken from the
    /// program's folder.
    /// </summary>
    public static class NGCommonDialogs
    {
        public static string SaveConfiguration(string directory, string fileName, string extension, string filter)
        {
            return Save("Save Configuration", directory, fileName, extension, filter);
        }

        public static string SaveConfigurationAs(string directory, string fileName, string extension, string filter)
        {
            return Save("Save Configuration As", directory, fileName, extension, filter);
        }

        /// <summary>Asks for one file (multiSelect false) or several rule files to import.</summary>
        public static string[] ImportRule(string directory, string filter, bool multiSelect)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Import Rules";
            dialog.InitialDirectory = System.IO.Path.Combine(System.AppContext.BaseDirectory, directory);
            dialog.Filter = filter;
            dialog.Multiselect = multiSelect;
            dialog.CheckFileExists = true;
            return dialog.ShowDialog() == true ? dialog.FileNames : null;
        }

        /// <summary>Asks where to export one rule, or the whole library when isLibrary is true.</summary>
        public static string ExportRule(string directory, string fileName, string extension, string filter, bool isLibrary)
        {
            return Save(isLibrary ? "Export Data Formatting Library" : "Export Rule", directory, fileName, extension, filter);
        }

        private static string Save(string title, string directory, string fileName, string extension, string filter)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = title;
            dialog.InitialDirectory = System.IO.Path.Combine(System.AppContext.BaseDirectory, directory);
            dialog.FileName = fileName;
            dialog.DefaultExt = extension;
            dialog.AddExtension = true;
            dialog.Filter = filter;
            dialog.OverwritePrompt = true;
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
