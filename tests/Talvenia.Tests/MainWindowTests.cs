using System.Windows.Forms;
using LorleNo;
using Xunit;

namespace Talvenia.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensWithItsMenu()
        {
            using (frmDashboard window = new frmDashboard(Program.MenuRows, new UserVariables()))
            {
                window.Show();
                // DoEvents lets the shown form handle its pending messages before Visible and the
                // menu are checked.
                Application.DoEvents();
                Assert.True(window.Visible);
                Assert.Equal("Talvenia", window.Text);
                Assert.NotNull(((ToolStripMenuItem)window.MainMenuStrip.Items[0]).DropDownItems["mnuExit"]);
            }
        }
    }
}
