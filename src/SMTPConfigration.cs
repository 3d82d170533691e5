/*
 * Load fills the grid from sqldata, so sqldata must be set before the form is shown. The user
 * edits, adds and deletes rows. Save checks every row before writing anything, replaces the stored
 * table, and only then sets nscnList and closes. A failed check or a database error leaves the
 * form open with the grid unchanged, and Cancel closes without touching the database or nscnList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using vsoftware_comman_api;

namespace IxroVio
{
    /// <summary>
    /// Edits the CN-to-SMTP table: one grid row per entry. Save writes every row through sqldata
    /// and hands the rows back in nscnList.
    /// </summary>
    public class SMTPConfigration : Form
    {
        public List<sourceFileList> sourceFileListData { get; set; }
        public SQLData sqldata { get; set; }
        /// <summary>
        /// Keeps whatever the caller set until a Save succeeds.
        /// </summary>
        public List<NSSMTPCN> nscnList { get; set; }

        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn columnCN;
        private DataGridViewTextBoxColumn columnSMTP;
        private Label label1;
        private Button buttonDelete;
        private Button buttonSave;
        private Button buttonCancel;

        public SMTPConfigration()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.dataGridView1 = new DataGridView();
            this.columnCN = new DataGridViewTextBoxColumn();
            this.columnSMTP = new DataGridViewTextBoxColumn();
            this.buttonDelete = new Button();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Size = new System.Drawing.Size(560, 20);
            this.label1.Text = "CN Address (several Notes names separated by commas) to SMTP Address";
            // 
            // dataGridView1
            // 
            this.columnCN.HeaderText = "CN Address";
            this.columnCN.FillWeight = 60;
            this.columnSMTP.HeaderText = "SMTP Address";
            this.columnSMTP.FillWeight = 40;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.columnCN, this.columnSMTP });
            this.dataGridView1.AllowUserToAddRows = true;
            this.dataGridView1.AllowUserToDeleteRows = true;
            this.dataGridView1.Location = new System.Drawing.Point(12, 32);
            this.dataGridView1.Size = new System.Drawing.Size(560, 260);
            this.dataGridView1.Name = "dataGridView1";
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(12, 302);
            this.buttonDelete.Size = new System.Drawing.Size(90, 27);
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(386, 302);
            this.buttonSave.Size = new System.Drawing.Size(90, 27);
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(482, 302);
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // SMTPConfigration
            // 
            this.ClientSize = new System.Drawing.Size(584, 341);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Mapping CN Address to SMTP Address";
            this.Load += new EventHandler(this.SMTPConfigration_Load);
        }

        private void SMTPConfigration_Load(object sender, EventArgs e)
        {
            // Rows appear in the order they were saved.
            foreach (var row in sqldata.GetSTMPCNList())
            {
                dataGridView1.Rows.Add(row.cn_address, row.smtp_address);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                // The blank row for new entries cannot be removed, so it is skipped.
                if (!row.IsNewRow)
                {
                    dataGridView1.Rows.Remove(row);
                }
            }
        }

        /// <summary>
        /// A row with only one of its two cells filled is named and nothing is saved, so it can
        /// be put right; rows with both cells empty are left out.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited so that its typed value is read.
            dataGridView1.EndEdit();
            var list = new List<NSSMTPCN>();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                // Convert.ToString turns an untouched cell's null into "", so empty cells and
                // cells holding only spaces both count as empty.
                var cn = Convert.ToString(row.Cells[0].Value).Trim();
                var smtp = Convert.ToString(row.Cells[1].Value).Trim();
                if (cn == "" && smtp == "")
                {
                    continue;
                }
                if (cn == "" || smtp == "")
                {
                    // The number shown is 1-based, so Index 2 is reported as Row 3.
                    MessageBox.Show("Row " + (row.Index + 1).ToString() + ": both the CN Address and the SMTP Address are needed.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                list.Add(new NSSMTPCN { cn_address = cn, smtp_address = smtp });
            }
            try
            {
                // Any exception here leaves nscnList unchanged and the form open.
                sqldata.SaveSTMPCNList(list);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            nscnList = list;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
