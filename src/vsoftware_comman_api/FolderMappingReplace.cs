/*
 * Load merges the saved file into _mappingFolders' current destinations and fills one grid row per
 * mapping, in list order. The user cannot add or remove rows, so OK can read row i back into
 * _mappingFolders[i]. OK then rewrites the whole file from the list. Both _mappingFolders and
 * MappingPath must be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace vsoftware_comman_api
{
    /// <summary>
    /// Shows the folder mappings with an editable destination. Destinations saved earlier in
    /// MappingPath (one "source=destination" line each) are applied to matching sources on
    /// opening; OK puts the grid into _mappingFolders and writes it to MappingPath, Cancel
    /// leaves both as they were.
    /// </summary>
    public class FolderMappingReplace : Form
    {
        /// <summary>
        /// OK changes each item's destination_folder in place.
        /// </summary>
        public List<MappingFolderReplace> _mappingFolders { get; set; }
        public string MappingPath { get; set; }

        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn columnSource;
        private DataGridViewTextBoxColumn columnDestination;
        private Button buttonOK;
        private Button buttonCancel;

        public FolderMappingReplace()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new DataGridView();
            this.columnSource = new DataGridViewTextBoxColumn();
            this.columnDestination = new DataGridViewTextBoxColumn();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            // 
            // dataGridView1
            // 
            this.columnSource.HeaderText = "Source Folder";
            this.columnSource.ReadOnly = true;
            this.columnDestination.HeaderText = "Destination Folder";
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.columnSource, this.columnDestination });
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Location = new System.Drawing.Point(12, 12);
            this.dataGridView1.Size = new System.Drawing.Size(490, 280);
            this.dataGridView1.Name = "dataGridView1";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(316, 302);
            this.buttonOK.Size = new System.Drawing.Size(90, 27);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(412, 302);
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // FolderMappingReplace
            // 
            this.ClientSize = new System.Drawing.Size(514, 341);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Replace & Mapping Folder";
            this.Load += new EventHandler(this.FolderMappingReplace_Load);
        }

        private void FolderMappingReplace_Load(object sender, EventArgs e)
        {
            // Keyed by the exact source text, with case counted.
            var saved = new Dictionary<string, string>();
            if (File.Exists(MappingPath))
            {
                foreach (var line in File.ReadAllLines(MappingPath))
                {
                    // The first "=" separates the source from its destination.
                    var at = line.IndexOf('=');
                    // Skips lines with no '=' or with an empty source; a later line for the same
                    // source replaces an earlier one. For example, "a=b=c" maps a to "b=c".
                    if (at > 0)
                    {
                        saved[line.Substring(0, at)] = line.Substring(at + 1);
                    }
                }
            }
            foreach (var mapping in _mappingFolders)
            {
                string destination;
                if (!saved.TryGetValue(mapping.source_folder, out destination))
                {
                    // A source with no saved line keeps the destination it came with.
                    destination = mapping.destination_folder;
                }
                dataGridView1.Rows.Add(mapping.source_folder, destination);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            dataGridView1.EndEdit();
            var lines = new List<string>();
            for (int i = 0; i < _mappingFolders.Count; i++)
            {
                // A cleared cell yields "", because Convert.ToString turns null into an empty
                // string.
                _mappingFolders[i].destination_folder = Convert.ToString(dataGridView1.Rows[i].Cells[1].Value);
                lines.Add(_mappingFolders[i].source_folder + "=" + _mappingFolders[i].destination_folder);
            }
            try
            {
                // If the write fails, a message is shown, but the window still closes and
                // _mappingFolders already holds the grid's values.
                File.WriteAllLines(MappingPath, lines);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
