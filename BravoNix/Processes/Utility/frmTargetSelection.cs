using System;
using System.Drawing;
using System.Windows.Forms;
using Talvenia.Messages;

namespace BravoNix.Processes.Utility
{
    /// <summary>
    /// Lets the user choose whom the message goes to, from the targets the SymetroControl service
    /// says the user can create for these recipients, with the recipient counts beside them.
    /// </summary>
    public class frmTargetSelection : Form
    {
        private readonly CheckedListBox lstTargets = new CheckedListBox { Name = "lstTargets", Location = new Point(12, 36), Size = new Size(296, 100), CheckOnClick = true };

        public frmTargetSelection(UserVariables userVariables, object[] availableTargets, BravoNix.Entities.Devices devices, int numberOfDoctorCompanions, int numberOfContacts, int numberOfStaffMembers)
        {
            Text = Talvenia.General.SystemRes.SystemCaption + ((devices & BravoNix.Entities.Devices.EMail) == BravoNix.Entities.Devices.EMail ? " - Send an email" : " - Send a text");
            Name = "frmTargetSelection";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 180);

            Controls.Add(new Label { Name = "lblCounts", Location = new Point(12, 12), AutoSize = true,
                Text = string.Format("Students: {0}   Contacts: {1}   Staff: {2}", numberOfDoctorCompanions, numberOfContacts, numberOfStaffMembers) });
            // The service sends each target as its name or number.
            foreach (object target in availableTargets)
            {
                lstTargets.Items.Add(Enum.Parse(typeof(Targets), target.ToString()));
            }
            lstTargets.SetItemChecked(0, true);
            Controls.Add(lstTargets);

            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 145) };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 145) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The checked targets joined into one Targets value; the first offered one if none is checked.
        /// </summary>
        public Targets GetTargets()
        {
            if (lstTargets.CheckedItems.Count == 0)
            {
                return (Targets)lstTargets.Items[0];
            }
            int targets = 0;
            foreach (Targets target in lstTargets.CheckedItems)
            {
                targets |= (int)target;
            }
            return (Targets)targets;
        }
    }
}
