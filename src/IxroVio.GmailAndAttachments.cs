/*
 * Connects to an IMAP account on demand, opens a follow-up dialog with the form's shared state,
 * opens selected attachments, and disposes the form. If no IMAP client is held, a modal login
 * dialog runs, and its close handler copies the client, mailbox list, user type, address and
 * connection flag onto the form. The MigrateToGmail dialog opens only when that flag is set and a
 * client exists. Picking an item in the list opens each stored attachment path with that file
 * name.
 */
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;

namespace IxroVio
{
    public partial class IxroVio : Form
    {
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            // Login is skipped once a client is held, so later clicks go straight to the dialog
            // below.
            if (imap_client == null)
            {
                vsoftware_comman_api.IMAPLogin IMAPLoginFrm = null;
                if (IMAPLoginFrm == null)
                {
                    IMAPLoginFrm = new vsoftware_comman_api.IMAPLogin();
                    IMAPLoginFrm.Owner = this;
                    IMAPLoginFrm.box_title = "Login Gmail or IMAP Account";
                    IMAPLoginFrm.StartPosition = FormStartPosition.CenterScreen;
                    // Because ShowDialog blocks until the form closes, this handler has already
                    // copied the login results when the check below runs.
                    IMAPLoginFrm.FormClosed += (_, arg) =>
                    {
                        if (IMAPLoginFrm != null)
                        {
                            this.imap_client = IMAPLoginFrm.imap_client;
                            this.MailBoxList = IMAPLoginFrm.MailBoxList;
                            this.usertype = IMAPLoginFrm.usertype;
                            this.defaultusername = IMAPLoginFrm.email_address;
                            this.connecting_thread = IMAPLoginFrm.connecting_thread;
                        }
                        IMAPLoginFrm = null;
                    };
                    IMAPLoginFrm.ShowDialog();
                }
            }
            // A cancelled or failed login leaves the flag false or the client null, so the click
            // then ends without opening anything.
            if (connecting_thread && imap_client != null)
            {
                MigrateToGmail migrateToGmail = null;
                if (migrateToGmail == null)
                {
                    migrateToGmail = new MigrateToGmail();
                    migrateToGmail.StartPosition = FormStartPosition.CenterParent;
                    migrateToGmail.tempPath = tempPath;
                    // The dialog gets the form's current data and controls, including the tree
                    // view and the IMAP client from login.
                    migrateToGmail.sourceFileListData = sourceFileListData;
                    migrateToGmail.treeView = treeView1;
                    migrateToGmail.pd = pd;
                    migrateToGmail.imapclientservices = imap_client;
                    migrateToGmail.MailBoxList = MailBoxList;
                    migrateToGmail.usertype = usertype;
                    migrateToGmail.defaultusername = defaultusername;
                    migrateToGmail.connecting_thread = connecting_thread;
                    migrateToGmail.SoftwareAs = SoftwareAs;
                    migrateToGmail.sqldata = sqldata;
                    migrateToGmail.nscnList = nscnList;
                    migrateToGmail.FolderList = this.FolderList;
                    // The local reference is cleared only after the modal dialog has closed.
                    migrateToGmail.FormClosed += (_, arg) => { migrateToGmail = null; };
                    migrateToGmail.ShowDialog();
                }
            }


        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndexChanged also fires when the selection is cleared; SelectedItems[0]
                // then throws and the catch ignores it. Any other failure is shown.
                string filename = listView1.SelectedItems[0].Text;
                // With no stored attachment list, a selection does nothing.
                if(attachmentList!=null)
                {
                    foreach (var file in attachmentList)
                    {
                        // The stored path whose file name is the item text opens.
                        if (Path.GetFileName(file) == filename)
                        {
                            // Paths whose files are gone are skipped without a message. If several
                            // stored paths share the same file name, each one that exists opens.
                            if (File.Exists(file))
                            {
                                // The file opens in whatever program the desktop associates with its
                                // type.
                                Process.Start("xdg-open", "\"" + file + "\"");
                            }
                        }
                    }
                }
               
            }
            catch (Exception ex)
            {
                // The message shows only when an item was still selected, so the error from a
                // cleared selection stays silent.
                if (listView1.SelectedItems.Count > 0)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on an explicit dispose, before the
            // base form frees its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
