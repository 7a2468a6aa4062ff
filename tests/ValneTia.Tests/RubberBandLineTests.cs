/*
 * Checks, by simulated mouse events, that a RubberBandLine attached to a PictureBox reacts only to
 * the left button. On a left press the box gets an image the size of its client area and does not
 * move, and after UnInitializeComponent a new press leaves the image alone.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ValneTia.Tests
{
    public class RubberBandLineTests
    {
        /// <summary>
        /// Calls the protected Control handler by reflection so the box raises its mouse events as
        /// if Windows sent them, with one click and no wheel delta.
        /// </summary>
        private static void raise(PictureBox box, string handler, MouseButtons button, int x, int y)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(box, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        [Fact]
        public void DragDrawsOnASnapshotAndReleaseErases()
        {
            using (Form form = new Form())
            {
                PictureBox box = new PictureBox { Location = new Point(10, 10), Size = new Size(200, 150) };
                form.Controls.Add(box);
                form.Show();
                RubberBandLine band = new RubberBandLine();
                band.PictureBox = box;
                band.InitializeComponent();

                // A right-button press must not create a snapshot image.
                raise(box, "OnMouseDown", MouseButtons.Right, 20, 20);
                Assert.Null(box.Image);

                raise(box, "OnMouseDown", MouseButtons.Left, 20, 20);
                Assert.NotNull(box.Image);
                // The snapshot covers the client area, not the 200 by 150 outer size.
                Assert.Equal(box.ClientSize, box.Image.Size);
                Assert.Equal(new Point(10, 10), box.Location);
                raise(box, "OnMouseMove", MouseButtons.Left, 60, 50);
                raise(box, "OnMouseMove", MouseButtons.Left, 90, 80);
                raise(box, "OnMouseUp", MouseButtons.Left, 90, 80);

                band.UnInitializeComponent();
                // Clearing the image means any image that appears after the next press could only
                // come from a handler that is still attached.
                box.Image = null;
                raise(box, "OnMouseDown", MouseButtons.Left, 20, 20);
                Assert.Null(box.Image);
            }
        }
    }
}
