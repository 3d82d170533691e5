using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using vsoftware_comman_api;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>
    /// Migrate to Office 365: the login against the sign-in service stand-in, Import Now into the EWS stand-in's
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

        static EWS_Office365Login FillLogin(EWS_Office365Login login, string account, string password)
        {
            Harness.Get<TextBox>(login, "textBoxAccount").Text = account;
            Harness.Get<TextBox>(login, "textBoxPassword").Text = password;
            Harness.Get<TextBox>(login, "textBoxClientId").Text = ClientId;
            return login;
        }

        /// <summary>
        /// Toolbar Office 365 as a user drives it: the admin signs in listing sample@ and bob@, the opened
        /// file's mailbox is changed to mapTo with "Mapping Mailboxes" (when given), then Import Now until
        /// it is completed. Returns the mailbox the file was first matched to and the token label.
        /// </summary>
        static string[] RunOffice365(global::IxroVio.IxroVio form, string mapTo)
        {
            int step = 0;
            string[] seen = new string[2];
            var clock = Stopwatch.StartNew();
            Harness.WhileTicking(() => Harness.Call(form, "toolStripButton6_Click", null, EventArgs.Empty), () =>
            {
                var open = Application.OpenForms.Cast<Form>().ToList();
                var login = open.OfType<EWS_Office365Login>().FirstOrDefault();
                var migrate = open.OfType<MigrateToOffice365>().FirstOrDefault();
                var mapping = open.OfType<EWS_Mapping>().FirstOrDefault();
                if (clock.Elapsed.TotalSeconds > 120)
                {
                    open.Where(f => f != form).ToList().ForEach(f => f.Close());
                }
                else if (step == 0 && login != null)
                {
                    step = 1;
                    FillLogin(login, "admin@contoso.example", "any password");
                    Harness.Get<RadioButton>(login, "radioButtonAdmin").Checked = true;
                    Harness.Get<TextBox>(login, "textBoxMailboxes").Text = "sample@contoso.example\r\nbob@contoso.example";
                    Harness.Call(login, "buttonSignIn_Click", null, EventArgs.Empty);
                }
                else if (step == 1 && migrate != null && migrate.Visible)
                {
                    step = mapTo == null ? 3 : 2;
                    seen[0] = Harness.Get<List<sourceFileList>>(migrate, "sourceFileListData")[0].Mailbox;
                    if (mapTo != null)
                    {
                        // Begun later, so this tick returns before the mapping dialog's own loop runs.
                        migrate.BeginInvoke((Action)(() => Harness.Call(migrate, "button1_Click", null, EventArgs.Empty)));
                    }
                }
                else if (step == 2 && mapping != null && mapping.Visible)
                {
                    step = 3;
                    Harness.Get<ComboBox>(mapping, "comboBoxMailbox").Text = mapTo;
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
                    seen[1] = Harness.Get<Label>(migrate, "labelTokan").Text;
                    migrate.Close();
                }
            });
            Assert.Equal(5, step);
            return seen;
        }

        [Fact]
        public void ImportNowPutsEveryCheckedFolderIntoTheMappedMailbox()
        {
            string store = NewStore();
            string local = Harness.TempDir();
            string savedLocal = Environment.GetEnvironmentVariable("LOCALAPPDATA");
            Environment.SetEnvironmentVariable("LOCALAPPDATA", local);
            var form = Harness.NewMainForm();
            string[] seen;
            try
            {
                Harness.OpenSample(form);
                seen = RunOffice365(form, "bob@contoso.example");
            }
            finally
            {
                form.Close();
                Environment.SetEnvironmentVariable("LOCALAPPDATA", savedLocal);
            }

            Assert.Equal("sample@contoso.example", seen[0]);
            Assert.Contains("Tokan Expire Time", seen[1]);
            string bob = Path.Combine(store, "bob@contoso.example");
            Assert.False(Directory.Exists(Path.Combine(store, "sample@contoso.example")));
            var inbox = Directory.GetFiles(Path.Combine(bob, "Inbox"), "*.eml").Select(f => MimeKit.MimeMessage.Load(f)).ToList();
            Assert.Equal(4, inbox.Count);
            var budget = inbox.Single(m => m.Subject == "Budget 2024 attached");
            Assert.StartsWith("Carol Diaz", budget.Headers[MimeKit.HeaderId.From]);
            Assert.Contains("Item,Q1,Q2,Q3,Q4", new StreamReader(((MimeKit.MimePart)budget.Attachments.Single(a => ((MimeKit.MimePart)a).FileName == "budget-2024.csv")).Content.Open()).ReadToEnd());
            Assert.Contains(inbox, m => m.Subject == "Project kickoff on Monday" && (m.TextBody + m.HtmlBody).Contains("kickoff for the migration project"));
            Assert.Single(Directory.GetFiles(Path.Combine(bob, "Sent"), "*.eml"));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(bob, "Projects", "2024"), "*.eml").Length);
            Assert.Contains(Directory.GetFiles(Path.Combine(bob, "Calendar"), "*.ics"), f => File.ReadAllText(f).Contains("SUMMARY:Migration kickoff"));
            Assert.Contains(Directory.GetFiles(Path.Combine(bob, "Contacts"), "*.xml"), f => File.ReadAllText(f).Contains("Acme Ltd"));
            Assert.Contains("Collect mailbox sizes", File.ReadAllText(Directory.GetFiles(Path.Combine(bob, "Alarms"), "*.xml").Single()));
            string logs = Path.Combine(local, "_nsfLogs", "o365+sample+bob@contoso.example");
            Assert.Contains("Budget 2024 attached", File.ReadAllText(Path.Combine(logs, "Inbox.csv")));
            Assert.True(File.Exists(Path.Combine(logs, "Projects", "2024.csv")));
        }

        /// <summary>
        /// An appointment's ICS text is uploaded as it is; when the service does not take it, the
        /// appointment goes from its MapiCalendar instead.
        /// </summary>
        [Fact]
        public void AppointmentIcsTheServiceRefusesIsUploadedFromTheMapiCalendar()
        {
            string store = NewStore();
            string nsf = Path.Combine(Harness.TempDir(), "cal.nsf");
            File.WriteAllText(nsf, "<database><view name='($Calendar)' folder='false'>"
                + "<document><item name='Form'><text>Appointment</text></item><item name='Subject'><text>Broken ICS</text></item>"
                + "<item name='STARTDATETIME'><datetime>2024-05-02T09:00:00</datetime></item><item name='EndDateTime'><datetime>2024-05-02T10:00:00</datetime></item>"
                + "<item name='$ICAL_ORIG_STREAM_STALE'><text>BEGIN:VCALENDAR\nEND:VCALENDAR</text></item></document>"
                + "<document><item name='Form'><text>Appointment</text></item><item name='Subject'><text>Good ICS</text></item>"
                + "<item name='$ICAL_ORIG_STREAM_STALE'><text>BEGIN:VCALENDAR\nBEGIN:VEVENT\nUID:good-ics-1\nSUMMARY:Good ICS\nEND:VEVENT\nEND:VCALENDAR</text></item></document>"
                + "</view></database>");
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form, nsf);
                RunOffice365(form, null);
            }
            finally
            {
                form.Close();
            }

            var ics = Directory.GetFiles(Path.Combine(store, "admin@contoso.example", "Calendar"), "*.ics").Select(File.ReadAllText).ToList();
            Assert.Equal(2, ics.Count);
            Assert.Contains(ics, t => t.Contains("SUMMARY:Broken ICS") && t.Contains("DTSTART:20240502T090000Z"));
            Assert.Contains(ics, t => t.Contains("UID:good-ics-1"));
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

        [Fact]
        public void RefusedSignInSaysWhyAndKeepsTheLoginOpen()
        {
            var login = new EWS_Office365Login { isOffice365 = true, _access_paramiter = new AccessParameters() };
            login.Show();
            try
            {
                Harness.Call(FillLogin(login, "bo@contoso.example", ""), "buttonSignIn_Click", null, EventArgs.Empty);
                Assert.StartsWith("Please enter", Harness.Get<Label>(login, "labelStatus").Text);

                Harness.Call(FillLogin(login, "bo", "secret"), "buttonSignIn_Click", null, EventArgs.Empty);
                Assert.StartsWith("Sign in failed:", Harness.Get<Label>(login, "labelStatus").Text);
                Assert.True(login.Visible);
                Assert.Null(login.exservices);
                Assert.False(login.connecting_thread);
            }
            finally
            {
                login.Close();
            }

            var access = new AccessParameters { username = "bo@contoso.example", password = "", enterprise_client_id = ClientId, enterprise_tenant_id = "common" };
            var refused = Assert.ThrowsAny<MsalException>(() => access.GetAccessToken(access).GetAwaiter().GetResult());
            Assert.Contains("AADSTS50126", refused.Message);

            // Refused when Import Now signs in, the run stops waiting for the token.
            access._delete_action = true;
            var migrate = new MigrateToOffice365 { _access_paramiter = access, sourceFileListData = new List<sourceFileList>() };
            bool hung = false;
            var clock = Stopwatch.StartNew();
            Harness.WhileTicking(() => Harness.Call(migrate, "LoadData", null, null), () =>
            {
                Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList().ForEach(f => f.Close());
                if (clock.Elapsed.TotalSeconds > 10 && Harness.Get<bool>(migrate, "ews_refresh"))
                {
                    hung = true;
                    Harness.Set(migrate, "ews_refresh", false);
                }
            }, 200);
            migrate.Dispose();
            Assert.False(hung);
        }
    }
}
