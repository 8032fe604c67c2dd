// E-mail is a stand-in for sending mail: the message, with its attachments, is written as an
// .eml file into the mail pickup folder of the settings (System.Net.Mail, SpecifiedPickupDirectory).
namespace NGApplicationManager
{
    using System;
    using System.Buffers.Binary;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net.Mail;
    using System.Text;
    using NGSolutionGlobals;
    using ZXing;
    using ZXing.Rendering;

    /// <summary>One table of a report: a heading, the column names and the rows.</summary>
    public class ReportSection
    {
        public string Heading { get; set; }
        public string[] Columns { get; set; }
        public List<string[]> Rows { get; } = new List<string[]>();
    }

    /// <summary>One programming barcode: its type, the text it holds ("id=value;..."), and its image as BGRA pixels.</summary>
    public class ProgrammingBarcode
    {
        public string BarcodeType { get; set; }
        public string Text { get; set; }
        public PixelData Image { get; set; }
    }

    public partial class ApplicationManager
    {
        /// <summary>Most characters one 2-D programming barcode holds; 1-D barcodes hold one parameter each.</summary>
        public const int MaxProgrammingBarcodeText = 240;

        /// <summary>
        /// The tables of a report: INFORMATION_REPORT the configuration and its changed parameters,
        /// PARAMETER_REPORT every parameter with value, default and "*" when it differs from default,
        /// FIRMWARE_REPORT the plug-in and the installed versions of the model, APPDEVELOPER_REPORT
        /// every parameter with what the plug-in says of it, and the dependency rules.
        /// </summary>
        public List<ReportSection> GetReport(GlobalEnumerations.LoadDialogType type, Scanner scanner)
        {
            List<ReportSection> report = new List<ReportSection>();
            ReportSection section;
            switch (type)
            {
                case GlobalEnumerations.LoadDialogType.INFORMATION_REPORT:
                case GlobalEnumerations.LoadDialogType.PARAMETER_REPORT:
                    section = new ReportSection { Heading = "Configuration", Columns = new[] { "Item", "Value" } };
                    section.Rows.Add(new[] { "Name", scanner.ConfigName });
                    section.Rows.Add(new[] { "Notes", scanner.Notes });
                    section.Rows.Add(new[] { "Model", scanner.Plugin.FullName });
                    section.Rows.Add(new[] { "Firmware", scanner.Plugin.FirmwareDisplayName });
                    section.Rows.Add(new[] { "File", scanner.ConfigFileName });
                    section.Rows.Add(new[] { "File version", scanner.ConfigFileVersion });
                    section.Rows.Add(new[] { "Modified", scanner.ConfigFileModifiedDate.ToString("g") });
                    section.Rows.Add(new[] { "Cables", string.Join(", ", scanner.ConfiguredCables.Where(c => c.Key > 0 && !string.IsNullOrEmpty(c.Value)).Select(c => c.Value)) });
                    section.Rows.Add(new[] { "Reboot default cable", scanner.RebootDefaultCable });
                    report.Add(section);
                    bool all = type == GlobalEnumerations.LoadDialogType.PARAMETER_REPORT;
                    section = new ReportSection { Heading = all ? "Parameters" : "Changed parameters", Columns = new[] { "Category", "ID", "Parameter", "Value", "Default", "Changed" } };
                    foreach (ParameterItem item in scanner.ScannerParameters.Concat(scanner.ConfigOptions))
                        ListParameters((ParameterGroup)item.Item, "", section.Rows);
                    section.Rows.RemoveAll(r => !all && r[5] != "*");
                    report.Add(section);
                    break;
                case GlobalEnumerations.LoadDialogType.FIRMWARE_REPORT:
                    section = new ReportSection { Heading = "Firmware", Columns = new[] { "Item", "Value" } };
                    section.Rows.Add(new[] { "Model", scanner.Plugin.FullName });
                    section.Rows.Add(new[] { "Family", scanner.Plugin.Family });
                    section.Rows.Add(new[] { "Firmware", scanner.Plugin.Firmware + " (" + scanner.Plugin.FirmwareDisplayName + ")" });
                    section.Rows.Add(new[] { "Plug-in file", scanner.Plugin.FileName });
                    section.Rows.Add(new[] { "Programming protocols", string.Join(", ", scanner.SupportedEProgrammingProtocols) });
                    section.Rows.Add(new[] { "Programming barcodes", string.Join(", ", scanner.SupportedProgrammingBarcodeTypes.Select(b => b.Key + " (" + b.Value + "-D)")) });
                    section.Rows.Add(new[] { "Data formatting", string.Join(", ", new[] { scanner.IsADFSupported ? "ADF" : null, scanner.IsMDFSupported ? "MDF" : null,
                        scanner.IsDLSupported ? "DL" : null, scanner.IsUDISupported ? "UDI" : null, scanner.IsSuffixPrefixSupported ? "Prefix/Suffix" : null }.Where(s => s != null)) });
                    report.Add(section);
                    section = new ReportSection { Heading = "Known versions of " + scanner.Plugin.FullName, Columns = new[] { "Firmware", "Installed", "Latest" } };
                    foreach (ScannerPlugInVersion v in ScannerPlugIns.Where(p => p.FullName == scanner.Plugin.FullName).SelectMany(p => p.ScannerPlugInVersionList.Values))
                        section.Rows.Add(new[] { v.FirmwareDisplayName, v.IsAvailable ? "yes" : "no", v.IsLatest ? "yes" : "" });
                    report.Add(section);
                    break;
                case GlobalEnumerations.LoadDialogType.APPDEVELOPER_REPORT:
                    section = new ReportSection { Heading = scanner.Plugin.FullName + " " + scanner.Plugin.FirmwareDisplayName + ": parameters", Columns = new[] { "ID", "Parameter", "Control", "Default", "Current", "Attributes", "Choices" } };
                    foreach (Parameter p in scanner.RawParameterDictionary.Values.Concat(scanner.ConfigOptionsDictionary.Values))
                        section.Rows.Add(new[] { p.ID, p.Title, p.UiControlType, p.DefaultValue.Value, p.CurrentValue.Value,
                            string.Join("; ", p.Attributes.Where(a => a.Key != "id" && a.Key != "title" && a.Key != "control" && a.Key != "default").Select(a => a.Key + "=" + a.Value)),
                            string.Join("; ", p.Choices.Select(c => c.Name + "=" + c.Value)) });
                    report.Add(section);
                    section = new ReportSection { Heading = "Dependency rules", Columns = new[] { "When", "Sets", "Properties" } };
                    foreach (DependencyRule r in scanner.DependencyRules)
                        section.Rows.Add(new[] { r.Param + "=" + r.Value, string.Join("; ", r.Set.Select(s => s.Key + "=" + s.Value)), string.Join("; ", r.Property.Select(s => s.Key + " " + s.Value)) });
                    report.Add(section);
                    break;
            }
            return report;
        }

        /// <summary>Adds one row per parameter of the group tree: category path, ID, title, value, default (with choice names), "*" when changed.</summary>
        private static void ListParameters(ParameterGroup group, string path, List<string[]> rows)
        {
            path = path.Length == 0 ? group.Title : path + " / " + group.Title;
            foreach (ParameterItem item in group.Items)
            {
                if (item.Item is ParameterGroup sub)
                    ListParameters(sub, path, rows);
                else if (item.Item is Parameter p)
                    rows.Add(new[] { path, p.ID, p.Title, ChoiceText(p, p.CurrentValue), ChoiceText(p, p.DefaultValue), p.IsDefault ? "" : "*" });
            }
        }

        private static string ChoiceText(Parameter p, ParameterValue value)
        {
            ParameterChoice choice = p.Choices.FirstOrDefault(c => new ParameterValue(c.Value) == value);
            return choice == null ? value.Value : choice.Name + " (" + value.Value + ")";
        }

        /// <summary>A report as plain text: each heading, then its table in aligned columns.</summary>
        public static string ReportText(List<ReportSection> report)
        {
            StringBuilder text = new StringBuilder();
            foreach (ReportSection section in report)
            {
                List<string[]> lines = new[] { section.Columns }.Concat(section.Rows).ToList();
                int[] widths = section.Columns.Select((c, i) => lines.Max(l => (l[i] ?? "").Length)).ToArray();
                text.AppendLine(section.Heading).AppendLine();
                foreach (string[] line in lines)
                    text.AppendLine(string.Join("  ", line.Select((c, i) => (c ?? "").PadRight(widths[i]))).TrimEnd());
                text.AppendLine();
            }
            return text.ToString();
        }

        /// <summary>
        /// The changed parameters as programming barcodes of the scanner's 2-D type (several
        /// "id=value" entries per barcode, up to MaxProgrammingBarcodeText characters), or of its
        /// first type when it has no 2-D type (one entry per barcode). Empty when nothing differs from default.
        /// </summary>
        public List<ProgrammingBarcode> GetProgrammingBarcodes(Scanner scanner)
        {
            KeyValuePair<string, int> type = scanner.SupportedProgrammingBarcodeTypes.OrderByDescending(t => t.Value).First();
            BarcodeFormat format = Enum.GetValues<BarcodeFormat>().First(f => f.ToString().Replace("_", "") == type.Key.Replace("_", "").ToUpperInvariant());
            List<string> texts = new List<string>();
            foreach (Parameter p in scanner.RawParameterDictionary.Values.Where(p => !p.IsDefault))
            {
                string entry = p.ID + "=" + ParameterValue.Normalize(p.CurrentValue.Value);
                if (type.Value >= 2 && texts.Count > 0 && texts[texts.Count - 1].Length + entry.Length < MaxProgrammingBarcodeText)
                    texts[texts.Count - 1] += ";" + entry;
                else
                    texts.Add(entry);
            }
            BarcodeWriterPixelData writer = new BarcodeWriterPixelData { Format = format, Options = { Width = 600, Height = type.Value >= 2 ? 300 : 120, Margin = 10 } };
            return texts.Select(t => new ProgrammingBarcode { BarcodeType = type.Key, Text = t, Image = writer.Write(t) }).ToList();
        }

        /// <summary>A barcode image as an 8-bit grey PNG file.</summary>
        public static byte[] ToPng(PixelData image)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, image.Width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), image.Height);
            header[8] = 8;
            WritePngChunk(png, "IHDR", header);
            MemoryStream data = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
                for (int y = 0; y < image.Height; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < image.Width; x++)
                        zlib.WriteByte(image.Pixels[(y * image.Width + x) * 4]);
                }
            WritePngChunk(png, "IDAT", data.ToArray());
            WritePngChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WritePngChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in chunk)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(chunk);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }

        /// <summary>E-mails the saved configuration file. False when the file or the message could not be written.</summary>
        public bool EmailScannerConfiguration(Scanner scanner)
        {
            string file = SaveScannerConfiguration(scanner);
            if (file == null)
                return false;
            using (MailMessage mail = NewMail(scanner, "Scanner configuration"))
            {
                mail.Attachments.Add(new Attachment(file) { Name = (scanner.ConfigName.Length > 0 ? scanner.ConfigName : scanner.Plugin.FullName) + Path.GetExtension(file) });
                bool sent = SendMail(mail);
                mail.Attachments.Dispose();
                File.Delete(file);
                return sent;
            }
        }

        /// <summary>E-mails the configuration's 2-D programming barcodes as PNG images named after the model. False without a 2-D type or on failure.</summary>
        public bool Email2DBarcode(Scanner scanner, string model)
        {
            if (!Is2DBarcodeTypeSupported(scanner))
                return false;
            using (MailMessage mail = NewMail(scanner, "Programming barcodes for " + model))
            {
                List<ProgrammingBarcode> barcodes = GetProgrammingBarcodes(scanner);
                for (int i = 0; i < barcodes.Count; i++)
                    mail.Attachments.Add(new Attachment(new MemoryStream(ToPng(barcodes[i].Image)), string.Format("{0}_{1}_{2}.png", model, barcodes[i].BarcodeType, i + 1), "image/png"));
                mail.Body += barcodes.Count == 0 ? "\nEvery parameter is at its default: there is nothing to program.\n" : "\nScan the attached barcodes in order to program the scanner.\n";
                return SendMail(mail);
            }
        }

        /// <summary>
        /// A message from and to the configuration tool's mailbox, marked unsent so that a mail
        /// program opens it as a draft to address; the body lists the changed parameters.
        /// </summary>
        private MailMessage NewMail(Scanner scanner, string subject)
        {
            MailAddress address = new MailAddress("configuration@localhost", Environment.UserName);
            MailMessage mail = new MailMessage(address, address);
            mail.Headers.Add("X-Unsent", "1");
            mail.Subject = string.Format("{0}: {1} ({2} {3})", subject, scanner.ConfigName, scanner.Plugin.FullName, scanner.Plugin.FirmwareDisplayName);
            mail.Body = ReportText(GetReport(GlobalEnumerations.LoadDialogType.INFORMATION_REPORT, scanner));
            return mail;
        }

        private bool SendMail(MailMessage mail)
        {
            string folder = GetFolder("mail-pickup");
            try
            {
                Directory.CreateDirectory(folder);
                using (SmtpClient client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = folder })
                    client.Send(mail);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>Writes the plug-in's parameter attributes (APPDEVELOPER_REPORT) to a text file and opens it with the program the system has for text files.</summary>
        public void ShowPluginAttribReport(Scanner scanner)
        {
            string file = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1}_attributes.txt", scanner.Plugin.FullName, scanner.Plugin.Firmware));
            File.WriteAllText(file, ReportText(GetReport(GlobalEnumerations.LoadDialogType.APPDEVELOPER_REPORT, scanner)));
            Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
        }
    }
}
