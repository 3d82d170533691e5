/*
 * Collects the account, password, application id and tenant, and signs in synchronously through
 * AccessParameters.GetAccessToken. It then tests the token by listing the folders under the
 * message root through a new ExchangeService. On success the service is stored on this form and on
 * the shared AccessParameters. MailBoxList holds the signed-in account first and, in Admin mode,
 * each distinct non-blank line of the mailbox box after it. connecting_thread is set true only on
 * that path, which lets a caller tell a completed sign-in from Cancel or a closed window.
 */
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using vsoftware_comman_api;

namespace IxroVio
{
    /// <summary>
    /// Office 365 sign-in: gets the EWS token through AccessParameters, builds the ExchangeService as
    /// MigrateToOffice365.RefreshTokan does, and gives the mailboxes to migrate into.
    /// </summary>
    public class EWS_Office365Login : Form
    {
        public bool isOffice365 { get; set; }
        /// <summary>
        /// When the caller supplies this object it is reused, so its MSAL application and token
        /// stay shared. Otherwise one is created at the first sign-in.
        /// </summary>
        public AccessParameters _access_paramiter { get; set; }
        public ExchangeService exservices { get; set; }
        public List<string> MailBoxList { get; set; }
        public string usertype { get; set; }
        public string username { get; set; }
        public bool connecting_thread { get; set; }

        private Label labelAccount;
        private TextBox textBoxAccount;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Label labelClientId;
        private TextBox textBoxClientId;
        private Label labelTenant;
        private TextBox textBoxTenant;
        private RadioButton radioButtonUser;
        private RadioButton radioButtonAdmin;
        private Label labelMailboxes;
        private TextBox textBoxMailboxes;
        private Label labelStatus;
        private Button buttonSignIn;
        private Button buttonCancel;

        public EWS_Office365Login()
        {
            InitializeComponent();
        }

        private void EWS_Office365Login_Load(object sender, EventArgs e)
        {
            // Only the caption differs. The sign-in steps are the same in both modes.
            this.Text = isOffice365 ? "Office 365 Login" : "Exchange Login";
        }

        private void radioButtonAdmin_CheckedChanged(object sender, EventArgs e)
        {
            // The mailbox list can be edited only while Admin is selected. In User mode its text
            // is ignored at sign-in.
            textBoxMailboxes.Enabled = radioButtonAdmin.Checked;
        }

        /// <summary>
        /// A refused sign-in or a failed folder listing is shown in the status line and the form stays
        /// open; on success the form closes with the service and the mailbox list.
        /// </summary>
        private void buttonSignIn_Click(object sender, EventArgs e)
        {
            // The password is compared untrimmed, while the other three fields are trimmed before
            // the check and before they are stored.
            if (textBoxAccount.Text.Trim() == "" || textBoxPassword.Text == "" || textBoxClientId.Text.Trim() == "" || textBoxTenant.Text.Trim() == "")
            {
                labelStatus.Text = "Please enter the account, password, application (client) id and tenant.";
                return;
            }
            if (_access_paramiter == null)
            {
                _access_paramiter = new AccessParameters();
            }
            _access_paramiter.username = textBoxAccount.Text.Trim();
            _access_paramiter.password = textBoxPassword.Text;
            _access_paramiter.enterprise_client_id = textBoxClientId.Text.Trim();
            _access_paramiter.enterprise_tenant_id = textBoxTenant.Text.Trim();
            labelStatus.Text = "Please wait -- signing in";
            // Refresh repaints the label at once, because the sign-in below blocks the UI thread
            // until MSAL returns.
            labelStatus.Refresh();
            try
            {
                // Besides returning the token, GetAccessToken stores the MSAL application, the
                // account and the expiry on _access_paramiter. RefreshAccessToken later relies on
                // that MSAL application.
                var authResult = _access_paramiter.GetAccessToken(_access_paramiter).GetAwaiter().GetResult();
                var service = new ExchangeService();
                service.Url = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");
                service.Credentials = new OAuthCredentials(authResult.AccessToken);
                // The X-AnchorMailbox header routes the EWS requests to the signed-in account's
                // mailbox.
                service.HttpHeaders.Add("X-AnchorMailbox", authResult.Account.Username);
                // The result is discarded. The call only sends a request with the new token, so a
                // rejected token or an unreachable service throws here and ends in the catch
                // before any output property is set.
                service.FindFolders(WellKnownFolderName.MsgFolderRoot, new FolderView(Int32.MaxValue));
                // 900000 ms is 15 minutes, and it applies to the calls made with this service
                // after sign-in.
                service.Timeout = 900000;

                _access_paramiter.exservices = exservices = service;
                username = authResult.Account.Username;
                usertype = radioButtonUser.Checked ? "User" : "Admin";
                MailBoxList = new List<string> { username };
                if (radioButtonAdmin.Checked)
                {
                    foreach (var line in textBoxMailboxes.Lines.Select(l => l.Trim()))
                    {
                        if (line != "" && !MailBoxList.Contains(line))
                        {
                            MailBoxList.Add(line);
                        }
                    }
                }
                connecting_thread = true;
                this.Close();
            }
            catch (Exception ex)
            {
                // The form stays open with the typed values, and exservices is still not assigned,
                // because that happens only after the folder listing succeeds.
                labelStatus.Text = "Sign in failed: " + ex.Message;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelAccount = new Label();
            this.textBoxAccount = new TextBox();
            this.labelPassword = new Label();
            this.textBoxPassword = new TextBox();
            this.labelClientId = new Label();
            this.textBoxClientId = new TextBox();
            this.labelTenant = new Label();
            this.textBoxTenant = new TextBox();
            this.radioButtonUser = new RadioButton();
            this.radioButtonAdmin = new RadioButton();
            this.labelMailboxes = new Label();
            this.textBoxMailboxes = new TextBox();
            this.labelStatus = new Label();
            this.buttonSignIn = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();

            this.labelAccount.Location = new System.Drawing.Point(12, 15);
            this.labelAccount.Size = new System.Drawing.Size(150, 20);
            this.labelAccount.Text = "Account (e-mail)";
            this.textBoxAccount.Location = new System.Drawing.Point(170, 12);
            this.textBoxAccount.Size = new System.Drawing.Size(250, 20);
            this.textBoxAccount.TabIndex = 0;

            this.labelPassword.Location = new System.Drawing.Point(12, 45);
            this.labelPassword.Size = new System.Drawing.Size(150, 20);
            this.labelPassword.Text = "Password";
            this.textBoxPassword.Location = new System.Drawing.Point(170, 42);
            this.textBoxPassword.Size = new System.Drawing.Size(250, 20);
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.TabIndex = 1;

            this.labelClientId.Location = new System.Drawing.Point(12, 75);
            this.labelClientId.Size = new System.Drawing.Size(150, 20);
            this.labelClientId.Text = "Application (client) id";
            this.textBoxClientId.Location = new System.Drawing.Point(170, 72);
            this.textBoxClientId.Size = new System.Drawing.Size(250, 20);
            this.textBoxClientId.TabIndex = 2;

            this.labelTenant.Location = new System.Drawing.Point(12, 105);
            this.labelTenant.Size = new System.Drawing.Size(150, 20);
            this.labelTenant.Text = "Tenant";
            this.textBoxTenant.Location = new System.Drawing.Point(170, 102);
            this.textBoxTenant.Size = new System.Drawing.Size(250, 20);
            this.textBoxTenant.Text = "common";
            this.textBoxTenant.TabIndex = 3;

            this.radioButtonUser.Location = new System.Drawing.Point(170, 130);
            this.radioButtonUser.Size = new System.Drawing.Size(80, 20);
            this.radioButtonUser.Text = "User";
            this.radioButtonUser.Checked = true;
            this.radioButtonUser.TabIndex = 4;
            this.radioButtonAdmin.Location = new System.Drawing.Point(260, 130);
            this.radioButtonAdmin.Size = new System.Drawing.Size(80, 20);
            this.radioButtonAdmin.Text = "Admin";
            this.radioButtonAdmin.TabIndex = 5;
            this.radioButtonAdmin.CheckedChanged += new EventHandler(this.radioButtonAdmin_CheckedChanged);

            this.labelMailboxes.Location = new System.Drawing.Point(12, 160);
            this.labelMailboxes.Size = new System.Drawing.Size(150, 30);
            this.labelMailboxes.Text = "Mailboxes (admin, one per line)";
            this.textBoxMailboxes.Location = new System.Drawing.Point(170, 157);
            this.textBoxMailboxes.Size = new System.Drawing.Size(250, 70);
            this.textBoxMailboxes.Multiline = true;
            this.textBoxMailboxes.ScrollBars = ScrollBars.Vertical;
            this.textBoxMailboxes.Enabled = false;
            this.textBoxMailboxes.TabIndex = 6;

            this.labelStatus.Location = new System.Drawing.Point(12, 235);
            this.labelStatus.Size = new System.Drawing.Size(408, 40);
            this.labelStatus.ForeColor = System.Drawing.Color.IndianRed;

            this.buttonSignIn.Location = new System.Drawing.Point(234, 280);
            this.buttonSignIn.Size = new System.Drawing.Size(90, 28);
            this.buttonSignIn.Text = "Sign In";
            this.buttonSignIn.TabIndex = 7;
            this.buttonSignIn.Click += new EventHandler(this.buttonSignIn_Click);
            this.buttonCancel.Location = new System.Drawing.Point(330, 280);
            this.buttonCancel.Size = new System.Drawing.Size(90, 28);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);

            this.AcceptButton = this.buttonSignIn;
            this.ClientSize = new System.Drawing.Size(434, 320);
            this.Controls.AddRange(new Control[] { this.labelAccount, this.textBoxAccount, this.labelPassword, this.textBoxPassword,
                this.labelClientId, this.textBoxClientId, this.labelTenant, this.textBoxTenant, this.radioButtonUser, this.radioButtonAdmin,
                this.labelMailboxes, this.textBoxMailboxes, this.labelStatus, this.buttonSignIn, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Office 365 Login";
            this.Load += new EventHandler(this.EWS_Office365Login_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
