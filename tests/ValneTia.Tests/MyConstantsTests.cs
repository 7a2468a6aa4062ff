using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace ValneTia.Tests
{
    public class MyConstantsTests
    {
        [Fact]
        public void EngineeringTablesGiveBarData()
        {
            Assert.Equal(new List<int> { 3, 4, 5, 6, 7, 8, 9, 10, 11, 14, 18 }, MyConstants.getRebarSzList());
            Assert.Equal(25, MyConstants.rebarMetricSize(8));
            Assert.Equal(0.79, MyConstants.rebarArea(8));
            Assert.Equal(1.000, MyConstants.rebarDiameter(8));
            Assert.Equal(1.13, MyConstants.rebarOutDiameter(8));
            Assert.Equal(2.670, MyConstants.rebarWeight(8));
            Assert.Equal(1.35, MyConstants.confinedStrengthRatioTable()[3][3]);
        }

        [Fact]
        public void ListedBarSizesHaveEntriesAndOthersGiveZero()
        {
            List<int> sizes = MyConstants.getRebarSzList();
            for (int barSz = 0; barSz <= 18; barSz++)
            {
                bool listed = sizes.Contains(barSz);
                Assert.Equal(listed, MyConstants.rebarMetricSize(barSz) != 0);
                Assert.Equal(listed, MyConstants.rebarArea(barSz) != 0);
                Assert.Equal(listed, MyConstants.rebarDiameter(barSz) != 0);
                Assert.Equal(listed, MyConstants.rebarOutDiameter(barSz) != 0);
                Assert.Equal(listed, MyConstants.rebarWeight(barSz) != 0);
            }
        }

        [Fact]
        public void ConfinedStrengthTableIsTriangularWithRatiosOnItsDiagonal()
        {
            double[][] table = MyConstants.confinedStrengthRatioTable();
            Assert.Equal(17, table[0].Length);
            for (int k = 1; k < table.Length; k++)
            {
                Assert.Equal(18 - k, table[k].Length);
                Assert.Equal(table[0][k], table[k][0]);
            }
            Assert.Equal(1.132, table[2][1]);
            Assert.Equal(2.291, table[16][1]);
        }

        [Fact]
        public void GeometryAndRoundingHelpers()
        {
            Assert.Equal(5, MyConstants.distance(0, 0, 3, 4));
            Assert.Equal(5, MyConstants.calLength(0, 3, 0, 4));
            Assert.Equal(45, MyConstants.angle(0, 0, 1, 1), 6);
            Assert.Equal(0.5, MyConstants.calTriangleArea(0, 1, 0, 0, 0, 1));
            Point2D pt = MyConstants.rotationPt(90, new Point2D(1, 0));
            Assert.Equal(0, pt._x, 9);
            Assert.Equal(-1, pt._y, 9);
            Assert.Equal(0.13, MyConstants.reduceEffectiveDigit(0.1234, 2), 9);
            Assert.Equal(1.24, MyConstants.eraseNoiseDigit(1.2351, 2), 9);
            Assert.Equal(0, MyConstants.cutoffNoiseNumber(1e-13));
            Assert.Equal(1e-11, MyConstants.cutoffNoiseNumber(1e-11));
            List<double> values = new List<double> { 2, -3, 7 };
            Assert.Equal(7, MyConstants.findMaxValue(values));
            Assert.Equal(-3, MyConstants.findMinValue(values));
            double x = 1, y = 2;
            MyConstants.swapNumbers(ref x, ref y);
            Assert.Equal(new[] { 2.0, 1.0 }, new[] { x, y });
        }

        [Theory]
        [InlineData(1, 0, 0)]
        [InlineData(1, 1, 45)]
        [InlineData(0, 1, 90)]
        [InlineData(-1, 1, 135)]
        [InlineData(-1, 0, 180)]
        [InlineData(-1, -1, 225)]
        [InlineData(0, -1, 270)]
        [InlineData(1, -1, 315)]
        public void AngleCoversEachQuadrantAndAxis(double x2, double y2, double expected)
        {
            Assert.Equal(expected, MyConstants.angle(0, 0, x2, y2), 6);
        }

        [Fact]
        public void TriangleAreaIsSignedAndSnapsNearZero()
        {
            Assert.Equal(0.5, MyConstants.calTriangleArea(0, 1, 0, 0, 0, 1));
            Assert.Equal(-0.5, MyConstants.calTriangleArea(0, 0, 1, 0, 1, 0));
            Assert.Equal(0, MyConstants.calTriangleArea(0, 1, 0, 0, 0, 0.000009));
            Assert.NotEqual(0, MyConstants.calTriangleArea(0, 1, 0, 0, 0, 0.00002));
        }

        [Fact]
        public void RoundingKeepsTheSignAndRoundsAwayFromZero()
        {
            Assert.Equal(-1.3, MyConstants.eraseNoiseDigit(-1.25, 1), 9);
            Assert.Equal(-1.2, MyConstants.eraseNoiseDigit(-1.24, 1), 9);
            Assert.Equal(-0.13, MyConstants.reduceEffectiveDigit(-0.1234, 2), 9);
            Assert.Equal(1240, MyConstants.reduceEffectiveDigit(1234, 2), 9);
        }

        [Fact]
        public void ExtremesOfAnEmptyListAreZero()
        {
            Assert.Equal(0, MyConstants.findMaxValue(new List<double>()));
            Assert.Equal(0, MyConstants.findMinValue(new List<double>()));
        }

        private static bool accepts(System.Action<KeyPressEventArgs> filter, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            filter(e);
            return !e.Handled;
        }

        [Fact]
        public void NumericInputFiltersAndParsing()
        {
            TextBox box = new TextBox();
            box.Text = 12.5.ToString();
            Assert.Equal(12.5, MyConstants.getDoubleFromTextBox(box));
            Assert.Equal(0, MyConstants.getDoubleFromTextBox(null));
            Assert.True(accepts(MyConstants.limitToDecimalNumber, '7'));
            Assert.False(accepts(MyConstants.limitToDecimalNumber, 'x'));
        }

        [Fact]
        public void KeyFiltersAdmitOnlyTheirOwnKeys()
        {
            NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo;
            char minus = nfi.NegativeSign[0];
            char point = nfi.NumberDecimalSeparator[0];
            foreach (char key in new[] { '0', '9', '\b' })
            {
                Assert.True(accepts(MyConstants.limitToDecimalNumber, key));
                Assert.True(accepts(MyConstants.limitToPositiveNumber, key));
                Assert.True(accepts(MyConstants.limitToIntegerNumber, key));
            }
            Assert.True(accepts(MyConstants.limitToDecimalNumber, minus));
            Assert.True(accepts(MyConstants.limitToDecimalNumber, point));
            Assert.False(accepts(MyConstants.limitToPositiveNumber, minus));
            Assert.True(accepts(MyConstants.limitToPositiveNumber, point));
            Assert.False(accepts(MyConstants.limitToIntegerNumber, minus));
            Assert.False(accepts(MyConstants.limitToIntegerNumber, point));
            foreach (char key in new[] { 'a', ' ', '+' })
            {
                Assert.False(accepts(MyConstants.limitToDecimalNumber, key));
                Assert.False(accepts(MyConstants.limitToPositiveNumber, key));
                Assert.False(accepts(MyConstants.limitToIntegerNumber, key));
            }
        }

        [Theory]
        [InlineData("-")]
        [InlineData("+")]
        [InlineData("   ")]
        [InlineData("abc")]
        public void LoneSignBlankOrTextParseAsZero(string text)
        {
            Assert.Equal(0, MyConstants.getDoubleFromString(text));
        }

        [Fact]
        public void DataFileHelpersReadTheValueAfterTheComma()
        {
            Assert.Equal("J. Smith", MyConstants.readEngineerName("Engineer, J. Smith "));
            Assert.Equal("1.2.3", MyConstants.readVersionNumber("Version,1.2.3"));
            MyConstants.setDataFileVersion("2.0");
            Assert.Equal("2.0", MyConstants.dataFileVersion);
        }
    }
}
