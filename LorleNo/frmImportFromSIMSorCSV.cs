using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace LorleNo
{
    /// <summary>
    /// Imports school members and groups from a CSV file: choose the file, run
    /// ImportMembersAndGroupsWorker, show its stage and progress, then its result.
    /// </summary>
    public class frmImportFromSIMSorCSV : Form
    {
        private readonly UserVariables mUV;
        private ImportMembersAndGroupsWorker worker;

        private readonly Label lblExplain = new Label();
        private readonly Label lblFile = new Label();
        private readonly TextBox txtFileName = new TextBox();
        private readonly Button cmdBrowse = new Button();
        private readonly Button cmdImport = new Button();
        private readonly Button cmdCancel = new Button();
        private readonly Label lblStage = new Label();
        private readonly Label lblStatus = new Label();
        private readonly ProgressBar prgImport = new ProgressBar();
        private readonly TextBox txtResult = new TextBox();

        public frmImportFromSIMSorCSV(UserVariables uvInfo)
        {
            mUV = uvInfo;
            InitializeComponent();
        }

        /// <summary>The worker's result: a message, or the question and log path when the CSV checks fail.</summary>
        public object Result { get; private set; }

        private void InitializeComponent()
        {
            Name = "frmImportFromSIMSorCSV";
            Text = "Import members and groups from a CSV file";
            ClientSize = new Size(560, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            lblExplain.SetBounds(12, 12, 536, 48);
            lblExplain.Text = "Each row of the file holds six columns: MIS ID, forename, surname, registration group, year group and role "
                + "(Student, Teacher, Support Staff, Governor...). At most 4000 rows.";
            lblFile.SetBounds(12, 70, 60, 20);
            lblFile.Text = "CSV file:";
            txtFileName.Name = "txtFileName";
            txtFileName.SetBounds(76, 68, 380, 20);
            cmdBrowse.Name = "cmdBrowse";
            cmdBrowse.SetBounds(464, 66, 84, 24);
            cmdBrowse.Text = "&Browse...";
            cmdBrowse.Click += cmdBrowse_Click;

            lblStage.Name = "lblStage";
            lblStage.SetBounds(12, 104, 536, 20);
            lblStatus.Name = "lblStatus";
            lblStatus.SetBounds(12, 126, 536, 20);
            prgImport.Name = "prgImport";
            prgImport.SetBounds(12, 150, 536, 20);
            txtResult.Name = "txtResult";
            txtResult.SetBounds(12, 180, 536, 100);
            txtResult.Multiline = true;
            txtResult.ReadOnly = true;

            cmdImport.Name = "cmdImport";
            cmdImport.SetBounds(372, 292, 84, 26);
            cmdImport.Text = "&Import";
            cmdImport.Click += cmdImport_Click;
            cmdCancel.Name = "cmdCancel";
            cmdCancel.SetBounds(464, 292, 84, 26);
            cmdCancel.Text = "&Close";
            cmdCancel.Click += cmdCancel_Click;

            Controls.AddRange(new Control[] { lblExplain, lblFile, txtFileName, cmdBrowse, lblStage, lblStatus, prgImport, txtResult, cmdImport, cmdCancel });
            AcceptButton = cmdImport;
        }

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*", Title = "Choose the CSV file to import" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK) txtFileName.Text = dlg.FileName;
            }
        }

        private void cmdImport_Click(object sender, EventArgs e)
        {
            StartImport(txtFileName.Text);
        }

        /// <summary>
        /// Runs the worker on the file; the screen shows its progress and, when it ends, its result.
        /// </summary>
        public void StartImport(string fileName)
        {
            // A second start while the worker is busy is ignored. Without this, a new worker would
            // run beside the old one, and both would write to this form.
            if (worker != null && worker.IsBusy) return;
            Result = null;
            txtResult.Text = "";
            // These controls stay locked until RunWorkerCompleted restores them, and Close reads
            // "Cancel" meanwhile.
            cmdImport.Enabled = false;
            cmdBrowse.Enabled = false;
            cmdCancel.Text = "&Cancel";
            // A fresh worker for each run, so a finished worker's handlers never fire for the new
            // one.
            worker = new ImportMembersAndGroupsWorker(mUV, Application.StartupPath);
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync(fileName);
        }

        /// <summary>True while the worker runs.</summary>
        public bool IsImporting
        {
            get { return worker != null && worker.IsBusy; }
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum. With
            // the default 0..100, a report of 105 shows as 100 and -3 shows as 0.
            prgImport.Value = Math.Max(prgImport.Minimum, Math.Min(prgImport.Maximum, e.ProgressPercentage));
            lblStage.Text = "Stage: " + worker.CurrentStage;
            lblStatus.Text = e.UserState as string ?? "";
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cmdImport.Enabled = true;
            cmdBrowse.Enabled = true;
            cmdCancel.Text = "&Close";
            // On cancel, Result stays null, as set in StartImport.
            if (e.Cancelled)
            {
                lblStatus.Text = "The import was cancelled.";
                return;
            }
            // A worker exception becomes its message, so Result is a string in that case too.
            Result = e.Error == null ? e.Result : e.Error.Message;

            string[] question = Result as string[];
            // A string[] means the CSV checks failed: [0] is the question and [1] the log path,
            // which is opened on Yes.
            if (question != null)
            {
                txtResult.Text = question[0];
                if (Talvenia.General.MessageBox.ShowYesNoAlertBox(this, question[0]) == DialogResult.Yes)
                {
                    Process.Start(question[1]);
                }
            }
            else if (Result != null)
            {
                txtResult.Text = Result.ToString();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // While importing, this button only asks the worker to stop and the form stays open.
            if (IsImporting)
            {
                worker.CancelAsync();
            }
            else
            {
                Close();
            }
        }
    }
}
