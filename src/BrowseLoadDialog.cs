/*
 * Collects a list of database paths and scan options for the caller. The caller sets the public
 * properties before showing the form. Load copies them into the controls and into a private
 * working list. Browse, Add and Remove edit that list and the list box together, and OK writes the
 * list and the control values back to the properties. The working list and the list box are kept
 * in step by index, which Remove depends on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using vsoftware_comman_api;

namespace IxroVio
{
    /// <summary>
    /// Chooses the NSF databases to open: picked with a file dialog or typed (a path on the server
    /// when a Domino server is given), with the options of the scan. OK hands the list back in
    /// sourceFileListData and leaves CancelProcess false; Cancel or closing sets it true.
    /// </summary>
    public class BrowseLoadDialog : Form
    {
        public Product pd { get; set; }
        public List<sourceFileList> sourceFileListData { get; set; }
        public bool showpredefineFolder { get; set; }
        public bool extactBodyByDXL { get; set; }
        /// <summary>
        /// Starts true, so a close that never runs an OK or Cancel handler still reports the dialog
        /// as cancelled.
        /// </summary>
        public bool CancelProcess { get; set; } = true;
        public string tempPath { get; set; }
        public string DominoServer { get; set; }

        /// <summary>
        /// Working list in which entry i matches list-box item i. Load replaces it with a copy of
        /// the caller's list.
        /// </summary>
        private List<sourceFileList> files = new List<sourceFileList>();

        private Label label1;
        private ListBox listBoxFiles;
        private TextBox textBoxPath;
        private Button buttonAdd;
        private Button buttonBrowse;
        private Button buttonRemove;
        private Label label2;
        private TextBox textBoxServer;
        private CheckBox checkBoxPredefine;
        private CheckBox checkBoxDXL;
        private Label label3;
        private TextBox textBoxTemp;
        private Button buttonOK;
        private Button buttonCancel;

        public BrowseLoadDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.listBoxFiles = new ListBox();
            this.textBoxPath = new TextBox();
            this.buttonAdd = new Button();
            this.buttonBrowse = new Button();
            this.buttonRemove = new Button();
            this.label2 = new Label();
            this.textBoxServer = new TextBox();
            this.checkBoxPredefine = new CheckBox();
            this.checkBoxDXL = new CheckBox();
            this.label3 = new Label();
            this.textBoxTemp = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Size = new System.Drawing.Size(440, 20);
            this.label1.Text = "NSF files to open";
            // 
            // listBoxFiles
            // 
            this.listBoxFiles.Location = new System.Drawing.Point(12, 32);
            this.listBoxFiles.Size = new System.Drawing.Size(440, 150);
            this.listBoxFiles.Name = "listBoxFiles";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(462, 32);
            this.buttonBrowse.Size = new System.Drawing.Size(90, 27);
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new System.Drawing.Point(462, 65);
            this.buttonRemove.Size = new System.Drawing.Size(90, 27);
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(12, 192);
            this.textBoxPath.Size = new System.Drawing.Size(440, 23);
            this.textBoxPath.Name = "textBoxPath";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(462, 190);
            this.buttonAdd.Size = new System.Drawing.Size(90, 27);
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 230);
            this.label2.Size = new System.Drawing.Size(150, 20);
            this.label2.Text = "Domino server (optional)";
            // 
            // textBoxServer
            // 
            this.textBoxServer.Location = new System.Drawing.Point(170, 227);
            this.textBoxServer.Size = new System.Drawing.Size(282, 23);
            this.textBoxServer.Name = "textBoxServer";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 262);
            this.label3.Size = new System.Drawing.Size(150, 20);
            this.label3.Text = "Temp folder (optional)";
            // 
            // textBoxTemp
            // 
            this.textBoxTemp.Location = new System.Drawing.Point(170, 259);
            this.textBoxTemp.Size = new System.Drawing.Size(282, 23);
            this.textBoxTemp.Name = "textBoxTemp";
            // 
            // checkBoxPredefine
            // 
            this.checkBoxPredefine.Location = new System.Drawing.Point(12, 292);
            this.checkBoxPredefine.Size = new System.Drawing.Size(440, 22);
            this.checkBoxPredefine.Text = "Show predefined folders";
            this.checkBoxPredefine.Name = "checkBoxPredefine";
            // 
            // checkBoxDXL
            // 
            this.checkBoxDXL.Location = new System.Drawing.Point(12, 318);
            this.checkBoxDXL.Size = new System.Drawing.Size(440, 22);
            this.checkBoxDXL.Text = "Extract body by DXL";
            this.checkBoxDXL.Name = "checkBoxDXL";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(366, 352);
            this.buttonOK.Size = new System.Drawing.Size(90, 27);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(462, 352);
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // BrowseLoadDialog
            // 
            this.ClientSize = new System.Drawing.Size(564, 391);
            this.Controls.AddRange(new Control[] { this.label1, this.listBoxFiles, this.buttonBrowse, this.buttonRemove,
                this.textBoxPath, this.buttonAdd, this.label2, this.textBoxServer, this.label3, this.textBoxTemp,
                this.checkBoxPredefine, this.checkBoxDXL, this.buttonOK, this.buttonCancel });
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = "Open NSF Files";
            this.Load += new EventHandler(this.BrowseLoadDialog_Load);
        }

        private void BrowseLoadDialog_Load(object sender, EventArgs e)
        {
            // The caller's list is only replaced on OK, so Cancel leaves it as it was.
            if (sourceFileListData != null)
            {
                files = new List<sourceFileList>(sourceFileListData);
            }
            // Fills the list box in the same order as files, so the indexes of the two lists line
            // up.
            foreach (sourceFileList file in files)
            {
                listBoxFiles.Items.Add(file.FilePath);
            }
            textBoxServer.Text = DominoServer;
            textBoxTemp.Text = tempPath;
            checkBoxPredefine.Checked = showpredefineFolder;
            checkBoxDXL.Checked = extactBodyByDXL;
        }

        /// <summary>
        /// Adds one database. FileName is the file's name without ".nsf", cut at "\" or "/"
        /// whichever the path uses, since the migration windows match it against mailbox names.
        /// </summary>
        private void AddFile(string path)
        {
            sourceFileList file = new sourceFileList();
            file.FilePath = path;
            // For "D:\mail\archive.nsf" the cut leaves "archive.nsf", and the name becomes
            // "archive". "mail/archive.nsf" gives the same result. With no separator at all,
            // LastIndexOfAny returns -1, so Substring(0) keeps the whole string.
            file.FileName = Path.GetFileNameWithoutExtension(path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1));
            files.Add(file);
            listBoxFiles.Items.Add(path);
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Lotus Notes Database (*.nsf)|*.nsf|All Files (*.*)|*.*";
                dialog.Multiselect = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string path in dialog.FileNames)
                    {
                        AddFile(path);
                    }
                }
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Text that is empty or only whitespace is ignored. Paths already in the list are not
            // checked for, so adding one again gives a second entry.
            if (!string.IsNullOrEmpty(textBoxPath.Text.Trim()))
            {
                AddFile(textBoxPath.Text.Trim());
                textBoxPath.Text = "";
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            int index = listBoxFiles.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected. Removing the same index from both
            // lists keeps them aligned.
            if (index >= 0)
            {
                files.RemoveAt(index);
                listBoxFiles.Items.RemoveAt(index);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An empty list keeps the dialog open. The message title falls back to the form
            // caption when pd is not set.
            if (files.Count == 0)
            {
                MessageBox.Show("Please add at least one NSF file.", pd != null ? pd.pd_title : Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The caller receives the working list itself, not a copy.
            sourceFileListData = files;
            DominoServer = textBoxServer.Text.Trim();
            tempPath = textBoxTemp.Text.Trim();
            showpredefineFolder = checkBoxPredefine.Checked;
            extactBodyByDXL = checkBoxDXL.Checked;
            // This is the only place that clears the flag, so the caller can read false as "OK was
            // pressed with at least one file".
            CancelProcess = false;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CancelProcess = true;
            Close();
        }
    }
}
