/*
 * Shows a scanner's report in the dialog and lets it be printed or exported. ShowReport fetches
 * the report sections once, plus the programming barcodes for the information report, and keeps
 * both lists in the closures of the Print and Export buttons it adds. BuildReport turns those
 * lists into a new FlowDocument for the viewer, for each printout and for each XPS export, and
 * BuildRow makes every table row. The text export does not use BuildReport but
 * ApplicationManager.ReportText, so it carries no barcode images.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using Microsoft.Win32;
using NGApplicationManager;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;

namespace NGDialogs
{
    /// <summary>
    /// The report modes: the scanner's report (ApplicationManager.GetReport) as a FlowDocument,
    /// with the programming barcodes in the information report. Print uses WPF's print dialog;
    /// Export writes an XPS document or a text file.
    /// </summary>
    public partial class ConfigPopupDialog
    {
        partial void ShowReport(LoadDialogType type, Scanner scanner)
        {
            ApplicationManager manager = ApplicationManager.GetManager();
            List<ReportSection> report = manager.GetReport(type, scanner);
            // Barcodes are fetched only for the information report and only when the scanner
            // supports some programming barcode type; every other case uses an empty list, so
            // BuildReport adds no images.
            List<ProgrammingBarcode> barcodes = type == LoadDialogType.INFORMATION_REPORT && scanner.SupportedProgrammingBarcodeTypes.Count > 0
                ? manager.GetProgrammingBarcodes(scanner) : new List<ProgrammingBarcode>();
            // Any type other than the three named ones gets the application developer title.
            string title = type == LoadDialogType.INFORMATION_REPORT ? "Programming Barcodes" : type == LoadDialogType.PARAMETER_REPORT ? "Parameter Report"
                : type == LoadDialogType.FIRMWARE_REPORT ? "Firmware Report" : "Application Developer Report";
            SetDialogTitle(title + " - " + scanner.ConfigName);
            Width = 900;
            ContentHost.Content = new FlowDocumentScrollViewer { Document = BuildReport(report, barcodes) };
            // Only the information report sets a status line; its number is the count of barcodes
            // to scan.
            if (type == LoadDialogType.INFORMATION_REPORT)
                tbkStatus.Text = barcodes.Count == 0 ? "Every parameter is at its default: there is nothing to program." : string.Format("Scan the {0} barcode(s) in order.", barcodes.Count);
            btnOK.Content = "Close";
            btnCancel.Visibility = Visibility.Collapsed;
            Button print = new Button { Content = "Print...", MinWidth = 80 }, export = new Button { Content = "Export...", MinWidth = 80, Margin = new Thickness(8, 0, 8, 0) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, Children = { print, export } };
            DockPanel.SetDock(buttons, Dock.Left);
            // Index 1 puts the new buttons right after the first child of spButtons.
            spButtons.Children.Insert(1, buttons);
            print.Click += (s, e) =>
            {
                PrintDialog dialog = new PrintDialog();
                // Cancelling the print dialog prints nothing.
                if (dialog.ShowDialog() != true)
                    return;
                FlowDocument document = BuildReport(report, barcodes);
                // The page size is taken from the chosen printer's printable area so the paginator
                // splits pages to fit that printer.
                document.PageWidth = dialog.PrintableAreaWidth;
                document.PageHeight = dialog.PrintableAreaHeight;
                // The window title is given as the print job's description.
                dialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, Title);
            };
            export.Click += (s, e) =>
            {
                // OverwritePrompt asks before an existing file is replaced.
                SaveFileDialog dialog = new SaveFileDialog { Title = "Export " + title, FileName = scanner.ConfigName + " " + title, Filter = "XPS document (*.xps)|*.xps|Text file (*.txt)|*.txt", OverwritePrompt = true };
                if (dialog.ShowDialog() != true)
                    return;
                // FilterIndex counts from 1, so 2 is the second filter, the text file.
                if (dialog.FilterIndex == 2)
                    File.WriteAllText(dialog.FileName, ApplicationManager.ReportText(report));
                else
                {
                    // The existing file is removed first so the XpsDocument opened next starts as
                    // a new package rather than opening the one at that path; File.Delete does
                    // nothing when there is no such file.
                    File.Delete(dialog.FileName);
                    using (XpsDocument xps = new XpsDocument(dialog.FileName, FileAccess.ReadWrite))
                        XpsDocument.CreateXpsDocumentWriter(xps).Write(((IDocumentPaginatorSource)BuildReport(report, barcodes)).DocumentPaginator);
                }
            };
        }

        /// <summary>A new document each time: a viewer, a printout and an export each need their own.</summary>
        private static FlowDocument BuildReport(List<ReportSection> report, List<ProgrammingBarcode> barcodes)
        {
            // An infinite column width keeps the document to a single column in paged views; the
            // same settings hold on screen, in print and in XPS.
            FlowDocument document = new FlowDocument { FontFamily = new FontFamily("Segoe UI"), FontSize = 12, PagePadding = new Thickness(48), ColumnWidth = double.PositiveInfinity };
            foreach (ReportSection section in report)
            {
                document.Blocks.Add(new Paragraph(new Run(section.Heading)) { FontSize = 16, FontWeight = FontWeights.SemiBold });
                // The table's bottom border together with each cell's top border draws a line
                // between all rows and under the last.
                Table table = new Table { CellSpacing = 0, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(0, 0, 0, 1) };
                TableRowGroup rows = new TableRowGroup();
                table.RowGroups.Add(rows);
                // The section's Columns become a semi-bold header row above its data rows.
                rows.Rows.Add(BuildRow(section.Columns, FontWeights.SemiBold));
                foreach (string[] row in section.Rows)
                    rows.Rows.Add(BuildRow(row, FontWeights.Normal));
                document.Blocks.Add(table);
            }
            foreach (ProgrammingBarcode barcode in barcodes)
            {
                // Bgra32 takes four bytes per pixel, hence a stride of width times four; Pixels
                // must hold width times height times four bytes, and at 96 DPI one pixel is one
                // device-independent unit.
                BitmapSource image = BitmapSource.Create(barcode.Image.Width, barcode.Image.Height, 96, 96, PixelFormats.Bgra32, null, barcode.Image.Pixels, barcode.Image.Width * 4);
                StackPanel panel = new StackPanel { Margin = new Thickness(0, 12, 0, 0) };
                // With Width equal to the pixel width and Stretch None, the barcode is drawn at
                // its pixel size and not scaled.
                panel.Children.Add(new Image { Source = image, Width = barcode.Image.Width, Stretch = Stretch.None, HorizontalAlignment = HorizontalAlignment.Left });
                panel.Children.Add(new TextBlock { Text = barcode.Text, TextWrapping = TextWrapping.Wrap, FontSize = 10 });
                // BlockUIContainer is what lets a UI element such as this panel sit among the flow
                // document's blocks.
                document.Blocks.Add(new BlockUIContainer(panel));
            }
            return document;
        }

        private static TableRow BuildRow(string[] cells, FontWeight weight)
        {
            TableRow row = new TableRow();
            // A null cell becomes an empty run; rows are not padded to the header's column count.
            foreach (string cell in cells)
                row.Cells.Add(new TableCell(new Paragraph(new Run(cell ?? ""))) { FontWeight = weight, Padding = new Thickness(4, 2, 4, 2), BorderBrush = Brushes.LightGray, BorderThickness = new Thickness(0, 1, 0, 0) });
            return row;
        }
    }
}
