// Stand-in for the scanner driver: instead of talking to devices on the USB bus and the serial
// ports, it reads and writes a folder of simulated scanners, one XML file each:
// <scanner connection="usb|serial" port="3" model=".." serial=".." firmware=".." licensed="true|false">
//   <param id=".." value=".."/>...  <dataformatting>...</dataformatting>
// </scanner>
namespace NGScannerCommunication
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using NGSolutionGlobals;

    public class RSMControl
    {
        public string Folder { get; private set; }

        public RSMControl(string folder)
        {
            Folder = folder;
        }

        /// <summary>Lists the scanners connected by USB.</summary>
        public RSMStatus GetLocalScanners(out List<RSMScanner> scanners)
        {
            scanners = ReadAll().Where(s => !(s is SPCIScanner)).ToList();
            return Directory.Exists(Folder) ? RSMStatus.RSM_RETURN_SUCCESS : RSMStatus.RSM_RETURN_FAILURE;
        }

        /// <summary>Lists the scanners connected by a serial port.</summary>
        public RSMStatus GetSerialScanners(out List<SPCIScanner> scanners)
        {
            scanners = ReadAll().OfType<SPCIScanner>().ToList();
            return Directory.Exists(Folder) ? RSMStatus.RSM_RETURN_SUCCESS : RSMStatus.RSM_RETURN_FAILURE;
        }

        /// <summary>
        /// Reads the device again: refreshes its model, firmware and licence and gives its
        /// parameter values (id to value) and its data-formatting element (or null).
        /// </summary>
        public RSMStatus GetAttributes(RSMScanner scanner, out Dictionary<string, string> values, out XElement dataFormatting)
        {
            values = null;
            dataFormatting = null;
            if (scanner.FilePath == null || !File.Exists(scanner.FilePath))
                return RSMStatus.RSM_RETURN_SCANNER_NOT_FOUND;
            XElement root = XDocument.Load(scanner.FilePath).Root;
            Fill(scanner, root);
            values = root.Elements("param").ToDictionary(p => (string)p.Attribute("id"), p => (string)p.Attribute("value"));
            dataFormatting = root.Element("dataformatting");
            return RSMStatus.RSM_RETURN_SUCCESS;
        }

        /// <summary>
        /// Writes into the device the given parameter values (a null value clears the parameter
        /// back to the device's default) and the given data-formatting children, each replacing
        /// the child of the same name.
        /// </summary>
        public RSMStatus SetAttributes(RSMScanner scanner, Dictionary<string, string> values, IEnumerable<XElement> dataFormatting)
        {
            if (scanner.FilePath == null || !File.Exists(scanner.FilePath))
                return RSMStatus.RSM_RETURN_SCANNER_NOT_FOUND;
            XDocument doc = XDocument.Load(scanner.FilePath);
            XElement root = doc.Root;
            foreach (KeyValuePair<string, string> v in values)
            {
                XElement p = root.Elements("param").FirstOrDefault(e => (string)e.Attribute("id") == v.Key);
                if (v.Value == null)
                    p?.Remove();
                else if (p != null)
                    p.SetAttributeValue("value", v.Value);
                else
                    root.Add(new XElement("param", new XAttribute("id", v.Key), new XAttribute("value", v.Value)));
            }
            if (dataFormatting != null)
            {
                XElement df = root.Element("dataformatting");
                if (df == null)
                    root.Add(df = new XElement("dataformatting"));
                foreach (XElement cat in dataFormatting)
                {
                    df.Element(cat.Name)?.Remove();
                    df.Add(cat);
                }
            }
            doc.Save(scanner.FilePath);
            return RSMStatus.RSM_RETURN_SUCCESS;
        }

        private IEnumerable<RSMScanner> ReadAll()
        {
            if (!Directory.Exists(Folder))
                yield break;
            foreach (string file in Directory.GetFiles(Folder, "*.xml").OrderBy(f => f))
            {
                XElement root = XDocument.Load(file).Root;
                RSMScanner scanner = (string)root.Attribute("connection") == "serial"
                    ? new SPCIScanner { PortNumber = (int)root.Attribute("port") }
                    : new RSMScanner();
                scanner.FilePath = file;
                Fill(scanner, root);
                yield return scanner;
            }
        }

        private static void Fill(RSMScanner scanner, XElement root)
        {
            scanner.Model = (string)root.Attribute("model");
            scanner.SerialNumber = (string)root.Attribute("serial");
            scanner.Firmware = (string)root.Attribute("firmware");
            scanner.IsLicensed = (bool)root.Attribute("licensed");
        }
    }
}
