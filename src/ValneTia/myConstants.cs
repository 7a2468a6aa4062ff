/*
 * Provides text-drawing, numeric, geometry, input-filtering and file helpers for a Windows Forms
 * program. FormatedText pairs a string with a TextFormat and an area, wraps the words to the
 * area's width and places the lines by an alignment string. PrintStringBlock builds one
 * FormatedText per stored line to stack text down a page; it passes the running vertical position
 * back through a ref parameter and reports when the next block would not fit. MyFormatedString is
 * a separate box-and-text renderer with its own wrapping and upper-case alignment keywords.
 * MyConstants holds label strings, tables indexed by barSz, rounding and geometry helpers,
 * keypress filters, and the static initDirectory that saveInitDirectory sets and openSaveFile
 * reads. Point2D, PreferenceSetting and PrintSelection are small state holders; PrintSelection
 * keeps two index-aligned lists whose group entries switch together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace ValneTia
{
    /// <summary>
    /// Holds one piece of text with its format, drawing area and margins, and draws it with greedy
    /// word wrapping. drawFormatedText needs _TextFormat, its font, alignment and frame pen, and
    /// _DrawString all set before it runs, or it throws.
    /// </summary>
    [Serializable]
    public class FormatedText
    {
        TextFormat m_TextFormat = null;
        string m_DrawString=null;
        RectangleF m_DrawAreaRect;
        /// <summary>
        /// Used as four separate offsets, not as a rectangle: X is the left inset, Y the top inset,
        /// Width the right inset and Height the bottom inset.
        /// </summary>
        RectangleF m_Margin;

        public TextFormat _TextFormat { get => m_TextFormat; set => m_TextFormat = value; }
        public string _DrawString { get => m_DrawString; set => m_DrawString = value; }
        public RectangleF _DrawAreaRect { get => m_DrawAreaRect; set => m_DrawAreaRect = value; }
        public RectangleF _Margin { get => m_Margin; set => m_Margin = value; }

        public FormatedText()
        {}
        public FormatedText(String str)
        {
            m_DrawString = str;
        }
        public FormatedText(TextFormat fmt, string str)
        {
            m_TextFormat = fmt;
            m_DrawString = str;
        }
        public FormatedText(TextFormat fmt, string str, RectangleF rect)
        {
            m_TextFormat = fmt;
            m_DrawString = str;
            m_DrawAreaRect = rect;
        }
        public FormatedText(TextFormat fmt, string str, RectangleF rect, RectangleF margin)
        {
            m_TextFormat = fmt;
            m_DrawString = str;
            m_DrawAreaRect = rect;
            m_Margin = margin;
        }

        /// <summary>
        /// Draws in this order: optional background fill, then the wrapped lines, then an optional
        /// frame around the whole draw area. Text is placed relative to the draw area's top-left
        /// corner. It is not clipped, so lines that overflow the area still draw past its edges.
        /// </summary>
        public void drawFormatedText(Graphics g)
        {
            // Transparent means no fill, so text drawn on an existing background keeps that
            // background.
            if (m_TextFormat._BackGroundColor != Color.Transparent)
            {
                SolidBrush bgBrush = new SolidBrush(m_TextFormat._BackGroundColor);
                g.FillRectangle(bgBrush, m_DrawAreaRect.X, m_DrawAreaRect.Y, m_DrawAreaRect.Width, m_DrawAreaRect.Height);
                bgBrush.Dispose();
            }

            //word wrap
            string[] words = m_DrawString.Split(' ');
            // Split on single spaces keeps empty entries, so double spaces give empty words. An
            // empty string yields one empty word and produces one empty line.
            string currentString = words[0];

            List<string> list = new List<string>();
            // With one word the loop below never runs, so that word is added here. With more than
            // one word it is added after the loop instead.
            if (words.Length == 1)
                list.Add(currentString);

            Font font = m_TextFormat._DrawFont;
            float maxWidth = m_DrawAreaRect.Width;
            float allowedHeight = m_DrawAreaRect.Height;
            SizeF size = g.MeasureString(currentString, font);
            // Greedy wrap. Each word is appended to the current line until the measured width of
            // the joined text exceeds the area width, and then the line is stored and a new one
            // starts. For example, with a width of 100 where "aa bb" measures 80 and "aa bb cc"
            // measures 120, the result is "aa bb" and then "cc". A single word wider than the area
            // still gets its own line and is not split.
            for (int i = 1; i < words.Length; ++i)
            {
                string t = currentString + " " + words[i];
                size = g.MeasureString(t, font);
                if (size.Width > maxWidth)
                {
                    list.Add(currentString);
                    currentString = words[i];
                }
                else
                    currentString = t;
            }
            if (words.Length > 1)
                list.Add(currentString);

            string alg = m_TextFormat._Alignment;
            // Line height comes from the last string measured in the wrap loop, and every line is
            // assumed to have that height. The total is truncated to an int.
            int totalHeight = (int)(list.Count * size.Height);
            float yLoc;
            // The alignment is matched by substring, so a value like "MiddleLeft" picks both the
            // vertical and horizontal rule. Middle centres within the full area height and does
            // not use the top or bottom margin. Example: an area height of 50 with two lines of 12
            // gives (50 - 24) / 2 = 13. An unrecognised value falls back to the top margin.
            if (alg.Contains("Top"))
                yLoc = m_Margin.Y;
            else if (alg.Contains("Middle"))
                yLoc = (allowedHeight - totalHeight) / 2;
            else if (alg.Contains("Bottom"))
                yLoc = allowedHeight - totalHeight - m_Margin.Height;
            else
                yLoc = m_Margin.Y;

            SolidBrush textBrush = new SolidBrush(m_TextFormat._ForeColor);
            // Each line is measured again so that centre and right alignment use its own width.
            // The y position then advances by that line's own height.
            for (int i = 0; i < list.Count; ++i)
            {
                string s = list[i];
                size = g.MeasureString(s, font);

                float xLoc;
                // Center ignores the left and right margins. Right subtracts the line width and
                // the right margin from the area width. For example, an area width of 200, a line
                // of 60 and a right margin of 4 give xLoc = 136.
                if (alg.Contains("Left"))
                    xLoc = m_Margin.X;
                else if (alg.Contains("Center"))
                    xLoc = (maxWidth - size.Width) / 2;
                else if (alg.Contains("Right"))
                    xLoc = maxWidth - size.Width - m_Margin.Width;
                else
                    xLoc = m_Margin.X;

                PointF ptLoc = new PointF(m_DrawAreaRect.X + xLoc, m_DrawAreaRect.Y + yLoc);
                g.DrawString(s, font, textBrush, ptLoc);
                yLoc += size.Height;
            }
            textBrush.Dispose();

            // The frame pen must be non-null. A pen of width 0 suppresses the frame, which
            // PrintStringBlock relies on.
            Pen myPen = m_TextFormat._PenOfFrame;
            if( myPen.Width >0)
            {
                g.DrawRectangle(myPen, m_DrawAreaRect.X, m_DrawAreaRect.Y, m_DrawAreaRect.Width, m_DrawAreaRect.Height);
            }
        }

        /// <summary>
        /// Returns true and draws nothing when the bottom edge of the draw area (Y + Height) lies
        /// below printAreaRect.Height. Only the height of printAreaRect is compared, not its Y.
        /// Example: Y = 900 and Height = 50 against a page height of 940 gives 950 &gt; 940, so the
        /// method returns true.
        /// </summary>
        public bool printThisNode(Graphics g, Rectangle printAreaRect)
        {
            bool ifPageFull = false;

            if ((m_DrawAreaRect.Y + m_DrawAreaRect.Height) > printAreaRect.Height)
            {
                ifPageFull = true;
            }
            else
            { 
                drawFormatedText(g);
            }

            return ifPageFull;
        }
    }

    /// <summary>
    /// Holds the style for FormatedText: background and text colours, an alignment string read by
    /// substring (Top/Middle/Bottom and Left/Center/Right), the frame pen and the font. The
    /// Graphics argument of the full constructor is not stored.
    /// </summary>
    [Serializable]
    public class TextFormat
    {
        Color m_BackGroundColor = Color.Transparent;
        Color m_ForeColor=Color.Transparent;
        string m_Alignment=null;
        Pen m_PenOfFrame=null;
        Font m_DrawFont=null;

        public Color _BackGroundColor { get => m_BackGroundColor; set => m_BackGroundColor = value; }
        public Color _ForeColor { get => m_ForeColor; set => m_ForeColor = value; }
        public string _Alignment { get => m_Alignment; set => m_Alignment = value; }
        public Pen _PenOfFrame { get => m_PenOfFrame; set => m_PenOfFrame = value; }
        public Font _DrawFont { get => m_DrawFont; set => m_DrawFont = value; }

        public TextFormat() { }
        public TextFormat(Graphics g, Color bgColor, Color frColor, string alg, Pen pen, Font fnt)
        {
            m_BackGroundColor = bgColor;
            m_ForeColor = frColor;
            m_Alignment = alg;
            m_PenOfFrame = pen;
            m_DrawFont = fnt;
        }
    }

    /// <summary>
    /// Holds static labels, lookup tables and helper routines used across the program.
    /// dataFileVersion and initDirectory are shared mutable state for the whole process.
    /// </summary>
    [Serializable]
    public static class MyConstants
    {
        //---------- constants of conditions
        public static string NameOfBackWall = "BACK WALL";
        public static string NameOfStemWall = "STEM WALL";
        public static string NameOfFooting = "FOOTING";
        public static string NameOfPileGroup = "PILE GROUP";

        public static string NameOfServiceLimit  = " (SERVICE) ";
        public static string NameOfStrengthLimit = " (STRENGTH) ";
        public static string NameOfSerConsLimit  = " (SER&CON) ";

        public static string HeelName = "HEEL";
        public static string ToeName = "TOE";

        public static string BottomName = "BOT";
        public static string TopName = "TOP";

        public static string LoadNameOfDC_sup = "DC_sup";
        public static string LoadNameOfDC_sub = "DC_sub";
        public static string LoadNameOfV_brg = "V_brg";
        public static string LoadNameOfHL_brg = "HL_brg";
        public static string LoadNameOfPmt_brg = "Pmt_brg";
        public static string LoadNameOfW_ss = "W_ss";
        public static string LoadNameOfW_barrier = "W_barrier";
        public static string LoadNameOfW_bw = "W_bw";
        public static string LoadNameOfW_stm = "W_stm";
        public static string LoadNameOfW_ftg = "W_ftg";
        public static string LoadNameOfW_ww = "W_ww";
        public static string LoadNameOfW_sk = "W_sk";
        public static string LoadNameOfDW_ss = "DW_ss";
        public static string LoadNameOfPS_ss = "PS_ss";
        public static string LoadNameOfEHa = "EHa";
        public static string LoadNameOfPa_heel = "Pa_heel";
        public static string LoadNameOfPa_sc = "Pa_sc";
        public static string LoadNameOfEVa = "EVa";
        public static string LoadNameOfPv_heel = "Pv_heel";
        public static string LoadNameOfPv_side = "Pv_side";
        public static string LoadNameOfEVp = "EVp";
        public static string LoadNameOfESv = "ESv";
        public static string LoadNameOfEHp = "EHp";

        /// <summary>
        /// initDirectory is null until saveInitDirectory runs. openSaveFile uses it only when it
        /// names an existing directory.
        /// </summary>
        public static string dataFileVersion;
        public static string initDirectory;
        public static string softwareVersion = "1.0.0";

        /// <summary>
        /// Returns a new triangular jagged array on each call. Row 0 has 17 entries, and each row i
        /// from 1 to 16 has 18 - i entries. The first entry of row i equals values[0][i]. Callers
        /// must index within each row's own length.
        /// </summary>
        public static Double[][] confinedStrengthRatioTable()
        {
            double[][] values = new double[17][];
            values[0] = new double[17]{     0.00,0.00,0.02,		0.04,		0.06,     0.08,     0.10,     0.12,     0.14,     0.16,     0.18,     0.20,     0.22,     0.24,     0.26,     0.28,     0.30};
            values[1] = new double[17]{     0.00,1.00, 1.04,		1.09,		1.125,    1.155,	1.177,	1.20,	1.22,	1.235,	1.25,	1.265,	1.275,1.285, 1.295,1.303,1.31};
            values[2] = new double[16]{      0.02,1.132,1.185,		1.220,	1.25,	1.28,		1.305,	1.33,	1.35,	1.370,	1.385,	1.400,	1.41,1.42,1.43, 1.435};
            values[3] = new double[15]{     0.04,1.253,1.31,		1.35,		1.380,	1.41,		1.430,	1.45,	1.47,	1.485,	1.50,	1.515,	1.53,	1.54, 1.55 };
            values[4] = new double[14]{          0.06,1.365,1.42,		1.455,	1.485,	1.505,	1.530,	1.55,	1.57,	1.585,	1.605,	1.62,	1.635,  1.645 };
            values[5] = new double[13]{             0.08,1.468,1.510,		1.550,	1.580,	1.61,		1.635,	1.66,	1.68,	1.695,	1.71,	1.72,	 1.73 };
            values[6] = new double[12]{                 0.10,1.565,1.615,		1.65,		1.68,		1.710,	1.73,	1.75,	1.77,	1.785,	1.80,	 1.81 };
            values[7] = new double[11]{                       0.12,1.656,1.70, 1.73,		1.765,	1.795,	1.82,	1.84,1.86,1.875, 1.89 };
            values[8] = new double[10]{                             0.14,1.741,1.79,		1.820,	1.845,	1.87,	1.895, 1.915, 1.93,	1.95 };
            values[9] = new double[9]{                                  0.16,1.822,1.87,	1.905,	1.93,1.953,1.975,	1.99, 2.01};
            values[10] = new double[8]{                                       0.18,1.899,1.935,1.965, 1.99,2.01,2.03,2.05};
            values[11] = new double[7]{                                           0.20,1.972,2.005,2.03, 2.06,2.085,2.11};
            values[12] = new double[6]{                                                0.22,2.042,2.075,2.105, 2.135,2.16};
            values[13] = new double[5]{                                                     0.24,2.108,2.140, 2.170,2.2};
            values[14] = new double[4]{                                                          0.26,2.172,2.205,2.24};
            values[15] = new double[3]{                                                              0.28,2.233,2.27};
            values[16] = new double[2]{                                                                     0.30,2.291};
            return values;
        }

        public static void setDataFileVersion(string ver) { dataFileVersion = ver; }

        /// <summary>
        /// Sets initDirectory first and then writes it as a single line to SysData.txt. The
        /// relative path resolves against the process's current directory. An existing file is
        /// overwritten. Only FileNotFoundException is swallowed; other I/O errors reach the caller,
        /// with initDirectory already changed.
        /// </summary>
        public static void saveInitDirectory(string initDir) // initialize the directory to store data file
        {
            initDirectory = initDir;
            String fileName = "SysData.txt"; // the system data file stores the data file location
            try
            {
                StreamWriter sysDataFile = new StreamWriter(fileName);
                sysDataFile.WriteLine(initDirectory);
                sysDataFile.Close(); // close the data file.    
            }
            catch (FileNotFoundException) { }
        }

        /// <summary>
        /// Returns a new list on each call, so callers may modify it. These are the barSz values
        /// that have nonzero entries in the lookup tables below.
        /// </summary>
        public static List<int> getRebarSzList()
        {
            return new List<int>() {3, 4, 5, 6, 7, 8, 9, 10, 11, 14, 18 };
        }

        /// <summary>
        /// Each table method indexes a 19-entry array directly by barSz. Sizes not in
        /// getRebarSzList return 0, and barSz below 0 or above 18 throws IndexOutOfRangeException.
        /// Example: barSz 9 gives 29 here.
        /// </summary>
        public static int rebarMetricSize(int barSz)
        {
            int[] sizes = new int[19] {0,0,0, 10, 13, 16, 19, 22, 25, 29, 32, 36, 0,0, 43, 0,0,0,57};
            return sizes[barSz];
        }

        public static double rebarArea(int barSz) // proper return 2-3 digits, so eraseNoiseDigit should be used
        {
            // Example: barSz 5 gives 0.31 and barSz 14 gives 2.25.
            double[] area = new double[19] { 0d, 0d, 0d, 0.11, 0.20, 0.31, 0.44, 0.60, 0.79, 1.00, 1.27, 1.56, 0d, 0d, 2.25, 0d, 0d, 0d, 4.00 };
            return area[barSz];
        }

        public static double rebarDiameter(int barSz) // proper return 2-3 digits, so eraseNoiseDigit should be used
        {
            double[] dia = new double[19] { 0.0d, 0.0d, 0.0d, 0.375, 0.500, 0.625, 0.750, 0.875, 1.000, 1.128, 1.270, 1.410, 0.0, 0.0, 1.693, 0d, 0d, 0d, 2.257 };
            return dia[barSz];
        }

        public static double rebarOutDiameter(int barSz) // proper return 2-3 digits, so eraseNoiseDigit should be used
        {
            double[] outDia = new double[19] {0.0, 0.0, 0d, 0.440,0.560,0.690,0.880,1.0,1.13,1.25,1.44,1.63,0,0,1.880,0d,0d,0d,2.50};
                //3     4      5     6     7    8     9     10   11   14   18
            return outDia[barSz];
        }

        public static double rebarWeight(int barSz) // proper return 2-3 digits, so eraseNoiseDigit should be used
        {
            double[] rbWeight = new double[19] {0.0, 0.0, 0d, 0.376, 0.668, 1.043, 1.502, 2.044, 2.670, 3.400, 4.303, 5.313, 0, 0, 7.65, 0d, 0d, 0d, 13.6};
            return rbWeight[barSz];
        }

        public static void swapNumbers(ref double x, ref double y)
        {
            double tmp = x;
            x = y; y = tmp;
        }

        /// <summary>
        /// Euclidean distance. calLength below computes the same value but takes its arguments in
        /// the order x1, x2, y1, y2.
        /// </summary>
        public static double distance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        /// <summary>
        /// Returns the second comma-separated field, trimmed. A line with no comma throws
        /// IndexOutOfRangeException. A value that itself contains a comma is cut at that comma.
        /// readVersionNumber parses the same way.
        /// </summary>
        public static string readEngineerName(string line) // read the engineer name
        {
            String[] data = line.Split(',');
            return data[1].Trim();
        }

        public static string readVersionNumber(string line) // read the software version
        {
            String[] data = line.Split(',');
            return data[1].Trim();
        }

        /// <summary>
        /// A null box gives 0.0. Otherwise parsing follows getDoubleFromString.
        /// </summary>
        public static double getDoubleFromTextBox(TextBox textBox)
        {
            if (textBox == null)
                return 0.0;

            return MyConstants.getDoubleFromString(textBox.Text);
        }

        /// <summary>
        /// Parses with double.TryParse, which uses the current culture, so the decimal separator
        /// follows the user's locale. Unparseable text, an empty string or a lone "+" or "-" gives
        /// 0.0 without any error, so 0 cannot be told apart from bad input.
        /// </summary>
        public static double getDoubleFromString(String txt)
        {
            double val = 0.0;
            try
            {
                txt = txt.Trim();
                if (txt.Length > 0 && (!txt.Equals("-")) && (!txt.Equals("+")))
                {
                    double.TryParse(txt, out val);
                }
            }
            catch
            {
                // The catch is reached only if something in the try throws, such as Trim on a null
                // string. It then shows a message box and ends the whole process with exit code 1.
                MessageBox.Show("Data input Error", "Error Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Environment.Exit(1);
            }

            return val;
        }

        /// <summary>
        /// Shoelace formula for the signed area: it is positive when the points run
        /// counter-clockwise in a y-up frame and negative when they run clockwise. Example: (0,0),
        /// (1,0), (0,1) is passed as x1=0, x2=1, x3=0, y1=0, y2=0, y3=1, which gives cr = 1 - 0 = 1
        /// and an area of 0.5. The argument order is all x values and then all y values.
        /// </summary>
        public static double calTriangleArea(double x1, double x2, double x3, double y1, double y2, double y3)
        {
            double cr = ((x1 * y2 + x2 * y3 + x3 * y1) - (y1 * x2 + y2 * x3 + y3 * x1));
            // Twice-areas below 1e-5 in magnitude are forced to zero, so nearly collinear points
            // report exactly 0.
            if (Math.Abs(cr) < 0.00001)
                cr = 0;

            return 0.5 * cr;
        }

        public static double calLength(double x1, double x2, double y1, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        public static double reduceEffectiveDigit(double dVal, int nDigit)
        {
            int sign = 1;
            if (dVal < 0) sign = -1;
            dVal = Math.Abs(dVal);

            // The int cast truncates toward zero, so values of 1 or more keep nDigit + 1
            // significant digits. Example: 123.4 with nDigit 2 gives dExp = 2, Ceiling(1.234 *
            // 100) = 124, and a result of 124. Values between 0.1 and 1 keep nDigit decimals.
            int dExp = (int)Math.Log10(dVal);

            // Rounds the magnitude up at the last kept digit, then restores the sign. Example:
            // 0.1234 with nDigit 2 gives dExp 0, Math.Ceiling(12.34)=13, so 0.13. Zero input gives
            // Log10 of 0, which is negative infinity, so the int cast does not yield a usable
            // exponent.
            return (int)Math.Ceiling(dVal * Math.Pow(10, -dExp) * Math.Pow(10, nDigit)) * Math.Pow(10, -nDigit) * Math.Pow(10, dExp) * sign;
        }

        /// <summary>
        /// Rounds half away from zero to nDigit decimals by scaling, adding 0.5 and truncating the
        /// magnitude. The sign is restored afterwards. Example: 0.31000000004 with nDigit 2 gives
        /// (int)31.500000004 = 31, which is 0.31. -2.675 gives -2.68 only if the scaled value
        /// reaches 268.0 after the addition. The int cast limits the scaled magnitude to the int
        /// range.
        /// </summary>
        public static double eraseNoiseDigit(double dVal, int nDigit)
        {
            int sign = 1;
            if (dVal < 0) sign = -1;
            dVal = Math.Abs(dVal);

            dVal = (int)(dVal * Math.Pow(10, nDigit) + 0.5) / Math.Pow(10, nDigit);
            return sign * dVal;
        }

        /// <summary>
        /// Linear scan. An empty list returns 0.0, which cannot be told apart from a true maximum
        /// of 0. A null list throws. findMinValue behaves the same way.
        /// </summary>
        public static double findMaxValue(List<double> list)
        {
            double max = 0.0;
            if (list.Count > 0)
            {
                max = list[0];
                foreach (double val in list)
                {
                    if (max < val)
                        max = val;
                }
            }

            return max;
        }

        public static double findMinValue(List<double> list)
        {
            double min = 0.0;
            if (list.Count > 0)
            {
                min = list[0];
                foreach (double val in list)
                {
                    if (min > val)
                        min = val;
                }
            }

            return min;
        }

        /// <summary>
        /// Intended for a KeyPress handler: setting e.Handled stops the character from reaching the
        /// box. Only single keystrokes are checked, not the resulting text, so several signs or
        /// separators can be typed, and getDoubleFromString then reads such text as 0.
        /// </summary>
        public static void limitToDecimalNumber(KeyPressEventArgs e)
        {
            System.Globalization.NumberFormatInfo numberFormatInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string negativeSign = numberFormatInfo.NegativeSign;

            string keyInput = e.KeyChar.ToString();

            // Char.IsNumber also admits non-ASCII numeric characters, such as other scripts'
            // digits and fractions. The group separator is not admitted, and paste is not
            // filtered.
            if (Char.IsNumber(e.KeyChar))
            {
                // Числа допускаются.
            }
            else if (e.KeyChar == (char)Keys.Back)
            {
                // Клавиша BACKSPACE допускается.
            }
            else if (keyInput.Equals(negativeSign))
            {
                // Отрицательный знак допускается.
            }
            else if (keyInput.Equals(decimalSeparator))
            {
                // Десятичный разделитель допускается.
            }
            else
            {
                // Нажата клавиша, которая не является десятичной цифрой.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same filter as limitToDecimalNumber but without the negative sign, so the minus key is
        /// rejected. The decimal separator still comes from the current culture.
        /// </summary>
        public static void limitToPositiveNumber(KeyPressEventArgs e)
        {
            System.Globalization.NumberFormatInfo numberFormatInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string negativeSign = numberFormatInfo.NegativeSign;

            string keyInput = e.KeyChar.ToString();

            if (Char.IsNumber(e.KeyChar))
            {
                // Числа допускаются.
            }
            else if (e.KeyChar == (char)Keys.Back)
            {
                // Клавиша BACKSPACE допускается.
            }
            else if (keyInput.Equals(decimalSeparator))
            {
                // Десятичный разделитель допускается.
            }
            else
            {
                // Нажата клавиша, которая не является десятичной цифрой.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Allows only numeric characters and backspace, so both the sign and the decimal separator
        /// are rejected.
        /// </summary>
        public static void limitToIntegerNumber(KeyPressEventArgs e)
        {
            if (Char.IsNumber(e.KeyChar))
            {// Числа допускаются.
            }
            else if (e.KeyChar == (char)Keys.Back)
            {// Клавиша BACKSPACE допускается.
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Returns the direction from the first point to the second in degrees, in the range [0,
        /// 360), measured counter-clockwise from +x in a y-up frame. Axis-aligned cases are fixed
        /// first. Two identical points reach the Atan branch with 0/0 and return NaN.
        /// </summary>
        public static double angle(double x1, double y1, double x2, double y2)
        {
            double dx = Math.Abs(x2 - x1);
            double dy = Math.Abs(y2 - y1);

            double ang;
            if (dx == 0 && (y2 - y1) > 0) ang = 90;
            else if (dx == 0 && (y2 - y1) < 0) ang = 270;
            else if (dy == 0 && (x2 - x1) > 0) ang = 0;
            else if (dy == 0 && (x2 - x1) < 0) ang = 180;
            else
            {
                // The first-quadrant angle from absolute differences is mapped to the right
                // quadrant by the signs. Example: (0,0) to (-1,-1) gives 45, and both signs are
                // negative, so the result is 180 + 45 = 225.
                ang = 180 * Math.Atan(dy / dx) / Math.PI;
                if ((x2 - x1) < 0 && (y2 - y1) > 0) ang = 180 - ang;
                if ((x2 - x1) < 0 && (y2 - y1) < 0) ang = 180 + ang;
                if ((x2 - x1) > 0 && (y2 - y1) < 0) ang = 360 - ang;
            }
            
            return ang;
        }

        /// <summary>
        /// Shows a save dialog filtered by extension, starting in initDirectory when that directory
        /// exists. It returns an open StreamWriter that the caller must close, or null if the
        /// dialog is cancelled. An existing file at the chosen path is overwritten.
        /// </summary>
        public static StreamWriter openSaveFile(string extension)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "EvlaRa files (*" + extension + ")|*" + extension + "|All files (*.*)|*.*";
            saveFileDialog1.Title = "Select a Save File";

            if (initDirectory != null && Directory.Exists(initDirectory))
            {
                saveFileDialog1.InitialDirectory = initDirectory;
            }

            String FileName = "";
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FileName = saveFileDialog1.FileName;
                // Contains matches the extension anywhere in the path, so a name such as
                // "a.ext.bak" does not get it appended.
                if (!FileName.Contains(extension))
                    FileName += extension;
            }

            // Only FileNotFoundException is caught and written to the console, which leaves the
            // result null. Other exceptions from opening the file propagate to the caller.
            StreamWriter outputFile = null;
            try
            {
                if (FileName.Length > 0)
                {
                    outputFile = new StreamWriter(FileName);
                }
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine("Cannot find file " + ex.FileName);
            }

            return outputFile;
        }

        /// <summary>
        /// Rotates pt1 about the origin by -ang degrees, which is clockwise in a y-up frame. This
        /// is the same as expressing the point in axes rotated counter-clockwise by ang. Example:
        /// ang 90 with (1,0) gives roughly (0, -1). The x part is about 6e-17 rather than 0, which
        /// cutoffNoiseNumber can clear.
        /// </summary>
        public static Point2D rotationPt(double ang, Point2D pt1)
        {
            double x1, y1;
            y1 = pt1.getY(); x1 = pt1._x;

            double angrad = ang*Math.PI/180;
            double coss = Math.Cos(angrad);
            double sn = Math.Sin(angrad);

            double xr = x1 * coss + y1 * sn;
            double yr = y1 * coss - x1 * sn;
            return new Point2D(xr, yr);
        }

        /// <summary>
        /// Clears floating-point residue such as the result of Math.Cos(90°) by forcing magnitudes
        /// below 1e-12 to exactly 0.
        /// </summary>
        public static double cutoffNoiseNumber(double v)
        {
            if (Math.Abs(v) < 0.000000000001)
                v = 0;
            return v;
        }
    }

    /// <summary>
    /// Draws a fixed-size box with optional fill and a black border, then word-wrapped text placed
    /// by upper-case alignment keywords. The box position is m_xy plus the offset passed to print.
    /// </summary>
    [Serializable]
    public class MyFormatedString
    {
        string m_str;
        Color m_backColor, m_foreColor;
        Font m_font;
        Size m_margin;
        PointF m_xy;
        Size m_rect;
        string m_vAlignment;    //  TOP, CENTER, BOTTOM
        string m_hAlignment;    // LEFT, CENTER, RIGHT
        int m_lineThick;

        // x0,y0 is point for strings in dlg
        // x0,y0 =0 for printing. 
        public MyFormatedString(PointF xy, Size rect, Size margin, String hAlign,  String vAlign, int lineThick, 
            string str, Color backColor, Color foreColor, Font font)
        {
            m_xy = xy;
            m_rect = rect;
            m_margin = margin;
            m_hAlignment = hAlign;
            m_vAlignment = vAlign;
            m_str = str;
            m_backColor = backColor;
            m_foreColor = foreColor;
            m_font = font;
            m_lineThick = lineThick;
        }

        /// <summary>
        /// Draws the box first, so a blank string still gets its fill and border. The border is
        /// black at m_lineThick pixels, and a value of 0 or less means no border. m_str must not be
        /// null.
        /// </summary>
        public void print(Graphics g, int x0, int y0)
        {
            Rectangle boxRect = new Rectangle((int)(x0+m_xy.X), (int)(y0+m_xy.Y), m_rect.Width, m_rect.Height);
            if (m_backColor != Color.Transparent)
            {
                SolidBrush bgBrush = new SolidBrush(m_backColor);
                g.FillRectangle(bgBrush, boxRect);
                bgBrush.Dispose();
            }
            if (m_lineThick > 0)
            {
                Pen myPen = new Pen(Color.Black, m_lineThick);
                g.DrawRectangle(myPen, boxRect);
                myPen.Dispose();
            }
            if (m_str.Trim().Equals(""))
                return;

            string[] words = m_str.Split(' ');
            List<string> vector = new List<string>();
            // The usable width is the box width minus the horizontal margin on both sides.
            int maxWidth = m_rect.Width - 2 * m_margin.Width;
            string currentString = words[0];
            SizeF size = g.MeasureString(currentString, m_font);
            for (int i = 1; i < words.Count(); ++i)
            {
                string appW = words[i] + " ";
                SizeF szAppW = g.MeasureString(appW, m_font);
                // Wrapping adds the measured width of word + " " to the running width instead of
                // measuring the whole line again. A word joins the line only while the total stays
                // strictly below maxWidth. SizeF addition also adds the heights, so the height is
                // measured again at the end.
                if ((size.Width + szAppW.Width) < maxWidth)
                {
                    currentString = currentString + " " + words[i];
                    size = size + szAppW;
                }
                else
                {
                    vector.Add(currentString);
                    currentString = words[i];
                    size = g.MeasureString(currentString, m_font);
                }
            }
            vector.Add(currentString);
            // The line height passed on is that of the last line only, truncated to an int, and
            // every line is spaced by it.
            size = g.MeasureString(currentString, m_font);
            drawMystring(g, vector, (int)size.Height, x0,y0);
        }

        private void drawMystring(Graphics g, List<string> vector, int h, int x0, int y0)
        {
            // x0 becomes the left inner edge of the box and stays there. Left or unrecognised
            // horizontal alignment uses it directly.
            x0 += (int)(m_xy.X+m_margin.Width); int x = x0;
            int y = y0+(int)(m_xy.Y+m_margin.Height);

            int w = m_rect.Width - 2 * m_margin.Width;
            int hh = m_rect.Height - 2 * m_margin.Height;

            // Only the exact strings "CENTER" and "BOTTOM" change the start. Anything else,
            // including lower case, behaves as "TOP". Example: an inner height of 100 with 3 lines
            // of 15 under CENTER adds (100 - 45) / 2 = 27 using integer division.
            switch (m_vAlignment)
            {
                case "CENTER":
                    y += (hh - vector.Count() * h) / 2;
                    break;

                case "BOTTOM":
                    y += hh - vector.Count() * h;
                    break;
                case "TOP":
                default:
                    break;
            }
            SolidBrush mybrush = new SolidBrush(Color.Black);
            // The text colour depends only on the whole string: exactly "NG" draws red, exactly
            // "OK" draws green, and anything else draws black.
            if (m_str.Equals("NG"))
                mybrush.Color = Color.Red;
            else if (m_str.Equals("OK"))
                mybrush.Color = Color.Green;

            for (int i = 0; i < vector.Count(); ++i)
            {
                string s = vector[i];
                SizeF size = g.MeasureString(s, m_font);

                switch (m_hAlignment)
                {
                    case "CENTER":
                        // (w - size.Width) is cast to int before dividing by 2, so centring is
                        // rounded to whole pixels.
                        x = x0 + (int)(w - size.Width) / 2;
                        break;
                    case "RIGHT":
                        x = x0 + (int)(w - size.Width);
                        break;
                    case "LEFT":
                    default:
                        break;
                }

                Point pt = new Point(x, y);
                g.DrawString(vector[i], m_font, mybrush, pt);
                y += h;
            }
            mybrush.Dispose();
        }
    }

    /// <summary>
    /// Mutable 2D point. _y and getY/setY read and write the same field.
    /// </summary>
    [Serializable]
    public class Point2D
    {
        double x, y;
        public double _x { get { return x; } set { x = value; } }
        public double _y { get { return y; } set { y = value; } }

        public Point2D() { x = 0; y = 0; }
        /// <summary>
        /// A null source leaves the new point at (0, 0) because the fields keep their default
        /// values.
        /// </summary>
        public Point2D(Point2D org)
        {
            if (org != null)
            {
                x = org.x;  y = org.y;
            }
        }
        public Point2D(double x, double y) { this.x = x;  this.y = y; }
        public double getY() { return y; }
        public void setY(double y) { this.y = y; }
        public void shiftXY(double dx, double dy)
        {
            this.x += dx;
            this.y += dy;
        }

    }


    [Serializable]
    public class PreferenceSetting
    {
        public enum MouseWheelFunction
        {
            ZoomInOut,
            ScrollUpDown,
            ScrollLeftRight,
        }

        /// <summary>
        /// Snapping is on by default. The wheel function defaults to ZoomInOut, the enum's first
        /// value, because the field is not initialised.
        /// </summary>
        bool m_SnapToNode = true;
        MouseWheelFunction m_MouseWheelFunction;
        
        public MouseWheelFunction _MouseWheelFunction { get => m_MouseWheelFunction; set => m_MouseWheelFunction = value; }
        public bool _SnapToNode { get => m_SnapToNode; set => m_SnapToNode = value; }

        public PreferenceSetting() 
        {}
    }

    [Serializable]
    public class PrintSelection
    {
        /// <summary>
        /// These two lists are parallel: index i in one matches index i in the other. Replacing
        /// either list through its property must keep them the same length. Entries 0 and 3 are
        /// group headers, and the indented entries 1–2 and 4–5 are their members.
        /// </summary>
        List<string> m_PrintItemName;
        List<bool> m_bPrintThisItem;

        public List<string> _PrintItemName { get => m_PrintItemName; set => m_PrintItemName = value; }
        public List<bool> _bPrintThisItem { get => m_bPrintThisItem; set => m_bPrintThisItem = value; }

        public PrintSelection()
        {
            m_PrintItemName = new List<string>();
            m_bPrintThisItem = new List<bool>();
            m_PrintItemName.Add("Self Weight"); m_bPrintThisItem.Add(true);
            m_PrintItemName.Add("        Unfactored Cap Force"); m_bPrintThisItem.Add(true);
            m_PrintItemName.Add("        Unfactored Column Force"); m_bPrintThisItem.Add(true);
            m_PrintItemName.Add("Dead Load"); m_bPrintThisItem.Add(true);
            m_PrintItemName.Add("        Unfactored Cap Force"); m_bPrintThisItem.Add(true);
            m_PrintItemName.Add("        Unfactored Column Force"); m_bPrintThisItem.Add(true);
        }

        public int getPrintItemNumber()
        {
            return m_PrintItemName.Count;
        }

        public string getPrintItemName(int i)
        {
            return m_PrintItemName[i];
        }

        public bool getIfPrintThisItem(int i)
        {
            return m_bPrintThisItem[i];
        }

        /// <summary>
        /// Flips item i and then keeps each group consistent. Toggling a header sets both of its
        /// members to the header's new value, and toggling a member clears its header whatever the
        /// member's new state. Example: with all items true, reversePrintItem(1) leaves items 0 and
        /// 1 false. A following reversePrintItem(0) then sets items 0, 1 and 2 to true. An index
        /// outside the lists throws ArgumentOutOfRangeException.
        /// </summary>
        public void reversePrintItem(int i)
        {
            m_bPrintThisItem[i] = !m_bPrintThisItem[i];

           // 0: selfweight, 1: selfweighted by cap, 2: selfweighted by column
            // 3: deadload, 4: deadload by cap, 5: deadload by column
            if (i == 0)
            {
                setPrintSelfWeight(m_bPrintThisItem[i]);
            }
            else if (i>0 && i< 3)
            {
                m_bPrintThisItem[0] = false;
            }
            else if (i == 3)
            {
                setPrintDeadLoad(m_bPrintThisItem[i]);
            }
            else if (i>3 && i<6 )
            {
                m_bPrintThisItem[3] = false;
            }
        }

        void setPrintSelfWeight(bool flag)
        {
            m_bPrintThisItem[1] = flag;
            m_bPrintThisItem[2] = flag;
        }

        void setPrintDeadLoad(bool flag)
        {
            m_bPrintThisItem[4] = flag;
            m_bPrintThisItem[5] = flag;
        }
    }

    /// <summary>
    /// Holds a list of text lines and a font, and draws the lines as a stacked block at a running y
    /// position during screen display or page printing.
    /// </summary>
    [Serializable]
    public class PrintStringBlock
    {
        Font m_printTextFont; 
        List<string> m_PrintStrinkList;

        public Font _printTextFont { get => m_printTextFont; set => m_printTextFont = value; }
        public List<string> _PrintStringList { get => m_PrintStrinkList; set => m_PrintStrinkList = value; }

        public PrintStringBlock() 
        { m_PrintStrinkList = new List<string>();  }

        /// <summary>
        /// Returns the first stored line as the object's display text, or the type name when the
        /// list is empty.
        /// </summary>
        public override string ToString()
        {
            if (m_PrintStrinkList.Count > 0)
                return m_PrintStrinkList[0];
            else
                return base.ToString();
        }

        public void addOneString(string str)
        {
            m_PrintStrinkList.Add(str);
        }

        /// <summary>
        /// Draws each line starting at yLoc and then moves yLoc past the block. The caller then
        /// passes the next block's height so a page break can be decided before that block is
        /// drawn. The return value is true only when ifPrint is exactly "Print" and the next block
        /// would end below printAreaRect.Height.
        /// </summary>
        public bool ShowStringBlock(Graphics g, ref float yLoc, Rectangle printAreaRect, int nextStringBlockHeight, string ifPrint)
        {
            bool ifPageFull = false;

            int x = printAreaRect.X + 10;
            int y = (int)yLoc;
            Pen myPen = new Pen(Color.Black, 0);
            Color backgroundColor = Color.Transparent;
            Color ForegroundColor = Color.Black;
            string alignment = "MiddleLeft";
            RectangleF margin = new RectangleF(2, 2, 2, 2);

            // Assigns a default font to the instance itself, so later calls, including
            // getStringBlockPrintHeight, use it as well.
            if (m_printTextFont == null)
                m_printTextFont = new Font("Courier New", 9, FontStyle.Regular);

            // A transparent background and a zero-width pen make FormatedText skip both the fill
            // and the frame. "MiddleLeft" selects middle vertical and left horizontal placement.
            TextFormat textFmt = new TextFormat(g, backgroundColor, ForegroundColor, alignment, myPen, m_printTextFont);


            foreach (string s in m_PrintStrinkList)
            {
                SizeF size = g.MeasureString(s, m_printTextFont);
                RectangleF rect = new RectangleF(x, y, size.Width, size.Height);
                FormatedText ftext = new FormatedText(textFmt, s, rect, margin);
                ftext.drawFormatedText(g);

                // Each line's rectangle is sized to its own measured text, so FormatedText does
                // not wrap it and draws it at x + 2. Lines are 5 pixels apart.
                y += (int)size.Height+5;
            }
            // An extra 10 pixels separates this block from the next. getStringBlockPrintHeight
            // does not count this gap.
            yLoc = y+10;
            if (ifPrint == "Print" && (yLoc + nextStringBlockHeight) > printAreaRect.Height)
            { ifPageFull = true; }

            return ifPageFull;
        }

        /// <summary>
        /// Sums the measured line heights plus the 5-pixel gaps, without the trailing 10 that
        /// ShowStringBlock adds. _printTextFont must already be set, either directly or by an
        /// earlier ShowStringBlock call that assigned the default.
        /// </summary>
        public int getStringBlockPrintHeight(Graphics g)
        {
            int printHeight = 0;

            foreach (string s in m_PrintStrinkList)
            {
                SizeF size = g.MeasureString(s, m_printTextFont);

                printHeight += (int)size.Height + 5;
            }
            return printHeight;
        }
    }
}
