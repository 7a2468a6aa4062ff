/*
 * Holds the settings that go to the XML file: eight colors as "A:R:G:B" strings, a starting
 * directory, and a list of recent file names with the newest first. XmlSerializer needs the public
 * parameterless constructor and the public read/write properties to rebuild it. ColorSetting
 * converts the color strings to and from Color values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ValneTia
{
    public class ColorSettingData
    {
        #region string-type colors
        /// <summary>
        /// Every string stays null until it is set or read from XML; ColorSetting.makeColor turns
        /// null into a transparent color.
        /// </summary>
        string str_BkGroundColor;           //背景显示色
        public string _str_BkGroundColor
        {
            get { return str_BkGroundColor; }
            set { str_BkGroundColor = value; }
        }

        string str_TextColor;               //文字显示色
        public string _str_TextColor
        {
            get { return str_TextColor; }
            set { str_TextColor = value; }
        }

        string str_LineColor;               //构件显示形状线
        public string _str_LineColor
        {
            get { return str_LineColor; }
            set { str_LineColor = value; }
        }

        string str_LoadLineColor;             //荷载显示形状线
        public string _str_LoadLineColor
        {
            get { return str_LoadLineColor; }
            set { str_LoadLineColor = value; }
        }

        string str_NodeNumberColor;        //节点编号显示色
        public string _str_NodeNumberColor
        {
            get { return str_NodeNumberColor; }
            set { str_NodeNumberColor = value; }
        }

        string str_EleNumberColor;      //方向编号显示色
        public string _str_EleNumberColor
        {
            get { return str_EleNumberColor; }
            set { str_EleNumberColor = value; }
        }

        string str_NodeMarkColor;           //节点标记显示色
        public string _str_NodeMarkColor
        {
            get { return str_NodeMarkColor; }
            set { str_NodeMarkColor = value; }
        }

        string str_EleMarkColor;             //方向标记显示色
        public string _str_EleMarkColor
        {
            get { return str_EleMarkColor; }
            set { str_EleMarkColor = value; }
        }
        #endregion
        private string m_InitDirectory;
        public string _InitDirectory
        {
            get { return m_InitDirectory; }
            set { m_InitDirectory = value; }
        }

        /// <summary>
        /// Starts as an empty list, so callers can add to it before any file has been read.
        /// </summary>
        private List<string> m_RecentFileList = new List<string>();
        public List<string> _RecentFileList
        {
            get { return m_RecentFileList; }
            set { m_RecentFileList = value; }
        }

        public ColorSettingData()
        {
        }
        /// <summary>
        /// Copies the recent-file list entry by entry into a new list, so the original and the copy
        /// never share one list object.
        /// </summary>
        public ColorSettingData(ColorSettingData old)
        {
            this.str_BkGroundColor = old.str_BkGroundColor;
            this.str_TextColor = old._str_TextColor;

            this.str_LineColor = old._str_LineColor;
            this.str_LoadLineColor = old._str_LoadLineColor;
            this.str_NodeNumberColor = old.str_NodeNumberColor;
            this.str_EleNumberColor = old._str_EleNumberColor;
            this.str_NodeMarkColor = old._str_NodeMarkColor;
            this.str_EleMarkColor = old._str_EleMarkColor;
            this.m_InitDirectory = old._InitDirectory;

            this.m_RecentFileList = new List<string>();
            for (int i = 0; i < old._RecentFileList.Count; i++)
            {
                this.m_RecentFileList.Add(old._RecentFileList[i]);
            }
        }
        /// <summary>
        /// String != compares contents, and two nulls count as equal. The recent-file list plays no
        /// part in this comparison.
        /// </summary>
        public bool equal(ColorSettingData old)
        {
            if (this.str_BkGroundColor != old.str_BkGroundColor) return false;
            if (this.str_TextColor != old._str_TextColor) return false;
            if (this.str_LineColor != old._str_LineColor) return false;
            if (this.str_LoadLineColor != old._str_LoadLineColor) return false;
            if (this.str_NodeNumberColor != old.str_NodeNumberColor) return false;
            if (this.str_EleNumberColor != old._str_EleNumberColor) return false;
            if (this.str_NodeMarkColor != old._str_NodeMarkColor) return false;
            if (this.str_EleMarkColor != old._str_EleMarkColor) return false;
            if (this.m_InitDirectory != old._InitDirectory) return false;

            return true;
        }
        
        /// <summary>
        /// Removing the name first and then inserting it at index 0 moves an existing entry to the
        /// front instead of duplicating it. For example, [a, b, c] with b added becomes [b, a, c],
        /// and adding d gives [d, a, b, c].
        /// </summary>
        public void addOneRecentFile(string fileName)
        {
            this.m_RecentFileList.Remove(fileName);
            if (!this.m_RecentFileList.Contains(fileName))
            {
                this.m_RecentFileList.Insert(0, fileName);
            }
        }
        /// <summary>
        /// Appends to whatever the list already holds instead of replacing it, so existing entries
        /// stay in front and names can repeat.
        /// </summary>
        public void assignRecentFileList(List<string> fileList)
        {
            for (int i = 0; i < fileList.Count; i++)
            {
                m_RecentFileList.Add(fileList[i]);
            }
            
        }
    }  
}
