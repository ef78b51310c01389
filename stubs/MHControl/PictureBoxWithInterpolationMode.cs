// Stand-in for MHControl's PictureBoxWithInterpolationMode: a PictureBox that paints with its InterpolationMode.
namespace MHControl
{
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class PictureBoxWithInterpolationMode : PictureBox
    {
        public InterpolationMode InterpolationMode { get; set; }

        protected override void OnPaint(PaintEventArgs paintEventArgs)
        {
            paintEventArgs.Graphics.InterpolationMode = this.InterpolationMode;
            // Half keeps pixel i of a zoomed image on [i x ratio, (i + 1) x ratio).
            paintEventArgs.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            base.OnPaint(paintEventArgs);
        }
    }
}
