/*
 * Draws a dashed selection rectangle and a crosshair spanning the whole PictureBox, both following
 * the mouse while any button other than the right one drags. The caller sets PictureBox and then
 * calls InitializeComponent, which hooks the mouse handlers; UnInitializeComponent unhooks them.
 * Mouse-down copies the control's visible pixels into a bitmap that becomes its Image. Each later
 * move erases the previous shapes by drawing over them with a pen textured from that bitmap, then
 * draws the new shapes. The old* points, the shared Graphics pg1 and the rub-out pen carry state
 * between events, and mouse-up erases the shapes, repaints and releases the pen.
 */
using System;

namespace ValneTia
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Drawing.Drawing2D;

    public class RubberBandLine
    {
        #region private variable

        /// <summary>
        /// Built on the first rub-out of a drag from the snapshot image and disposed at mouse-up. A
        /// texture brush is anchored at the Graphics origin, so wherever it draws it paints the
        /// snapshot pixels that lie at those same coordinates.
        /// </summary>
        protected System.Drawing.TextureBrush staticTextureBrush;
        protected System.Drawing.Pen staticPenRubout;

        // glossary:
        // bDrawRect: draw a rectangle
        // bDrawLine: draw 2 crosshair lines
        private bool bDrawLine = true;
        /// <summary>
        /// Set on mouse-down, so rectangles are drawn only during a drag; bDrawLine is never
        /// changed here, so the crosshair is always handled.
        /// </summary>
        private bool bDrawRect = false;

        // line width default -- 1
        private int width = 1;

        //
        // Public properties
        //
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        // line Color default -- Black
        private Color color = Color.Black;

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        // dash style of the line
        private DashStyle dashStyle = DashStyle.Dot;

        public DashStyle DashStyle
        {
            get
            {
                return dashStyle;
            }
            set
            {
                dashStyle = value;
            }
        }

        // internal data
        protected Point oldP1 = new Point(0, 0);
        /// <summary>
        /// p1 is the drag anchor and p2 the current mouse point; p3–p4 are the ends of the vertical
        /// crosshair line and p5–p6 the ends of the horizontal one. Each old* field holds what the
        /// previous move drew, which the next move rubs out.
        /// </summary>
        protected Point oldP2 = new Point(0, 0);
        protected Point p1 = new Point(0, 0);
        protected Point p2 = new Point(0, 0);
        protected Point oldP3 = new Point(0, 0);
        protected Point oldP4 = new Point(0, 0);
        protected Point p3 = new Point(0, 0);
        protected Point p4 = new Point(0, 0);
        protected Point oldP5 = new Point(0, 0);
        protected Point oldP6 = new Point(0, 0);
        protected Point p5 = new Point(0, 0);
        protected Point p6 = new Point(0, 0);
        /// <summary>
        /// True while no drag is in progress; the draw helpers return at once while it is set.
        /// </summary>
        protected bool bDone = true;

        //! PictureBox to draw on ( open the image file -- put a static image on the PictureBox ).
        protected PictureBox pictureBox;

        /// <summary>
        /// PictureBox to draw on.
        /// </summary>
        public PictureBox PictureBox
        {
            set
            {
                pictureBox = value;
            }
        }

        

        /// <summary>
        /// create a temporary bitmap and keep it in here for the reload of the picture.
        /// </summary>
        private Point tl;
        /// <summary>
        /// Snapshot of the PictureBox pixels, also assigned as its Image; tl is the control's
        /// client top-left in its parent's client coordinates.
        /// </summary>
        private Image img;

        /// <summary>
        /// Kept so UnInitializeComponent removes the same delegate instances that were added.
        /// </summary>
        protected MouseEventHandler mu;
        protected MouseEventHandler mm;
        protected MouseEventHandler md;
        /// <summary>
        /// Created on the first move and reused for every later draw until UnInitializeComponent
        /// disposes it.
        /// </summary>
        protected System.Drawing.Graphics pg1;

        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdcDest, // handle to destination DC
           int nXDest,  // x-coord of destination upper-left corner
           int nYDest,  // y-coord of destination upper-left corner
           int nWidth,  // width of destination rectangle
           int nHeight, // height of destination rectangle
           IntPtr hdcSrc,  // handle to source DC
           int nXSrc,   // x-coordinate of source upper-left corner
           int nYSrc,   // y-coordinate of source upper-left corner
           System.Int32 dwRop  // raster operation code
           );

        //
        // constructor
        //
        public RubberBandLine()
        {

        }
       
        #endregion public
    
        /// <summary>
        /// Needs PictureBox set and already placed in a parent, or the calls below throw. The
        /// client origin is converted through screen coordinates: a client origin at screen
        /// (300,200) and a parent client origin at screen (290,170) give tl = (10,30). The initial
        /// bitmap gives initBitBlt an image to dispose on the first drag.
        /// </summary>
        public void InitializeComponent()
        {
            mu = new MouseEventHandler(pictureBox_MouseUp);
            mm = new MouseEventHandler(pictureBox_MouseMove);
            md = new MouseEventHandler(pictureBox_MouseDown);
            pictureBox.MouseUp += mu;
            pictureBox.MouseMove += mm;
            pictureBox.MouseDown += md;

            Rectangle bounds = pictureBox.ClientRectangle;
            tl = new Point(bounds.Left, bounds.Top);
            tl = pictureBox.PointToScreen(tl);
            tl = pictureBox.Parent.PointToClient(tl);
            Graphics pgBase = pictureBox.CreateGraphics();
            img = new Bitmap(bounds.Width, bounds.Height, pgBase);
            pgBase.Dispose();
        }

        /// <summary>
        /// Must follow InitializeComponent, because it removes the stored delegates; the snapshot
        /// bitmap stays assigned to the PictureBox.
        /// </summary>
        public void UnInitializeComponent()
        {
            pictureBox.MouseUp -= mu;
            pictureBox.MouseMove -= mm;
            pictureBox.MouseDown -= md;
            mu = null;
            mm = null;
            md = null;
            pg1?.Dispose();
            pg1 = null;
        }

        //
        // members
        //
        protected void pictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            // The snapshot is taken before anything is drawn, so the rub-out pen later paints the
            // original pixels back.
            initBitBlt();
            p1 = new Point(e.X, e.Y);

            bDone = false;
            bDrawRect = true;
        }

        /// <summary>
        /// Replaces the PictureBox image with a new bitmap of the client size and fills it with
        /// what the control currently shows. The old image is disposed only after the new one is
        /// assigned. SetBounds then places the control at tl with exactly the client width and
        /// height.
        /// </summary>
        private void initBitBlt()
        {
            Rectangle bounds = pictureBox.ClientRectangle;
            Graphics pgBase = pictureBox.CreateGraphics();
            Image oldImg = img;
            img = new Bitmap(bounds.Width, bounds.Height, pgBase);
            pictureBox.Bounds = new Rectangle(tl.X, tl.Y, bounds.Width + tl.X, bounds.Height + tl.Y);
            pictureBox.Image = img;
            pictureBox.SetBounds(tl.X, tl.Y, bounds.Width, bounds.Height, BoundsSpecified.All);
            oldImg.Dispose();
            Graphics imgGraph = Graphics.FromImage(img);
            // Each HDC must be released before its Graphics is disposed, which the steps below do
            // in that order.
            IntPtr dcBase = pgBase.GetHdc();
            IntPtr dcBuff = imgGraph.GetHdc();
            // BitBlt copies from Base (pictureBox) to Buff (img).
            BitBlt(dcBuff, 0, 0, bounds.Width, bounds.Height, dcBase, 0, 0, (int)CopyPixelOperation.SourceCopy);
            pgBase.ReleaseHdc(dcBase);
            imgGraph.ReleaseHdc(dcBuff);
            pgBase.Dispose(); imgGraph.Dispose();
        }


        /// <summary>
        /// Despite the name, no XOR is used. With bRubOut set it erases by drawing the
        /// snapshot-textured pen over the line; otherwise it draws a line in Color, Width and
        /// DashStyle. A zero-length rub-out, or one made without a rub-out pen, falls through to
        /// the dashed pen.
        /// </summary>
        private void DrawXorLine(System.Drawing.Graphics g, System.Drawing.Point p1, System.Drawing.Point p2, bool bRubOut)
        {
            if (bDone == true)
                return;
            if (pictureBox == null)
            {
                throw new System.NullReferenceException("RubberBandLine.pictureBox is null.");
            }
            g.CompositingMode = CompositingMode.SourceOver;
            if (bRubOut && staticTextureBrush == null && staticPenRubout == null)
            {
                if (pictureBox.Image != null)
                {
                    staticTextureBrush = new TextureBrush(pictureBox.Image);
                    // Two units wider than the drawn line, so it covers the whole stroke being
                    // erased.
                    staticPenRubout = new Pen(staticTextureBrush, this.Width + 2);
                }
                else
                {
                    g.Dispose();
                }
            }
            if (bRubOut && staticPenRubout != null && p1 != p2)
            {
                g.DrawLine(staticPenRubout, p1, p2);
            }
            else
            {
                Pen pen1 = new Pen(Color, Width);
                pen1.DashStyle = DashStyle;
                g.DrawLine(pen1, p1, p2);
                pen1.Dispose();
            }
        }

        /// <summary>
        /// Draws the four edges of the axis-aligned rectangle with corners p1 and p2, so the drag
        /// direction does not matter. For example, p1 (10,20) and p2 (50,60) give edges at y 20, x
        /// 50, y 60 and x 10.
        /// </summary>
        private void DrawXorRect(System.Drawing.Graphics g, System.Drawing.Point p1, System.Drawing.Point p2, bool bRubOut)
        {
            if (bDone == true)
                return;
            if (pictureBox == null)
            {
                throw new System.NullReferenceException("RubberBandLine.pictureBox is null.");
            }
            g.CompositingMode = CompositingMode.SourceOver;
            if (bRubOut && staticTextureBrush == null && staticPenRubout == null)
            {
                if (pictureBox.Image != null)
                {
                    staticTextureBrush = new TextureBrush(pictureBox.Image);
                    staticPenRubout = new Pen(staticTextureBrush, this.Width + 2);
                }
                else
                {
                    g.Dispose();
                }
            }
            if (bRubOut && staticPenRubout != null && p1 != p2)
            {
                g.DrawLine(staticPenRubout, p1.X, p1.Y, p2.X, p1.Y);
                g.DrawLine(staticPenRubout, p2.X, p1.Y, p2.X, p2.Y);
                g.DrawLine(staticPenRubout, p1.X, p2.Y, p2.X, p2.Y);
                g.DrawLine(staticPenRubout, p1.X, p1.Y, p1.X, p2.Y);
            }
            else
            {
                Pen pen1 = new Pen(Color, Width);
                pen1.DashStyle = DashStyle;
                g.DrawLine(pen1, p1.X, p1.Y, p2.X, p1.Y);
                g.DrawLine(pen1, p2.X, p1.Y, p2.X, p2.Y);
                g.DrawLine(pen1, p1.X, p2.Y, p2.X, p2.Y);
                g.DrawLine(pen1, p1.X, p1.Y, p1.X, p2.Y);
                pen1.Dispose();
            }
        }

        //
        // The rectangle and the crosshair follow the mouse; the previous ones are rubbed out
        // with a pen that paints the saved image.
        //
        private void pictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }
            if (bDone == true)
            {
                drawLineWhenMouseMove(sender, e);
                return;
            }
            if (pg1 == null)
            {
                pg1 = pictureBox.CreateGraphics();
            }

            // Moves outside the display area leave the drawn shapes and the old* points as they
            // were.
            if (pictureBox.DisplayRectangle.Contains(e.X, e.Y))
            {

                p2 = new Point(e.X, e.Y);
                // Mouse (120,45) on a 400 x 300 box gives a vertical line (120,0)-(120,300) and a
                // horizontal line (0,45)-(400,45).
                p3 = new Point(p2.X, 0);
                p4 = new Point(p2.X, pictureBox.Height);
                p5 = new Point(0, p2.Y);
                p6 = new Point(pictureBox.Width, p2.Y);

                if (bDrawRect == true)
                {
                    // Mouse-up sets oldP1 to oldP2, so equal old corners mean this drag has no
                    // rectangle on screen to erase yet.
                    if (oldP1 == oldP2)
                        DrawXorRect(pg1, p1, p2, false);
                    else
                    {
                        DrawXorRect(pg1, oldP1, oldP2, true);
                    }
                    DrawXorRect(pg1, p1, p2, false);
                }
                if (bDrawLine == true)
                {
                    if (oldP3 == oldP4)
                    {
                        DrawXorLine(pg1, p3, p4, false);
                        DrawXorLine(pg1, p5, p6, false);
                    }
                    else
                    {
                        DrawXorLine(pg1, oldP3, oldP4, true);
                        DrawXorLine(pg1, oldP5, oldP6, true);
                        // The old crosshair may cross the new rectangle, so the rectangle is drawn
                        // again over what its rub-out erased.
                        if (bDrawRect == true)
                            DrawXorRect(pg1, p1, p2, false);
                    }
                    DrawXorLine(pg1, p3, p4, false);
                    DrawXorLine(pg1, p5, p6, false);
                }

                // Recording what was just drawn lets the next move erase exactly these shapes.
                oldP1 = p1;
                oldP2 = p2;
                oldP3 = p3;
                oldP4 = p4;
                oldP5 = p5;
                oldP6 = p6;
            }
        }

        /// <summary>
        /// Runs the crosshair steps of pictureBox_MouseMove without the rectangle, keeping the old*
        /// points current for the first move of the next drag.
        /// </summary>
        private void drawLineWhenMouseMove(object sender, MouseEventArgs e)
        {
            if (pg1 == null)
            {
                pg1 = pictureBox.CreateGraphics();
            }

            if (pictureBox.DisplayRectangle.Contains(e.X, e.Y))
            {
                p2 = new Point(e.X, e.Y);
                p3 = new Point(p2.X, 0);
                p4 = new Point(p2.X, pictureBox.Height);
                p5 = new Point(0, p2.Y);
                p6 = new Point(pictureBox.Width, p2.Y);

                if (oldP3 == oldP4)
                {
                    DrawXorLine(pg1, p3, p4, false);
                    DrawXorLine(pg1, p5, p6, false);
                }
                else
                {
                    DrawXorLine(pg1, oldP3, oldP4, true);
                    DrawXorLine(pg1, oldP5, oldP6, true);
                }
                DrawXorLine(pg1, p3, p4, false);
                DrawXorLine(pg1, p5, p6, false);

                oldP1 = p1;
                oldP2 = p2;
                oldP3 = p3;
                oldP4 = p4;
                oldP5 = p5;
                oldP6 = p6;
            }
        }

        protected void pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }
            // The final shapes are erased while bDone is still false; once it is set, the draw
            // helpers would do nothing.
            if (bDrawLine == true)
            {
                DrawXorLine(pg1, oldP3, oldP4, true);
                DrawXorLine(pg1, oldP5, oldP6, true);
            }
            if (bDrawRect == true)
                DrawXorRect(pg1, oldP1, oldP2, true);
            pictureBox.Refresh();
            p2 = new Point(e.X, e.Y);

            oldP1 = oldP2;

            bDone = true;
            // Cleared so the next drag builds its rub-out pen from its own new snapshot.
            this.staticTextureBrush?.Dispose();
            this.staticPenRubout?.Dispose();
            this.staticTextureBrush = null;
            this.staticPenRubout = null;
        }
    }
}
