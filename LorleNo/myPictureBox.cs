/*
 * Paints a configurable border around a picture box and overlays a greyed copy of its image while
 * disabled; showBorder toggles a highlight border and the Enabled setter repaints so both changes
 * show at once.
 */
using System.Windows.Forms;
using System.Drawing;

namespace LorleNo
{
    public class myPictureBox : PictureBox
    {
        private int intBorderWidth = 0;
        private Color clrColour = Color.Transparent;

        public myPictureBox()
        {
            
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rectBoundry = new Rectangle(0, 0, 0, 0);

            rectBoundry = this.ClientRectangle;
            
            // A pen is built on each paint from the current colour and width, then disposed.
            Pen p = new Pen(clrColour);
            p.Width = intBorderWidth;
            e.Graphics.DrawRectangle(p, rectBoundry);
            p.Dispose();

            // Drawn after the base painting so the greyed image covers the normal one, placed at
            // the client origin.
            if (!base.Enabled && Image != null)
            {
                ControlPaint.DrawImageDisabled(e.Graphics, Image, rectBoundry.X, rectBoundry.Y, SystemColors.ControlLight);
            }
            
        }

        /// <summary>
        /// Hides the base property rather than overriding it, so the repaint happens only when set
        /// through a myPictureBox reference.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                this.Refresh();
            }
        }

        public int BorderWidth
        {
            set
            {
                intBorderWidth = value;
            }
        }

        public Color BorderColour
        {
            set
            {
                clrColour = value;
            }
        }

        public void showBorder(bool blnShow)
        {
            // Disabled boxes keep whatever border they already have.
            if (Enabled == false)
            {
                return;
            }
            
            if (blnShow == true)
            {
                BorderColour = SystemColors.Highlight;
                BorderWidth = 2;
                this.Refresh();
            }
            else
            {
                BorderColour = Color.Transparent;
                BorderWidth = 0;
                this.Refresh();
            }
        }

    }
}
