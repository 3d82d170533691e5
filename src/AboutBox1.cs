/*
 * Shows an About dialog filled from the product and licence objects the caller assigns before
 * showing it: the Load handler puts the title in the caption and the first label, the version in
 * the second label, and in the third either the demo text or the licence holder and type, chosen
 * by SoftwareAs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Help > About: the product's title and version, and "Demo" or the licence it runs under.
    /// </summary>
    public class AboutBox1 : Form
    {
        public vsoftware_comman_api.Product pd { get; set; }
        public vsoftware_comman_api.Lisense lc { get; set; }
        public string SoftwareAs { get; set; }

        private Label labelProductName;
        private Label labelVersion;
        private Label labelLicence;
        private Button okButton;

        public AboutBox1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelLicence = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            this.labelProductName.AutoSize = true;
            this.labelProductName.Location = new Point(15, 15);
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new Point(15, 40);
            this.labelLicence.AutoSize = true;
            this.labelLicence.Location = new Point(15, 65);
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(280, 95);
            this.okButton.Text = "&OK";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(370, 130);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelLicence);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.AboutBox1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AboutBox1_Load(object sender, EventArgs e)
        {
            this.Text = "About " + pd.pd_title;
            labelProductName.Text = pd.pd_title;
            labelVersion.Text = "Version " + pd.pd_version;
            // Only the exact string "Demo" selects the demo line. Any other value, including null,
            // reads lc, so lc must be set in that case.
            if (SoftwareAs == "Demo")
            {
                labelLicence.Text = "Demo Version";
            }
            else
            {
                labelLicence.Text = "Licensed to " + lc.lc_user + " (" + lc.lc_type + ")";
            }
        }
    }
}
