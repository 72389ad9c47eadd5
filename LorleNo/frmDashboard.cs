using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorleNo
{
    /// <summary>
    /// The main window: its menu is built from MenuData rows, and each row opens the screen its ScreenFormName names.
    /// </summary>
    public class frmDashboard : Form
    {
        private readonly MenuStrip mnuMain = new MenuStrip();
        private readonly UserVariables mUV;

        public frmDashboard(IEnumerable<MenuData> menuRows, UserVariables userVariables)
        {
            mUV = userVariables;
            Text = "Talvenia";
            Name = "frmDashboard";
            ClientSize = new Size(800, 500);
            StartPosition = FormStartPosition.CenterScreen;

            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (s, e) => Close()) { Name = "mnuExit" });
            mnuMain.Items.Add(file);

            List<MenuData> rows = menuRows.ToList();
            foreach (MenuData heading in rows.Where(r => r.ParentId == 0).OrderBy(r => r.SortOrder))
            {
                ToolStripMenuItem headingItem = new ToolStripMenuItem(heading.Description);
                foreach (MenuData row in rows.Where(r => r.ParentId == heading.ItemId).OrderBy(r => r.SortOrder))
                {
                    MenuData screen = row;
                    headingItem.DropDownItems.Add(new ToolStripMenuItem(row.Description, null, (s, e) => OpenScreen(screen)) { Name = row.ScreenFormName });
                }
                mnuMain.Items.Add(headingItem);
            }

            MainMenuStrip = mnuMain;
            Controls.Add(mnuMain);
        }

        /// <summary>
        /// Creates the form named by the row's ScreenFormName, handing it the UserVariables, and shows it over the main window.
        /// </summary>
        public Form OpenScreen(MenuData row)
        {
            Type screenType = GetType().Assembly.GetTypes().First(t => t.Name == row.ScreenFormName && typeof(Form).IsAssignableFrom(t));
            Form screen = (Form)Activator.CreateInstance(screenType, mUV);
            screen.Show(this);
            return screen;
        }
    }
}
