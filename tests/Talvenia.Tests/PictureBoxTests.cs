using System.Drawing;
using System.Windows.Forms;
using LorleNo;
using Xunit;

namespace Talvenia.Tests
{
    // myPictureBox draws its border, and the greyed image when disabled.
    [Collection("Windows Forms")]
    public class PictureBoxTests
    {
        static Bitmap Paint(Control control)
        {
            // DrawToBitmap renders the control off-screen, so pixels can be checked without
            // capturing the screen.
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        [Fact]
        public void DrawsBorderAndDisabledImage()
        {
            using (var form = new Form())
            using (var image = new Bitmap(40, 40))
            {
                using (var g = Graphics.FromImage(image)) g.Clear(Color.Red);
                var box = new myPictureBox { Size = new Size(40, 40), Image = image };
                form.Controls.Add(box);
                form.Show();
                // Lets the form create its handles and lay out before anything is drawn.
                Application.DoEvents();

                box.showBorder(true);
                using (var shown = Paint(box))
                {
                    // (0, 20) lies on the left edge, where the border is drawn. (20, 20) is the
                    // middle of the red image.
                    Assert.Equal(SystemColors.Highlight.ToArgb(), shown.GetPixel(0, 20).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(20, 20).ToArgb());
                }

                box.showBorder(false);
                box.Enabled = false;
                using (var disabled = Paint(box))
                {
                    Color grey = disabled.GetPixel(20, 20);
                    // A grey pixel has equal red, green and blue values.
                    Assert.True(grey.R == grey.G && grey.G == grey.B, "the disabled image is grey, not red: " + grey);
                }
            }
        }
    }
}
