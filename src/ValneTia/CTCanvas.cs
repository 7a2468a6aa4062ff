/*
 * Maps a rectangular selected section, measured in section units, onto a PictureBox that has a
 * horizontal ruler strip along its top and a vertical ruler strip down its left side, then draws
 * dimensions, load lines, arcs and arrows in screen pixels. updateScreenScale pads the section to
 * the drawing area's aspect ratio and derives the units-per-pixel scale, the screen centre and the
 * pixel position of the section origin. It pushes these values into the nested HRuler and VRuler
 * objects, which draw ticks, grid lines and labels from that shared state. The zoom methods only
 * shrink or grow the selected section, so updateScreenScale must run after them before anything is
 * redrawn. Section Y grows upward while screen Y grows downward, so every conversion flips the
 * sign of Y.
 */
namespace ValneTia {
    #region system libraries

    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;

    #endregion

    /// <summary>
    /// Holds the view state that the coordinate conversions and drawing helpers share, and owns the
    /// two rulers, which receive copies of that state rather than reading it back.
    /// </summary>
    public class CTCanvas {
        protected Pen m_YellowPen;

        private ColorSetting m_ColorSetting = new ColorSetting();

        private HRuler m_HRuler;
        private VRuler m_VRuler;

        /// <summary>
        /// Mirrors the rulers' grid-line flag; the rulers read their own copy when drawing, so it
        /// is changed through _bGridLinesOn to keep both in step.
        /// </summary>
        private bool m_bGridLinesOn;

        private Pen m_GrayPen;
        private Pen m_ThickPen;
        private PictureBox m_MainCanvas;
        /// <summary>
        /// Target surface for every drawing method here, including updateCanvasBkGround; no
        /// constructor sets it, so it must be assigned before any of them run. The rulers instead
        /// take a Graphics argument on each call.
        /// </summary>
        private Graphics m_Graphics;
        /// <summary>
        /// Thickness in pixels of both ruler strips; the drawing area starts this many pixels right
        /// of and below the canvas corner.
        /// </summary>
        private int m_RulerWidth;

        /// <summary>
        /// Bounds of the selected section in section units; zooming moves them, and the view and
        /// scale are derived from them.
        /// </summary>
        private int m_SelectedSecXmin;
        private int m_SelectedSecXmax;
        private int m_SelectedSecYmin;
        private int m_SelectedSecYmax;
        /// <summary>
        /// Visible range in section units after the selected section is padded to the drawing
        /// area's aspect ratio; written by updateScreenScale and by updateViewBoundary.
        /// </summary>
        private int m_ScreenViewXmin;
        private int m_ScreenViewXmax;
        private int m_ScreenViewYmin;
        private int m_ScreenViewYmax;
        /// <summary>
        /// Pixel centre of the drawing area, which excludes the ruler strips; the section centre is
        /// drawn here.
        /// </summary>
        private PointF m_ScreenCenterPt;
        /// <summary>
        /// Integer-truncated centre of the selected section in section units, filled by
        /// calSelectedSecCenterPt.
        /// </summary>
        private PointF m_SelectedSecCenterPt;
        /// <summary>
        /// Pixel position of the section origin (0,0); used by screen2SecPt and Sec2ScreenPt.
        /// </summary>
        private Point2D m_DrawOrg;

        private ToolStripButton m_BtnZoomOut;
        private ToolStripButton m_BtnZoomIn;

        /// <summary>
        /// Writing this public field directly skips the forwarding to the rulers that the
        /// _ScreenFactor setter performs.
        /// </summary>
        public int m_ScreenFactor;
        /// <summary>
        /// Section units per screen pixel, so a smaller value means zoomed in; Sec2ScreenPt and
        /// Sec2ScreenLength divide by it.
        /// </summary>
        private double m_ScreenScale;

        #region property methods of the class
        public ColorSetting _ColorSetting {
            get { return m_ColorSetting; }
            set { m_ColorSetting = value; }
        }

        public HRuler _HRuler
        {
            get { return m_HRuler; }
            set { m_HRuler = value; }
        }

        public VRuler _VRuler
        {
            get { return m_VRuler; }
            set { m_VRuler = value; }
        }

        /// <summary>
        /// The setter copies the flag into both rulers without a null check, so it needs the rulers
        /// that only the main constructor creates.
        /// </summary>
        public bool _bGridLinesOn
        {
            get { return m_bGridLinesOn; }
            set
            {
                m_bGridLinesOn = value;
                m_HRuler._bGridLinesOn = m_bGridLinesOn;
                m_VRuler._bGridLinesOn = m_bGridLinesOn;
            }
        }

        public PictureBox _MainCanvas
        {
            get
            {
                return m_MainCanvas;
            }
            set
            {
                m_MainCanvas = value;
            }
        }

        public Graphics _Graphics
        {
            get
            {
                return m_Graphics;
            }
            set
            {
                m_Graphics = value;
            }
        }

        public int _RulerWidth
        {
            get
            {
                return m_RulerWidth;
            }
            set
            {
                m_RulerWidth = value;
            }
        }

        /// <summary>
        /// The setter also sets HRuler._Xmin. Changing any selected bound does not recompute the
        /// view; updateScreenScale has to be called for that.
        /// </summary>
        public int _SelectedSecXmin
        {
            get
            {
                return m_SelectedSecXmin;
            }
            set
            {
                m_SelectedSecXmin = value;
                m_HRuler._Xmin = m_SelectedSecXmin;
            }
        }

        public int _SelectedSecXmax
        {
            get
            {
                return m_SelectedSecXmax;
            }
            set
            {
                m_SelectedSecXmax = value;
            }
        }

        public int _SelectedSecYmin
        {
            get
            {
                return m_SelectedSecYmin;
            }
            set
            {
                m_SelectedSecYmin = value;
                m_VRuler._Ymax = m_SelectedSecYmax;
            }
        }

        /// <summary>
        /// The setter also copies the new maximum into VRuler._Ymax.
        /// </summary>
        public int _SelectedSecYmax
        {
            get
            {
                return m_SelectedSecYmax;
            }
            set
            {
                m_SelectedSecYmax = value;
                m_VRuler._Ymax = m_SelectedSecYmax;
            }
        }

        public int _ScreenViewXmin
        {
            get
            {
                return m_ScreenViewXmin;
            }
            set
            {
                m_ScreenViewXmin = value;
            }
        }

        public int _ScreenViewXmax
        {
            get
            {
                return m_ScreenViewXmax;
            }
            set
            {
                m_ScreenViewXmax = value;
            }
        }

        public int _ScreenViewYmin
        {
            get
            {
                return m_ScreenViewYmin;
            }
            set
            {
                m_ScreenViewYmin = value;
            }
        }

        public int _ScreenViewYmax
        {
            get
            {
                return m_ScreenViewYmax;
            }
            set
            {
                m_ScreenViewYmax = value;
            }
        }

        public Point2D _DrawOrg
        {
            get
            {
                return m_DrawOrg;
            }
            set
            {
                m_DrawOrg = value;
            }
        }

        public float m_ScreenSizeFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Width-to-height ratio of the selected section, set once by the main constructor (24/24 =
        /// 1) and applied to the horizontal zoom step.
        /// </summary>
        public double m_RespectRatio
        {
            get;
            set;
        }

        public ToolStripButton _BtnZoomOut
        {
            get
            {
                return m_BtnZoomOut;
            }
            set
            {
                m_BtnZoomOut = value;
            }
        }

        public ToolStripButton _BtnZoomIn
        {
            get
            {
                return m_BtnZoomIn;
            }
            set
            {
                m_BtnZoomIn = value;
            }
        }

        /// <summary>
        /// Forwards the factor to both rulers without a null check, so it likewise needs the main
        /// constructor.
        /// </summary>
        public int _ScreenFactor
        {
            get
            {
                return m_ScreenFactor;
            }
            set
            {
                m_ScreenFactor = value;
                m_HRuler._ScreenFactor = m_ScreenFactor;
                m_VRuler._ScreenFactor = m_ScreenFactor;
            }
        }

        /// <summary>
        /// Unlike the other forwarding setters, this one skips null rulers. updateScreenScale
        /// overwrites the value with its own result.
        /// </summary>
        public double _ScreenScale
        {
            get
            {
                return m_ScreenScale;
            }
            set
            {
                m_ScreenScale = value;
                if (m_HRuler != null)
                {
                    m_HRuler._ScreenScale = m_ScreenScale;
                }
                if (m_VRuler != null)
                {
                    m_VRuler._ScreenScale = m_ScreenScale;
                }
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Leaves the canvas, rulers, pens and Graphics null and every number zero; the conversion
        /// and zoom methods would divide by zero or dereference null until those fields are set.
        /// </summary>
        public CTCanvas() {   // Default constructor
        }

        /// <summary>
        /// Starts with a 24 x 24 unit section at the origin, a screen factor of 1 and 20-pixel
        /// rulers, and builds both rulers sized to the given canvas. The view and scale stay unset
        /// until updateScreenScale runs.
        /// </summary>
        public CTCanvas(PictureBox canvas, ColorSetting colorSet) {      // Main constructor
            m_MainCanvas = canvas;
            m_ColorSetting = colorSet;
            m_ScreenFactor = 1;
            m_RulerWidth = 20;
            m_GrayPen = new Pen(Brushes.Gray, 1);
            m_ThickPen = new Pen(Brushes.Gray, 2);
            m_YellowPen = new Pen(Brushes.Yellow, 1);
            m_ScreenCenterPt = new Point(0, 0);
            m_SelectedSecXmin = 0;
            m_SelectedSecXmax = 24;
            m_SelectedSecYmin = 0;
            m_SelectedSecYmax = 24;
            // With the default bounds this is (24 - 0) / (24 - 0) = 1.0.
            m_RespectRatio = (double)(m_SelectedSecXmax - m_SelectedSecXmin) / (m_SelectedSecYmax - m_SelectedSecYmin); 
            m_DrawOrg = new Point2D();

            // The horizontal ruler starts right of the corner square at (20, 0) and spans the
            // canvas width minus 20. The vertical ruler starts below it at (0, 20) and spans the
            // height minus 20.
            Point rulerRefPt = new Point(m_RulerWidth, 0);
            m_HRuler = new HRuler(this, rulerRefPt, m_RulerWidth, canvas.Width - m_RulerWidth, m_ScreenFactor, m_ColorSetting);
            // Each ruler needs the canvas itself because its tick loops stop at the canvas Width
            // and Height.
            m_HRuler._MainCanvas = canvas;
            rulerRefPt = new Point(0, m_RulerWidth);
            m_VRuler = new VRuler(this, rulerRefPt, m_RulerWidth, canvas.Height - m_RulerWidth, m_ScreenFactor, m_ColorSetting);
            m_VRuler._MainCanvas = canvas;
        } 
        #endregion

        /// <summary>
        /// Fills the whole PictureBox, ruler strips included, with one colour, using the current
        /// m_Graphics.
        /// </summary>
        public void updateCanvasBkGround(Color color) {
            int W = m_MainCanvas.Width;   // canvas width
            int H = m_MainCanvas.Height;  // canvas height
            Rectangle rectCanvas = new Rectangle(0, 0, W, H);
            SolidBrush canvasBrush = new SolidBrush(color);
            m_Graphics.FillRectangle(canvasBrush, rectCanvas);
            canvasBrush.Dispose();
        }

        /// <summary>
        /// Pixels-per-unit variant of the view fit, using the full canvas size and integer division
        /// throughout. It sets only the centre and view bounds, not the scale or the rulers.
        /// Example with a 788 x 404 canvas and a 0..24 section: 788/24 = 32 and 404/24 = 16, so the
        /// smaller value 16 is used. Then deltaX = (49 - 24)/2 = 12, deltaY = (25 - 24)/2 = 0, and
        /// the view is X -12..36, Y 0..24.
        /// </summary>
        private void updateViewBoundary() {
            int W = m_MainCanvas.Width;   // canvas width
            int H = m_MainCanvas.Height;  // canvas height

            m_ScreenCenterPt.X = m_RulerWidth + (W - m_RulerWidth) / 2;
            m_ScreenCenterPt.Y = m_RulerWidth + (H - m_RulerWidth) / 2;

            int screenScaleX = W / (m_SelectedSecXmax - m_SelectedSecXmin);
            int screenScaleY = H / (m_SelectedSecYmax - m_SelectedSecYmin);
            int screenScale = screenScaleX;
            if (screenScaleY < screenScaleX) {
                screenScale = screenScaleY;
            }
            int deltaX = (W / screenScale - (m_SelectedSecXmax - m_SelectedSecXmin)) / 2;
            int deltaY = (H / screenScale - (m_SelectedSecYmax - m_SelectedSecYmin)) / 2;
            m_ScreenViewXmin = m_SelectedSecXmin - deltaX;
            m_ScreenViewXmax = m_SelectedSecXmax + deltaX;
            m_ScreenViewYmin = m_SelectedSecYmin - deltaY;
            m_ScreenViewYmax = m_SelectedSecYmax + deltaY;
         }

        /// <summary>
        /// Fits the selected section into the drawing area right of and below the rulers. It
        /// centres the section, pads the looser axis so the pixel aspect matches, sets the scale,
        /// copies everything to the rulers and finally recomputes the draw origin. Example: a 788 x
        /// 404 canvas gives W = 768, H = 384 and centre (20 + 384, 20 + 192) = (404, 212).
        /// </summary>
        public void updateScreenScale() {
            int W = m_MainCanvas.Width - m_RulerWidth;     // canvas width
            int H = m_MainCanvas.Height - m_RulerWidth;    // canvas height

            m_ScreenCenterPt.X = m_RulerWidth + W / 2;
            m_ScreenCenterPt.Y = m_RulerWidth + H / 2;

            double screenScaleX = (double)(m_SelectedSecXmax - m_SelectedSecXmin) / W;
            double screenScaleY = (double)(m_SelectedSecYmax - m_SelectedSecYmin) / H;
            double screenScale = screenScaleX;
            // The larger units-per-pixel value makes the whole section fit on both axes.
            // Continuing the example: 24/768 = 0.03125 and 24/384 = 0.0625, so 0.0625 is kept.
            if (screenScaleY > screenScaleX) {
                screenScale = screenScaleY;
            }
            // Extra units added to each side of the fitting axis. Example: (int)(768 * 0.0625 -
            // 24) / 2 = (48 - 24) / 2 = 12 on X, and (384 * 0.0625 - 24) / 2 = 0 on Y, giving view
            // X -12..36 and Y 0..24.
            int deltaX = (int)(W * screenScale - (m_SelectedSecXmax - m_SelectedSecXmin)) / 2;
            int deltaY = (int)(H * screenScale - (m_SelectedSecYmax - m_SelectedSecYmin)) / 2;
            m_ScreenViewXmin = m_SelectedSecXmin - deltaX;
            m_ScreenViewXmax = m_SelectedSecXmax + deltaX;
            m_ScreenViewYmin = m_SelectedSecYmin - deltaY;
            m_ScreenViewYmax = m_SelectedSecYmax + deltaY;
            int deltaScreenX = m_ScreenViewXmax - m_ScreenViewXmin;
            // The scale is rebuilt from the padded integer X range so it matches the ruler ticks
            // exactly. Example: (36 - (-12)) / 768 = 48 / 768 = 0.0625.
            m_ScreenScale = (double)deltaScreenX / W;
            // The rulers keep their own copies, so they draw with stale values until this block
            // runs again.
            m_HRuler._ScreenViewXmin = m_ScreenViewXmin;
            m_HRuler._ScreenViewXmax = m_ScreenViewXmax;
            m_HRuler._ScreenScale = m_ScreenScale;
            m_HRuler._ScreenCenterPt = m_ScreenCenterPt;

            m_VRuler._ScreenViewYmin = m_ScreenViewYmin;
            m_VRuler._ScreenViewYmax = m_ScreenViewYmax;
            m_VRuler._ScreenScale = m_ScreenScale;
            m_VRuler._ScreenCenterPt = m_ScreenCenterPt;

            // Must come last because it reads m_ScreenScale and the screen centre set above.
            updateScreenScale2();
        }

        /// <summary>
        /// Places the section origin so that the section centre lands on the screen centre.
        /// Example: centre (12, 12), scale 0.0625 and screen centre (404, 212) give x0 = 404 -
        /// 12/0.0625 = 212 and y0 = 212 + 192 = 404.
        /// </summary>
        public void updateScreenScale2() {
            calSelectedSecCenterPt();

            double x0 = m_ScreenCenterPt.X - m_SelectedSecCenterPt.X / m_ScreenScale;

            // Addition rather than subtraction because section Y points up while screen Y points
            // down.
            double y0 = m_ScreenCenterPt.Y + m_SelectedSecCenterPt.Y / m_ScreenScale;

            m_DrawOrg._x = x0;
            m_DrawOrg.setY(y0);
        }

        /// <summary>
        /// Integer division truncates odd sums; for example Xmin 0 and Xmax 25 give a centre of 12,
        /// not 12.5. The result is also copied to both rulers, which align their ticks to it.
        /// </summary>
        private void calSelectedSecCenterPt() {
            int centerX = (m_SelectedSecXmax + m_SelectedSecXmin) / 2;
            int centerY = (m_SelectedSecYmax + m_SelectedSecYmin) / 2;
            m_SelectedSecCenterPt.X = centerX;
            m_SelectedSecCenterPt.Y = centerY;
            m_HRuler._SelectedSecCenterPt = m_SelectedSecCenterPt;
            m_VRuler._SelectedSecCenterPt = m_SelectedSecCenterPt;
        }

        /// <summary>
        /// Shrinks the section by about 10% of its span on each side, with at least 1 unit. Example
        /// on 0..24: (int)2.4 = 2 gives X 2..22 and Y 2..22. It does nothing while the zoom-in
        /// button is disabled, and both buttons must have been assigned.
        /// </summary>
        public void btnZoomInClicked()
        {
            if (m_BtnZoomIn.Enabled)
            {
                int deltaY = (int)(0.1 * (m_SelectedSecYmax - m_SelectedSecYmin));
                if (deltaY < 1)
                {
                    deltaY = 1;
                }
                int deltaX = (int)(0.1 * (m_SelectedSecXmax - m_SelectedSecXmin));
                if (deltaX < 1)
                {
                    deltaX = 1;
                }
                // Scales the X step by the stored aspect ratio and truncates; with a ratio of 1.5
                // a step of 2 becomes 3, and with a ratio below 1 the step can become 0.
                deltaX = (int)(deltaX * m_RespectRatio);
                m_SelectedSecXmin = m_SelectedSecXmin + deltaX;
                m_SelectedSecXmax = m_SelectedSecXmax - deltaX;
                m_SelectedSecYmin = m_SelectedSecYmin + deltaY;
                m_SelectedSecYmax = m_SelectedSecYmax - deltaY;
                m_BtnZoomOut.Enabled = true;
                // Zoom-in is disabled once the Y span falls under 4 units, for example after 0..24
                // has shrunk to 10..13. Zoom-out is re-enabled on every step.
                if (m_SelectedSecYmax - m_SelectedSecYmin < 4)
                {
                    m_BtnZoomIn.Enabled = false;
                }
            }
            
        }

        /// <summary>
        /// Mirror of btnZoomInClicked: it grows each side by about 10% of the span, with at least 1
        /// unit. Example on 2..22: (int)2.0 = 2 gives 0..24.
        /// </summary>
        public void btnZoomOutClicked()
        {
            if (m_BtnZoomOut.Enabled)
            {
                int deltaY = (int)(0.1 * (m_SelectedSecYmax - m_SelectedSecYmin));
                if (deltaY < 1)
                {
                    deltaY = 1;
                }
                int deltaX = (int)(0.1 * (m_SelectedSecXmax - m_SelectedSecXmin));
                if (deltaX < 1)
                {
                    deltaX = 1;
                }
                deltaX = (int)(deltaX * m_RespectRatio); 
                m_SelectedSecXmin = m_SelectedSecXmin - deltaX;
                m_SelectedSecXmax = m_SelectedSecXmax + deltaX;
                m_SelectedSecYmin = m_SelectedSecYmin - deltaY;
                m_SelectedSecYmax = m_SelectedSecYmax + deltaY;
                m_BtnZoomIn.Enabled = true;
                // Stops zooming out once the Y span exceeds 2160 units.
                if (m_SelectedSecYmax - m_SelectedSecYmin > 2160)
                {
                    m_BtnZoomOut.Enabled = false;
                }
            }
            
        }

        /// <summary>
        /// Inverse of Sec2ScreenPt, except that the draw origin is truncated to whole pixels first.
        /// Example: origin (212, 404) and scale 0.0625 map pixel (404, 212) to ((404 - 212) *
        /// 0.0625, -(212 - 404) * 0.0625) = (12, 12).
        /// </summary>
        public PointF screen2SecPt(PointF mousePt)
        {
            int x0 = (int)m_DrawOrg._x;
            int y0 = (int)m_DrawOrg.getY();
            float x = (float)((mousePt.X - x0) * _ScreenScale);
            float y = -(float)((mousePt.Y - y0) * _ScreenScale);

            return new PointF(x, y);
        }

        /// <summary>
        /// Converts section units to pixels: divides by the scale, adds to the origin, and
        /// subtracts Y because of the flipped axis. Example: (12, 12) maps to (212 + 192, 404 -
        /// 192) = (404, 212).
        /// </summary>
        public PointF Sec2ScreenPt(PointF secPt)
        {
            float x = (float)(m_DrawOrg._x + secPt.X / m_ScreenScale);
            float y = (float)(m_DrawOrg.getY() - secPt.Y / m_ScreenScale);

            return new PointF(x, y);
        }

        /// <summary>
        /// Example: 3 units at scale 0.0625 give 48 pixels.
        /// </summary>
        public double Sec2ScreenLength(double x)
        {
            return x / m_ScreenScale;
        }

        #region Drawing methods of the class

        /// <summary>
        /// Picks the vertical style when the X values are equal, which includes identical points,
        /// and the horizontal style when only the Y values match. Diagonal pairs draw nothing.
        /// </summary>
        public void drawDimension(PointF p1, PointF p2, int shift, double dist, Color lineColor, Color textColor) {
            if (p1.X == p2.X) {
                drawDimensionLineV(p1, p2, shift, dist, lineColor, textColor);
            } else if (p1.Y == p2.Y) {
                drawDimensionLineH(p1, p2, shift, dist, lineColor, textColor);
            }
        }

        /// <summary>
        /// Draws the dimension line shift pixels above the points, extension lines from each point
        /// to 10 pixels beyond it, a filled arrow at each end and the distance label. All values
        /// are in pixels.
        /// </summary>
        private void drawDimensionLineH(PointF p1, PointF p2, int shift, double dist, Color lineColor, Color textColor) {
            Graphics g = m_Graphics;
            Pen p = new Pen(lineColor, 1);
            g.DrawLine(p, p1.X, p1.Y - shift, p2.X, p2.Y - shift);
            g.DrawLine(p, p1.X, p1.Y, p1.X, p1.Y - shift - 10);
            g.DrawLine(p, p2.X, p2.Y, p2.X, p2.Y - shift - 10);
            // Each arrow is an 8-pixel triangle whose tip sits on the end of the dimension line
            // and whose base lies 8 pixels toward the other end, 4 pixels either side.
            float arrSz = 8;
            PointF[] aPt1 = {
                               new PointF(p1.X, p1.Y - shift),
                               new PointF(p1.X + arrSz, p1.Y - shift - arrSz/2),
                               new PointF(p1.X + arrSz, p1.Y - shift + arrSz/2)
                           };
            SolidBrush br = new SolidBrush(lineColor);
            g.FillPolygon(br, aPt1);
            PointF[] aPt2 = {
                               new PointF(p2.X, p2.Y - shift),
                               new PointF(p2.X - arrSz, p2.Y - shift + arrSz/2),
                               new PointF(p2.X - arrSz, p2.Y - shift - arrSz/2)
                           };
            g.FillPolygon(br, aPt2);
            // Two decimals plus the suffix; for example 12.5 becomes "12.50FT". The label sits
            // about 15 pixels left of the midpoint and 15 pixels above the dimension line.
            String strDist = dist.ToString("0.00")+"FT";
            Font font1 = new Font("Arial", m_ColorSetting._TextSize);
            SolidBrush br1 = new SolidBrush(textColor);
            g.DrawString(strDist, font1, br1, (p1.X + p2.X) / 2 - 15, p1.Y - (shift + 15));
            p.Dispose(); br.Dispose(); font1.Dispose(); br1.Dispose();
         }

        /// <summary>
        /// Vertical counterpart of drawDimensionLineH: the dimension line is offset shift pixels to
        /// the left, or to the right when shift is negative.
        /// </summary>
        private void drawDimensionLineV(PointF p1, PointF p2, int shift, double dist, Color lineColor, Color textColor) {
            Graphics g = m_Graphics;
            Pen p = new Pen(lineColor, 1);
            int dshift = shift + 10;
            if (shift < 0) {
                dshift = shift - 10;
            }
            g.DrawLine(p, p1.X - shift, p1.Y, p2.X - shift, p2.Y);
            g.DrawLine(p, p1.X - dshift, p1.Y, p1.X, p1.Y);
            g.DrawLine(p, p2.X - dshift, p2.Y, p2.X, p2.Y);
            float arrSz = 8;
            // The first triangle's tip is at p1 with its base 8 pixels above it. The second
            // triangle's tip is at p2 with its base 8 pixels below it.
            PointF[] aPt1 = {
                               new PointF(p1.X - shift - arrSz/2, p1.Y - arrSz),
                               new PointF(p1.X - shift + arrSz/2, p1.Y - arrSz),
                               new PointF(p1.X - shift, p1.Y)
                           };
            SolidBrush br = new SolidBrush(lineColor);
            g.FillPolygon(br, aPt1);
            PointF[] aPt2 = {
                               new PointF(p2.X - shift - arrSz/2, p2.Y + arrSz),
                               new PointF(p2.X - shift + arrSz/2, p2.Y + arrSz),
                               new PointF(p2.X - shift, p2.Y)
                           };
            g.FillPolygon(br, aPt2);
            String strDist = dist.ToString("0.00")+"FT";
            Font font1 = new Font("Arial", m_ColorSetting._TextSize);
            SolidBrush br1 = new SolidBrush(textColor);
            // The label is placed 25 pixels left of the dimension line, about 10 pixels above the
            // vertical midpoint.
            g.DrawString(strDist, font1, br1, p1.X - shift - 25, (p1.Y + p2.Y) / 2 - 10);
            p.Dispose(); br.Dispose(); font1.Dispose(); br1.Dispose();
         }

        /// <summary>
        /// Draws a load line in the configured load-line colour. The value label appears only when
        /// strValue contains "=", and a zero or negative arrow size suppresses that end's arrow.
        /// </summary>
        public void drawHorizontalLine(PointF p1, PointF p2,String strValue, int lineSz, int arrowSz1, int arrowSz2) {
            Graphics g = m_Graphics;
            Pen p = new Pen(m_ColorSetting._LoadLineColor, lineSz);
            g.DrawLine(p, p1.X, p1.Y, p2.X, p2.Y);
            g.DrawLine(p, p1, p2);
            Font font1 = new Font("Arial", m_ColorSetting._TextSize);
            SolidBrush br1 = new SolidBrush(m_ColorSetting._TextColor);
            if (strValue.Contains("=")) {
                g.DrawString(strValue, font1, br1, p1.X, p1.Y - 20);
            }
            SolidBrush br = new SolidBrush(m_ColorSetting._LoadLineColor);
            // Each arrow's base is arrowSz wide at a distance arrowSz from its tip. Integer
            // division halves the width, so size 9 gives 4 pixels per side.
            if (arrowSz1 > 0) {
                PointF[] aPt1 = {
                               new PointF(p1.X, p1.Y),
                               new PointF(p1.X + arrowSz1, p1.Y - arrowSz1/2),
                               new PointF(p1.X + arrowSz1, p1.Y + arrowSz1/2)
                           };
                g.FillPolygon(br, aPt1);
            }
            if (arrowSz2 > 0) {
                PointF[] aPt2 = {
                               new PointF(p2.X, p2.Y),
                               new PointF(p2.X - arrowSz2, p2.Y + arrowSz2/2),
                               new PointF(p2.X - arrowSz2, p2.Y - arrowSz2/2)
                           };
                g.FillPolygon(br, aPt2);
            }
            p.Dispose(); font1.Dispose(); br1.Dispose(); br.Dispose();
        }

        /// <summary>
        /// Vertical counterpart of drawHorizontalLine. The label goes 5 pixels right of p1 at p2's
        /// height, arrow one points down onto p1 and arrow two points up onto p2.
        /// </summary>
        public void drawVerticalLine(PointF p1, PointF p2, String strValue, int lineSz, int arrowSz1, int arrowSz2) {
            Graphics g = m_Graphics;
            Color cc = m_ColorSetting._LoadLineColor;
            Pen p = new Pen(cc, lineSz);
            g.DrawLine(p, p1.X, p1.Y, p2.X, p2.Y);
            g.DrawLine(p, p1, p2);
            Font font1 = new Font("Arial", m_ColorSetting._TextSize);
            SolidBrush br1 = new SolidBrush(m_ColorSetting._TextColor);
            if (strValue.Contains("=")) {               
                g.DrawString(strValue, font1, br1, p1.X + 5, p2.Y);
            }
            SolidBrush br = new SolidBrush(cc);
            if (arrowSz1 > 0) {
                PointF[] aPt1 = {
                               new PointF(p1.X - arrowSz1/2, p1.Y - arrowSz1),
                               new PointF(p1.X + arrowSz1/2, p1.Y - arrowSz1),
                               new PointF(p1.X, p1.Y)
                           };
                g.FillPolygon(br, aPt1);
            }
            if (arrowSz2 > 0) {
                PointF[] aPt2 = {
                               new PointF(p2.X - arrowSz2/2, p2.Y + arrowSz2),
                               new PointF(p2.X + arrowSz2/2, p2.Y + arrowSz2),
                               new PointF(p2.X, p2.Y)
                           };
                g.FillPolygon(br, aPt2);
            }
            p.Dispose(); font1.Dispose(); br1.Dispose(); br.Dispose();
        }

        /// <summary>
        /// Draws an arc of radius R around p0, with angles in degrees measured counterclockwise
        /// from the positive X axis. An optional label is drawn above the circle, and optional
        /// arrowheads sit at the start and end of the arc.
        /// </summary>
        public void drawCurveLine(PointF p0, float startAngle, float arcAngle, float R, 
            String strValue, int lineSz, int arrowSz1, int arrowSz2) {
            Graphics g = m_Graphics;
            Color cc = m_ColorSetting._LoadLineColor;
            Pen p = new Pen(cc, lineSz);
            // GDI+ measures angles clockwise because screen Y points down, so both angles are
            // negated to draw the arc counterclockwise.
            g.DrawArc(p, p0.X - R, p0.Y - R, 2 * R, 2 * R, -startAngle, -arcAngle);
            Font font1 = new Font("Arial", m_ColorSetting._TextSize);
            SolidBrush br1 = new SolidBrush(m_ColorSetting._TextColor);
            if (strValue.Contains("="))
            {
                g.DrawString(strValue, font1, br1, p0.X + 5, p0.Y - R - 10);
            }
            SolidBrush br = new SolidBrush(cc);
            // The tip is the arc's start point. The base centre is moved arrowSz along the
            // counterclockwise tangent (-sin, -cos in screen terms) into the arc, and the corners
            // are spread half arrowSz either way along the radius. Example at 0 degrees: tip (cx +
            // R, cy), base centre arrowSz pixels above it.
            if (arrowSz1 > 0) {
                float a1 = 0.5F;
                double angle1 = startAngle * 3.1415926 / 180;
                float x0 = p0.X + R * (float)Math.Cos(angle1);
                float y0 = p0.Y - R * (float)Math.Sin(angle1);
                float x1 = x0 - arrowSz1 * (float)Math.Sin(angle1);
                float y1 = y0 - arrowSz1 * (float)Math.Cos(angle1);
                float x2 = x1 + (a1 * arrowSz1 * (float)Math.Cos(angle1));
                float y2 = y1 - (a1 * arrowSz1 * (float)Math.Sin(angle1));
                float x3 = x1 - (a1 * arrowSz1 * (float)Math.Cos(angle1));
                float y3 = y1 + (a1 * arrowSz1 * (float)Math.Sin(angle1));
                PointF[] aPt1 = {
                            new PointF(x0, y0),
                            new PointF(x2, y2), 
                            new PointF(x3, y3)
                        };
                g.FillPolygon(br, aPt1);
            }
            // The tip is the arc's end point. Because sin(180 - a) = sin a and cos(180 - a) = -cos
            // a, the base centre is moved arrowSz back along the arc, with corners spread
            // radially. Example at 90 degrees: tip (cx, cy - R), base centre arrowSz pixels to its
            // right.
            if (arrowSz2 > 0)
            {
                float a2 = 0.5F;
                double angle2 = (startAngle + arcAngle) * 3.1415926 / 180;
                double angle2_90 = (180 - startAngle - arcAngle) * 3.1415926 / 180;
                float xp2 = p0.X + R * (float)Math.Cos(angle2);
                float yp2 = p0.Y - R * (float)Math.Sin(angle2);
                float xt2 = xp2 + arrowSz2 * (float)Math.Sin(angle2_90);
                float yt2 = yp2 - arrowSz2 * (float)Math.Cos(angle2_90);
                float x2_left = xt2 - a2 * arrowSz2 * (float)Math.Cos(angle2_90);
                float y2_left = yt2 - a2 * arrowSz2 * (float)Math.Sin(angle2_90);
                float x2_right = xt2 + a2 * arrowSz2 * (float)Math.Cos(angle2_90);
                float y2_right = yt2 + a2 * arrowSz2 * (float)Math.Sin(angle2_90);
                PointF[] aPt2 = {
                               new PointF(xp2, yp2),
                               new PointF(x2_left, y2_left),
                               new PointF(x2_right, y2_right)
                           };
                g.FillPolygon(br, aPt2);
            }
            p.Dispose(); font1.Dispose(); br1.Dispose(); br.Dispose();
        }

        /// <summary>
        /// Draws a 2-pixel line ending in an arrowhead. The last 8 pixels are drawn with an 8-pixel
        /// pen whose ArrowAnchor cap scales with the pen width, so only the head is wide.
        /// </summary>
        public void drawLineArrow(Graphics g, int x1, int y1, int x2, int y2)
        {
            short arrowSz = 8;
            short lineWidthInPixel = 2;
            Pen myPen = new Pen(m_ColorSetting._LoadLineColor, arrowSz);
            Pen thinPen = new Pen(m_ColorSetting._LoadLineColor, lineWidthInPixel);
            myPen.EndCap = LineCap.ArrowAnchor;
            double lineLength = MyConstants.distance(x1, y1, x2, y2);
            // Backs the end point up by 8 pixels along the line. Example: from (0, 0) to (100, 0),
            // with a length of 100, the split point is at x = 100 - 100 * 8 / 100 = 92.
            int x2_new = (int)(x2 - (x2 - x1) * arrowSz / lineLength);
            int y2_new = (int)(y2 - (y2 - y1) * arrowSz / lineLength);
            g.DrawLine(myPen, x2_new, y2_new, x2, y2);
            g.DrawLine(thinPen, x1, y1, x2_new, y2_new);
            myPen.Dispose(); thinPen.Dispose();
        }
        #endregion

        #region Ruler class drawing ruler lines of the canvas
        /// <summary>
        /// State shared by both rulers: geometry, scale, centres, grid flag and pens. CTCanvas sets
        /// these fields; the subclasses only read them while drawing.
        /// </summary>
        public class Ruler {
            private PictureBox m_MainCanvas;
            private ColorSetting m_ColorSetting;
            protected Pen m_GrayPen;
            protected Pen m_ThickPen;
            protected Pen m_YellowPen;

            private Point m_RefPt;
            private int m_RulerWidth;
            private int m_RulerLength;
            private int m_ScreenFactor;
            private double m_ScreenScale;
            private PointF m_SelectedSecCenterPt;
            private PointF m_ScreenCenterPt;
            private bool m_bGridLinesOn;

            public PictureBox _MainCanvas
            {
                get
                {
                    return m_MainCanvas;
                }
                set
                {
                    m_MainCanvas = value;
                }
            }

            public ColorSetting _ColorSetting
            {
                get
                {
                    return m_ColorSetting;
                }
                set
                {
                    m_ColorSetting = value;
                }
            }

            public Point _RefPt {
                get { return m_RefPt; }
                set { m_RefPt = value; }
            }

            public int _RulerWidth {
                get { return m_RulerWidth; }
                set { m_RulerWidth = value; }
            }

            public int _RulerLength
            {
                get { return m_RulerLength; }
                set { m_RulerLength = value; }
            }

            public int _ScreenFactor
            {
                get { return m_ScreenFactor; }
                set { m_ScreenFactor = value; }
            }

            public double _ScreenScale
            {
                get { return m_ScreenScale; }
                set { m_ScreenScale = value; }
            }

            public PointF _SelectedSecCenterPt {
            get { return m_SelectedSecCenterPt; }
            set { m_SelectedSecCenterPt = value; }
            }

            public PointF _ScreenCenterPt
            {
                get { return m_ScreenCenterPt; }
                set { m_ScreenCenterPt = value; }
            }

            public bool _bGridLinesOn
            {
                get { return m_bGridLinesOn; }
                set { m_bGridLinesOn = value; }
            }

            /// <summary>
            /// The HRuler and VRuler constructors call no base constructor, so this one runs for
            /// them. It leaves them with 1- and 2-pixel gray pens, a 2-pixel yellow pen and a scale
            /// of 0 until CTCanvas assigns one.
            /// </summary>
            public Ruler() {    // Default constructor
            m_GrayPen = new Pen(Brushes.Gray, 1);
            m_ThickPen = new Pen(Brushes.Gray, 2);
            m_YellowPen = new Pen(Brushes.Yellow, 2);
        }

            /// <summary>
            /// Sets an initial scale of 0.2 and a 1-pixel yellow pen.
            /// </summary>
            public Ruler(Point refPt, int rulerWidth, int rulerLength, int screenFactor) {    // Main constructor
                m_RefPt = refPt;
                m_RulerWidth = rulerWidth;
                m_RulerLength = rulerLength;
                m_ScreenFactor = screenFactor;
                m_ScreenScale = 0.2;
                m_GrayPen = new Pen(Brushes.Gray, 1);
                m_ThickPen = new Pen(Brushes.Gray, 2);
                m_YellowPen = new Pen(Brushes.Yellow, 1);
            }
        }
        #endregion

        #region HRuler class drawing ruler lines of the canvas
        /// <summary>
        /// Draws the ticks, vertical grid lines and labels of the top ruler. Every tick is
        /// positioned from the screen centre and the section centre, so both must be current.
        /// </summary>
        public class HRuler : Ruler {
            private int m_Xmin;
            private CTCanvas m_MyCanvas;
            private int m_ScreenViewXmin;
            private int m_ScreenViewXmax;

            public int _Xmin
            {
                get
                {
                    return m_Xmin;
                }
                set
                {
                    m_Xmin = value;
                }
            }

            public int _ScreenViewXmin
            {
                get
                {
                    return m_ScreenViewXmin;
                }
                set
                {
                    m_ScreenViewXmin = value;
                }
            }

            public int _ScreenViewXmax
            {
                get
                {
                    return m_ScreenViewXmax;
                }
                set
                {
                    m_ScreenViewXmax = value;
                }
            }

        public HRuler(CTCanvas myCanvas, Point refPt, int rulerWidth, int rulerLength, int screenFactor, ColorSetting colorSet)  {    // Main constructor
                m_MyCanvas = myCanvas;
                _RefPt = refPt;
                _RulerWidth = rulerWidth;
                _RulerLength = rulerLength;
                _ScreenFactor = screenFactor;
                _ColorSetting = colorSet;
            }


            /// <summary>
            /// Tick tiers are layered by scale. Below 0.2 units per pixel every unit is marked,
            /// below 0.5 every 3 units, below 1.0 every 6 units, and every 12 units is always
            /// marked. Example: at 0.0625, 1 unit is 16 pixels and all four tiers draw.
            /// </summary>
            public void drawRuler(Graphics g)
        {           // draw the HRuler
                // Baseline separating the ruler strip from the drawing area.
                g.DrawLine(m_GrayPen, 0, _RulerWidth, _MainCanvas.Width, _RulerWidth);
                if (_ScreenScale < 0.2) {
                    drawSmallestHRulerStick(g);
                }
                if (_ScreenScale < 0.5) {
                    drawQuaterFeetHRulerStick(g);
                }
                if (_ScreenScale < 1.0) {
                    drawHalfFeetHRulerStick(g);
                }
                drawFeetHRulerStick(g);
            }

            /// <summary>
            /// One-unit ticks fill the lower quarter of the strip. The first pass walks right from
            /// the screen centre; because the next position is computed after the bounds check, the
            /// pass can draw one tick past the canvas edge.
            /// </summary>
            private void drawSmallestHRulerStick(Graphics g) {
                int d = 0;
                float ds = 0f;
                while (ds < _MainCanvas.Width) {
                    ds = (float)(_ScreenCenterPt.X + d++ / _ScreenScale);
                    g.DrawLine(m_GrayPen, ds, 3 * _RulerWidth / 4, ds, _RulerWidth);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                    }
                }
                // The left pass restarts at the centre and stops before it enters the vertical
                // ruler strip.
                d = 1;
                ds = _ScreenCenterPt.X;
                while (ds > _RulerWidth) {
                    g.DrawLine(m_GrayPen, ds, 3 * _RulerWidth / 4, ds, _RulerWidth);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                    }
                    ds = (float)(_ScreenCenterPt.X - d++ / _ScreenScale);
                }
            }

            /// <summary>
            /// Aligns the ticks to section multiples of 3. Example: section centre X 13 gives d =
            /// 1, so the first tick is at section 12, 1/scale pixels left of the screen centre. A
            /// negative centre such as -13 gives d = -1, which in C# keeps the tick on -12.
            /// </summary>
            private void drawQuaterFeetHRulerStick(Graphics g) {
                int d = (int)_SelectedSecCenterPt.X % 3;
                float ds = (float)(_ScreenCenterPt.X - d / _ScreenScale);
                while (ds > _RulerWidth)   // left side
            {
                    g.DrawLine(m_GrayPen, ds, 2 * _RulerWidth / 4, ds, _RulerWidth);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                    }
                    ds -= (float)(3 / _ScreenScale);
                }

                ds = (float)(_ScreenCenterPt.X - d / _ScreenScale);   // right side
                while (ds < _MainCanvas.Width) {
                    g.DrawLine(m_GrayPen, ds, 2 * _RulerWidth / 4, ds, _RulerWidth);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                    }
                    ds += (float)(3 / _ScreenScale);
                }
            }

            /// <summary>
            /// Same alignment as the quarter ticks, using multiples of 6, with ticks three quarters
            /// of the strip tall.
            /// </summary>
            private void drawHalfFeetHRulerStick(Graphics g) {
                int d = (int)_SelectedSecCenterPt.X % 6;
                float ds = (float)(_ScreenCenterPt.X - d / _ScreenScale);
                while (ds > _RulerWidth) {        // left side
                    g.DrawLine(m_GrayPen, ds, _RulerWidth / 4, ds, _RulerWidth);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                    }
                    ds -= (float)(6 / _ScreenScale);
                }
                ds = (float)(_ScreenCenterPt.X - d / _ScreenScale);
                while (ds < _MainCanvas.Width) {         // right side
                    g.DrawLine(m_GrayPen, ds, _RulerWidth / 4, ds, _RulerWidth);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                    }
                    ds += (float)(6 / _ScreenScale);
                }
            }

            /// <summary>
            /// Full-height ticks every 12 units, labelled with k = section X / 12. k decreases
            /// going left and increases going right, and integer division and % both truncate
            /// toward zero, so tick and label stay matched for negative centres.
            /// </summary>
            private void drawFeetHRulerStick(Graphics g) {
                int d = (int)_SelectedSecCenterPt.X % 12;
                float ds = (float)(_ScreenCenterPt.X - d / _ScreenScale);
                int k = (int)_SelectedSecCenterPt.X / 12;
                Font ftRuler = new Font("Time New Roman", _ColorSetting._TextSize, FontStyle.Regular);
                SolidBrush brRuler = new SolidBrush(_ColorSetting._TextColor);
                while (ds > _RulerWidth)
            {
                    // Label thinning by scale. Below 0.5 every k is labelled; 0.5 to 1 only even
                    // k; 1 to 1.5 multiples of 4; 1.5 to 2 multiples of 8; 2 to 2.5 multiples of
                    // 16; 2.5 to 3 multiples of 32; above 3 none.
                    if (((_ScreenScale <= 1) && (_ScreenScale < 0.5 || (_ScreenScale >= 0.5 && _ScreenScale < 1.0 && k % 2 == 0))) 
                        || ((_ScreenScale <= 2) && ((_ScreenScale >= 1.0 && _ScreenScale < 1.5 && k % 4 == 0) || (_ScreenScale >= 1.5 && _ScreenScale < 2.0 && k % 8 == 0)))
                        || ((_ScreenScale <= 3) && ((_ScreenScale >= 2.0 && _ScreenScale < 2.5 && k % 16 == 0) || (_ScreenScale >= 2.5 && _ScreenScale <= 3.0 && k % 32 == 0)))) {
                        g.DrawLine(m_ThickPen, ds, 0, ds, _RulerWidth);
                        if (_bGridLinesOn) {
                            // The grid line at k = 0, which is section X = 0, is drawn yellow so
                            // the origin stands out.
                            if (k == 0) {
                                g.DrawLine(m_YellowPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                            } else { 
                                g.DrawLine(m_ThickPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                            }
                        }
                        g.DrawString(k.ToString(), ftRuler, brRuler, ds, 0);
                   }
                    ds -= (float)(12 / _ScreenScale);
                    k = k - 1;
                }

                // The right pass starts from the same aligned tick, so that tick is drawn twice.
                ds = (float)(_ScreenCenterPt.X - d / _ScreenScale);
                k = (int)_SelectedSecCenterPt.X / 12;
                while (ds < _MainCanvas.Width) {
                    if (((_ScreenScale <= 1) &&       (_ScreenScale < 0.5 || (_ScreenScale >= 0.5 && _ScreenScale < 1.0 && k % 2 == 0))) 
                        || ((_ScreenScale <= 2) && ((_ScreenScale >= 1.0 && _ScreenScale < 1.5 && k % 4 == 0) || (_ScreenScale >= 1.5 && _ScreenScale < 2.0 && k % 8 == 0)))
                        || ((_ScreenScale <= 3) && ((_ScreenScale >= 2.0 && _ScreenScale < 2.5 && k % 16 == 0) || (_ScreenScale >= 2.5 && _ScreenScale <= 3.0 && k % 32 == 0)))) {
                        g.DrawLine(m_ThickPen, ds, 0, ds, _RulerWidth);
                        if (_bGridLinesOn) {
                            if (k == 0) {
                                g.DrawLine(m_YellowPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                            } else {
                                g.DrawLine(m_ThickPen, ds, _RulerWidth, ds, _MainCanvas.Height);
                            }
                        }
                        g.DrawString(k.ToString(), ftRuler, brRuler, ds, 0);
                    }
                    ds += (float)(12 / _ScreenScale);
                    k = k + 1;
                }
                ftRuler.Dispose(); brRuler.Dispose();
            }
        }
        #endregion

        #region VRuler class drawing ruler lines of the canvas
        
        /// <summary>
        /// Vertical counterpart of HRuler. Because section Y grows upward, a section offset d maps
        /// to +d/scale pixels, and labels decrease going down the screen.
        /// </summary>
        public class VRuler : Ruler {
            private int m_Ymax;
            private CTCanvas m_MyCanvas;
            private Panel m_Canvas;
            private int m_ScreenViewYmin;
            private int m_ScreenViewYmax;

            public Panel _Canvs
            {
                get
                {
                    return m_Canvas;
                }
                set
                {
                    m_Canvas = value;
                }
            }

            public int _Ymax
            {
                get
                {
                    return m_Ymax;
                }
                set
                {
                    m_Ymax = value;
                }
            }

            public int _ScreenViewYmin
            {
                get
                {
                    return m_ScreenViewYmin;
                }
                set
                {
                    m_ScreenViewYmin = value;
                }
            }

            public int _ScreenViewYmax
            {
                get
                {
                    return m_ScreenViewYmax;
                }
                set
                {
                    m_ScreenViewYmax = value;
                }
            }

            /// <summary>
            /// As with HRuler, the parameterless base constructor supplies the pens, and the scale
            /// is 0 until CTCanvas sets it.
            /// </summary>
            public VRuler(CTCanvas myCanvas, Point refPt, int rulerWidth, int rulerLength, int screenFactor, ColorSetting colorSet) {      // Main constructor
                m_MyCanvas = myCanvas;
                _RefPt = refPt;
                _RulerWidth = rulerWidth;
                _RulerLength = rulerLength;
                _ScreenFactor = screenFactor;
                _ColorSetting = colorSet;
            }

            /// <summary>
            /// The scale tiers match HRuler.drawRuler, applied to horizontal ticks and grid lines.
            /// </summary>
            public void drawRuler(Graphics g) {          // draw the VRuler
                g.DrawLine(m_GrayPen, _RulerWidth, 0, _RulerWidth, _MainCanvas.Height);
                if (_ScreenScale < 0.2) {
                    drawSmallestVRulerStick(g);
                }
                if (_ScreenScale < 0.5) {
                    drawQuaterFeetVRulerStick(g);
                }
                if (_ScreenScale < 1.0) {
                    drawHalfFeetVRulerStick(g);
                }
                drawFeetVRulerStick(g);
            }

            /// <summary>
            /// The downward pass starts at the centre, computes the next position after the bounds
            /// check, and may draw one tick past the bottom. The upward pass starts one unit above
            /// the centre.
            /// </summary>
            private void drawSmallestVRulerStick(Graphics g) {
                int d = 0;
                float ds = _ScreenCenterPt.Y;
                while (ds < _MainCanvas.Height) {
                    ds = (float)(_ScreenCenterPt.Y + (d++) / _ScreenScale);
                    g.DrawLine(m_GrayPen, 3 * _RulerWidth / 4, ds, _RulerWidth, ds);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                    }
                }
                d = 1;
                ds = (float)(_ScreenCenterPt.Y - 1 / _ScreenScale);
                while (ds > _RulerWidth) {
                    g.DrawLine(m_GrayPen, 3 * _RulerWidth / 4, ds, _RulerWidth, ds);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                    }
                    ds = (float)(_ScreenCenterPt.Y - (d++) / _ScreenScale);
                }
            }

            /// <summary>
            /// Example: section centre Y 13 gives d = 1, so the first tick is at section 12,
            /// 1/scale pixels below the screen centre on screen. The top pass then starts from that
            /// same tick.
            /// </summary>
            private void drawQuaterFeetVRulerStick(Graphics g) {
                int d = (int)_SelectedSecCenterPt.Y % 3;
                float ds = (float)(_ScreenCenterPt.Y + d / _ScreenScale);
                while (ds < _MainCanvas.Height)     // bottom side
            {
                    g.DrawLine(m_GrayPen, 2 * _RulerWidth / 4, ds, _RulerWidth, ds);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                    }
                    ds += (float)(3 / _ScreenScale);
                }
                ds = (float)(_ScreenCenterPt.Y + d / _ScreenScale);                // top side
                while (ds > _RulerWidth) {
                    g.DrawLine(m_GrayPen, 2 * _RulerWidth / 4, ds, _RulerWidth, ds);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                    }
                    ds -= (float)(3 / _ScreenScale);
                }
            }

            /// <summary>
            /// Six-unit ticks. The upward loop continues from wherever the downward loop stopped,
            /// so it walks back across the ticks already drawn before reaching the top.
            /// </summary>
            private void drawHalfFeetVRulerStick(Graphics g) {
                int d = (int)_SelectedSecCenterPt.Y % 6;
                float ds = (float)(_ScreenCenterPt.Y + d / _ScreenScale);
                while (ds < _MainCanvas.Height) {
                    g.DrawLine(m_GrayPen, _RulerWidth / 4, ds, _RulerWidth, ds);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                    }
                    ds += (float)(6 / _ScreenScale);
                }
                while (ds > _RulerWidth) {
                    g.DrawLine(m_GrayPen, _RulerWidth / 4, ds, _RulerWidth, ds);
                    if (_bGridLinesOn) {
                        g.DrawLine(m_GrayPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                    }
                    ds -= (float)(6 / _ScreenScale);
                }
            }

            /// <summary>
            /// Full-width ticks every 12 units, labelled k = section Y / 12. k drops by one for
            /// each step down the screen, matching section Y falling as pixel Y grows. Labels
            /// follow the same thinning rule as HRuler.
            /// </summary>
            private void drawFeetVRulerStick(Graphics g) {
                int d = (int)_SelectedSecCenterPt.Y % 12;
                float ds = (float)(_ScreenCenterPt.Y + d / _ScreenScale);
                int k = (int)_SelectedSecCenterPt.Y / 12;
                Font ftRuler = new Font("Time New Roman", _ColorSetting._TextSize, FontStyle.Regular);
                SolidBrush brRuler = new SolidBrush(_ColorSetting._TextColor);
                while (ds < _MainCanvas.Height) {
                    if (((_ScreenScale <= 1) && (_ScreenScale < 0.5 || (_ScreenScale >= 0.5 && _ScreenScale < 1.0 && k % 2 == 0))) ||
                       ((_ScreenScale <= 2) && ((_ScreenScale >= 1.0 && _ScreenScale < 1.5 && k % 4 == 0) || (_ScreenScale >= 1.5 && _ScreenScale < 2.0 && k % 8 == 0)))
                        || ((_ScreenScale <= 3) && ((_ScreenScale >= 2.0 && _ScreenScale < 2.5 && k % 16 == 0) || (_ScreenScale >= 2.5 && _ScreenScale <= 3.0 && k % 32 == 0)))) {
                        g.DrawLine(m_ThickPen, 0, ds, _RulerWidth, ds);
                        if (_bGridLinesOn) {
                            if (k == 0) {
                                g.DrawLine(m_YellowPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                            } else {
                                g.DrawLine(m_ThickPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                            }
                        }
                        g.DrawString(k.ToString(), ftRuler, brRuler, 0, ds);
                   }
                    ds += (float)(12 / _ScreenScale);
                    k = k - 1;
                }

                ds = (float)(_ScreenCenterPt.Y + d / _ScreenScale);
                k = (int)_SelectedSecCenterPt.Y / 12;
                // Going up the screen means higher section Y, so k increases by one per step,
                // starting again from the aligned tick.
                while (ds > _RulerWidth) {
                    if (((_ScreenScale <= 1) && (_ScreenScale < 0.5 || (_ScreenScale >= 0.5 && _ScreenScale < 1.0 && k % 2 == 0))) 
                        || ((_ScreenScale <= 2) && ((_ScreenScale >= 1.0 && _ScreenScale < 1.5 && k % 4 == 0) || (_ScreenScale >= 1.5 && _ScreenScale < 2.0 && k % 8 == 0)))
                        || ((_ScreenScale <= 3) && ((_ScreenScale >= 2.0 && _ScreenScale < 2.5 && k % 16 == 0) || (_ScreenScale >= 2.5 && _ScreenScale <= 3.0 && k % 32 == 0)))) {
                        g.DrawLine(m_ThickPen, 0, ds, _RulerWidth, ds);
                        if (_bGridLinesOn) {
                            if (k == 0) {
                                g.DrawLine(m_YellowPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                            } else {
                                g.DrawLine(m_ThickPen, _RulerWidth, ds, _MainCanvas.Width, ds);
                            }
                        }
                        g.DrawString(k.ToString(), ftRuler, brRuler, 0, ds);
                  }
                    ds -= (float)(12 / _ScreenScale);
                    k = k + 1;
                }
                ftRuler.Dispose(); brRuler.Dispose();
            }
        }
        #endregion
    }
}
