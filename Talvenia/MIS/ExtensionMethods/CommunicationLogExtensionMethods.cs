/*
 * Writes a batch of communication log items to SYMETRO, stopping with an alert when no item has a
 * SYMETRO contact. Contacts outside SYMETRO are shown grouped for the user, who can cancel the
 * whole write by answering No. Each item is then written in turn, and inbound items touching
 * several contacts or students first go through a dialog that can change or skip them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Talvenia.General;
using Talvenia.Messages;

namespace Talvenia.MIS.ExtensionMethods
{
    public static class CommunicationLogExtensionMethods
    {
        public static bool WriteToCommsLog(this IList<CommunicationLog> logItems, out string validationErrors)
        {
            var result = false;
            validationErrors = string.Empty;
            if (!logItems.SelectMany(n => n.Communicatees).Any())
            {
                Talvenia.General.MessageBox.ShowSimpleAlertBox("Sorry, no SYMETRO contacts could be found for this message. No communication log records have been written to SYMETRO.");
                return false;
            }
            if (logItems.SelectMany(n => n.NonSymetroCommunacatees).Any())
            {
                var nonSymetroCommunacatees = logItems.SelectMany(n => n.NonSymetroCommunacatees).ToList();
                // Groups by user name, SCMs name and form, and joins each group's descriptions as
                // bullet lines, so one communicatee with two entries shows one heading over two
                // bullets.
                var groupedCommunacatees = nonSymetroCommunacatees.GroupBy(p => p.UsersName + " (" + p.SCMsName + " - " + p.strForm + ") ",
                    p => "  • " + p.Description,
                    (key, g) => new { Communicatee = key, Description = g.Aggregate((a, b) => a + Environment.NewLine + b) })
                    .OrderBy(a => a.Communicatee)
                    .ToList();

                var form = new frmShowNonSymetroCommunicatees(groupedCommunacatees);
                if (form.ShowDialog() == DialogResult.No)
                {
                    return false;
                }
            }

            foreach (var logItem in logItems)
            {
                if (logItem.Direction == Direction.Inbound && (logItem.Communicatees.Count > 1 || logItem.Communicatees.SelectMany(s => s.Students).Count() > 1))
                {
                    var saveToCommsLogDialog = new frmSaveToCommsLog(logItem);
                    if (saveToCommsLogDialog.ShowDialog() != DialogResult.OK)
                    {
                        continue;
                    }
                    // Writes the dialog's log item, not the one passed in; a dialog closed without
                    // OK skips the item.
                    result = GetData.SYMETRODataInterface.WriteToSYMETROCommsLog(saveToCommsLogDialog.cl, out validationErrors);
                    continue;
                }
                result = GetData.SYMETRODataInterface.WriteToSYMETROCommsLog(logItem, out validationErrors);
            }

            // Holds the outcome and validation errors of the last item written; earlier outcomes
            // are overwritten.
            return result;
        }
    }
}
