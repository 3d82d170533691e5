/*
 * Shows a fixed-size dialog for an IMAP host, port, SSL choice, e-mail address and password,
 * prefilled with imap.gmail.com on port 993 with SSL. Sign In refuses an empty address or
 * password, then builds the client, whose constructor connects and logs in at once. On success it
 * fills imap_client, email_address, MailBoxList (that address alone), usertype and
 * connecting_thread for the caller, then closes. On failure it shows the reason and leaves the
 * form open; Cancel sets none of these.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;

namespace vsoftware_comman_api
{
    /// <summary>
    /// Sign-in to a Gmail or other IMAP account: Sign In connects and logs in, keeps the client and
    /// closes; a refused sign-in says why and the dialog stays open.
    /// </summary>
    public class IMAPLogin : Form
    {
        public ImapClient imap_client { get; set; }
        public List<string> MailBoxList { get; set; }
        public string usertype { get; set; }
        public string email_address { get; set; }
        public bool connecting_thread { get; set; }
        public string box_title
        {
            get { return Text; }
            set { Text = value; }
        }

        private TextBox textBoxHost;
        private TextBox textBoxPort;
        private CheckBox checkBoxSsl;
        private TextBox textBoxEmail;
        private TextBox textBoxPassword;
        private Button buttonSignIn;
        private Button buttonCancel;

        public IMAPLogin()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBoxHost = new TextBox();
            this.textBoxPort = new TextBox();
            this.checkBoxSsl = new CheckBox();
            this.textBoxEmail = new TextBox();
            this.textBoxPassword = new TextBox();
            this.buttonSignIn = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            string[] captions = { "IMAP Server", "Port", "E-mail Address", "Password" };
            for (int i = 0; i < captions.Length; i++)
            {
                this.Controls.Add(new Label { Text = captions[i], AutoSize = true, Location = new Point(15, 18 + i * 30) });
            }
            this.textBoxHost.Location = new Point(120, 15);
            this.textBoxHost.Size = new Size(220, 20);
            this.textBoxHost.Text = "imap.gmail.com";
            this.textBoxPort.Location = new Point(120, 45);
            this.textBoxPort.Size = new Size(60, 20);
            this.textBoxPort.Text = "993";
            this.checkBoxSsl.AutoSize = true;
            this.checkBoxSsl.Checked = true;
            this.checkBoxSsl.Location = new Point(200, 47);
            this.checkBoxSsl.Text = "Use SSL";
            this.textBoxEmail.Location = new Point(120, 75);
            this.textBoxEmail.Size = new Size(220, 20);
            this.textBoxPassword.Location = new Point(120, 105);
            this.textBoxPassword.Size = new Size(220, 20);
            this.textBoxPassword.PasswordChar = '*';
            this.buttonSignIn.Location = new Point(184, 140);
            this.buttonSignIn.Text = "Sign In";
            this.buttonSignIn.Click += new EventHandler(this.buttonSignIn_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(265, 140);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonSignIn;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(360, 180);
            this.Controls.Add(this.textBoxHost);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.checkBoxSsl);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonSignIn);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void buttonSignIn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxEmail.Text) || string.IsNullOrEmpty(textBoxPassword.Text))
            {
                MessageBox.Show("Please enter the e-mail address and the password.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // int.Parse throws on a non-numeric port, and the catch reports that the same way
                // as a refused login.
                imap_client = new ImapClient(textBoxHost.Text, int.Parse(textBoxPort.Text), textBoxEmail.Text, textBoxPassword.Text, checkBoxSsl.Checked);
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                MessageBox.Show("Sign in failed: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            email_address = textBoxEmail.Text;
            MailBoxList = new List<string> { email_address };
            usertype = "User";
            connecting_thread = true;
            Close();
        }
    }
}
