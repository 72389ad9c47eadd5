/*
 * Draws a flat, recolourable radio circle over a standard Windows Forms radio button. Mouse
 * enter/leave and focus changes set a shared draw state and invalidate the control. On message 15
 * the base class paints first, and then the circle and check mark are drawn directly onto the
 * window's device context, on top of that output. The three colour properties feed the drawing and
 * each one repaints when set. The flat style is pinned, so the base control's own glyph is drawn
 * in flat style underneath the custom circle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Dorralor.WinFormControls.BinaryButtonSuite
{
    /// <summary>
    /// Sealed radio button whose circle is repainted by this class after the base paint, using the
    /// colours from its public properties and the current hover/focus state.
    /// </summary>
    [ToolboxBitmap(typeof(BinaryRadioButton))]
    public sealed class BinaryRadioButton : RadioButton
    {
        /// <summary>
        /// Side length in pixels of the square that bounds the circle; every placement case below
        /// builds an 11×11 rectangle from it.
        /// </summary>
        const int CircleSize = 11;

        /// <summary>
        /// Native calls used to get and release a device context for the control's window, so
        /// drawing can happen outside the managed paint event.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern System.IntPtr GetDC(System.IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int ReleaseDC(System.IntPtr hWnd, System.IntPtr hDC);

        /// <summary>
        /// Shared between the mouse/focus handlers and the paint path; the last event wins, so
        /// leaving with the mouse while focused sets Normal even though focus remains.
        /// </summary>
        private DrawStatus drawStatus = DrawStatus.Normal;
        Color normalbordercolor = Color.Black;
        Color PFocusColor = System.Drawing.SystemColors.Highlight;
        Color PCustomBackColor = System.Drawing.SystemColors.Window;

        public BinaryRadioButton()
        {
            InitializeComponent();
            // Goes through the shadowing property below, which forces Flat whatever is assigned.
            this.FlatStyle = FlatStyle.Flat;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            // Record the state before invalidating so the repaint that follows sees Hot.
            drawStatus = DrawStatus.Hot;
            base.OnMouseEnter(e);
            this.Invalidate();

        }

        private void InitializeComponent()
        {
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            drawStatus = DrawStatus.Normal;
            base.OnMouseLeave(e);
            this.Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            drawStatus = DrawStatus.Hot;
            base.OnGotFocus(e);
            this.Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            drawStatus = DrawStatus.Normal;
            base.OnLostFocus(e);
            this.Invalidate();
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {

            // Cleared once message 15 is handled, so the base procedure is not called a second
            // time for the same message.
            bool call_app_default_WndProc = true;

            switch (m.Msg)
            {
                case 15:

                    // The base paints first; the circle drawn next overwrites its glyph area
                    // instead of being painted over by it.
                    base.WndProc(ref m);

                    // With the Button appearance no circle is drawn, so the base rendering stands
                    // alone.
                    if (this.Appearance == Appearance.Normal)
                    {
                        // A disabled control always draws as Disabled, whatever hover or focus
                        // state is stored.
                        DrawRadioCircle(this.Enabled ? drawStatus : DrawStatus.Disabled);
                    }
                    call_app_default_WndProc = false;
                    break;
            }

            // Call WndProc of base class for messages not handled.
            if (call_app_default_WndProc)
            {
                base.WndProc(ref m);
            }

        }
        /// <summary>
        /// Gets or sets the border color of the radio circle in its normal state.
        /// </summary>	
        public Color NormalBorderColor
        {
            get { return (normalbordercolor); }
            set
            {
                normalbordercolor = value;
                // Each colour setter invalidates, so the new colour appears on the next paint
                // without any extra call.
                this.Invalidate();
            }
        } // NormalBorderColor

        /// <summary>
        /// Gets or sets the color of the radio circle when the control has focus or the mouse is over it.
        /// </summary>	
        public Color OnFocusControlColor
        {
            get { return (PFocusColor); }
            set
            {
                PFocusColor = value;
                this.Invalidate();
            }
        } // OnFocusControlColor property

        /// <summary>
        /// Gets or sets the fill color of the radio circle.
        /// </summary>
        public Color CustomBackColor
        {
            get { return (PCustomBackColor); }
            set
            {
                PCustomBackColor = value;
                this.Invalidate();
            }
        } // CustomBackColor property

        /// <summary>
        /// Hidden from the designer and IntelliSense; the setter discards the value and always
        /// assigns Flat.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new FlatStyle FlatStyle
        {
            get { return (base.FlatStyle); }
            set { base.FlatStyle = FlatStyle.Flat; }
        }

        private enum DrawStatus : int
        {
            Normal,
            Disabled,
            Hot
        }

        /// <summary>
        /// Computes the circle's bounds from CheckAlign and right-to-left layout, fills it, strokes
        /// a border chosen by state, then adds the check mark when the control is checked.
        /// </summary>
        private void DrawRadioCircle(DrawStatus state)
        {
            Rectangle ClientRectangle = this.ClientRectangle;
            System.IntPtr hdc = GetDC(this.Handle);
            // Default placement is left-aligned and vertically centred, and it is kept if
            // CheckAlign matches none of the cases below. For example, with Height 17 the top is
            // (17 - 11) / 2 = 3.
            Rectangle checkBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + (ClientRectangle.Height - CircleSize) / 2, CircleSize, CircleSize);

            // Mirrored when RightToLeft is Yes, or when it is Inherit and the parent's value is
            // not No. Inherit with a parent of No gives false.
            bool mirrored = !(this.RightToLeft == RightToLeft.Inherit && base.Parent.RightToLeft == RightToLeft.No)
                            && this.RightToLeft != RightToLeft.No;

            // When mirrored, the Left and Right alignments swap columns: a Left alignment puts the
            // circle at the right edge and a Right alignment puts it at ClientRectangle.Left.
            if (mirrored)
            {
                switch (base.CheckAlign)
                {
                    case ContentAlignment.TopLeft:
                        {
                            // Right-edge x is Width - 11 - 1, so a width of 100 gives 88, leaving
                            // one pixel so the border fits inside the client area.
                            checkBounds = new Rectangle(ClientRectangle.Width - CircleSize - 1, ClientRectangle.Top + 2, CircleSize, CircleSize);
                            break;
                        }
                    case ContentAlignment.TopCenter:
                        {
                            // Centred x uses a fixed 6 rather than half of CircleSize; a width of
                            // 100 gives 44.
                            checkBounds = new Rectangle(ClientRectangle.Width / 2 - 6, ClientRectangle.Top + 2, CircleSize, CircleSize);
                            break;
                        }
                    case ContentAlignment.TopRight:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + 2, CircleSize, CircleSize);
                            break;
                        }
                    case ContentAlignment.MiddleLeft:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width - CircleSize - 1, ClientRectangle.Top + (ClientRectangle.Height - CircleSize) / 2, CircleSize, CircleSize);
                            break;
                        }
                    case ContentAlignment.MiddleCenter:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width / 2 - 6, ClientRectangle.Top + (ClientRectangle.Height - CircleSize) / 2, CircleSize, CircleSize);
                            break;
                        }
                    case ContentAlignment.MiddleRight:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + (ClientRectangle.Height - CircleSize) / 2, CircleSize, CircleSize);
                            break;
                        }
                    case ContentAlignment.BottomLeft:
                        {
                            // Bottom rows sit one pixel above the bottom edge: the top is Bottom -
                            // 11 - 1.
                            checkBounds = new Rectangle(ClientRectangle.Width - CircleSize - 1, ClientRectangle.Bottom - CircleSize - 1, CircleSize, CircleSize);
                            break;
                        }
                    case ContentAlignment.BottomCenter:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width / 2 - 6, ClientRectangle.Bottom - CircleSize - 1, CircleSize, CircleSize);
                            break;
                        }
                    case ContentAlignment.BottomRight:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Bottom - CircleSize - 1, CircleSize, CircleSize);
                            break;
                        }
                }
            }
            else
            {
                switch (base.CheckAlign)
                {
                    case ContentAlignment.TopLeft:
                        {
                            // Top rows start two pixels below the client top.
                            checkBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + 2, CircleSize, CircleSize);
                            break;
                        }

                    case ContentAlignment.TopCenter:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width / 2 - 6, ClientRectangle.Top + 2, CircleSize, CircleSize);
                            break;
                        }

                    case ContentAlignment.TopRight:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width - CircleSize - 1, ClientRectangle.Top + 2, CircleSize, CircleSize);
                            break;
                        }

                    case ContentAlignment.MiddleLeft:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + (ClientRectangle.Height - CircleSize) / 2, CircleSize, CircleSize);
                            break;
                        }

                    case ContentAlignment.MiddleCenter:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width / 2 - 6, ClientRectangle.Top + (ClientRectangle.Height - CircleSize) / 2, CircleSize, CircleSize);
                            break;
                        }

                    case ContentAlignment.MiddleRight:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width - CircleSize - 1, ClientRectangle.Top + (ClientRectangle.Height - CircleSize) / 2, CircleSize, CircleSize);
                            break;
                        }

                    case ContentAlignment.BottomLeft:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Bottom - CircleSize - 1, CircleSize, CircleSize);
                            break;
                        }

                    case ContentAlignment.BottomCenter:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width / 2 - 6, ClientRectangle.Bottom - CircleSize - 1, CircleSize, CircleSize);
                            break;
                        }

                    case ContentAlignment.BottomRight:
                        {
                            checkBounds = new Rectangle(ClientRectangle.Width - CircleSize - 1, ClientRectangle.Bottom - CircleSize - 1, CircleSize, CircleSize);
                            break;
                        }
                }
            }

            // The Graphics wraps the raw DC and is disposed at the end of this block, before
            // ReleaseDC below, so it never outlives the handle.
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                using (System.Drawing.Brush backBrush = new System.Drawing.SolidBrush(PCustomBackColor))
                {
                    // The fill comes first so that the border and the mark are drawn on top of it.
                    g.FillEllipse(backBrush, checkBounds);
                }

                if (state == DrawStatus.Normal)
                {
                    using (System.Drawing.Pen borderPen = new System.Drawing.Pen(this.NormalBorderColor))
                    {
                        g.DrawEllipse(borderPen, checkBounds);
                    }
                }
                else if (state == DrawStatus.Hot)
                {
                    using (System.Drawing.Pen focusPen = new System.Drawing.Pen(this.OnFocusControlColor))
                    {
                        g.DrawEllipse(focusPen, checkBounds);
                    }
                }
                else if (state == DrawStatus.Disabled)
                    g.DrawEllipse(System.Drawing.SystemPens.ControlDark, checkBounds);

                // Read from the base class, so the mark follows the radio button's own checked
                // state.
                if (base.Checked)
                {
                    DrawCheckedMark(g, state, checkBounds);
                }
            }
            // Pairs with GetDC above; every call to this method acquires and releases its own DC.
            ReleaseDC(this.Handle, hdc);
        }

        /// <summary>
        /// Draws a small plus sign inside the circle as the checked mark, in the same colour as the
        /// border for the given state.
        /// </summary>
        private void DrawCheckedMark(System.Drawing.Graphics g, DrawStatus state, Rectangle checkBounds)
        {

            Rectangle ClientRectangle = checkBounds;
            System.Drawing.Point p1;
            System.Drawing.Point p2;
            System.Drawing.Point p3;
            System.Drawing.Point p4;
            // With the 11-pixel bounds, (11 - 4) / 2 + 3 = 6, so the horizontal stroke runs from
            // x+4 to x+8 at y+6.
            p1 = new System.Drawing.Point(ClientRectangle.Left + 4, ClientRectangle.Top + (ClientRectangle.Height - 4) / 2 + 3);
            p2 = new System.Drawing.Point(p1.X + 4, p1.Y);

            // The vertical stroke runs at x+6 from y+4 to y+8, crossing the horizontal one at
            // (x+6, y+6).
            p3 = new System.Drawing.Point(ClientRectangle.Left + 6, ClientRectangle.Top + (ClientRectangle.Height - 4) / 2 + 1);
            p4 = new System.Drawing.Point(p3.X, p3.Y + 4);

            // Matches the border colours in DrawRadioCircle; Empty is only the starting value
            // before the switch.
            System.Drawing.Color lineColor = System.Drawing.Color.Empty;
            switch (state)
            {
                case (DrawStatus.Normal):
                    lineColor = NormalBorderColor;
                    break;

                case (DrawStatus.Hot):
                    lineColor = OnFocusControlColor;
                    break;

                case (DrawStatus.Disabled):
                    lineColor = System.Drawing.SystemColors.ControlDark;
                    break;
            }
            // A 2-pixel pen makes each short stroke thick enough to read inside the small circle.
            using (System.Drawing.Pen myPen = new System.Drawing.Pen(lineColor, 2))
            {
                g.DrawLine(myPen, p1, p2);
                g.DrawLine(myPen, p3, p4);
            }
        }
    }
}
