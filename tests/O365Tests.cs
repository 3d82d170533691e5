using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;
using vsoftware_comman_api;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>
    /// Job 6, Office 365: the login against the sign-in service stand-in, Import Now into the EWS stand-in's
    /// store (EWS_STANDIN_STORE) and the CSV logs under LOCALAPPDATA.
    /// </summary>
    public class O365Tests
    {
        const string ClientId = "11111111-2222-3333-4444-555555555555";

        static string NewStore()
        {
            string store = Harness.TempDir();
            Environment.SetEnvironmentVariable("EWS_STANDIN_STORE", store);
            return store;
        }

        static void SetText(Form form, string field, string text)
        {
            Harness.Get<TextBox>(form, field).Text = text;
        }

        /// <summary>
        /// Toolbar Office 365 as a user would drive it: the admin signs in listing two mailboxes, the sample
        /// file (auto-matched to sample@) is mapped to bob@ with "Mapping Mailboxes", then Import Now.
        /// </summary>
        [Fact]
        public void ImportNowPutsEveryCheckedFolderIntoTheMappedMailbox()
        {
            string store = NewStore();
            string local = Harness.TempDir();
            Environment.SetEnvironmentVariable("LOCALAPPDATA", local);
            var form = Harness.NewMainForm();
            Harness.OpenSample(form);
            int step = 0;
            string autoMatched = null, tokenLabel = null;
            var clock = Stopwatch.StartNew();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var open = Application.OpenForms.Cast<Form>().ToList();
                var login = open.OfType<EWS_Office365Login>().FirstOrDefault();
                var migrate = open.OfType<MigrateToOffice365>().FirstOrDefault();
                var mapping = open.OfType<EWS_Mapping>().FirstOrDefault();
                if (clock.Elapsed.TotalSeconds > 120)
                {
                    timer.Stop();
                    open.Where(f => f != form).ToList().ForEach(f => f.Close());
                }
                else if (step == 0 && login != null)
                {
                    step = 1;
                    SetText(login, "textBoxAccount", "admin@contoso.example");
                    SetText(login, "textBoxPassword", "any password");
                    SetText(login, "textBoxClientId", ClientId);
                    Harness.Get<RadioButton>(login, "radioButtonAdmin").Checked = true;
                    SetText(login, "textBoxMailboxes", "sample@contoso.example\r\nbob@contoso.example");
                    Harness.Call(login, "buttonSignIn_Click", null, EventArgs.Empty);
                }
                else if (step == 1 && migrate != null && migrate.Visible)
                {
                    step = 2;
                    autoMatched = Harness.Get<List<sourceFileList>>(migrate, "sourceFileListData")[0].Mailbox;
                    Harness.Call(migrate, "button1_Click", null, EventArgs.Empty);
                }
                else if (step == 2 && mapping != null && mapping.Visible)
                {
                    step = 3;
                    Harness.Get<ComboBox>(mapping, "comboBoxMailbox").Text = "bob@contoso.example";
                    Harness.Call(mapping, "buttonOK_Click", null, EventArgs.Empty);
                }
                else if (step == 3 && mapping == null)
                {
                    step = 4;
                    Harness.Call(migrate, "buttonMigration_Click", null, EventArgs.Empty);
                }
                else if (step == 4 && Harness.Get<Button>(migrate, "buttonMigration").Text == "Completed" && Harness.Get<Button>(migrate, "buttonCancel").Text == "Exit")
                {
                    step = 5;
                    tokenLabel = Harness.Get<Label>(migrate, "labelTokan").Text;
                    migrate.Close();
                }
            };
            timer.Start();
            try
            {
                Harness.Call(form, "toolStripButton6_Click", null, EventArgs.Empty);
            }
            finally
            {
                timer.Stop();
                form.Close();
            }

            Assert.Equal(5, step);
            Assert.Equal("sample@contoso.example", autoMatched);
            Assert.Contains("Tokan Expire Time", tokenLabel);
            string bob = Path.Combine(store, "bob@contoso.example");
            Assert.False(Directory.Exists(Path.Combine(store, "sample@contoso.example")));
            var inbox = Directory.GetFiles(Path.Combine(bob, "Inbox"), "*.eml").Select(f => MimeKit.MimeMessage.Load(f)).ToList();
            var budget = inbox.Single(m => m.Subject == "Budget 2024 attached");
            Assert.Contains("Carol Diaz", budget.From.ToString());
            Assert.Contains("Item,Q1,Q2,Q3,Q4", new StreamReader(((MimeKit.MimePart)budget.Attachments.Single(a => ((MimeKit.MimePart)a).FileName == "budget-2024.csv")).Content.Open()).ReadToEnd());
            Assert.Contains(inbox, m => m.Subject == "Project kickoff on Monday" && (m.TextBody ?? m.HtmlBody).Contains("kickoff for the migration project"));
            Assert.Single(Directory.GetFiles(Path.Combine(bob, "Sent"), "*.eml"));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(bob, "Projects", "2024"), "*.eml").Length);
            Assert.Contains(Directory.GetFiles(Path.Combine(bob, "Calendar"), "*.ics"), f => File.ReadAllText(f).Contains("SUMMARY:Migration kickoff"));
            Assert.Contains(Directory.GetFiles(Path.Combine(bob, "Contacts"), "*.xml"), f => File.ReadAllText(f).Contains("Acme Ltd"));
            string logs = Path.Combine(local, "_nsfLogs", "o365+sample+bob@contoso.example");
            Assert.Contains("Budget 2024 attached", File.ReadAllText(Path.Combine(logs, "Inbox.csv")));
            Assert.True(File.Exists(Path.Combine(logs, "Projects", "2024.csv")));
        }

        [Fact]
        public void InitFolderPathIDFindsExistingSegmentsAndCreatesMissingOnes()
        {
            string store = NewStore();
            var service = new ExchangeService();
            service.Credentials = new OAuthCredentials("token");
            var lib = new O365_Lib(service, new AccessParameters(), "bo@contoso.example");

            var first = lib.InitFolderPathID("Projects\\2024", "");
            var again = lib.InitFolderPathID("projects/2024\\Q1", "");
            var other = lib.InitFolderPathID("Inbox", "ann@contoso.example");

            Assert.Equal("2024", first.DisplayName);
            Assert.Equal("Q1", again.DisplayName);
            Assert.Equal(new[] { "Projects" }, Directory.GetDirectories(Path.Combine(store, "bo@contoso.example")).Select(Path.GetFileName));
            Assert.Equal(new[] { "2024" }, Directory.GetDirectories(Path.Combine(store, "bo@contoso.example", "Projects")).Select(Path.GetFileName));
            Assert.True(Directory.Exists(Path.Combine(store, "bo@contoso.example", "Projects", "2024", "Q1")));
            Assert.True(Directory.Exists(Path.Combine(store, "ann@contoso.example", "Inbox")));

            service.Credentials = new OAuthCredentials("");
            Assert.Null(lib.InitFolderPathID("Inbox", ""));
        }
    }
}
