/*
 * Draws a custom check box glyph on top of a WinForms CheckBox after the base control has painted,
 * choosing between normal, highlighted and disabled images built at runtime. The constructor loads
 * a checked and an unchecked bitmap from embedded resources. Mouse and focus events set a draw
 * state and force an immediate repaint. The WM_PAINT handler then calls DrawCheckBox, which has
 * UpdateBitmaps rebuild the state bitmaps and draws one of them at the spot given by CheckAlign
 * and RightToLeft. Recolouring swaps one colour in a cloned bitmap and fills the inner pixels with
 * CustomBackColor, while the fields c0, c1 and c2 track which colour each bitmap set was built
 * from.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;

namespace Dorralor.WinFormControls.BinaryButtonSuite
{
    #region BinaryCheckBox
    /// <summary>
    /// Sealed CheckBox whose glyph comes from six cached bitmaps, a checked and an unchecked one
    /// for each draw state, painted straight onto the window's device context.
    /// </summary>
    [ToolboxBitmap(typeof(BinaryCheckBox))]
    public sealed class BinaryCheckBox : CheckBox
    {
        #region WIN32 API - Import DLL functions.
        /// <summary>
        /// GetDC and ReleaseDC are used as a pair in DrawCheckBox, so the glyph can be painted over
        /// what the base control has already drawn.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        #endregion
        #region Variables
        /* Enum */

        private enum DrawStatus : int
        {
            /*notengaged damaged or destoryed*/
            Nnn = 0,
            /// <summary>
            /// Used only while the control is disabled: WndProc puts it in place of the tracked
            /// state.
            /// </summary>
            Dsd,
            /// <summary>
            /// Set on mouse enter and on gaining focus.
            /// </summary>
            Hnew
        }
        /* Makling Click Border Fuzzy
        *  So that the Check Border is not connected to the Indicator
        */
        private const int CheckBoxSize = 11;
        /* Control Status */
        private DrawStatus drawStatus = DrawStatus.Nnn;

        /* Statically Created Bitmap */
        Bitmap b1 = null, b2 = null, b3 = null, b4 = null, b5 = null, b6 = null;

        /// <summary>
        /// c1 holds the normal colour that the highlighted bitmaps b3/b4 were last based on, and c2
        /// holds the colour of the disabled bitmaps b5/b6. Both start Empty, so the first
        /// UpdateBitmaps call can tell that nothing has been built yet.
        /// </summary>
        Color c1 = Color.Empty, c2 = Color.Empty;
        /* Colour The Normal Bitmaps b1/b2 Currently Carry */
        Color c0 = Color.Black;
        /* Control Background and Backcolor / Border Color */

        private Color PCustomBackColor = SystemColors.Window;
        /// <summary>
        /// Border colour for the normal state. Black means the loaded resource bitmaps are kept as
        /// they are, because both UpdateBitmaps and DrawCheckBox skip their normal-state
        /// recolouring when this is black.
        /// </summary>
        private Color normalbordercolor = Color.Black;
        /// <summary>
        /// Colour for the highlighted bitmaps. UpdateBitmaps applies it only once c1 already
        /// matches NormalControlColor.
        /// </summary>
        private Color PFocusColor = SystemColors.Highlight;

        #endregion
        #region Constructor
        /* Initializing */
        public BinaryCheckBox()
        {
            /* Initialize Standard CheckBox Components */
            InitializeComponent();

            /* Initialize Flat Style Of Everything Is Standard */
            FlatStyle = FlatStyle.Flat;


            /* Manipulate Bitmap Resource Below */
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Every manifest resource name in the executing assembly is scanned, so the glyph
            // bitmaps must be embedded in that assembly.
            String[] AssemblyResourceNames = assembly.GetManifestResourceNames();

            Stream s = null;
            // A name ending in "_Unchecked.bmp" never ends in "_Checked.bmp", because the
            // character before "checked" differs, so no resource is taken for both. If several
            // names match the same suffix, the last one found wins. Both b1 and b2 must be set
            // here, since every state bitmap is cloned from them.
            foreach (String ResourceName in AssemblyResourceNames)
            {
                if (ResourceName.EndsWith("_Checked.bmp"))
                {
                    s = assembly.GetManifestResourceStream(ResourceName);
                    if (s != null)
                    {
                        // The loaded images are expected to draw the border and check mark in
                        // black: c0 starts as Black, and the first recolouring replaces only black
                        // pixels.
                        this.b1 = Image.FromStream(s) as Bitmap;
                        continue;
                    }
                    ;
                }
                else if (ResourceName.EndsWith("_Unchecked.bmp"))
                {
                    s = assembly.GetManifestResourceStream(ResourceName);
                    if (s != null)
                    {
                        this.b2 = Image.FromStream(s) as Bitmap;
                        continue;
                    }
                    ;
                }
            }
        }
        #endregion
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion
        #region Legacy Standard Code-Gen
        private void InitializeComponent()
        {
        }
        #endregion
        #region On Mouse Over/Leave/Focus/Blur
        /// <summary>
        /// Whichever of the four mouse and focus handlers ran last decides drawStatus. Moving the
        /// mouse away therefore drops the highlight even while the control still has focus.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            /* Highlight When Mouse Enter */
            this.drawStatus = DrawStatus.Hnew;


            base.OnMouseEnter(e);
            // Invalidate followed by Update repaints at once, so the glyph for the new state
            // appears without waiting for a later paint.
            base.Invalidate();
            base.Update();


        }
        protected override void OnMouseLeave(EventArgs e)
        {
            /* Stop Highlight When Mouse Leave */
            this.drawStatus = DrawStatus.Nnn;

            base.OnMouseLeave(e);
            base.Invalidate();
            base.Update();
        }
        protected override void OnGotFocus(EventArgs e)
        {
            /* Highlight When Focus */
            this.drawStatus = DrawStatus.Hnew;

            base.OnGotFocus(e);

            base.Invalidate();
            base.Update();

        }
        protected override void OnLostFocus(EventArgs e)
        {
            /* Stop Highlight When Lose Focus */
            this.drawStatus = DrawStatus.Nnn;

            base.OnLostFocus(e);

            base.Invalidate();
            base.Update();

        }
        /// <summary>
        /// Handles painting so the custom glyph is drawn after the base CheckBox has painted, and
        /// therefore on top of it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // WM_PAINT message id from the Win32 API.
            const Int32 WM_PAINT = 0x00f;

            switch (m.Msg)
            {
                case WM_PAINT:
                    /* Paint The Control, Then The Check Box */
                    base.WndProc(ref m);
                    // With Button appearance there is no check box glyph, so the base painting is
                    // left as it is.
                    if (Appearance == Appearance.Button)
                    {
                        /* Button Appearance - No Custom Check Box */
                        break;
                    }

                    // Disabled takes precedence over hover and focus, so a disabled control never
                    // shows the highlighted bitmaps even while drawStatus is Hnew.
                    DrawCheckBox(Enabled ? this.drawStatus : DrawStatus.Dsd);
                    break;
                default:

                    base.WndProc(ref m);
                    break;
            }


        }
        #endregion
        #region Customize Control Color and Backcolor Property
        /* Control Background */
        public Color CustomBackColor
        {
            get
            {
                return PCustomBackColor;
            }

            set
            {
                PCustomBackColor = value;
                // The new background reaches the bitmaps only when they are next recoloured during
                // painting, because it is the fill colour RecolorBitmap and RecolorBitmapFocus
                // use.
                Invalidate();
            }
        }
        /* Control Border Color on Normal Mode */
        public Color NormalControlColor
        {
            get
            {
                return normalbordercolor;
            }
            set
            {
                normalbordercolor = value;
                // After this change c1 no longer matches, so on the next paint UpdateBitmaps
                // builds b3/b4 in this colour rather than the focus colour; from the paint after
                // that, the focus colour is used again.
                Invalidate();
            }
        }
        /* Control Border Focus on Focus Mode */
        public Color OnFocusControlColor
        {
            get
            {
                return PFocusColor;
            }
            set
            {
                PFocusColor = value;
                // The focus colour is applied on every paint in which c1 already matches
                // NormalControlColor.
                Invalidate();
            }
        }
        #endregion
        #region Overriden - Not Standard Langauge Feature
        /* The Flat Style Is Always Flat */
        [BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public new FlatStyle FlatStyle
        {
            get { return base.FlatStyle; }    // on getting return  base property
            // Whatever value is assigned, the base style is set to Flat; the constructor's
            // assignment goes through this setter too.
            set { base.FlatStyle = FlatStyle.Flat; }     // on setting always keep it flat

        }
        #endregion
        #region Private Function - Under The Hood Logic

        /* Draws the check box bitmap for the given state:
         *  Nnn = normal, Hnew = highlighted, Dsd = disabled
         */
        private void DrawCheckBox(DrawStatus dw)
        {

            Rectangle rect1;
            IntPtr hdc;
            // The state bitmaps are rebuilt before each draw, so changes to the colour properties
            // show on the next paint.
            this.UpdateBitmaps(dw);

            rect1 = base.ClientRectangle;
            hdc = GetDC(base.Handle);

            Graphics g;
            // Default placement: left side, centred vertically. It stays in effect when CheckAlign
            // matches none of the cases below. For example, a client height of 17 gives a top of
            // (17 - 11) / 2 = 3.
            Rectangle CheckArea = new Rectangle(rect1.Left, rect1.Top + (rect1.Height - CheckBoxSize) / 2, CheckBoxSize, CheckBoxSize);
            // Inherit counts as right-to-left here unless the next check resolves it.
            bool rightToLeft = base.RightToLeft != RightToLeft.No;
            // An inherited setting turns into left-to-right only when the parent's RightToLeft is
            // No; a parent set to Yes or Inherit leaves rightToLeft true.
            if (base.RightToLeft == RightToLeft.Inherit && base.Parent.RightToLeft == RightToLeft.No)
            {
                rightToLeft = false;
            }
            // Right-to-left swaps the side for left and right alignments; the centre alignments
            // ignore it. The top rows sit 2 pixels below the client top.
            switch (base.CheckAlign)
            {
                case ContentAlignment.TopLeft:
                    if (!rightToLeft)
                    {
                        CheckArea = new Rectangle(rect1.Left, rect1.Top + 2, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                    else
                    {
                        // rect1.Width - CheckBoxSize puts the glyph flush against the right edge,
                        // because the client rectangle starts at x = 0.
                        CheckArea = new Rectangle(rect1.Width - CheckBoxSize, rect1.Top + 2, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                case ContentAlignment.TopCenter:
                    // Places the glyph near the horizontal centre: a client width of 100 gives x =
                    // 100 / 2 - 6 = 44, so the 11-pixel glyph covers columns 44 to 54.
                    CheckArea = new Rectangle(rect1.Width / 2 - 6, rect1.Top + 2, CheckBoxSize, CheckBoxSize);
                    break;
                case ContentAlignment.TopRight:
                    if (!rightToLeft)
                    {
                        CheckArea = new Rectangle(rect1.Width - CheckBoxSize, rect1.Top + 2, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                    else
                    {
                        CheckArea = new Rectangle(rect1.Left, rect1.Top + 2, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                case ContentAlignment.MiddleLeft:
                    if (!rightToLeft)
                    {
                        CheckArea = new Rectangle(rect1.Left, rect1.Top + (rect1.Height - CheckBoxSize) / 2, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                    else
                    {
                        CheckArea = new Rectangle(rect1.Width - CheckBoxSize, rect1.Top + (rect1.Height - CheckBoxSize) / 2, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                case ContentAlignment.MiddleCenter:
                    CheckArea = new Rectangle(rect1.Width / 2 - 6, rect1.Top + (rect1.Height - CheckBoxSize) / 2, CheckBoxSize, CheckBoxSize);
                    break;
                case ContentAlignment.MiddleRight:
                    if (!rightToLeft)
                    {
                        CheckArea = new Rectangle(rect1.Width - CheckBoxSize, rect1.Top + (rect1.Height - CheckBoxSize) / 2, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                    else
                    {
                        CheckArea = new Rectangle(rect1.Left, rect1.Top + (rect1.Height - CheckBoxSize) / 2, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                case ContentAlignment.BottomLeft:
                    if (!rightToLeft)
                    {
                        // The bottom alignments put the glyph's last row on the client bottom
                        // edge.
                        CheckArea = new Rectangle(rect1.Left, rect1.Bottom - CheckBoxSize, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                    else
                    {
                        CheckArea = new Rectangle(rect1.Width - CheckBoxSize, rect1.Bottom - CheckBoxSize, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                case ContentAlignment.BottomCenter:
                    CheckArea = new Rectangle(rect1.Width / 2 - 6, rect1.Bottom - CheckBoxSize, CheckBoxSize, CheckBoxSize);
                    break;
                case ContentAlignment.BottomRight:
                    if (!rightToLeft)
                    {
                        CheckArea = new Rectangle(rect1.Width - CheckBoxSize, rect1.Bottom - CheckBoxSize, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                    else
                    {
                        CheckArea = new Rectangle(rect1.Left, rect1.Bottom - CheckBoxSize, CheckBoxSize, CheckBoxSize);
                        break;
                    }
                default:
                    break;
            }
            // Only the top-left corner of CheckArea is used; each bitmap is drawn at its own size.
            g = Graphics.FromHdc(hdc);
            try
            {
                if (dw == DrawStatus.Nnn)
                {
                    // When the normal colour is not black, b1/b2 are recoloured from c0 on every
                    // normal paint and c0 is then updated, so the next recolouring starts from the
                    // colour the bitmaps really hold. If c0 already equals that colour, the first
                    // pass changes nothing and the second only refills the inner pixels with
                    // CustomBackColor.
                    if (this.NormalControlColor != Color.Black)
                    {
                        /* Updating All Bitmap - Local/Global Memory */
                        b1 = RecolorBitmap(this.b1, this.c0, this.NormalControlColor, dw);
                        b2 = RecolorBitmap(this.b2, this.c0, this.NormalControlColor, dw);
                        this.c0 = this.NormalControlColor;
                        if (base.Checked)
                        {
                            g.DrawImage(b1, CheckArea.Left, CheckArea.Top);
                        }
                        else
                        {
                            g.DrawImage(b2, CheckArea.Left, CheckArea.Top);
                        }

                    }
                    else
                    {
                        if (base.Checked)
                        {
                            g.DrawImage(b1, CheckArea.Left, CheckArea.Top);
                        }
                        else
                        {
                            g.DrawImage(b2, CheckArea.Left, CheckArea.Top);
                        }

                    }
                }
                else if (dw == DrawStatus.Hnew)
                {
                    // b3/b4 here, and b5/b6 below, were built by UpdateBitmaps earlier in this
                    // call.
                    if (base.Checked)
                    {
                        g.DrawImage(b3, CheckArea.Left, CheckArea.Top);
                    }
                    else
                    {
                        g.DrawImage(b4, CheckArea.Left, CheckArea.Top);
                    }
                }
                else if (dw == DrawStatus.Dsd)
                {
                    if (base.Checked)
                    {
                        g.DrawImage(b5, CheckArea.Left, CheckArea.Top);
                    }
                    else
                    {
                        g.DrawImage(b6, CheckArea.Left, CheckArea.Top);
                    }
                }
            }
            finally
            {
                // The Graphics is disposed before ReleaseDC frees the device context it wraps.
                g.Dispose();
            }

            ReleaseDC(base.Handle, hdc);
        }
        /* Creates the bitmaps for each state:
         *  b1/b2 = normal, b3/b4 = highlighted, b5/b6 = disabled
         */
        private void UpdateBitmaps(DrawStatus dw)
        {
            /* Normal Bitmaps In The Border Color */
            if (this.c1 == Color.Empty || this.c2 == Color.Empty)
            {
                // Runs on the first build only. With a black normal colour nothing is recoloured
                // here and c1/c2 stay Empty, so b1/b2 keep the loaded black images.
                if (this.NormalControlColor != Color.Black)
                {
                    this.c1 = this.NormalControlColor;
                    this.c2 = SystemColors.ControlDark;
                    this.b1 = RecolorBitmap(this.b1, Color.Black, this.NormalControlColor, dw);
                    this.b2 = RecolorBitmap(this.b2, Color.Black, this.NormalControlColor, dw);
                    this.c0 = this.NormalControlColor;
                }
            }

            /* Highlighted Bitmaps */
            if (this.c1 != Color.Empty
                && this.c1.R == this.NormalControlColor.R
                && this.c1.G == this.NormalControlColor.G
                && this.c1.B == this.NormalControlColor.B)
            {
                // The highlighted bitmaps replace c0, the colour b1/b2 currently hold, with the
                // focus colour. Trace: on the first call with a black normal colour, c1 is still
                // Empty, so the else branch stores Black in c1 and builds b3/b4 in black. From the
                // next call on, this branch applies and b3/b4 use OnFocusControlColor.
                this.b3 = RecolorBitmapFocus(this.b1, this.c0, this.OnFocusControlColor, dw);
                this.b4 = RecolorBitmapFocus(this.b2, this.c0, this.OnFocusControlColor, dw);
            }
            else
            {
                this.c1 = this.NormalControlColor;
                this.b3 = RecolorBitmap(this.b1, this.c0, this.NormalControlColor, dw);
                this.b4 = RecolorBitmap(this.b2, this.c0, this.NormalControlColor, dw);
            }

            /* Disabled Bitmaps */
            if (this.c2 != Color.Empty
                && this.c2.R == SystemColors.ControlDark.R
                && this.c2.G == SystemColors.ControlDark.G
                && this.c2.B == SystemColors.ControlDark.B)
            {
                // Both branches recolour c0 to ControlDark with the same two passes. The else
                // branch also stores ControlDark in c2; it runs on the first call and again
                // whenever the system colour no longer matches c2.
                this.b5 = RecolorBitmapFocus(this.b1, this.c0, SystemColors.ControlDark, dw);
                this.b6 = RecolorBitmapFocus(this.b2, this.c0, SystemColors.ControlDark, dw);
            }
            else
            {
                this.c2 = SystemColors.ControlDark;
                this.b5 = RecolorBitmap(this.b1, this.c0, SystemColors.ControlDark, dw);
                this.b6 = RecolorBitmap(this.b2, this.c0, SystemColors.ControlDark, dw);
            }
        }

        /// <summary>
        /// Returns a recoloured copy; the source bitmap is cloned and left unchanged. Pixels whose
        /// RGB exactly equals oldColour become newColour, with alpha ignored in the match.
        /// </summary>
        private Bitmap RecolorBitmap(Bitmap b, Color oldColour, Color newColour, DrawStatus dw)
        {
            Bitmap recoloured = (Bitmap)b.Clone();
            // The first pass covers every pixel, including the outer ring, so the border takes
            // newColour.
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; (y < b.Height); y++)
                {
                    Color color = recoloured.GetPixel(x, y);
                    if (color.R == oldColour.R && color.G == oldColour.G && color.B == oldColour.B)
                        recoloured.SetPixel(x, y, newColour);
                }

            /* Inner Pixels Not In The New Color Get The Background Color */
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                {
                    Color color = recoloured.GetPixel(x, y);
                    // The outermost ring keeps what the first pass gave it, and only the interior
                    // is refilled. For an 11 by 11 glyph, any x or y of 0 or 10 is skipped, which
                    // leaves the inner 9 by 9 pixels.
                    if (x == 0 || y == 0 || x == recoloured.Height - 1 || y == recoloured.Width - 1)
                        continue;

                    // Inside the ring, only pixels that are now newColour, such as a check mark
                    // that was drawn in oldColour, survive; all other pixels become
                    // CustomBackColor. The match uses RGB only, so a newColour with partial alpha
                    // still counts as a match.
                    if (color.R != newColour.R || color.G != newColour.G || color.B != newColour.B)
                        recoloured.SetPixel(x, y, PCustomBackColor);
                }

            return recoloured;
        }
        /// <summary>
        /// Same two passes as RecolorBitmap, but called with the colour the normal bitmaps carry as the
        /// colour to replace, so it shifts an already recoloured bitmap to the focus or disabled
        /// colour.
        /// </summary>
        private Bitmap RecolorBitmapFocus(Bitmap b, Color oldColour, Color newColour, DrawStatus dw)
        {
            Bitmap recoloured = (Bitmap)b.Clone();
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                {
                    Color color = recoloured.GetPixel(x, y);
                    if (color.R == oldColour.R && color.G == oldColour.G && color.B == oldColour.B)
                        recoloured.SetPixel(x, y, newColour);
                }

            /* Inner Pixels Not In The New Color Get The Background Color */
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                {
                    Color color = recoloured.GetPixel(x, y);
                    if (x == 0 || y == 0 || x == recoloured.Height - 1 || y == recoloured.Width - 1)
                        continue;

                    // Because the first pass matched c0, any inner pixel that was not in c0 ends
                    // up as CustomBackColor here, whatever colour it held in b1/b2.
                    if (color.R != newColour.R || color.G != newColour.G || color.B != newColour.B)
                        recoloured.SetPixel(x, y, PCustomBackColor);
                }

            return recoloured;
        }
        #endregion
    }
    #endregion

}
