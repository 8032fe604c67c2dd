namespace NGApplicationManager
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using NGSolutionGlobals;
    using static NGSolutionGlobals.GlobalEnumerations;

    /// <summary>The application's own clipboard.</summary>
    public class ApplicationClipBoard
    {
        public ADFAction AdvancedDataFormattingAction { get; set; }
    }

    /// <summary>The ADF rule library, rule files, and resets of the data-formatting categories.</summary>
    public partial class ApplicationManager
    {
        private ADFGlobalData _LibraryGlobalData;

        public ApplicationClipBoard ClipBoard { get; } = new ApplicationClipBoard();

        /// <summary>
        /// Global data of library rules: the code types, position options and action types of every
        /// installed plug-in, with the largest per-rule sizes, so a library rule fits any of them.
        /// </summary>
        private ADFGlobalData LibraryGlobalData
        {
            get
            {
                if (_LibraryGlobalData == null)
                {
                    List<XElement> nodes = Directory.GetFiles(GetFolder("plugins"), "*.xml")
                        .Select(f => XDocument.Load(f).Root.Element("dataformatting")?.Element("adf")).Where(n => n != null).ToList();
                    string[] sizes = { "criteriamemory", "actionmemory", "ruleheader", "maxbarcodelength" };
                    _LibraryGlobalData = new ADFGlobalData(new XElement("adf",
                        sizes.Select(s => new XAttribute(s, nodes.Select(n => (int?)n.Attribute(s) ?? 0).DefaultIfEmpty(0).Max())),
                        nodes.SelectMany(n => n.Elements()).GroupBy(e => e.Name + "|" + ((string)e.Attribute("name") ?? e.Value)).Select(g => g.First())));
                }
                return _LibraryGlobalData;
            }
        }

        private string LibraryFile
        {
            get
            {
                string node = "/appconfig/settings/file/adf-library/";
                return Path.Combine(AppContext.BaseDirectory, Resources.GetSettingNode(node + "location"), Resources.GetSettingNode(node + "name") + Resources.GetSettingNode(node + "extension"));
            }
        }

        /// <summary>The library's rules keyed by position; empty when there is no library file yet.</summary>
        public IOReturnCodes GetADFLibrary(out Dictionary<int, ADFRule> rules)
        {
            List<ADFRule> list;
            IOReturnCodes ret = ReadRules(LibraryFile, out list);
            rules = ToDictionary(list);
            return ret;
        }

        public IOReturnCodes SaveADFLibrary(ObservableCollection<ADFRule> rules)
        {
            switch (WriteRules(rules, LibraryFile))
            {
                case IOReturnCodes.OK: return IOReturnCodes.ADF_Library_Save_OK;
                case IOReturnCodes.Directory_DoesNotExist: return IOReturnCodes.ADF_Library_Save_Dir_DOES_NOT_EXIST;
                case IOReturnCodes.DirectoryAccessError: return IOReturnCodes.ADF_Library_Save_File_Access_Error;
                default: return IOReturnCodes.ADF_Library_Save_Io_Error;
            }
        }

        /// <summary>Adds the rule to the library, replacing a library rule of the same name. A rule needs a name and an action.</summary>
        public ADFReturnCodes SaveRuleToLibrary(ADFRule rule)
        {
            if (String.IsNullOrWhiteSpace(rule.Name) || rule.ADFActions.Count == 0)
                return ADFReturnCodes.InvalidData;
            Dictionary<int, ADFRule> library;
            GetADFLibrary(out library);
            List<ADFRule> rules = library.Values.ToList();
            int at = rules.FindIndex(r => r.Name == rule.Name);
            if (at < 0)
                rules.Add(rule);
            else
                rules[at] = rule;
            return WriteRules(rules, LibraryFile) == IOReturnCodes.OK ? ADFReturnCodes.Success : ADFReturnCodes.IO_Error;
        }

        /// <summary>
        /// Reads the rules of a rule or library file and adds them to the library. A rule named like
        /// one already there is renamed Name_N (overwrite is not used: the caller passes false).
        /// </summary>
        public IOReturnCodes ImportADFRule(string path, bool overwrite, out Dictionary<int, ADFRule> rules)
        {
            List<ADFRule> imported;
            IOReturnCodes ret = ReadRules(path, out imported);
            rules = ToDictionary(imported);
            if (ret != IOReturnCodes.OK)
                return ret;
            if (imported.Count == 0)
                return IOReturnCodes.UserError;
            Dictionary<int, ADFRule> library;
            GetADFLibrary(out library);
            List<ADFRule> all = library.Values.ToList();
            foreach (ADFRule rule in imported)
            {
                int at = all.FindIndex(r => r.Name == rule.Name);
                for (int n = 1; all.Any(r => r.Name == rule.Name); n++)
                    rule.Name = all[at].Name + "_" + n;
                all.Add(rule);
            }
            ret = WriteRules(all, LibraryFile);
            return ret == IOReturnCodes.OK ? IOReturnCodes.ADF_Rule_import_OK : ret;
        }

        public IOReturnCodes ExportADFRule(ADFRule rule, string path)
        {
            return WriteRules(new[] { rule }, path);
        }

        public IOReturnCodes ExportADFLibrary(ObservableCollection<ADFRule> rules, string path)
        {
            if (rules.Count == 0)
                return IOReturnCodes.ADF_Library_Empty;
            IOReturnCodes ret = WriteRules(rules, path);
            return ret == IOReturnCodes.OK ? IOReturnCodes.ADF_Library_Export_OK : ret;
        }

        /// <summary>An empty library rule.</summary>
        public ADFRule GetNewRule()
        {
            ADFGlobalData data = LibraryGlobalData;
            return new ADFRule(ref data, true);
        }

        public void ResetToDefaults(DLParsingParaCat category)
        {
            category.LoadXml(null);
        }

        /// <summary>Rules of a rule or library file, read against the library's global data; any unknown code or action type makes the file invalid.</summary>
        private IOReturnCodes ReadRules(string path, out List<ADFRule> rules)
        {
            rules = new List<ADFRule>();
            try
            {
                rules = XDocument.Load(path).Root.Elements("rule").Select(r => ADFRule.FromXml(r, LibraryGlobalData, true)).ToList();
            }
            catch (Exception e)
            {
                return IOError(e);
            }
            if (rules.Contains(null))
            {
                rules.Clear();
                return IOReturnCodes.UserError;
            }
            rules.ForEach(r => r.IsSavedToLibrary = true);
            return IOReturnCodes.OK;
        }

        private static IOReturnCodes WriteRules(IEnumerable<ADFRule> rules, string path)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                new XDocument(new XElement("adfrules", rules.Select(r => r.ToXml()))).Save(path);
                return IOReturnCodes.OK;
            }
            catch (Exception e)
            {
                return IOError(e);
            }
        }

        private static IOReturnCodes IOError(Exception e)
        {
            if (e is FileNotFoundException)
                return IOReturnCodes.File_DoesNotExist;
            if (e is DirectoryNotFoundException)
                return IOReturnCodes.Directory_DoesNotExist;
            if (e is UnauthorizedAccessException)
                return IOReturnCodes.DirectoryAccessError;
            return e is IOException ? IOReturnCodes.IoError : IOReturnCodes.UserError;
        }

        private static Dictionary<int, ADFRule> ToDictionary(List<ADFRule> rules)
        {
            return rules.Select((r, i) => new { r, i }).ToDictionary(x => x.i, x => x.r);
        }
    }
}
