/*
 * Exports the checked folders of loaded Notes databases to .eml files on disk. The caller supplies
 * the source files with their folder lists, the tree view whose checked nodes pick the folders,
 * and the SQL data used for CN-to-SMTP translation. Load flattens the tree into a node list that
 * CheckFolderForSave searches by FullPath. Export checks the destination and the selection, then
 * runs LoadData on a BackgroundWorker. LoadData walks each file and each checked folder, turns
 * each view entry into a MAPI message through NotesMailItems, saves it, and reports progress to
 * the UI thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using vsoftware_comman_api;

namespace IxroVio
{
    /// <summary>
    /// Export Mailbox: saves every entry of each checked folder of each loaded NSF file as
    /// &lt;destination&gt;\&lt;NSF name&gt;\&lt;folder path&gt;\&lt;n&gt;.eml.
    /// </summary>
    public class ExportData : Form
    {
        public string SoftwareAs { get; set; }
        public vsoftware_comman_api.Product pd { get; set; }
        public List<clsFolderList> FolderList { get; set; }
        public List<sourceFileList> sourceFileListData { get; set; }
        public string tempPath { get; set; }
        public TreeView treeView { get; set; }
        public List<NSSMTPCN> nscnList { get; set; }
        public SQLData sqldata { get; set; }
        /// <summary>
        /// Set on the UI thread by the Cancel button and read by the worker between files, folders
        /// and entries. It is reset at the start of each run.
        /// </summary>
        private bool cancel_process = false;
        /// <summary>
        /// Filled once in Load. Nodes with the same FullPath can appear more than once, and lookups
        /// take the first match.
        /// </summary>
        List<TreeNode> ListTreeNode = new List<TreeNode>();

        private Label label1;
        private TextBox textBoxDestination;
        private Button buttonBrowse;
        private CheckBox checkBoxCNAddress;
        private ProgressBar progressBar1;
        private Label toolStripStatusL1;
        private Button buttonExport;
        private Button buttonCancel;

        public ExportData()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.textBoxDestination = new TextBox();
            this.buttonBrowse = new Button();
            this.checkBoxCNAddress = new CheckBox();
            this.progressBar1 = new ProgressBar();
            this.toolStripStatusL1 = new Label();
            this.buttonExport = new Button();
            this.buttonCancel = new Button();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(110, 20);
            this.label1.Text = "Destination Folder :";
            // 
            // textBoxDestination
            // 
            this.textBoxDestination.Location = new System.Drawing.Point(125, 12);
            this.textBoxDestination.Size = new System.Drawing.Size(310, 20);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(441, 10);
            this.buttonBrowse.Size = new System.Drawing.Size(75, 24);
            this.buttonBrowse.Text = "Browse";
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // checkBoxCNAddress
            // 
            this.checkBoxCNAddress.Location = new System.Drawing.Point(125, 42);
            this.checkBoxCNAddress.Size = new System.Drawing.Size(310, 20);
            this.checkBoxCNAddress.Text = "Translate CN Address to SMTP Address";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 74);
            this.progressBar1.Size = new System.Drawing.Size(504, 18);
            // 
            // toolStripStatusL1
            // 
            this.toolStripStatusL1.Location = new System.Drawing.Point(12, 98);
            this.toolStripStatusL1.Size = new System.Drawing.Size(504, 20);
            // 
            // buttonExport
            // 
            this.buttonExport.Location = new System.Drawing.Point(360, 126);
            this.buttonExport.Size = new System.Drawing.Size(75, 27);
            this.buttonExport.Text = "Export";
            this.buttonExport.Click += new EventHandler(this.buttonExport_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(441, 126);
            this.buttonCancel.Size = new System.Drawing.Size(75, 27);
            this.buttonCancel.Text = "Exit";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // ExportData
            // 
            this.ClientSize = new System.Drawing.Size(528, 165);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxDestination);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.checkBoxCNAddress);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.toolStripStatusL1);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Export Mailbox";
            this.Load += new EventHandler(this.ExportData_Load);
        }

        private void ExportData_Load(object sender, EventArgs e)
        {
            // As in the migration forms, only nodes below the roots are collected, so a
            // top-level node is never taken as a folder to save.
            foreach (TreeNode node in treeView.Nodes)
            {
                BuildTreeNodeList(node);
            }
        }

        /// <summary>
        /// Depth-first: each node is added before its own children, so the list follows the tree's
        /// display order.
        /// </summary>
        private void BuildTreeNodeList(TreeNode Node)
        {
            foreach (TreeNode TN in Node.Nodes)
            {
                ListTreeNode.Add(TN);
                BuildTreeNodeList(TN);
            }
        }

        /// <summary>
        /// The first node with this FullPath decides, as in the migration forms.
        /// </summary>
        private bool CheckFolderForSave(string fullpath)
        {
            // A linear scan on every call. It runs for each folder both in the Export check and
            // again in the worker.
            var node = ListTreeNode.FirstOrDefault(n => n.FullPath == fullpath);
            return node != null && node.Checked;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxDestination.Text = dialog.SelectedPath;
                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // During a run the button reads "Cancel" and only sets the flag that the worker
            // checks before each folder and each item.
            if (buttonCancel.Text == "Cancel")
            {
                cancel_process = true;
                return;
            }
            Close();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxDestination.Text))
            {
                MessageBox.Show("Please select the destination folder.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Uses the same skip rules as the worker: files with a null FolderList and folders
            // without a TreeNode count as unchecked. If nothing qualifies, no worker is started.
            if (!sourceFileListData.Any(s => s.FolderList != null && s.FolderList.Any(f => f.TreeNode != null && CheckFolderForSave(f.TreeNode.FullPath))))
            {
                MessageBox.Show("Please check at least one folder to export.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (checkBoxCNAddress.Checked)
            {
                // The list is fetched on the UI thread before the worker starts, and the worker
                // reads it through nscnList. When the box is unchecked, nscnList is left as it
                // was, and the translate flag passed to the worker is false.
                nscnList = sqldata.GetSTMPCNList();
            }
            cancel_process = false;
            buttonExport.Enabled = false;
            buttonCancel.Text = "Cancel";
            // No completion handler is attached. LoadData itself restores the buttons at its end
            // through Invoke.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(this.LoadData);
            // The destination and the checkbox state are passed as arguments, so the worker never
            // reads those controls from its own thread.
            worker.RunWorkerAsync(new object[] { textBoxDestination.Text, checkBoxCNAddress.Checked });
        }

        private void ReportingMessage(string message, int index, int maximum)
        {
            MethodInvoker update = delegate
            {
                toolStripStatusL1.Text = message;
                progressBar1.Maximum = maximum;
                // A ProgressBar throws when Value exceeds Maximum, so the index is clamped. For
                // example, index 5 with maximum 3 sets Value to 3.
                progressBar1.Value = Math.Min(index, maximum);
            };
            // True when called from the worker. Invoke then blocks the worker until the UI thread
            // has applied the update.
            if (InvokeRequired)
            {
                Invoke(update);
            }
            else
            {
                update();
            }
        }

        private void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            var args = (object[])doWorkEventArgs.Argument;
            var destination = (string)args[0];
            var translate_cn_smtp = (bool)args[1];
            int saved = 0;
            foreach (sourceFileList sofList in sourceFileListData)
            {
                // After a cancel, the remaining files are passed over with continue, so the loops
                // still run to the end and the completion message is shown.
                if (sofList.FolderList == null || cancel_process)
                {
                    continue;
                }
                // "C:\data\archive.nsf" gives "archive". The replacement is case-sensitive, so
                // "ARCHIVE.NSF" keeps its extension.
                string storename = Path.GetFileName(sofList.FilePath).Replace(".nsf", "");
                foreach (clsFolderList folder in sofList.FolderList)
                {
                    if (folder.TreeNode == null || !CheckFolderForSave(folder.TreeNode.FullPath) || cancel_process)
                    {
                        continue;
                    }
                    NotesMailItems notesMailItems = new NotesMailItems();
                    notesMailItems.notesDatabase = sofList.notesDatabase;
                    notesMailItems.exporter = sofList.exporter;
                    notesMailItems.extactBodyByDXL = sofList.extactBodyByDXL;
                    notesMailItems.tempPath = tempPath;
                    notesMailItems.importtoGmail = true;
                    notesMailItems.FolderName = folder.FullPath;
                    notesMailItems.translate_cn_smtp = translate_cn_smtp;
                    notesMailItems.nscnList = nscnList;
                    // Cleaned as the migration forms clean it: the source path, "(", ")" and "$"
                    // removed, and empty "\" segments dropped, so "($Inbox)" is saved as Inbox.
                    string folderpath = folder.FullPath.Replace(sofList.FilePath, "");
                    folderpath = folderpath.Replace("(", "").Replace(")", "").Replace("$", "");
                    string folderDir = destination;
                    // With storename "archive" and the cleaned path "\Projects\Alpha", the parts
                    // are archive, Projects and Alpha, and the result is
                    // destination\archive\Projects\Alpha. RemoveEmptyEntries drops doubled or
                    // leading separators.
                    foreach (var part in (storename + "\\" + folderpath).Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        folderDir = Path.Combine(folderDir, part);
                    }
                    Domino.NotesView notesView = sofList.notesDatabase.GetView(folder.FullPath);
                    // A folder whose cleaned path is empty, or that has no view, is skipped before
                    // any directory is created for it.
                    if (string.IsNullOrEmpty(folderpath) || notesView == null)
                    {
                        continue;
                    }
                    Domino.NotesViewEntryCollection entryCollection = notesView.AllEntries;
                    // A null collection counts as 0 entries. The directory below is still created,
                    // so such a folder appears on disk empty.
                    int counter = entryCollection != null ? entryCollection.Count : 0;
                    Directory.CreateDirectory(folderDir);
                    // Entries are 1-based. In "Demo" mode at most 31 entries of a folder are saved.
                    for (int i = 1; i <= counter && !cancel_process; i++)
                    {
                        if (SoftwareAs == "Demo" && i > 31)
                        {
                            break;
                        }
                        try
                        {
                            // The entry position is also the file name. An entry that yields a
                            // null message is not written and leaves a gap in the numbering.
                            Domino.NotesViewEntry notesViewEntry = entryCollection.GetNthEntry(i);
                            Aspose.Email.Mapi.MapiMessage message = notesMailItems.CreateMapiMessage(notesViewEntry);
                            if (message != null)
                            {
                                message.Save(Path.Combine(folderDir, i.ToString() + ".eml"), Aspose.Email.SaveOptions.DefaultEml);
                                // saved counts only the files actually written, summed over all
                                // files and folders of the run.
                                saved = saved + 1;
                                ReportingMessage("Saving Message " + i.ToString() + "/" + counter.ToString() + ": ( " + message.Subject + " )", i, counter);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing entry is reported and the loop moves on to the next one.
                            // The next progress message overwrites this status text.
                            ReportingMessage("Error in " + folderpath + " " + i.ToString() + ": " + ex.Message, i, counter);
                        }
                    }
                }
            }
            // Runs whether the export finished or was cancelled. The caption goes back to "Exit",
            // so the next click closes the form instead of setting the flag.
            MethodInvoker done = delegate
            {
                toolStripStatusL1.Text = (cancel_process ? "Export process has been cancelled: " : "Export process has been completed successfully: ") + saved.ToString() + " items saved";
                progressBar1.Value = 0;
                buttonCancel.Text = "Exit";
                buttonExport.Enabled = true;
            };
            if (InvokeRequired)
            {
                Invoke(done);
            }
            else
            {
                done();
            }
        }
    }
}
