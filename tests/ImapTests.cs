using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailKit;
using vsoftware_comman_api;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>
    /// Migrate to Gmail / IMAP, against the local dovecot of stubs/imap (127.0.0.1:10143,
    /// password "secret"), started here through stubs/imap/start.sh when it isn't running. Each test
    /// signs in as a new address, so it starts with an empty account.
    /// </summary>
    public class ImapTests
    {
        static string NewAccount()
        {
            Process start = Process.Start("bash", "\"" + Path.Combine(Harness.RepoRoot, "stubs", "imap", "start.sh") + "\"");
            start.WaitForExit();
            Assert.Equal(0, start.ExitCode);
            return "t" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
        }

        static MailKit.Net.Imap.ImapClient Server(string account)
        {
            var client = new MailKit.Net.Imap.ImapClient();
            client.Connect("127.0.0.1", 10143, MailKit.Security.SecureSocketOptions.None);
            client.Authenticate(account, "secret");
            return client;
        }

        static Dictionary<string, int> Counts(string account)
        {
            using (var client = Server(account))
            {
                var counts = new Dictionary<string, int>();
                foreach (IMailFolder folder in client.GetFolders(client.PersonalNamespaces[0]))
                {
                    folder.Status(StatusItems.Count);
                    counts[folder.FullName] = folder.Count;
                }
                return counts;
            }
        }

        /// <summary>
        /// Clicks the Gmail/IMAP toolbar button; the sign-in dialog, when it comes, is given the local
        /// server and Sign In; then MigrateToGmail's Import Now runs until its button reads Exit again.
        /// </summary>
        static void MigrateFromToolbar(global::IxroVio.IxroVio form, string account, bool ignoreUploaded, Action<MigrateToGmail> importNow = null)
        {
            var handled = new List<Form>();
            Harness.WhileTicking(() => Harness.Call(form, "toolStripButton7_Click", null, EventArgs.Empty), () =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (handled.Contains(open))
                    {
                        continue;
                    }
                    if (open is IMAPLogin login)
                    {
                        handled.Add(open);
                        Harness.Get<TextBox>(login, "textBoxHost").Text = "127.0.0.1";
                        Harness.Get<TextBox>(login, "textBoxPort").Text = "10143";
                        Harness.Get<CheckBox>(login, "checkBoxSsl").Checked = false;
                        Harness.Get<TextBox>(login, "textBoxEmail").Text = account;
                        Harness.Get<TextBox>(login, "textBoxPassword").Text = "secret";
                        Harness.Call(login, "buttonSignIn_Click", null, EventArgs.Empty);
                    }
                    else if (open is MigrateToGmail && importNow != null)
                    {
                        handled.Add(open);
                        importNow((MigrateToGmail)open);
                    }
                    else if (open is MigrateToGmail migrate)
                    {
                        handled.Add(open);
                        Harness.Get<CheckBox>(migrate, "checkBoxIgnoreItems").Checked = ignoreUploaded;
                        Button exit = Harness.Get<Button>(migrate, "buttonCancel");
                        exit.TextChanged += (s2, e2) => { if (exit.Text == "Exit") migrate.Close(); };
                        Harness.Call(migrate, "button1_Click", null, EventArgs.Empty);
                    }
                }
            });
        }

        [Fact]
        public void ImportNow_UploadsCheckedFoldersAndLogsThem_SecondRunIgnoresUploaded()
        {
            string account = NewAccount();
            string local = Harness.TempDir();
            string savedLocal = Environment.GetEnvironmentVariable("LOCALAPPDATA");
            Environment.SetEnvironmentVariable("LOCALAPPDATA", local);
            try
            {
                var form = Harness.NewMainForm();
                Harness.OpenSample(form);
                MigrateFromToolbar(form, account, false);

                Dictionary<string, int> counts = Counts(account);
                Assert.Equal(4, counts["INBOX"]);
                Assert.Equal(1, counts["Sent"]);
                Assert.Equal(0, counts["Trash"]);
                Assert.Equal(2, counts["Projects/2024"]);
                using (var client = Server(account))
                {
                    client.Inbox.Open(FolderAccess.ReadOnly);
                    MimeKit.MimeMessage first = client.Inbox.GetMessage(0);
                    Assert.Equal("Project kickoff on Monday", first.Subject);
                    Assert.Contains("Ann Lee", first.From.ToString());
                    Assert.Contains("kickoff for the migration project", first.TextBody ?? first.HtmlBody);
                }
                string inboxLog = Path.Combine(local, "_nsfLogs", "imap", "Inbox.csv");
                List<LogItem> rows = LogWriter.ReadLogCsvFile(inboxLog);
                Assert.Equal(4, rows.Count);
                Assert.All(rows, r => Assert.Equal("success", r.ItemsStatus));
                Assert.Equal(2, LogWriter.ReadLogCsvFile(Path.Combine(local, "_nsfLogs", "imap", "Projects", "2024.csv")).Count);

                // Signed in already: the button goes straight to the migration window.
                MigrateFromToolbar(form, account, true);
                Assert.Equal(counts, Counts(account));
                Assert.Equal(rows.Select(r => r.ItemsId), LogWriter.ReadLogCsvFile(inboxLog).Select(r => r.ItemsId));
                form.Close();
            }
            finally
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", savedLocal);
            }
        }

        [Fact]
        public void ImportNow_TranslatesOnTheFirstRun_AndRunsAgainAfterACancel()
        {
            string account = NewAccount();
            string local = Harness.TempDir();
            string savedLocal = Environment.GetEnvironmentVariable("LOCALAPPDATA");
            Environment.SetEnvironmentVariable("LOCALAPPDATA", local);
            try
            {
                string nsf = Path.Combine(local, "one.nsf");
                File.WriteAllText(nsf, "<database><view name='($Inbox)' folder='true'><document><item name='From'><text>CN=Ann Lee/O=Acme</text></item>"
                    + "<item name='Subject'><text>Hi</text></item><item name='Body'><richtext><par>Hello</par></richtext></item></document></view></database>");
                var form = Harness.NewMainForm();
                Harness.OpenSample(form, nsf);
                // Saved after the start, as the Office 365 window's table is: the window opened
                // next still holds the empty list read at start.
                Harness.Get<SQLData>(form, "sqldata").SaveSTMPCNList(new List<NSSMTPCN> { new NSSMTPCN { cn_address = "CN=Ann Lee/O=Acme", smtp_address = "ann.lee@example.com" } });
                int runs = 0;
                // The second run is cancelled as it starts; the third runs in full.
                MigrateFromToolbar(form, account, false, migrate =>
                {
                    Harness.Get<CheckBox>(migrate, "checkBoxCNAddress").Checked = true;
                    Button exit = Harness.Get<Button>(migrate, "buttonCancel");
                    exit.TextChanged += (s2, e2) =>
                    {
                        if (exit.Text == "Cancel" && runs == 1)
                            Harness.Call(migrate, "button2_Click", null, EventArgs.Empty);
                        else if (exit.Text == "Exit" && ++runs < 3)
                            migrate.BeginInvoke((Action)(() => Harness.Call(migrate, "button1_Click", null, EventArgs.Empty)));
                        else if (exit.Text == "Exit")
                            migrate.Close();
                    };
                    Harness.Call(migrate, "button1_Click", null, EventArgs.Empty);
                });
                form.Close();

                Assert.Equal(3, runs);
                using (var client = Server(account))
                {
                    client.Inbox.Open(FolderAccess.ReadOnly);
                    Assert.Equal(2, client.Inbox.Count);
                    Assert.Equal("ann.lee@example.com", client.Inbox.GetMessage(0).From.Mailboxes.Single().Address);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", savedLocal);
            }
        }

        [Fact]
        public void CreateFolder_SplitsOnBackslash_AndFallsBackUnderInbox()
        {
            string account = NewAccount();
            var migrate = new MigrateToGmail();
            migrate.imapclientservices = new Aspose.Email.Clients.Imap.ImapClient("127.0.0.1", 10143, account, "secret", false);

            Func<string, string> create = path => ((Aspose.Email.Clients.Imap.ImapFolderInfo)Harness.Call(migrate, "CreateFolder", path, ""))?.Name;
            // "\" makes levels under the server's delimiter; "/" in a name becomes a space; brackets go.
            Assert.Equal("Projects/2024", create("Projects\\2024"));
            Assert.Equal("Q1 Q2/Gmail", create("\\Q1/Q2\\[Gmail]\\"));
            Assert.Null(create(""));
            // A name the server refuses restarts the path under Inbox, and so do the later ones.
            Assert.Equal("INBOX/~Notes/Old", create("~Notes\\Old"));
            Assert.Equal("INBOX/Work", create("Work"));
            Assert.Contains("INBOX/Work", Counts(account).Keys);
        }

        [Fact]
        public void LogWriter_StartsTheFileOver_AndFindsLoggedIds()
        {
            string csv = Path.Combine(Harness.TempDir(), "imap", "Projects", "2024.csv");
            var writer = new LogWriter();
            writer.LogWriterOpen(csv);
            writer.Write(new LogItem { ItemsId = "1", ItemsSubject = "Budget, \"draft\"", ItemsStatus = "success", ItemsFolder = "Projects\\2024" });
            writer.Write(new LogItem { ItemsId = "2", ItemsSubject = "Plan", ItemsStatus = "error:refused", ItemsFolder = "Projects\\2024" });
            writer.LogWriterClose();

            List<LogItem> rows = LogWriter.ReadLogCsvFile(csv);
            Assert.Equal(new[] { "Budget, \"draft\"", "Plan" }, rows.Select(r => r.ItemsSubject));
            Assert.True(writer.verifyUploadedItems("2", rows));
            Assert.Equal("error:refused", writer.currentItems.ItemsStatus);
            Assert.False(writer.verifyUploadedItems("3", rows));

            writer.LogWriterOpen(csv);
            writer.LogWriterClose();
            Assert.Empty(LogWriter.ReadLogCsvFile(csv));
        }
    }
}
