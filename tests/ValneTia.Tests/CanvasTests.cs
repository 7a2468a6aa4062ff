using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ValneTia.Tests
{
    public class CanvasTests
    {
        private readonly PictureBox m_Box = new PictureBox { Width = 500, Height = 400 };
        private readonly ToolStripButton m_ZoomIn = new ToolStripButton("Zoom In");
        private readonly ToolStripButton m_ZoomOut = new ToolStripButton("Zoom Out");
        private readonly Bitmap m_Bitmap = new Bitmap(500, 400);
        private readonly CTCanvas m_Canvas;

        public CanvasTests()
        {
            m_Canvas = new CTCanvas(m_Box, new ColorSetting());
            m_Canvas._BtnZoomIn = m_ZoomIn;
            m_Canvas._BtnZoomOut = m_ZoomOut;
            m_Canvas._Graphics = Graphics.FromImage(m_Bitmap);
            m_Canvas.updateScreenScale();
            m_Canvas.updateCanvasBkGround(Color.Black);
        }

        private Color pixel(int x, int y)
        {
            return m_Bitmap.GetPixel(x, y);
        }

        private static void assertColor(Color expected, Color actual)
        {
            Assert.Equal(expected.ToArgb(), actual.ToArgb());
        }

        // pixels that are no longer the black background, in x0..x1-1, y0..y1-1
        private int drawnPixels(int x0 = 0, int y0 = 0, int x1 = 500, int y1 = 400)
        {
            int count = 0;
            for (int x = x0; x < x1; x++)
                for (int y = y0; y < y1; y++)
                    if (pixel(x, y).ToArgb() != Color.Black.ToArgb()) count++;
            return count;
        }

        private void drawRulers(bool gridLinesOn)
        {
            m_Canvas._bGridLinesOn = gridLinesOn;
            m_Canvas._HRuler.drawRuler(m_Canvas._Graphics);
            m_Canvas._VRuler.drawRuler(m_Canvas._Graphics);
        }

        [Fact]
        public void FitsTheSectionAndMapsPointsBothWays()
        {
            Assert.Equal(-3, m_Canvas._ScreenViewXmin);
            Assert.Equal(27, m_Canvas._ScreenViewXmax);
            Assert.Equal(0.0625, m_Canvas._ScreenScale);
            Assert.Equal(new PointF(260, 210), m_Canvas.Sec2ScreenPt(new PointF(12, 12)));
            Assert.Equal(new PointF(12, 12), m_Canvas.screen2SecPt(new PointF(260, 210)));
            Assert.Equal(32, m_Canvas.Sec2ScreenLength(2));

            m_Canvas.btnZoomInClicked();
            m_Canvas.updateScreenScale();
            Assert.Equal(20, m_Canvas._SelectedSecYmax - m_Canvas._SelectedSecYmin);
            Assert.Equal(20, m_Canvas._SelectedSecXmax - m_Canvas._SelectedSecXmin);
            Assert.Equal(new PointF(260, 210), m_Canvas.Sec2ScreenPt(new PointF(12, 12)));
        }

        [Fact]
        public void ZoomInStopsUnderFourUnitsAndZoomOutPastTwoThousandOneHundredSixty()
        {
            int clicks = 0;
            while (m_ZoomIn.Enabled)
            {
                m_Canvas.btnZoomInClicked();
                clicks++;
            }
            Assert.Equal(9, clicks);
            Assert.Equal(2, m_Canvas._SelectedSecYmax - m_Canvas._SelectedSecYmin);
            m_Canvas.btnZoomInClicked();
            Assert.Equal(2, m_Canvas._SelectedSecYmax - m_Canvas._SelectedSecYmin);

            m_Canvas.btnZoomOutClicked();
            Assert.True(m_ZoomIn.Enabled);
            Assert.Equal(4, m_Canvas._SelectedSecYmax - m_Canvas._SelectedSecYmin);
            while (m_ZoomOut.Enabled)
            {
                Assert.True(m_Canvas._SelectedSecYmax - m_Canvas._SelectedSecYmin <= 2160);
                m_Canvas.btnZoomOutClicked();
            }
            int span = m_Canvas._SelectedSecYmax - m_Canvas._SelectedSecYmin;
            Assert.True(span > 2160);
            m_Canvas.btnZoomOutClicked();
            Assert.Equal(span, m_Canvas._SelectedSecYmax - m_Canvas._SelectedSecYmin);
        }

        [Fact]
        public void RulersDrawGridLinesWithFootZeroInYellow()
        {
            drawRulers(true);
            assertColor(Color.Yellow, pixel(68, 300));
            assertColor(Color.Gray, pixel(260, 300));
            assertColor(Color.Gray, pixel(452, 300));
            assertColor(Color.Gray, pixel(276, 300));
            assertColor(Color.Gray, pixel(300, 210));
        }

        [Fact]
        public void WithoutGridLinesOnlyTheRulerStripsAreDrawn()
        {
            drawRulers(false);
            assertColor(Color.Gray, pixel(260, 10));
            assertColor(Color.Gray, pixel(10, 210));
            Assert.Equal(0, drawnPixels(22, 22));
        }

        [Fact]
        public void NoFootTickAboveScaleThree()
        {
            while (m_Canvas._ScreenScale <= 3.0)
            {
                m_Canvas.btnZoomOutClicked();
                m_Canvas.updateScreenScale();
            }
            m_Canvas._HRuler.drawRuler(m_Canvas._Graphics);
            Assert.Equal(0, drawnPixels(0, 0, 500, 18));
        }

        [Fact]
        public void AnnotationsDrawDimensionsLoadLinesAndArrows()
        {
            m_Canvas.updateCanvasBkGround(Color.Navy);
            assertColor(Color.Navy, pixel(0, 0));
            assertColor(Color.Navy, pixel(499, 399));
            m_Canvas.updateCanvasBkGround(Color.Black);

            m_Canvas.drawDimension(new PointF(100, 200), new PointF(300, 200), 30, 12.5, Color.White, Color.Yellow);
            assertColor(Color.White, pixel(150, 170));
            m_Canvas.drawDimension(new PointF(400, 350), new PointF(400, 250), 30, 6, Color.Cyan, Color.Yellow);
            assertColor(Color.Cyan, pixel(370, 330));
            int drawn = drawnPixels();
            m_Canvas.drawDimension(new PointF(10, 10), new PointF(50, 50), 30, 6, Color.Cyan, Color.Yellow);
            Assert.Equal(drawn, drawnPixels());

            m_Canvas.drawHorizontalLine(new PointF(100, 100), new PointF(300, 100), "H=1", 1, 20, 20);
            assertColor(Color.Red, pixel(200, 100));
            assertColor(Color.Red, pixel(115, 104));
            assertColor(Color.Red, pixel(285, 104));

            m_Canvas.drawLineArrow(m_Canvas._Graphics, 50, 50, 250, 50);
            assertColor(Color.Red, pixel(60, 50));
            assertColor(Color.Red, pixel(246, 50));
        }

        [Fact]
        public void ArrowHeadsAreDrawnOnlyForSizesAboveZero()
        {
            m_Canvas.drawHorizontalLine(new PointF(100, 100), new PointF(300, 100), "", 1, 0, 0);
            m_Canvas.drawVerticalLine(new PointF(400, 300), new PointF(400, 100), "", 1, 0, 0);
            m_Canvas.drawCurveLine(new PointF(200, 250), 0, 90, 50, "", 1, 0, 0);
            Point[] heads = { new Point(115, 104), new Point(285, 104), new Point(404, 285), new Point(404, 115),
                new Point(252, 240), new Point(207, 202) };
            foreach (Point head in heads)
                assertColor(Color.Black, pixel(head.X, head.Y));

            m_Canvas.drawHorizontalLine(new PointF(100, 100), new PointF(300, 100), "", 1, 20, 20);
            m_Canvas.drawVerticalLine(new PointF(400, 300), new PointF(400, 100), "", 1, 20, 20);
            m_Canvas.drawCurveLine(new PointF(200, 250), 0, 90, 50, "", 1, 20, 20);
            foreach (Point head in heads)
                assertColor(Color.Red, pixel(head.X, head.Y));
        }
    }
}
