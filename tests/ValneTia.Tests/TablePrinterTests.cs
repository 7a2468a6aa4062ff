/*
 * Tests TablePrinter through its private PrintDocument and its private text-save method, both
 * reached by reflection. Page counts come from a preview print, which renders pages without a
 * printer, and saved text is read back from a temporary file. The tests cover one page per short
 * table, long tables that run onto more pages, a page count that changes with paper size, the text
 * layout of each table, and saving after a cancelled print.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ValneTia.Tests
{
    public class TablePrinterTests
    {
        /// <summary>
        /// Builds a grid whose Tag holds the title, with two columns and rows alternating OK and
        /// NG; for example, 3 rows give #0 OK, #1 NG, #2 OK. Turning off AllowUserToAddRows keeps
        /// the blank new-row line out of the output.
        /// </summary>
        private static DataGridView table(string title, int rows)
        {
            DataGridView dgv = new DataGridView();
            dgv.Tag = title;
            dgv.AllowUserToAddRows = false;
            dgv.Columns.Add("Size", "Bar Size");
            dgv.Columns.Add("Check", "Check");
            for (int i = 0; i < rows; i++)
                dgv.Rows.Add("#" + i, i % 2 == 0 ? "OK" : "NG");
            return dgv;
        }

        private static PrintDocument document(TablePrinter printer)
        {
            return (PrintDocument)typeof(TablePrinter)
                .GetField("m_printDocument1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(printer);
        }

        /// <summary>
        /// The preview controller keeps each rendered page instead of sending it to a printer, so
        /// the length of the page-info array is the number of pages printed.
        /// </summary>
        private static int printedPages(TablePrinter printer)
        {
            PrintDocument doc = document(printer);
            PreviewPrintController controller = new PreviewPrintController();
            doc.PrintController = controller;
            doc.Print();
            return controller.GetPreviewPageInfo().Length;
        }

        private static string savedText(TablePrinter printer)
        {
            string path = Path.GetTempFileName();
            typeof(TablePrinter).GetMethod("saveDGVTable2TextFile", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(printer, new object[] { path });
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }

        [Fact]
        public void PrintsOneShortTablePerPage()
        {
            TablePrinter printer = new TablePrinter(new List<DataGridView> { table("Areas", 3), table("Weights", 4) });
            printer._softwareVersion = MyConstants.softwareVersion;
            printer._subTitle1 = "Bent 1";
            Assert.Equal(2, printedPages(printer));
        }

        [Fact]
        public void LongTablesContinueAndTheNextTableStartsAtItsFirstRow()
        {
            TablePrinter printer = new TablePrinter(new List<DataGridView> { table("Areas", 60) });
            printer.addPrintNode(table("Weights", 60));
            // Each 60-row table needs two pages on the default paper, so 2 tables give 4 pages;
            // this count holds only if the second table starts on a fresh page at row #0.
            Assert.Equal(4, printedPages(printer));
        }

        [Fact]
        public void PrintAreaFollowsTheSelectedPaperSize()
        {
            // On the default paper 50 rows need two pages, but on the taller Legal sheet they fit
            // on one, so the page count must come from the selected paper size.
            Assert.Equal(2, printedPages(new TablePrinter(new List<DataGridView> { table("Areas", 50) })));
            TablePrinter printer = new TablePrinter(new List<DataGridView> { table("Areas", 50) });
            PrintDocument doc = document(printer);
            // First throws if the installed printer offers no Legal size.
            doc.DefaultPageSettings.PaperSize = doc.PrinterSettings.PaperSizes.Cast<PaperSize>().First(p => p.Kind == PaperKind.Legal);
            Assert.Equal(1, printedPages(printer));
        }

        [Fact]
        public void SavesEveryTableAsText()
        {
            TablePrinter printer = new TablePrinter(new List<DataGridView> { table("Areas", 2) });
            printer.insertPrintNode(0, table("Weights", 1));
            printer._subTitle1 = "Bent 1";
            string nl = Environment.NewLine;
            // Each table is written as "Report of, " plus its Tag, then the subtitle, a blank
            // line, the header, and the rows. Cells are right-padded to width 10 and each is
            // followed by ", ". Three line breaks end each table, and inserting at index 0 puts
            // Weights first.
            string expected =
                "Report of, Weights" + nl + "Bent 1" + nl + nl +
                "  Bar Size,      Check, \r\n" +
                "        #0,         OK, \r\n\r\n\r\n" +
                "Report of, Areas" + nl + "Bent 1" + nl + nl +
                "  Bar Size,      Check, \r\n" +
                "        #0,         OK, \r\n" +
                "        #1,         NG, \r\n\r\n\r\n";
            Assert.Equal(expected, savedText(printer));
        }

        [Fact]
        public void SavingAfterAStoppedPrintKeepsEveryRow()
        {
            TablePrinter printer = new TablePrinter(new List<DataGridView> { table("Areas", 60) });
            // Cancelling inside PrintPage stops the print after the first page, partway through
            // the 60 rows.
            document(printer).PrintPage += (s, e) => e.Cancel = true;
            Assert.Equal(1, printedPages(printer));
            // Line index 4 is the first data row, after the title, subtitle, blank line and
            // header, so the save starts again at row #0 after the interrupted print.
            Assert.StartsWith("        #0,", savedText(printer).Split('\n')[4]);
        }
    }
}
