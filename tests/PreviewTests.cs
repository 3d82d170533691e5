using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Domino;
using Xunit;

namespace IxroVio.Tests
{
    public class PreviewTests
    {
        static string Row(ListViewItem item)
        {
            return string.Join(" | ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
        }

        /// <summary>Selects the folder node whose text starts with name, as a click in the tree does.</summary>
        static ListView SelectFolder(global::IxroVio.IxroVio form, string name)
        {
            var tree = Harness.Get<TreeView>(form, "treeView1");
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith(name));
            return Harness.Get<ListView>(form, "fastObjectListView1");
        }

        /// <summary>Selects one row, as a click in the list does, which previews it.</summary>
        static void SelectRow(ListView list, int row)
        {
            list.SelectedItems.Cast<ListViewItem>().ToList().ForEach(i => i.Selected = false);
            list.Items[row].Selected = true;
            Application.DoEvents();
        }

        static string Text(global::IxroVio.IxroVio form, string box)
        {
            return Harness.Get<TextBox>(form, box).Text;
        }

        static NotesViewEntryCollection Entries(string nsf, string view)
        {
            return new NotesSessionClass().GetDatabase("", nsf, false).GetView(view).AllEntries;
        }

        static global::IxroVio.NotesMailItems Items(string folder)
        {
            NotesDatabase db = new NotesSessionClass().GetDatabase("", Harness.SampleNsf, false);
            return new global::IxroVio.NotesMailItems { notesDatabase = db, exporter = new NotesDXLExporter(), tempPath = Harness.TempDir(), FolderName = folder };
        }

        [Fact]
        public void SelectingAFolderListsItsItems()
        {
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form);
                var list = SelectFolder(form, "Inbox");

                Assert.Equal(4, list.Items.Count);
                string date = new DateTime(2024, 3, 5, 14, 12, 30).ToString();
                Assert.Equal("IPM.Note | True | Carol Diaz<Carol Diaz> | Budget 2024 attached | " + date + " | Bo Li", Row(list.Items[2]));
                Assert.Equal(new[] { "False", "False", "True", "False" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                Assert.Equal("Acme News<news@acme.example>", list.Items[1].SubItems[2].Text);
                Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.Equal("Read", i.ImageKey));

                list = SelectFolder(form, "Calendar");
                Assert.Equal(new[] { "Migration kickoff", "Dentist" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
                Assert.Equal("cal", list.Items[0].ImageKey);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void SelectingAMailPreviewsHeadersBodyAndAttachment()
        {
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form);
                string temp = Harness.Get<string>(form, "tempPath");
                var list = SelectFolder(form, "Inbox");

                SelectRow(list, 2);
                Assert.Equal("Carol Diaz<Carol Diaz>", Text(form, "textBoxszFrom"));
                Assert.Equal("Bo Li", Text(form, "textBoxszTo"));
                Assert.Equal("Budget 2024 attached", Text(form, "textBoxszSubject"));
                Assert.Equal(new DateTime(2024, 3, 5, 14, 12, 30).ToString(), Text(form, "textBoxszDate"));
                var attachments = Harness.Get<ListView>(form, "listView1");
                Assert.Equal("budget-2024.csv", attachments.Items.Cast<ListViewItem>().Single().Text);
                Assert.StartsWith("Item,Q1,Q2,Q3,Q4\nHardware,12000", File.ReadAllText(Path.Combine(temp, "budget-2024.csv")));
                // The rich-text body reaches the preview through the DXL export.
                Assert.Contains("please find the 2024 budget attached.", File.ReadAllText(Path.Combine(temp, "temp.html")));

                // Selecting the attachment hands its file to the desktop's opener (a recording
                // stand-in for xdg-open here).
                string bin = Harness.TempDir();
                string opened = Path.Combine(bin, "opened.txt");
                File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x " + Path.Combine(bin, "xdg-open")) { UseShellExecute = false }).WaitForExit();
                string path = Environment.GetEnvironmentVariable("PATH");
                Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                try
                {
                    attachments.Items[0].Selected = true;
                    for (int i = 0; i < 50 && !File.Exists(opened); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                }
                Assert.Equal(Path.Combine(temp, "budget-2024.csv"), File.ReadAllText(opened).Trim());

                SelectRow(list, 0);
                Assert.Equal("Carol Diaz <carol.diaz@example.com>", Text(form, "textBoxszCc"));
                Assert.Empty(attachments.Items);

                // The MIME mail shows its HTML part, decoded from base64.
                SelectRow(list, 1);
                Assert.Contains("<h2>Acme News - March 2024</h2>", File.ReadAllText(Path.Combine(temp, "temp.html")));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void SelectingAContactCalendarEntryOrToDoPreviewsItsDetails()
        {
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form);
                string temp = Harness.Get<string>(form, "tempPath");

                SelectRow(SelectFolder(form, "Contacts"), 0);
                string details = File.ReadAllText(temp + "left.html");
                Assert.Contains("<b>CompanyName : </b>Acme Ltd<br>", details);
                Assert.Contains("<b>Title : </b>Project Manager<br>", details);
                Assert.Contains("<b>First Name : </b>Ann<br><b>Last Name : </b>Lee<br>", details);
                Assert.Contains("<frame src=\"" + temp + "left.html\">", File.ReadAllText(temp + "main.html"));

                SelectRow(SelectFolder(form, "Calendar"), 0);
                Assert.Equal("<b>StartDate : </b>" + new DateTime(2024, 3, 4, 10, 0, 0) + "<br><b>EndDate : </b>" + new DateTime(2024, 3, 4, 11, 0, 0)
                    + "<br><b>Location : </b>Room 2.14<br><b>Subject : </b>Migration kickoff<br>", File.ReadAllText(temp + "left.html").TrimStart('\uFEFF'));

                SelectRow(SelectFolder(form, "Alarms"), 0);
                Assert.Equal("<b>StartDate : </b>" + new DateTime(2024, 3, 4) + "<br><b>DueDate : </b>" + new DateTime(2024, 3, 15)
                    + "<br><b>Subject : </b>Collect mailbox sizes<br>", File.ReadAllText(temp + "left.html").TrimStart('\uFEFF'));
                Assert.Equal("Ann Lee", Text(form, "textBoxszTo"));

                // Field text is shown as text, markup included; the home address stays beside the
                // mail address, and a cell phone is the mobile number.
                string nsf = Path.Combine(Harness.TempDir(), "markup.nsf");
                File.WriteAllText(nsf, "<database><view name='($Contacts)' folder='false'><document><item name='Form'><text>Person</text></item>"
                    + "<item name='CompanyName'><text>&lt;i&gt;Smith &amp; Co&lt;/i&gt;</text></item><item name='HomeAddress'><text>1 Elm Road</text></item>"
                    + "<item name='MailAddress'><text>sam@smith.example</text></item><item name='CellPhoneNumber'><text>+1 555 0111</text></item></document></view>"
                    + "<view name='($Calendar)' folder='false'><document><item name='Form'><text>Appointment</text></item>"
                    + "<item name='Location'><text>&lt;script&gt;x()&lt;/script&gt;</text></item></document></view></database>");
                Harness.OpenSample(form, nsf);
                temp = Harness.Get<string>(form, "tempPath");
                SelectRow(SelectFolder(form, "Contacts"), 0);
                details = File.ReadAllText(temp + "left.html");
                Assert.Contains("<b>CompanyName : </b>&lt;i&gt;Smith &amp; Co&lt;/i&gt;<br>", details);
                Assert.Contains("<b>HomeAddress_Address : </b>1 Elm Road<br>", details);
                Assert.Contains("<b>MobileTelephoneNumber : </b>+1 555 0111<br>", details);
                SelectRow(SelectFolder(form, "Calendar"), 0);
                Assert.Contains("<b>Location : </b>&lt;script&gt;x()&lt;/script&gt;<br>", File.ReadAllText(temp + "left.html"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AddressListsKeepTheCommonNameOrTheMappedAddress()
        {
            var items = Items("($Inbox)");
            Func<object, bool, List<global::IxroVio.NSFEmailAddress>> emails =
                (value, from) => (List<global::IxroVio.NSFEmailAddress>)Harness.Call(items, "GetNSFEMails", value, from);

            var list = emails(new object[] { "CN=Jane Doe/OU=Sales/O=Acme", "Carol Diaz <carol.diaz@example.com>", "bo.li@acme.example", "" }, true);
            Assert.Equal(new[] { "Jane Doe|Jane Doe|Jane Doe", "Carol Diaz|carol.diaz@example.com|Carol Diaz <carol.diaz@example.com>", "bo.li@acme.example|bo.li@acme.example|bo.li@acme.example" },
                list.Select(a => a.Name + "|" + a.Address + "|" + a.DisplayString));
            // Commas are dropped from From-type values only.
            Assert.Equal("Doe Jane", emails(new object[] { "Doe, Jane <jd@x.example>" }, true).Single().Name);
            Assert.Null(emails(null, true));
            Assert.Empty(emails("not an array", true));

            // With translation on, a CN name found in the table becomes its SMTP address; one not
            // found keeps its common name.
            items.translate_cn_smtp = true;
            items.nscnList = new List<global::IxroVio.NSSMTPCN> { new global::IxroVio.NSSMTPCN { cn_address = "x, CN=Bo Li/O=Acme", smtp_address = "bo.li@acme.example" } };
            list = emails(new object[] { "CN=Bo  Li/O=ACME", "CN=Eve Stone/O=Acme" }, true);
            Assert.Equal(new[] { "bo.li@acme.example", "" }, list.Select(a => a.Address));

            Assert.Equal("John Smith <john.smith@x.example>", items.ParseEmailAndName("john.smith@x.example"));
            Assert.Equal("Mary Jones <mj@x.example>", items.ParseEmailAndName("\"mary jones\" <mj@x.example>"));
            Assert.Equal("Ann Lee <ann_lee@x.example>", items.ParseEmailAndName("ann_lee@x.example <ann_lee@x.example>"));
            Assert.Equal("", items.ParseEmailAndName("Jane Doe"));
        }

        [Fact]
        public void MessageBodyWalksNestedMimePartsAndFallsBackToRichText()
        {
            string nsf = Path.Combine(Harness.TempDir(), "mime.nsf");
            File.WriteAllText(nsf, "<database><view name='($Inbox)' folder='true'><document><item name='Body' mime='true'><![CDATA[\n"
                + "Content-Type: multipart/mixed; boundary=\"m\"\n\n--m\nContent-Type: multipart/alternative; boundary=\"a\"\n\n"
                + "--a\nContent-Type: text/plain\n\nplain part\n--a\nContent-Type: text/html\nContent-Transfer-Encoding: base64\n\n"
                + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<p>html part</p>")) + "\n--a--\n"
                + "--m\nContent-Type: text/html\n\n<p>after=20the alternative</p>\n--m--\n]]></item></document></view></database>");
            var items = Items("($Inbox)");
            // A soft line break joins the two lines.
            Assert.Equal("http://acme.example/news", Harness.Call(items, "RemoveHexCode", "http://acme.exa=\r\nmple/news"));

            var body = items.GetMessageBody(Entries(nsf, "($Inbox)").GetNthEntry(1));
            // The walk steps into the alternative part, decodes its base64 HTML, climbs back to the
            // mixed part's next sibling, and the HTML's "=XX" escapes are replaced.
            Assert.Equal("<p>html part</p><p>after the alternative</p>", body.HTMLBody.Replace("\n", ""));
            Assert.Equal("plain part", body.TextBody.Trim());

            body = items.GetMessageBody(Entries(Harness.SampleNsf, "($Sent)").GetNthEntry(1));
            Assert.Equal("Thanks Ann, I will be there.\nBo", body.TextBody);
            Assert.Contains("Thanks Ann, I will be there.", body.HTMLBody);

            items.exporter = null;
            body = items.GetMessageBody(Entries(Harness.SampleNsf, "($Sent)").GetNthEntry(1));
            Assert.True(string.IsNullOrEmpty(body.HTMLBody));
        }

        [Fact]
        public void ContactCalendarAndTaskFoldersGiveTheirItemKinds()
        {
            var contactItems = Items("($Contacts)");
            MapiMessage contact = contactItems.CreateMapiMessage(Entries(Harness.SampleNsf, "($Contacts)").GetNthEntry(1));
            Assert.Equal("IPM.Contact", contact.MessageClass);
            Assert.Equal("alee", contact.SenderName);
            var mapiContact = (MapiContact)contact.ToMapiMessageItem();
            Assert.Equal("Ann", mapiContact.NameInfo.GivenName);
            Assert.Equal("IT", mapiContact.ProfessionalInfo.DepartmentName);
            Assert.Equal("London", mapiContact.PhysicalAddresses.WorkAddress.City);

            MapiMessage calendar = Items("($Calendar)").CreateMapiMessage(Entries(Harness.SampleNsf, "($Calendar)").GetNthEntry(1));
            Assert.Equal("IPM.Appointment", calendar.MessageClass);
            var appointment = (MapiCalendar)calendar.ToMapiMessageItem();
            Assert.Equal(new DateTime(2024, 3, 4, 10, 0, 0), appointment.StartDate);
            Assert.Equal("Room 2.14", appointment.Location);

            MapiMessage task = Items("($Alarms)").CreateMapiMessage(Entries(Harness.SampleNsf, "($Alarms)").GetNthEntry(1));
            Assert.Equal("IPM.Task", task.MessageClass);
            Assert.Equal(new DateTime(2024, 3, 15), ((MapiTask)task.ToMapiMessageItem()).DueDate);

            // An entry without a document, such as a category row, gives no message.
            var category = (NotesViewEntry)Activator.CreateInstance(typeof(NotesViewEntry), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { null }, null);
            Assert.Null(Items("($Inbox)").CreateMapiMessage(category));

            // Any other folder gives a mail with its recipients rebuilt from the Notes lists.
            MapiMessage mail = Items("($Inbox)").CreateMapiMessage(Entries(Harness.SampleNsf, "($Inbox)").GetNthEntry(3));
            Assert.Equal(new[] { "MAPI_TO Bo Li", "MAPI_BCC Ann Lee" }, mail.Recipients.Cast<MapiRecipient>().Select(r => r.RecipientType + " " + r.DisplayName));
            Assert.Equal("budget-2024.csv", mail.Attachments.Cast<MapiAttachment>().Single().FileName);
        }

        [Fact]
        public void ReplaceStringReplacesEveryListEntry()
        {
            object[] args = { "a#b*c", new List<string> { "#", "*" }, "_", "" };
            Harness.Call(typeof(global::IxroVio.IxroVio), "ReplaceString", args);
            Assert.Equal("a_b_c", args[0]);
        }

        [Fact]
        public void AttachmentsNamedOutsideTheTempFolderAreSkipped()
        {
            string dir = Harness.TempDir();
            string nsf = Path.Combine(dir, "files.nsf");
            File.WriteAllText(nsf, "<database><view name='($Inbox)' folder='true'><document><item name='Subject'><text>x</text></item>"
                + "<item name='$FILE'><file name='..\\escaped.txt'>QQ==</file></item><item name='$FILE'><file name='kept.txt'>Qg==</file></item>"
                + "</document></view></database>");
            var items = Items("($Inbox)");
            items.tempPath = Path.Combine(dir, "temp");
            Directory.CreateDirectory(items.tempPath);

            MapiMessage mail = items.CreateMapiMessage(Entries(nsf, "($Inbox)").GetNthEntry(1));
            Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
            Assert.Equal("kept.txt", mail.Attachments.Cast<MapiAttachment>().Single().FileName);

            Assert.False((bool)Harness.Call(items, "IsInsideFolder", items.tempPath, items.tempPath + "2/x.txt"));
            Assert.True((bool)Harness.Call(items, "IsInsideFolder", items.tempPath, Path.Combine(items.tempPath, "a", "..", "x.txt")));
        }
    }
}
