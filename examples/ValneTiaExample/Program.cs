using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ValneTia;

namespace ValneTiaExample
{
    public class MainForm : Form
    {
        private ColorSetting m_ColorSetting = new ColorSetting();
        private PictureBox m_PictureBox = new PictureBox();
        private ToolStripButton m_BtnZoomIn = new ToolStripButton("Zoom In");
        private ToolStripButton m_BtnZoomOut = new ToolStripButton("Zoom Out");
        private CTCanvas m_Canvas;
        private RubberBandLine m_RubberBand = new RubberBandLine();
        private TablePrinter m_TablePrinter;

        public MainForm()
        {
            Text = "ValneTia example";
            ClientSize = new Size(640, 480);
            m_ColorSetting.readSySetting();
            FormClosing += (s, e) => { m_ColorSetting.convertColorToStr(); m_ColorSetting.saveSySetting(); };

            ToolStrip toolStrip = new ToolStrip();
            toolStrip.Items.AddRange(new ToolStripItem[] { m_BtnZoomIn, m_BtnZoomOut,
                new ToolStripButton("Print Selection", null, (s, e) => printSelection()),
                new ToolStripButton("Print", null, (s, e) => m_TablePrinter.print()),
                new ToolStripButton("Save", null, (s, e) => m_TablePrinter.saveDGV2File()) });
            m_PictureBox.Dock = DockStyle.Fill;
            Controls.Add(m_PictureBox);
            Controls.Add(toolStrip);

            m_Canvas = new CTCanvas(m_PictureBox, m_ColorSetting);
            m_Canvas._BtnZoomIn = m_BtnZoomIn;
            m_Canvas._BtnZoomOut = m_BtnZoomOut;
            m_Canvas._bGridLinesOn = true;
            m_Canvas.updateScreenScale();
            m_BtnZoomIn.Click += (s, e) => { m_Canvas.btnZoomInClicked(); m_Canvas.updateScreenScale(); m_PictureBox.Invalidate(); };
            m_BtnZoomOut.Click += (s, e) => { m_Canvas.btnZoomOutClicked(); m_Canvas.updateScreenScale(); m_PictureBox.Invalidate(); };
            m_PictureBox.Paint += pictureBoxPaint;

            m_RubberBand.PictureBox = m_PictureBox;
            m_RubberBand.Color = m_ColorSetting._LineColor;
            Shown += (s, e) => m_RubberBand.InitializeComponent();

            DataGridView dgv = new DataGridView();
            dgv.Tag = "Rebar Areas";
            dgv.AllowUserToAddRows = false;
            dgv.Columns.Add("Size", "Bar Size");
            dgv.Columns.Add("Area", "Area (in2)");
            foreach (int barSz in MyConstants.getRebarSzList())
                dgv.Rows.Add("#" + barSz, MyConstants.rebarArea(barSz));
            m_TablePrinter = new TablePrinter(new List<DataGridView> { dgv });
            m_TablePrinter._softwareVersion = MyConstants.softwareVersion;
            m_TablePrinter._subTitle1 = "Engineering tables";
        }

        private void pictureBoxPaint(object sender, PaintEventArgs e)
        {
            m_Canvas._Graphics = e.Graphics;
            m_Canvas.updateCanvasBkGround(m_ColorSetting._BkGroundColor);
            m_Canvas._HRuler.drawRuler(e.Graphics);
            m_Canvas._VRuler.drawRuler(e.Graphics);
            PointF p1 = m_Canvas.Sec2ScreenPt(new PointF(0, 0));
            PointF p2 = m_Canvas.Sec2ScreenPt(new PointF(24, 0));
            m_Canvas.drawDimension(p1, p2, 30, 24.0, m_ColorSetting._LineColor, m_ColorSetting._TextColor);
            m_Canvas.drawVerticalLine(m_Canvas.Sec2ScreenPt(new PointF(6, 12)), m_Canvas.Sec2ScreenPt(new PointF(6, 4)), "P=12.5 kip", 2, 10, 0);
            m_Canvas.drawCurveLine(m_Canvas.Sec2ScreenPt(new PointF(16, 8)), 0, 270, 40, "M=30 kip-ft", 2, 0, 10);
            PointF a = m_Canvas.Sec2ScreenPt(new PointF(12, 20));
            PointF b = m_Canvas.Sec2ScreenPt(new PointF(20, 16));
            m_Canvas.drawLineArrow(e.Graphics, (int)a.X, (int)a.Y, (int)b.X, (int)b.Y);
        }

        private void printSelection()
        {
            CTBent.PrintSelectionForm form = new CTBent.PrintSelectionForm();
            form._PrintSelection = new PrintSelection();
            form.setupInitWindow();
            if (form.ShowDialog() == DialogResult.OK)
                m_TablePrinter.print();
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
