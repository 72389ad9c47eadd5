using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dorralor.WinFormControls.BinaryButtonSuite;
using Xunit;

namespace Talvenia.Tests
{
    // The Dorralor controls on a form under Xvfb.
    [Collection("Windows Forms")]
    public class DorralorControlsTests
    {
        [Fact]
        public void BinaryButtonsPaintUpToTheirUser32DrawingContext()
        {
            // Both controls draw their indicator through user32 GetDC, which Mono does not have: painting is
            // followed up to that call. The check box first recolours its embedded bitmaps on the way there.
            var errors = new List<Exception>();
            // Paint errors go to Application.ThreadException rather than to the test. They are
            // collected so the test can check which calls failed.
            ThreadExceptionEventHandler handler = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += handler;
            try
            {
                using (var form = new Form())
                {
                    form.Controls.Add(new BinaryCheckBox { Text = "Census", Checked = true, NormalControlColor = Color.Blue, Location = new Point(10, 10) });
                    form.Controls.Add(new BinaryRadioButton { Text = "Assessment", Location = new Point(10, 40) });
                    form.Show();
                    Application.DoEvents();
                }
            }
            finally
            {
                // Removed in finally, so later tests on the UI thread do not report into this
                // list.
                Application.ThreadException -= handler;
            }

            // Every error must be the missing GetDC. Any other exception in painting fails the
            // test.
            Assert.All(errors, e => Assert.True(e is TypeLoadException && e.StackTrace.Contains(".GetDC"), e.ToString()));
            Assert.Contains(errors, e => e.StackTrace.Contains("BinaryCheckBox.DrawCheckBox"));
            Assert.Contains(errors, e => e.StackTrace.Contains("BinaryRadioButton.DrawRadioCircle"));
        }

        [Fact]
        public void AboutBoxOpensWithItsTextAndClosesOnOk()
        {
            // The about form is looked up by name in the controls' assembly and created through
            // reflection.
            Type aboutType = typeof(BinaryCheckBox).Assembly.GetType("Dorralor.WinFormControls.AboutForm");
            using (var about = (Form)Activator.CreateInstance(aboutType))
            {
                about.Show();
                Application.DoEvents();

                // label4 is a private field and can only be read through reflection.
                var label4 = (Label)aboutType.GetField("label4", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(about);
                Assert.NotEqual("", about.Text);
                // Ten non-empty lines; blank lines are dropped before counting.
                Assert.Equal(10, label4.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);

                ((Button)about.CancelButton).PerformClick();
                // Lets the click's close run before Visible is checked.
                Application.DoEvents();
                Assert.False(about.Visible);
            }
        }
    }
}
