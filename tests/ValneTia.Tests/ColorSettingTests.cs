using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;

namespace ValneTia.Tests
{
    /// <summary>
    /// The settings files are named relative to the working folder, so each test runs in a new
    /// temporary folder.
    /// </summary>
    public class ColorSettingTests : IDisposable
    {
        private readonly string m_OldDirectory = Directory.GetCurrentDirectory();
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ColorSettingTests()
        {
            Directory.CreateDirectory(m_Folder);
            Directory.SetCurrentDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(m_OldDirectory);
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void SavedColoursComeBackEqual()
        {
            ColorSetting colors = new ColorSetting();
            colors._BkGroundColor = Color.FromArgb(128, 1, 2, 3);
            colors._EleNumberColor = Color.Green;
            colors.convertColorToStr();
            Assert.Equal("128:1:2:3", colors._ColorSettingData._str_BkGroundColor);
            colors.saveSySetting();

            ColorSetting read = new ColorSetting();
            read.readSySetting();
            Assert.Equal(Color.FromArgb(128, 1, 2, 3).ToArgb(), read._BkGroundColor.ToArgb());
            Assert.Equal(Color.Green.ToArgb(), read._EleNumberColor.ToArgb());
            read.convertColorToStr();
            Assert.True(read.equal(colors));
            read._TextSize = 12;
            Assert.False(read.equal(colors));
        }

        [Fact]
        public void CopyStaysUnchangedWhenTheOriginalChanges()
        {
            ColorSetting colors = new ColorSetting();
            colors.convertColorToStr();
            colors._ColorSettingData.addOneRecentFile("a.dat");
            ColorSetting copy = new ColorSetting(colors);
            Assert.True(copy.equal(colors));

            colors._LineColor = Color.Pink;
            colors._EleNumberColor = Color.Pink;
            colors.convertColorToStr();
            colors._ColorSettingData.addOneRecentFile("b.dat");
            Assert.Equal(Color.White, copy._LineColor);
            Assert.Equal(Color.LightCyan, copy._EleNumberColor);
            Assert.Equal("255:255:255:255", copy._ColorSettingData._str_LineColor);
            Assert.Equal(new List<string> { "a.dat" }, copy._ColorSettingData._RecentFileList);
            Assert.False(copy.equal(colors));
        }

        [Fact]
        public void AColourMissingFromTheFileIsTransparent()
        {
            File.WriteAllText("SySetting.xml", "<?xml version=\"1.0\"?><ColorSettingData>"
                + "<_str_BkGroundColor>255:0:0:255</_str_BkGroundColor></ColorSettingData>");
            ColorSetting colors = new ColorSetting();
            colors.readSySetting();
            Assert.Equal(Color.Blue.ToArgb(), colors._BkGroundColor.ToArgb());
            Assert.Equal(Color.Transparent, colors._LineColor);
        }

        [Fact]
        public void WithoutAFileTheDefaultsStay()
        {
            ColorSetting colors = new ColorSetting();
            colors.readSySetting();
            Assert.Equal(Color.Black, colors._BkGroundColor);
            Assert.Equal(Color.Red, colors._LoadLineColor);
        }

        [Fact]
        public void StartFolderAndRecentFilesAreKept()
        {
            ColorSetting colors = new ColorSetting();
            colors.saveInitDirectory("/data/bents");
            ColorSetting read = new ColorSetting();
            read.readSySetting();
            Assert.Equal("/data/bents", read._ColorSettingData._InitDirectory);

            ColorSettingData data = read._ColorSettingData;
            data.assignRecentFileList(new List<string> { "a.dat", "b.dat" });
            data.addOneRecentFile("c.dat");
            data.addOneRecentFile("b.dat");
            Assert.Equal(new List<string> { "b.dat", "c.dat", "a.dat" }, data._RecentFileList);

            MyConstants.saveInitDirectory("/data/bents");
            Assert.Equal("/data/bents", MyConstants.initDirectory);
            Assert.Equal("/data/bents", File.ReadAllText("SysData.txt").Trim());
        }
    }
}
