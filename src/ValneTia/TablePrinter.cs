/*
 * Prints a list of DataGridView tables page by page and also writes them to a comma-separated text
 * file. print shows a PrintDialog, resets the paging fields and starts the PrintDocument. Its
 * PrintPage handler draws one table per page through drawThisDGV and adds a footer through
 * printPageNumber. When a table's rows run past the print area, drawThisDGV records the row to
 * resume at and PrintPage requests another page for the same table. m_StartPrintDGV,
 * m_iStartRowPrint and m_PrintPageNumber carry the position between PrintPage calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace ValneTia
{
    public class TablePrinter
    {
        /// <summary>
        /// Holds the list passed to the constructor, not a copy, so the node methods also change
        /// the caller's list.
        /// </summary>
        private List<DataGridView> m_PrintDGVList;
        private PrintDocument m_printDocument1;
        /// <summary>
        /// Index of the table that the next page starts with.
        /// </summary>
        private int m_StartPrintDGV;
        /// <summary>
        /// Row at which the current table resumes on the next page; it is 0 once a table is
        /// finished.
        /// </summary>
        private int m_iStartRowPrint;
        /// <summary>
        /// Incremented by printPageNumber before drawing, so numbering starts at 1 after print
        /// resets it.
        /// </summary>
        private int m_PrintPageNumber;
        /// <summary>
        /// Only ever set to 0; drawThisDGV draws a title while it is 0.
        /// </summary>
        private int m_iNext;
        private string m_softwareVersion;
        private string m_subTitle1;
        private string m_subTitle2;

        public List<DataGridView> _printDGVList
        {
            get { return m_PrintDGVList; }
            set { m_PrintDGVList = value; }
        }

        public string _softwareVersion
        {
            get { return m_softwareVersion; }
            set { m_softwareVersion = value; }
        }
        public string _subTitle1
        {
            get { return m_subTitle1; }
            set { m_subTitle1 = value; }
        }

        public string _subTitle2
        {
            get { return m_subTitle2; }
            set { m_subTitle2 = value; }
        }
        /// <summary>
        /// printDGVList must not be null, because the node methods and both outputs use it without
        /// a check.
        /// </summary>
        public TablePrinter(List<DataGridView> printDGVList)
        {
            m_PrintDGVList = printDGVList;
            m_printDocument1 = new PrintDocument();
            m_printDocument1.PrintPage += new PrintPageEventHandler(printDocument1_PrintPage);
        }

        public void addPrintNode(DataGridView node)
        {
            this.m_PrintDGVList.Add(node);
        }
        /// <summary>
        /// List.Insert accepts indexes 0 to Count and throws ArgumentOutOfRangeException outside
        /// that range; RemoveAt accepts 0 to Count - 1.
        /// </summary>
        public void insertPrintNode(int index, DataGridView node)
        {
            this.m_PrintDGVList.Insert(index, node);

        }
        public void inserPrintNodeRange(int index, List<DataGridView> nodeRange)
        {
            this.m_PrintDGVList.InsertRange(index, nodeRange);
        }
        /// <summary>
        /// Only the first occurrence is removed; a node that is not in the list is ignored.
        /// </summary>
        public void removeNode(DataGridView node)
        {
            this.m_PrintDGVList.Remove(node);
        }
        public void removeNodeAt(int index)
        {
            this.m_PrintDGVList.RemoveAt(index);
        }

        /// <summary>
        /// Exceptions from the dialog or from the print run are shown in a message box instead of
        /// propagating.
        /// </summary>
        public void print()
        {
            try
            {
                PrintDialog PD = new PrintDialog();
                PD.Document = m_printDocument1;
                PD.AllowSelection = false;
                PD.AllowSomePages = false;

                // Margins take hundredths of an inch in the order left, right, top, bottom;
                // PrintPage lays out its own area from fixed margins instead.
                PD.PrinterSettings.DefaultPageSettings.Margins = new Margins(150, 100, 100, 100);

                if (PD.ShowDialog() == DialogResult.OK)
                {
                    // The counters are reset before each print run, because PrintPage keeps its
                    // position in fields between calls.
                    m_PrintPageNumber = 0;
                    m_StartPrintDGV = 0;
                    m_iStartRowPrint = 0;
                    m_iNext = 0;
                    m_printDocument1.Print();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString(), "An Error Occured While Printing");
            }
        }

        /// <summary>
        /// Called by PrintDocument once per page. Each call prints at most one table, because the
        /// loop always leaves after its first pass.
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            #region - Printable_Area_Below  -

          
            int leftMargin = 40;
            int topMargin = 50;
            int rightMargin = 40;
            int bottomMargin = 80;

            // Stays false unless a later step finds more to print, so an empty list gives a single
            // blank page.
            e.HasMorePages = false;

            // The selected paper size is used. For example, 850 x 1100 gives a print area of
            // 770 x 970, in hundredths of an inch.
            PaperSize ps = e.PageSettings.PaperSize;
            int printAbleWidth = ps.Width - leftMargin - rightMargin;
            int printAbleHeight = ps.Height - topMargin - bottomMargin;

            #endregion - Printable_Area_Below  -

            #region - that's all - drawDataGridView Rectangle New

            Rectangle printAreaRect = new Rectangle(leftMargin, topMargin, printAbleWidth, printAbleHeight);

            #endregion - that's all - drawDataGridView Rectangle New


            // Example with two tables that each fit: page 1 prints table 0, sets HasMorePages
            // because one table remains, and moves m_StartPrintDGV to 1. Page 2 prints table 1 and
            // ends the run. A table that overflows keeps m_StartPrintDGV and requests another
            // page.
            int dgvIndex = m_StartPrintDGV;
            while (dgvIndex < m_PrintDGVList.Count)
            {
                DataGridView dgv = m_PrintDGVList[dgvIndex];

                bool IsNextPage = drawThisDGV(e.Graphics, printAreaRect, dgv);
                printPageNumber(e.Graphics, printAreaRect);

                if (dgvIndex < m_PrintDGVList.Count - 1)
                {
                    e.HasMorePages = true;
                }
                if (IsNextPage)
                {
                    m_StartPrintDGV = dgvIndex;
                    e.HasMorePages = true;
                    return;
                }
                else
                {
                    m_StartPrintDGV = dgvIndex + 1;
                }
                break;
            }
        }

        private void printPageNumber(Graphics g, Rectangle printAreaRect)
        {
            PointF pf = new PointF(printAreaRect.X,
                printAreaRect.Y + printAreaRect.Height + 10);

            Font letterHead = new Font("Courier New", 10, FontStyle.Bold);

            SolidBrush tbrush = new SolidBrush(Color.Black);

            string printVersion = "CTBent Version: " + m_softwareVersion;
            g.DrawString(printVersion, letterHead, tbrush, pf);


            pf = new PointF(printAreaRect.X + printAreaRect.Width / 2,
            printAreaRect.Y + printAreaRect.Height + 10);

            string printPageNumber = "Page. " + (++m_PrintPageNumber).ToString();
            g.DrawString(printPageNumber, letterHead, tbrush, pf);


            string printDate = string.Format("Date: {0}", DateTime.Now.Date.ToString("MM/dd/yyyy"));

            SizeF tSize = g.MeasureString(printDate, letterHead);
            float tWidth = printAreaRect.Width - tSize.Width;

            pf = new PointF(printAreaRect.X + tWidth,
            printAreaRect.Y + printAreaRect.Height + 10);

            g.DrawString(printDate, letterHead, tbrush, pf);


            Pen tBluePen = new Pen(Color.Blue, 2);
            //draw under the bottom line.
            g.DrawLine(tBluePen, printAreaRect.X,
                printAreaRect.Y + printAreaRect.Height,
                printAreaRect.X + printAreaRect.Width,
                printAreaRect.Y + printAreaRect.Height);
            letterHead.Dispose(); tbrush.Dispose(); tBluePen.Dispose();
        }

        //
        // draw the DataGridView on the page (stop when reaching the end of the print area),
        // the rest is drawn on the next page.
        //
        private bool drawThisDGV(Graphics g, Rectangle printAreaRect, DataGridView dgv)
        {
            #region - check DataGridView width and Print Area Width -
            //checkDGVwidth
            if (checkDGVwidth(dgv, printAreaRect))
            {
                // checkDGVwidth is true when the columns together are wider than the print area.
                // The table is then skipped, because returning false makes PrintPage move past it.
                MessageBox.Show("Printing DGV table width is larger than paper width"
                    , "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            #endregion - check DataGridView width and Print Area Width -

            // Clears the page, then draws the title, a header row and as many rows as fit. The
            // header is drawn again on every continuation page.
            g.Clear(Color.White);
            float dgvX = 0;
            float dgvY = printAreaRect.Y;
            bool bDrawNextPage = false;
            if (m_iNext == 0)
            {
                dgvY = drawTitle(g, "Report of " + (string)dgv.Tag, printAreaRect);
            }
            #region - dataGridView Header String -

            dgvX = printAreaRect.X + 10;
            dgvY += 10;

            // 80 is the header row height; further down, the same variable holds the height of the
            // row drawn last.
            float HeaderHeight = 80;
            Font dgvFont = new Font("Courier New", 9, FontStyle.Bold);
            Pen TheEntryPen = new Pen(Color.Black, 1);


            Color dgvColor = Color.Yellow;
            Color TheEntryColor = Color.Black;
            string TheEntryStyle = "MiddleCenter";

            RectangleF formatMargin = new RectangleF(2, 2, 2, 2);

            TextFormat tTextFormat = new TextFormat(g, dgvColor, TheEntryColor, TheEntryStyle, TheEntryPen, dgvFont);

            // Column widths are the grid's on-screen pixel widths, used directly as page units.
            // For a printer Graphics these default to hundredths of an inch, so a 100-pixel column
            // prints one inch wide. Every column is drawn, visible or not.
            for (int iCols = 0; iCols < dgv.Columns.Count; iCols++)
            {
                float ColumnWidth = dgv.Columns[iCols].Width;

                string ColumnHeaderText = dgv.Columns[iCols].HeaderText;

                RectangleF HeaderCellRectangle = new RectangleF(dgvX, dgvY, ColumnWidth, HeaderHeight);

                FormatedText formatedText = new FormatedText(tTextFormat, ColumnHeaderText, HeaderCellRectangle, formatMargin);
                formatedText.drawFormatedText(g);

                dgvX = dgvX + ColumnWidth;
            }

            #endregion - dataGridView Header String -

            #region - draw DataGridView Rows -

            Font dgvFontRows = new Font("Courier New", 9, FontStyle.Regular);
            dgvColor = Color.Transparent;
            TextFormat tTextFormatTheEntry = new TextFormat(g, dgvColor, TheEntryColor, TheEntryStyle, TheEntryPen, dgvFontRows);

            // Starts at the row recorded by the previous page of this table.
            for (int iRows = m_iStartRowPrint; iRows < dgv.Rows.Count; iRows++)
            {
                // dgvY advances by the previous row's height (the header's height on the first
                // pass) before the fit test, which then uses that previous height as the estimate.
                // With an area bottom of 1020 and rows 22 high, a row whose top would be 1000
                // fails because 1000 + 22 > 1020, and it is kept for the next page.
                dgvY = dgvY + HeaderHeight;
                if (dgvY + HeaderHeight > printAreaRect.Y + printAreaRect.Height)
                {
                    m_iStartRowPrint = iRows;
                    bDrawNextPage = true;
                    break;
                }
                HeaderHeight = dgv.Rows[iRows].Height;
                dgvX = printAreaRect.X + 10;

                for (int iCols = 0; iCols < dgv.Columns.Count; iCols++)
                {
                    // The alignment is passed on as its name; NotSet becomes MiddleLeft.
                    string TextAlignment = dgv.Columns[iCols].DefaultCellStyle.Alignment.ToString();
                    if (TextAlignment == "NotSet")
                    {
                        TextAlignment = "MiddleLeft";
                    }
                    tTextFormatTheEntry._Alignment = TextAlignment;
                    float ColumnWidth = dgv.Columns[iCols].Width;
                    string ColumnDefaultText = dgv.Rows[iRows].Cells[iCols].FormattedValue.ToString();
                    // Reset for each cell so colors do not carry over. Exactly NG is red, exactly
                    // OK is green, and any text containing Not Met is red; all matches are
                    // case-sensitive.
                    tTextFormatTheEntry._ForeColor = Color.Black;
                    if (ColumnDefaultText == "NG")
                    {
                        tTextFormatTheEntry._ForeColor = Color.Red;
                    }
                    if (ColumnDefaultText == "OK")
                    {
                        tTextFormatTheEntry._ForeColor = Color.Green;
                    }
                    if (ColumnDefaultText.Contains("Not Met"))
                    {
                        tTextFormatTheEntry._ForeColor = Color.Red;
                    }
                    RectangleF dgvRectangle = new RectangleF(dgvX, dgvY, ColumnWidth, HeaderHeight);
                    FormatedText tFormatedText = new FormatedText(tTextFormatTheEntry, ColumnDefaultText, dgvRectangle, formatMargin);
                    tFormatedText.drawFormatedText(g);

                    dgvX = dgvX + ColumnWidth;
                }
            }
            #endregion - draw DataGridView Rows -
            dgvFont.Dispose(); TheEntryPen.Dispose(); dgvFontRows.Dispose();
            // A finished table resets the resume row, so the next table starts at row 0.
            if (!bDrawNextPage)
            {
                m_iStartRowPrint = 0;
            }
            return bDrawNextPage;
        }

        #region - check DataGridView width and Print Area Width -
        //
        //define checkDGVwidth
        //
        private bool checkDGVwidth(DataGridView dgv, Rectangle printAreaRect)
        {
            int dgvWidth = 0;
            // Sums every column's width: columns of 200, 300 and 350 give 850, which exceeds a
            // 770-wide area and makes this true.
            for (int iCols = 0; iCols < dgv.Columns.Count; iCols++)
            {
                dgvWidth = dgvWidth + dgv.Columns[iCols].Width;
            }
            if (dgvWidth > printAreaRect.Width)
            {
                return true;
            }
            return false;
        }
        #endregion - check DataGridView width and Print Area Width -

        #region - drawTitle -
        //
        // define the title() here(drawTitle)
        //
        float drawTitle(Graphics g, string title, Rectangle printAreaRect)
        {
            // Returns the y just below the title block. The title is drawn 10 below the area top,
            // at x = 10 + (area width − text width) / 2, for example 10 + (770 − 300) / 2 = 245.
            // The next line starts 28 below the area top and each non-null subtitle adds 12, so an
            // area top of 50 with both subtitles returns 102.
            float topMargin = 10;
            float leftMargin = 10;
            Font FormHeadLetterFont = new Font("Courier New", 14, FontStyle.Bold);
            SizeF FormHeadLetterSize = g.MeasureString(title, FormHeadLetterFont);

            SolidBrush FormHeadBrush = new SolidBrush(Color.Black);

            float titleOffset = (printAreaRect.Width - FormHeadLetterSize.Width) / 2;

            PointF FormHeadLetterPosition = new PointF(leftMargin + titleOffset, topMargin + printAreaRect.Y);

            g.DrawString(title, FormHeadLetterFont, FormHeadBrush, FormHeadLetterPosition);
            topMargin += printAreaRect.Y + 18;

            // A null subtitle is skipped, while an empty one still takes its 12 units.
            if (m_subTitle1 != null)
            {
                FormHeadLetterFont.Dispose();
                FormHeadLetterFont = new Font("Courier New", 10, FontStyle.Bold);
                FormHeadLetterSize = g.MeasureString(m_subTitle1, FormHeadLetterFont);
                titleOffset = (printAreaRect.Width - FormHeadLetterSize.Width) / 2;
                FormHeadLetterPosition = new PointF(leftMargin + titleOffset, topMargin);
                g.DrawString(m_subTitle1, FormHeadLetterFont, FormHeadBrush, FormHeadLetterPosition);
                topMargin += 12;
            }

            if (m_subTitle2 != null)
            {
                FormHeadLetterFont.Dispose();
                FormHeadLetterFont = new Font("Courier New", 10, FontStyle.Bold);
                FormHeadLetterSize = g.MeasureString(m_subTitle2, FormHeadLetterFont);
                titleOffset = (printAreaRect.Width - FormHeadLetterSize.Width) / 2;
                FormHeadLetterPosition = new PointF(leftMargin + titleOffset, topMargin);
                g.DrawString(m_subTitle2, FormHeadLetterFont, FormHeadBrush, FormHeadLetterPosition);
                topMargin += 12;
            }
            FormHeadLetterFont.Dispose(); FormHeadBrush.Dispose();

            return topMargin;
        }
        #endregion - drawTitle -

        //
        // save DataGridView Table to file.
        //
        public void saveDGV2File()
        {
            // The user picks a target file and every table is saved there.
            // MyConstants.initDirectory becomes the start folder only when it names an existing
            // directory.
            SaveFileDialog fileDlg = new SaveFileDialog();
            fileDlg.Filter = "CTBent Text Output Files (*.txt)|*.txt|All files (*.*)|*.*";
            fileDlg.Title = "Select a Save File";
            if (MyConstants.initDirectory != null && System.IO.Directory.Exists(MyConstants.initDirectory))
            {
                fileDlg.InitialDirectory = MyConstants.initDirectory;
            }
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                // =====================================================
                // ADD EXTENSION IF ITS NOT THERE
                // if it doesn't contains the extension, add it
                //
                string fileName = fileDlg.FileName;
                // The check is case-sensitive and matches anywhere in the name: report becomes
                // report.txt, REPORT.TXT becomes REPORT.TXT.txt, and report.txt.bak stays
                // unchanged.
                if (fileName.Contains(".txt") == false)
                {
                    fileName += ".txt";
                }

                this.saveDGVTable2TextFile(fileName);
            }
        }

        //
        // called in saveDGV2File()
        //
        private void saveDGVTable2TextFile(string filePathName)
        {
            // Creates or overwrites the file. For each table it writes a title line, both
            // subtitles (a null one gives an empty line), the header and every row, then leaves a
            // blank-line gap. Each field is right-aligned in 10 characters and followed by a comma
            // and a space, so OK becomes eight spaces then OK; longer texts are not cut.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(filePathName);

            for (int i = 0; i < m_PrintDGVList.Count; i++)
            {
                DataGridView dgv = m_PrintDGVList[i];
                writer.WriteLine("Report of, {0}", (string)dgv.Tag);
                writer.WriteLine("{0}", m_subTitle1);
                writer.WriteLine("{0}", m_subTitle2);
                // write the header first
                for (int ic = 0; ic < dgv.Columns.Count; ic++)
                {
                    string ColumnHeaderText = dgv.Columns[ic].HeaderText;
                    writer.Write("{0,10:s}, ", ColumnHeaderText);
                }
                writer.Write("\r\n");

                for (int ir = 0; ir < dgv.Rows.Count; ir++)
                {
                    for (int ic = 0; ic < dgv.Columns.Count; ic++)
                    {
                        string dgvValue = dgv.Rows[ir].Cells[ic].FormattedValue.ToString();
                        writer.Write("{0,10:s}, ", dgvValue);
                    }
                    writer.Write("\r\n");
                }
                writer.Write("\r\n\r\n");
            }
            writer.Close();
        }
    }
}
