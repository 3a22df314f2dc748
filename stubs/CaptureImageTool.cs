// Stands in for CSharpWin's CaptureImageTool, a screen-capture form that is not served: it shows a screenshot of the
// whole (virtual) screen, the user drags a rectangle with the left mouse button, and on release Image holds that part
// of the screen and the dialog ends with OK. Escape cancels.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CSharpWin
{
    /// <summary>
    /// Captures a rectangle of the screen chosen with the mouse.
    /// </summary>
    public class CaptureImageTool : Form
    {
        private readonly Bitmap screen;
        private Point start;
        private Rectangle selection;

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureImageTool"/> class, taking the screenshot.
        /// </summary>
        public CaptureImageTool()
        {
            Rectangle bounds = SystemInformation.VirtualScreen;
            this.screen = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics graphics = Graphics.FromImage(this.screen))
            {
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }

            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Bounds = bounds;
            this.TopMost = true;
            this.ShowInTaskbar = false;
            this.DoubleBuffered = true;
            this.Cursor = Cursors.Cross;
        }

        /// <summary>
        /// Gets the captured part of the screen.
        /// </summary>
        public Image Image { get; private set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.start = e.Location;
            this.selection = Rectangle.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                this.selection = Rectangle.FromLTRB(
                    Math.Min(this.start.X, e.X), Math.Min(this.start.Y, e.Y),
                    Math.Max(this.start.X, e.X), Math.Max(this.start.Y, e.Y));
                this.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // a click without a drag selects nothing: keep waiting for a rectangle
            if (e.Button != MouseButtons.Left || this.selection.Width == 0 || this.selection.Height == 0)
            {
                return;
            }

            this.Image = this.screen.Clone(this.selection, this.screen.PixelFormat);
            this.DialogResult = DialogResult.OK;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(this.screen, new Rectangle(Point.Empty, this.screen.Size));
            e.Graphics.DrawRectangle(Pens.Red, this.selection);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            this.screen.Dispose();
        }
    }
}
