/*
 * Shows the source file name and a combo box of the caller's mailboxes, preset to the current
 * mapping. OK with non-blank text stores the trimmed text, which may be a typed name that is not
 * in the list, and sets changeAction. OK with blank text, Cancel or closing the window leaves both
 * properties as the caller set them.
 */
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Picks the target mailbox of one source file. On OK, OutlookMappingText holds the chosen mailbox and
    /// changeAction is true.
    /// </summary>
    public class EWS_Mapping : Form
    {
        public string CurrentNSFFile { get; set; }
        public string OutlookMappingText { get; set; }
        public List<string> MailBoxList { get; set; }
        public ExchangeService exservices { get; set; }
        public bool changeAction { get; set; }

        private Label labelFile;
        private ComboBox comboBoxMailbox;
        private Button buttonOK;
        private Button buttonCancel;

        public EWS_Mapping()
        {
            InitializeComponent();
        }

        private void EWS_Mapping_Load(object sender, EventArgs e)
        {
            labelFile.Text = "Source: " + CurrentNSFFile;
            // A null MailBoxList leaves the drop-down empty, but a mailbox can still be typed in.
            if (MailBoxList != null)
            {
                comboBoxMailbox.Items.AddRange(MailBoxList.ToArray());
            }
            comboBoxMailbox.Text = OutlookMappingText;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (comboBoxMailbox.Text.Trim() != "")
            {
                OutlookMappingText = comboBoxMailbox.Text.Trim();
                changeAction = true;
            }
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelFile = new Label();
            this.comboBoxMailbox = new ComboBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();

            this.labelFile.Location = new System.Drawing.Point(12, 12);
            this.labelFile.Size = new System.Drawing.Size(400, 32);
            this.comboBoxMailbox.Location = new System.Drawing.Point(12, 50);
            this.comboBoxMailbox.Size = new System.Drawing.Size(400, 21);
            this.comboBoxMailbox.TabIndex = 0;
            this.buttonOK.Location = new System.Drawing.Point(226, 85);
            this.buttonOK.Size = new System.Drawing.Size(90, 28);
            this.buttonOK.Text = "OK";
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Location = new System.Drawing.Point(322, 85);
            this.buttonCancel.Size = new System.Drawing.Size(90, 28);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);

            this.AcceptButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(424, 125);
            this.Controls.AddRange(new Control[] { this.labelFile, this.comboBoxMailbox, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Mapping Mailboxes";
            this.Load += new EventHandler(this.EWS_Mapping_Load);
            this.ResumeLayout(false);
        }
    }
}
