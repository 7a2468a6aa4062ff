/*
 * Holds the colors, text size and number format used for display, and keeps them in a
 * ColorSettingData object that is read from and written to SySetting.xml with XmlSerializer. Each
 * color exists twice: as a Color field for drawing and as an "A:R:G:B" string in the data object
 * for the XML. convertColorToStr copies fields into strings, and restoreColors rebuilds fields
 * from strings. readSySetting loads the file and then calls restoreColors. saveSySetting writes
 * the data object as it stands, so convertColorToStr must run first for the current colors to
 * reach the file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace ValneTia
{
    public class ColorSetting
    {
        //***********************************
        //some constant setting***************
        private ColorSettingData m_ColorSettingData = new ColorSettingData();
        /// <summary>
        /// Returns the live data object, not a copy. Assigning a new one changes what the save and
        /// convert methods use, but the Color fields follow it only after restoreColors runs.
        /// </summary>
        public ColorSettingData _ColorSettingData
        {
            set { m_ColorSettingData = value; }
            get { return m_ColorSettingData; }
        }
        //***********************************
        private Color m_BkGroundColor = Color.Black;           //背景显示色
        public Color _BkGroundColor
        {
            get { return m_BkGroundColor; }
            set { m_BkGroundColor = value; }
        }

        private Color m_TextColor = Color.Yellow;              //文字显示色
        public Color _TextColor
        {
            get { return m_TextColor; }
            set { m_TextColor = value; }
        }

        private int m_TextSize = 9;                           //文字显示尺寸
        public int _TextSize
        {
            get { return m_TextSize; }
            set { m_TextSize = value; }
        }

        /// <summary>
        /// Read as a .NET numeric format string, "e3" gives exponential notation with three
        /// decimals, so 1234.5 is shown as 1.235e+003.
        /// </summary>
        private string m_TextFmt = "e3";                       //数字显示格式
        public string _TextFmt
        {
            get { return m_TextFmt; }
            set { m_TextFmt = value; }
        }


        private Color m_LineColor = Color.White;               //构件显示形状线
        public Color _LineColor
        {
            get { return m_LineColor; }
            set { m_LineColor = value; }
        }

        private Color m_LoadLineColor = Color.Red;             //荷载显示形状线
        public Color _LoadLineColor
        {
            get { return m_LoadLineColor; }
            set { m_LoadLineColor = value; }
        }

        private Color m_NodeNumberColor = Color.Yellow;        //节点编号显示色
        public Color _NodeNumberColor
        {
            get { return m_NodeNumberColor; }
            set { m_NodeNumberColor = value; }
        }

        private Color m_EleNumberColor = Color.LightCyan;      //方向编号显示色
        public Color _EleNumberColor
        {
            get { return m_EleNumberColor; }
            set { m_EleNumberColor = value; }
        }

        private Color m_NodeMarkColor = Color.White;           //节点标记显示色
        public Color _NodeMarkColor
        {
            get { return m_NodeMarkColor; }
            set { m_NodeMarkColor = value; }
        }

        private Color m_EleMarkColor = Color.Blue;             //方向标记显示色
        public Color _EleMarkColor
        {
            get { return m_EleMarkColor; }
            set { m_EleMarkColor = value; }
        }

        public ColorSetting()
        {
        }
        /// <summary>
        /// Color is a struct, so assigning it copies the value. The data object is rebuilt through
        /// its own copy constructor, so editing this copy's recent-file list or strings leaves the
        /// source untouched.
        /// </summary>
        public ColorSetting(ColorSetting oldColorSet)
        {
            m_ColorSettingData = new ColorSettingData(oldColorSet._ColorSettingData);

            m_BkGroundColor = oldColorSet._BkGroundColor;
            m_TextColor = oldColorSet._TextColor;
            m_TextSize = oldColorSet._TextSize;
            m_TextFmt = oldColorSet._TextFmt;

            m_LineColor = oldColorSet._LineColor;
            m_LoadLineColor = oldColorSet._LoadLineColor;
            m_NodeNumberColor = oldColorSet._NodeNumberColor;
            m_EleNumberColor = oldColorSet.m_EleNumberColor;
            m_NodeMarkColor = oldColorSet._NodeMarkColor;
            m_EleMarkColor = oldColorSet._EleMarkColor;
        }

        /// <summary>
        /// Colors are compared by their ARGB integers rather than with Color equality. A named
        /// color such as Color.Red therefore matches Color.FromArgb(255, 255, 0, 0), which Color's
        /// Equals would treat as different. The check returns false at the first difference.
        /// </summary>
        public bool equal(ColorSetting oldColorSet)
        {
            if (!m_ColorSettingData.equal(oldColorSet._ColorSettingData)) return false;
            if (m_BkGroundColor.ToArgb() != oldColorSet._BkGroundColor.ToArgb()) return false;
            if (m_TextColor.ToArgb() != oldColorSet._TextColor.ToArgb()) return false;
            if (m_TextSize != oldColorSet._TextSize) return false;
            if (m_TextFmt != oldColorSet._TextFmt) return false;
            if (m_LineColor.ToArgb() != oldColorSet._LineColor.ToArgb()) return false;
            if (m_LoadLineColor.ToArgb() != oldColorSet._LoadLineColor.ToArgb()) return false;
            if (m_NodeNumberColor.ToArgb() != oldColorSet._NodeNumberColor.ToArgb()) return false;
            if (m_EleNumberColor.ToArgb() != oldColorSet.m_EleNumberColor.ToArgb()) return false;
            if (m_NodeMarkColor.ToArgb() != oldColorSet._NodeMarkColor.ToArgb()) return false;
            if (m_EleMarkColor.ToArgb() != oldColorSet._EleMarkColor.ToArgb()) return false;

            return true;
        }

        /// <summary>
        /// Rebuilds every Color field from its matching string in the data object. A string that is
        /// still null becomes Color.Transparent instead of keeping the field's default.
        /// </summary>
        public void restoreColors()
        {
            this.m_BkGroundColor = makeColor(m_ColorSettingData._str_BkGroundColor);
            this.m_LineColor = makeColor(m_ColorSettingData._str_LineColor);
            this.m_LoadLineColor = makeColor(m_ColorSettingData._str_LoadLineColor);
            this.m_TextColor = makeColor(m_ColorSettingData._str_TextColor);
            this.m_NodeNumberColor = makeColor(m_ColorSettingData._str_NodeNumberColor);
            this.m_EleNumberColor = makeColor(m_ColorSettingData._str_EleNumberColor);
            this.m_NodeMarkColor = makeColor(m_ColorSettingData._str_NodeMarkColor);
            this.m_EleMarkColor = makeColor(m_ColorSettingData._str_EleMarkColor);
        }
        /// <summary>
        /// Writes each color as alpha, red, green and blue joined by colons. For example, Color.Red
        /// becomes "255:255:0:0" and Color.Black becomes "255:0:0:0". This is the exact format
        /// makeColor splits apart again.
        /// </summary>
        public void convertColorToStr()
        {
            m_ColorSettingData._str_BkGroundColor = String.Format("{0}:{1}:{2}:{3}", m_BkGroundColor.A, m_BkGroundColor.R, m_BkGroundColor.G, m_BkGroundColor.B);
            m_ColorSettingData._str_TextColor = String.Format("{0}:{1}:{2}:{3}", m_TextColor.A, m_TextColor.R, m_TextColor.G, m_TextColor.B);
            m_ColorSettingData._str_LineColor = String.Format("{0}:{1}:{2}:{3}", m_LineColor.A, m_LineColor.R, m_LineColor.G, m_LineColor.B);
            m_ColorSettingData._str_LoadLineColor = String.Format("{0}:{1}:{2}:{3}", m_LoadLineColor.A, m_LoadLineColor.R, m_LoadLineColor.G, m_LoadLineColor.B);
            m_ColorSettingData._str_NodeNumberColor = String.Format("{0}:{1}:{2}:{3}", m_NodeNumberColor.A, m_NodeNumberColor.R, m_NodeNumberColor.G, m_NodeNumberColor.B);
            m_ColorSettingData._str_EleNumberColor = String.Format("{0}:{1}:{2}:{3}", m_EleNumberColor.A, m_EleNumberColor.R, m_EleNumberColor.G, m_EleNumberColor.B);
            m_ColorSettingData._str_NodeMarkColor = String.Format("{0}:{1}:{2}:{3}", m_NodeMarkColor.A, m_NodeMarkColor.R, m_NodeMarkColor.G, m_NodeMarkColor.B);
            m_ColorSettingData._str_EleMarkColor = String.Format("{0}:{1}:{2}:{3}", m_EleMarkColor.A, m_EleMarkColor.R, m_EleMarkColor.G, m_EleMarkColor.B);
        }

        /// <summary>
        /// Turns an "A:R:G:B" string back into a Color. A null string yields Color.Transparent.
        /// byte.Parse throws on a part that is not a number or lies outside 0 to 255. A string with
        /// fewer than four parts throws when the missing index is read.
        /// </summary>
        private Color makeColor(string strColor)
        {
            if (strColor == null) return Color.Transparent;

            string[] strCol = strColor.Split(':');

            byte A = byte.Parse(strCol[0]);
            byte R = byte.Parse(strCol[1]);
            byte G = byte.Parse(strCol[2]);
            byte B = byte.Parse(strCol[3]);

            return Color.FromArgb(A, R, G, B);
        }

        /// <summary>
        /// The file name is relative, so it is looked up in the process's current working
        /// directory. When the file is absent, both the data object and the Color fields keep their
        /// present values.
        /// </summary>
        public void readSySetting()
        {
            string strXMLFileName = "SySetting.xml";
            if (File.Exists(strXMLFileName))
            {
                XmlSerializer Serializer = new XmlSerializer(typeof(ValneTia.ColorSettingData));
                using (StreamReader myreader = new StreamReader(strXMLFileName))
                {
                    this.m_ColorSettingData = (ValneTia.ColorSettingData)Serializer.Deserialize(myreader);
                }

                // Deserialization only fills the string properties, so the Color fields must be
                // rebuilt here or drawing would keep using the old colors.
                this.restoreColors();
            }
        }

        /// <summary>
        /// Serializes the data object as it stands, including the recent-file list and initial
        /// directory. Color changes made since the last convertColorToStr call are not written.
        /// </summary>
        public void saveSySetting()
        {
            string strXMLFileName = "SySetting.xml";

            XmlSerializer Serializer = new XmlSerializer(typeof(ValneTia.ColorSettingData));
            // Opening a StreamWriter on a path creates the file or overwrites an existing one.
            StreamWriter myWriter = new StreamWriter(strXMLFileName);
            Serializer.Serialize(myWriter, this.m_ColorSettingData);
            myWriter.Close();
        }
        /// <summary>
        /// Stores the directory and immediately writes the whole settings file, including whatever
        /// color strings the data object currently holds.
        /// </summary>
        public void saveInitDirectory(string initDir)
        {
            m_ColorSettingData._InitDirectory = initDir;
            this.saveSySetting();
        }
    }
}
