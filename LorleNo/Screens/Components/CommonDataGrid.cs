/*
 * Extends the WinForms DataGrid so callers can react to Up/Down arrow presses and clicks through
 * two optional callback fields, each invoked after the base handling.
 */
using System;
using System.Windows.Forms;

namespace LorleNo.Screens.Components
{
    public class CommonDataGrid : DataGrid
    {
        public Action onNavigation;
        public Action onClick;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            var code = e.KeyCode;
            if (code == Keys.Up || code == Keys.Down)
            {
                if(onNavigation != null)
                    onNavigation();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (onClick != null)
                onClick();
        }

        /// <summary>
        /// Claiming Up and Down as input keys keeps them from being consumed as dialog navigation,
        /// so they reach OnKeyDown and fire onNavigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Up || keyData == Keys.Down)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }
    }
}
