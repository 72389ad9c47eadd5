using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LorleNo.Screens.Components;
using Talvenia.Entities;

namespace LorleNo
{
    /// <summary>
    /// The replies inbox: lists the replies received in a date range, shows a reply's body, marks it read,
    /// deletes the selected replies and sets their reply type, all through InboundMessageProcessor.
    /// </summary>
    public class frmInboundMessages : Form
    {
        /// <summary>
        /// Which replies the screen lists; sent to the server as a number.
        /// </summary>
        public enum InboundMessagesScreenType
        {
            /// <summary>
            /// These values are also the combo's item indexes, because ScreenType casts
            /// SelectedIndex.
            /// </summary>
            AllResponses = 0,
            ProcessResponses = 1
        }

        private readonly UserVariables mUV;
        private readonly InboundMessageProcessor processor;
        private readonly DataTable replies = new DataTable("Replies");

        private readonly Label lblFrom = new Label();
        private readonly DateTimePicker dtpStart = new DateTimePicker();
        private readonly Label lblTo = new Label();
        private readonly DateTimePicker dtpEnd = new DateTimePicker();
        private readonly ComboBox cboScreenType = new ComboBox();
        private readonly Label lblFilter = new Label();
        private readonly TextBox txtFilter = new TextBox();
        private readonly Button cmdList = new Button();
        private readonly CommonDataGrid grdReplies = new CommonDataGrid();
        private readonly TextBox txtBody = new TextBox();
        private readonly Button cmdDelete = new Button();
        private readonly Button cmdAttendance = new Button();
        private readonly Button cmdProcessed = new Button();
        private readonly Button cmdClose = new Button();

        public frmInboundMessages(UserVariables uvInfo)
        {
            mUV = uvInfo;
            processor = InboundMessageProcessor.GetInstance(mUV);
            replies.Columns.Add("ID", typeof(long));
            replies.Columns.Add("Received", typeof(DateTime));
            replies.Columns.Add("From");
            replies.Columns.Add("About");
            replies.Columns.Add("Message type", typeof(int));
            replies.Columns.Add("Reply type", typeof(int));
            replies.Columns.Add("Read");
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "frmInboundMessages";
            Text = "Inbound replies";
            ClientSize = new Size(760, 500);
            StartPosition = FormStartPosition.CenterParent;

            lblFrom.SetBounds(12, 15, 40, 20);
            lblFrom.Text = "From:";
            dtpStart.Name = "dtpStart";
            dtpStart.Format = DateTimePickerFormat.Short;
            dtpStart.SetBounds(52, 12, 100, 20);
            dtpStart.Value = DateTime.Today.AddDays(-7);
            lblTo.SetBounds(160, 15, 26, 20);
            lblTo.Text = "To:";
            dtpEnd.Name = "dtpEnd";
            dtpEnd.Format = DateTimePickerFormat.Short;
            dtpEnd.SetBounds(188, 12, 100, 20);
            dtpEnd.Value = DateTime.Today;
            cboScreenType.Name = "cboScreenType";
            cboScreenType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboScreenType.SetBounds(298, 12, 130, 20);
            cboScreenType.Items.AddRange(new object[] { "All replies", "Replies to process" });
            cboScreenType.SelectedIndex = 0;
            lblFilter.SetBounds(436, 15, 66, 20);
            lblFilter.Text = "Reg/Year:";
            txtFilter.Name = "txtFilter";
            txtFilter.SetBounds(504, 12, 80, 20);
            cmdList.Name = "cmdList";
            cmdList.SetBounds(594, 10, 80, 24);
            cmdList.Text = "&List";
            cmdList.Click += (s, e) => ListReplies();

            grdReplies.Name = "grdReplies";
            grdReplies.SetBounds(12, 44, 736, 220);
            grdReplies.ReadOnly = true;
            grdReplies.AllowSorting = false;
            grdReplies.CaptionVisible = false;
            grdReplies.onClick = ShowCurrentReply;
            grdReplies.onNavigation = ShowCurrentReply;

            txtBody.Name = "txtBody";
            txtBody.SetBounds(12, 272, 736, 176);
            txtBody.Multiline = true;
            txtBody.ReadOnly = true;
            txtBody.ScrollBars = ScrollBars.Vertical;

            cmdDelete.Name = "cmdDelete";
            cmdDelete.SetBounds(12, 460, 130, 28);
            cmdDelete.Text = "&Delete selected";
            cmdDelete.Click += (s, e) => RunOnSelection(processor.DeleteSelectedMessages);
            cmdAttendance.Name = "cmdAttendance";
            cmdAttendance.SetBounds(150, 460, 170, 28);
            cmdAttendance.Text = "&Attendance / not attendance";
            cmdAttendance.Click += (s, e) => RunOnSelection(() => processor.ToggleAttendanceNotAttendance(ScreenType));
            cmdProcessed.Name = "cmdProcessed";
            cmdProcessed.SetBounds(328, 460, 170, 28);
            cmdProcessed.Text = "&Processed / not processed";
            cmdProcessed.Click += (s, e) => RunOnSelection(ToggleProcessed);
            cmdClose.Name = "cmdClose";
            cmdClose.SetBounds(668, 460, 80, 28);
            cmdClose.Text = "&Close";
            cmdClose.Click += (s, e) => Close();

            Controls.AddRange(new Control[] { lblFrom, dtpStart, lblTo, dtpEnd, cboScreenType, lblFilter, txtFilter, cmdList, grdReplies, txtBody, cmdDelete, cmdAttendance, cmdProcessed, cmdClose });
        }

        private InboundMessagesScreenType ScreenType
        {
            // Relies on the item order set in InitializeComponent matching the enum values. With
            // DropDownList and index 0 chosen there, the index never returns to -1.
            get { return (InboundMessagesScreenType)cboScreenType.SelectedIndex; }
        }

        /// <summary>
        /// Lists the replies of the chosen date range from the server.
        /// </summary>
        public void ListReplies()
        {
            // Only the dates are sent, so the time of day is dropped, and the filter is trimmed.
            processor.GetResponsesFromDatabase(dtpStart.Value.Date, dtpEnd.Value.Date, ScreenType, txtFilter.Text.Trim());
            txtBody.Text = "";
            FillGrid();
        }

        private void FillGrid()
        {
            // Unbound while the rows change: under Mono, a bound DataGrid that moves its current row as rows are added
            // fails inside its CurrentCell setter and from then on ignores every click.
            grdReplies.SetDataBinding(null, "");
            // Rows are rebuilt in processor.Responses order, and the ID column maps each row back
            // to its Response.
            replies.Rows.Clear();
            foreach (Response r in processor.Responses)
            {
                replies.Rows.Add(r.InboundMessageID, r.Received, r.From, r.Member, r.MessageTypeID, r.ReplyTypeID, ReadText(r));
            }
            grdReplies.SetDataBinding(replies, "");
        }

        private static string ReadText(Response r)
        {
            return r.EverLoaded ? "Yes" : "";
        }

        private Response CurrentReply
        {
            get
            {
                int row = grdReplies.CurrentRowIndex;
                // The grid row index is used as the table row index. This holds only because
                // sorting is off and the table has no view order or filter. A row outside the
                // table, or -1, gives null.
                return row >= 0 && row < replies.Rows.Count ? processor.Responses.Get((long)replies.Rows[row]["ID"]) : null;
            }
        }

        /// <summary>
        /// Shows the current reply's body, loading it on first view, and marks the reply read.
        /// </summary>
        private void ShowCurrentReply()
        {
            Response r = CurrentReply;
            if (r == null) return;
            // Passed by ref, so the lines below use whatever Response GetBody leaves in r.
            processor.GetBody(ref r);
            processor.MarkAsRead(r.InboundMessageID);
            txtBody.Text = r.MessageBody;
            // Only the Read cell changes instead of a refill, so the current row and the selection
            // stay in place.
            replies.Rows[grdReplies.CurrentRowIndex]["Read"] = ReadText(r);
            grdReplies.Invalidate();
        }

        /// <summary>
        /// Marks the rows selected in the grid (or else the current row) as the processor's selection, runs the action
        /// and lists what is left.
        /// </summary>
        private void RunOnSelection(Action action)
        {
            // Cleared first so an earlier selection never carries into this action.
            processor.Responses.ClearSelection();
            for (int row = 0; row < replies.Rows.Count; row++)
            {
                if (grdReplies.IsSelected(row))
                {
                    processor.Responses.SelectResponse((long)replies.Rows[row]["ID"]);
                }
            }
            // When no row is highlighted, the current row alone is acted on. With no current row
            // either, nothing runs.
            if (processor.Responses.SelectedResponses.Count == 0 && CurrentReply != null)
            {
                CurrentReply.Selected = true;
            }
            if (processor.Responses.SelectedResponses.Count == 0) return;
            action();
            txtBody.Text = "";
            // Refilled because the action may have deleted replies or changed their types.
            FillGrid();
        }

        /// <summary>
        /// Attendance replies (types 2 and 3) toggle between to-process and processed; others between 1 and 4.
        /// </summary>
        private void ToggleProcessed()
        {
            // The first selected reply's type picks the toggle for the whole selection. For
            // example, if the first is type 2, the attendance toggle runs even when a type 1 reply
            // is also selected. RunOnSelection guarantees at least one entry.
            int replyType = processor.Responses.SelectedResponses[0].ReplyTypeID;
            if (replyType == 2 || replyType == 3)
            {
                processor.ToggleAttendanceProcessedNotProcessed();
            }
            else
            {
                processor.ToggleProcessedNotProcessedForNonAttendanceMessages();
            }
        }
    }
}
