namespace IxroVio
{
    partial class MigrateToGmail
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MigrateToGmail));
            this.objectListView1 = new BrightIdeasSoftware.FastObjectListView();
            this.FilePath = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.fastObjectListView1 = new BrightIdeasSoftware.FastObjectListView();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn4 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn5 = new BrightIdeasSoftware.OLVColumn();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.toolStripStatusL1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonMigration = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxIgnoreItems = new System.Windows.Forms.CheckBox();
            this.checkBoxCNAddress = new System.Windows.Forms.CheckBox();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.checkBoxMappingFolder = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonLogFolder = new System.Windows.Forms.Button();
            this.materialLabel2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fastObjectListView1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // objectListView1
            // 
            this.objectListView1.AllColumns.Add(this.FilePath);
            this.objectListView1.AllColumns.Add(this.olvColumn2);
            this.objectListView1.AllColumns.Add(this.olvColumn1);
            this.objectListView1.AllowColumnReorder = true;
            this.objectListView1.AllowDrop = true;
            this.objectListView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.objectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FilePath,
            this.olvColumn2,
            this.olvColumn1});
            this.objectListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.objectListView1.FullRowSelect = true;
            this.objectListView1.GridLines = true;
            this.objectListView1.HeaderWordWrap = true;
            this.objectListView1.HideSelection = false;
            this.objectListView1.IncludeColumnHeadersInCopy = true;
            this.objectListView1.Location = new System.Drawing.Point(6, 49);
            this.objectListView1.Name = "objectListView1";
            this.objectListView1.RowHeight = 20;
            this.objectListView1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.objectListView1.ShowGroups = false;
            this.objectListView1.ShowImagesOnSubItems = true;
            this.objectListView1.Size = new System.Drawing.Size(522, 114);
            this.objectListView1.TabIndex = 4;
            this.objectListView1.UseCompatibleStateImageBehavior = false;
            this.objectListView1.UseSubItemCheckBoxes = true;
            this.objectListView1.View = System.Windows.Forms.View.Details;
            this.objectListView1.VirtualMode = true;
            // 
            // FilePath
            // 
            this.FilePath.AspectName = "FilePath";
            this.FilePath.CellPadding = null;
            this.FilePath.Text = "File Path";
            this.FilePath.Width = 215;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "Mailbox";
            this.olvColumn2.CellPadding = null;
            this.olvColumn2.Text = "User Mailbox";
            this.olvColumn2.Width = 189;
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "Status";
            this.olvColumn1.CellPadding = null;
            this.olvColumn1.Text = "Status";
            this.olvColumn1.Width = 64;
            // 
            // fastObjectListView1
            // 
            this.fastObjectListView1.AllColumns.Add(this.olvColumn3);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn4);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn5);
            this.fastObjectListView1.AllowColumnReorder = true;
            this.fastObjectListView1.AllowDrop = true;
            this.fastObjectListView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fastObjectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn3,
            this.olvColumn4,
            this.olvColumn5});
            this.fastObjectListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.fastObjectListView1.FullRowSelect = true;
            this.fastObjectListView1.GridLines = true;
            this.fastObjectListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.fastObjectListView1.HeaderWordWrap = true;
            this.fastObjectListView1.HideSelection = false;
            this.fastObjectListView1.IncludeColumnHeadersInCopy = true;
            this.fastObjectListView1.Location = new System.Drawing.Point(7, 216);
            this.fastObjectListView1.Name = "fastObjectListView1";
            this.fastObjectListView1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.fastObjectListView1.ShowGroups = false;
            this.fastObjectListView1.ShowImagesOnSubItems = true;
            this.fastObjectListView1.Size = new System.Drawing.Size(521, 148);
            this.fastObjectListView1.TabIndex = 7;
            this.fastObjectListView1.UseCompatibleStateImageBehavior = false;
            this.fastObjectListView1.UseExplorerTheme = true;
            this.fastObjectListView1.UseFiltering = true;
            this.fastObjectListView1.View = System.Windows.Forms.View.Details;
            this.fastObjectListView1.VirtualMode = true;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "folder_path";
            this.olvColumn3.CellPadding = null;
            this.olvColumn3.FillsFreeSpace = true;
            this.olvColumn3.Text = "Folder Path";
            this.olvColumn3.Width = 181;
            // 
            // olvColumn4
            // 
            this.olvColumn4.AspectName = "loaded_message_count";
            this.olvColumn4.CellPadding = null;
            this.olvColumn4.Text = "Folders Item";
            this.olvColumn4.Width = 120;
            // 
            // olvColumn5
            // 
            this.olvColumn5.AspectName = "saved_message_count";
            this.olvColumn5.CellPadding = null;
            this.olvColumn5.Text = "Saved Item";
            this.olvColumn5.Width = 120;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 534);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(545, 5);
            this.progressBar1.TabIndex = 65;
            // 
            // toolStripStatusL1
            // 
            this.toolStripStatusL1.BackColor = System.Drawing.Color.FromArgb(0, 122, 185);
            this.toolStripStatusL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripStatusL1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.toolStripStatusL1.ForeColor = System.Drawing.Color.White;
            this.toolStripStatusL1.Location = new System.Drawing.Point(0, 499);
            this.toolStripStatusL1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.toolStripStatusL1.Name = "toolStripStatusL1";
            this.toolStripStatusL1.Size = new System.Drawing.Size(545, 35);
            this.toolStripStatusL1.TabIndex = 66;
            this.toolStripStatusL1.Text = "-------";
            this.toolStripStatusL1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(276, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(96, 32);
            this.buttonCancel.TabIndex = 68;
            this.buttonCancel.Text = "Exit";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.button2_Click);
            // 
            // buttonMigration
            // 
            this.buttonMigration.BackColor = System.Drawing.Color.FromArgb(0, 122, 185);
            this.buttonMigration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonMigration.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonMigration.ForeColor = System.Drawing.Color.White;
            this.buttonMigration.Location = new System.Drawing.Point(143, 8);
            this.buttonMigration.Name = "buttonMigration";
            this.buttonMigration.Size = new System.Drawing.Size(127, 32);
            this.buttonMigration.TabIndex = 67;
            this.buttonMigration.Text = "Import Now";
            this.buttonMigration.UseVisualStyleBackColor = false;
            this.buttonMigration.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.checkBoxIgnoreItems);
            this.panel1.Controls.Add(this.checkBoxCNAddress);
            this.panel1.Controls.Add(this.linkLabel4);
            this.panel1.Controls.Add(this.fastObjectListView1);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.objectListView1);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new System.Drawing.Point(3, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(535, 483);
            this.panel1.TabIndex = 71;
            // 
            // checkBoxIgnoreItems
            // 
            this.checkBoxIgnoreItems.AutoSize = true;
            this.checkBoxIgnoreItems.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxIgnoreItems.FlatAppearance.BorderColor = System.Drawing.Color.IndianRed;
            this.checkBoxIgnoreItems.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxIgnoreItems.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxIgnoreItems.Location = new System.Drawing.Point(389, 380);
            this.checkBoxIgnoreItems.Name = "checkBoxIgnoreItems";
            this.checkBoxIgnoreItems.Size = new System.Drawing.Size(139, 18);
            this.checkBoxIgnoreItems.TabIndex = 76;
            this.checkBoxIgnoreItems.Text = "Ignore Uploaded Items";
            this.checkBoxIgnoreItems.UseVisualStyleBackColor = false;
            // 
            // checkBoxCNAddress
            // 
            this.checkBoxCNAddress.AutoSize = true;
            this.checkBoxCNAddress.Location = new System.Drawing.Point(7, 370);
            this.checkBoxCNAddress.Name = "checkBoxCNAddress";
            this.checkBoxCNAddress.Size = new System.Drawing.Size(215, 17);
            this.checkBoxCNAddress.TabIndex = 25;
            this.checkBoxCNAddress.Text = "Translate CN Address to SMTP Address";
            this.checkBoxCNAddress.UseVisualStyleBackColor = true;
            // 
            // linkLabel4
            // 
            this.linkLabel4.AutoSize = true;
            this.linkLabel4.Location = new System.Drawing.Point(9, 400);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.Size = new System.Drawing.Size(254, 13);
            this.linkLabel4.TabIndex = 26;
            this.linkLabel4.TabStop = true;
            this.linkLabel4.Text = "Click here to mapping CN Address to SMTP Address";
            this.linkLabel4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel4_LinkClicked);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.White;
            this.panel4.Controls.Add(this.checkBoxMappingFolder);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Location = new System.Drawing.Point(0, 169);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(535, 41);
            this.panel4.TabIndex = 8;
            // 
            // checkBoxMappingFolder
            // 
            this.checkBoxMappingFolder.AutoSize = true;
            this.checkBoxMappingFolder.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxMappingFolder.FlatAppearance.BorderColor = System.Drawing.Color.IndianRed;
            this.checkBoxMappingFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxMappingFolder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxMappingFolder.Location = new System.Drawing.Point(275, 14);
            this.checkBoxMappingFolder.Name = "checkBoxMappingFolder";
            this.checkBoxMappingFolder.Size = new System.Drawing.Size(253, 18);
            this.checkBoxMappingFolder.TabIndex = 74;
            this.checkBoxMappingFolder.Text = "Replace && Mapping Folder to Exchaneg Online";
            this.checkBoxMappingFolder.UseVisualStyleBackColor = false;
            this.checkBoxMappingFolder.CheckedChanged += new System.EventHandler(this.checkBoxMappingFolder_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Migration Logs - Status";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(0, 122, 185);
            this.panel3.Controls.Add(this.buttonMigration);
            this.panel3.Controls.Add(this.buttonCancel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 435);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(533, 46);
            this.panel3.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.buttonLogFolder);
            this.panel2.Controls.Add(this.materialLabel2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(533, 43);
            this.panel2.TabIndex = 1;
            // 
            // buttonLogFolder
            // 
            this.buttonLogFolder.BackColor = System.Drawing.Color.FromArgb(0, 122, 185);
            this.buttonLogFolder.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonLogFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLogFolder.ForeColor = System.Drawing.Color.White;
            this.buttonLogFolder.Location = new System.Drawing.Point(421, 10);
            this.buttonLogFolder.Name = "buttonLogFolder";
            this.buttonLogFolder.Size = new System.Drawing.Size(107, 28);
            this.buttonLogFolder.TabIndex = 78;
            this.buttonLogFolder.Text = "Open Log Folder";
            this.buttonLogFolder.UseVisualStyleBackColor = false;
            this.buttonLogFolder.Click += new System.EventHandler(this.buttonLogFolder_Click);
            // 
            // materialLabel2
            // 
            this.materialLabel2.AutoSize = true;
            this.materialLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.materialLabel2.Location = new System.Drawing.Point(9, 12);
            this.materialLabel2.Name = "materialLabel2";
            this.materialLabel2.Size = new System.Drawing.Size(230, 17);
            this.materialLabel2.TabIndex = 76;
            this.materialLabel2.Text = "Gmail or IMAP Account - Migrations";
            // 
            // MigrateToGmail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(545, 539);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStripStatusL1);
            this.Controls.Add(this.progressBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MigrateToGmail";
            this.Text = "Migrate To Gmail or IMAP Account";
            this.Load += new System.EventHandler(this.MigrateToGmail_Load);
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fastObjectListView1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private BrightIdeasSoftware.FastObjectListView objectListView1;
        private BrightIdeasSoftware.OLVColumn FilePath;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.FastObjectListView fastObjectListView1;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        private BrightIdeasSoftware.OLVColumn olvColumn5;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label toolStripStatusL1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonMigration;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label materialLabel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkLabel4;
        private System.Windows.Forms.CheckBox checkBoxCNAddress;
        private System.Windows.Forms.CheckBox checkBoxMappingFolder;
        private System.Windows.Forms.Button buttonLogFolder;
        private System.Windows.Forms.CheckBox checkBoxIgnoreItems;
    }
}
