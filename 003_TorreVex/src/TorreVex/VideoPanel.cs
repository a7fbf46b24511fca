/*
 * A WinForms panel that paints itself double-buffered and skips background painting entirely.
 */
using System.Windows.Forms;

namespace TorreVex
{
    public class VideoPanel : System.Windows.Forms.Panel
    {
        public VideoPanel() {
            this.DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
        }
        protected override void OnPaintBackground(PaintEventArgs e) {
        }
    }
}
