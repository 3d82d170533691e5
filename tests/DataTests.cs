using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using vsoftware_comman_api;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>The CN-to-SMTP table and the folder mapping.</summary>
    public class DataTests
    {
        [Fact]
        public void RowSavedThroughTheFormTranslatesAnnLeeOnExport()
        {
            // The saved row is meant to reach three places: this MigrateToGmail, a new form
            // started afterwards, and the export run from this form.
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form);
                var gmail = new MigrateToGmail
                {
                    sqldata = Harness.Get<SQLData>(form, "sqldata"),
                    sourceFileListData = Harness.Get<List<sourceFileList>>(form, "sourceFileListData")
                };
                Harness.WithDialog<SMTPConfigration>(() => Harness.Call(gmail, "linkLabel4_LinkClicked", null, null), dialog =>
                {
                    var grid = Harness.Get<DataGridView>(dialog, "dataGridView1");
                    // The grid is emptied first, so Assert.Single below sees only the row added
                    // here.
                    grid.Rows.Clear();
                    grid.Rows.Add("CN=Ann Lee/O=Acme", "ann.lee@example.com");
                    Harness.Call(dialog, "buttonSave_Click", null, EventArgs.Empty);
                });
                // Saving fills gmail.nscnList at once, with no reload.
                Assert.Equal("ann.lee@example.com", Assert.Single(gmail.nscnList).smtp_address);

                // After a restart the row is loaded again at start.
                var again = Harness.NewMainForm();
                Assert.Equal("ann.lee@example.com", Assert.Single(Harness.Get<List<NSSMTPCN>>(again, "nscnList")).smtp_address);
                again.Close();

                // The sender of this sample message is the CN in the row, so its From shows
                // whether the export translated it.
                var kickoff = ExportTests.ExportChecked(form, true).Select(f => MimeKit.MimeMessage.Load(f)).Single(m => m.Subject == "Project kickoff on Monday");
                Assert.Equal("ann.lee@example.com", kickoff.From.Mailboxes.Single().Address);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void GetCNSMTPAddressMatchesEachNameOfARowIgnoringCaseAndSpaces()
        {
            var items = new NotesMailItems
            {
                nscnList = new List<NSSMTPCN>
                {
                    new NSSMTPCN { cn_address = "CN=Bo Li/O=Acme,CN=Ann Lee/O=Acme", smtp_address = "team@example.com" },
                    new NSSMTPCN { cn_address = "CN=Carol Diaz/OU=Finance/O=Acme", smtp_address = "carol@example.com" }
                }
            };
            Assert.Equal("team@example.com", Harness.Call(items, "GetCNSMTPAddress", "CN=Ann Lee/O=Acme"));
            Assert.Equal("team@example.com", Harness.Call(items, "GetCNSMTPAddress", "cn=bo li/o=acme"));
            // Spaces around the slashes are ignored.
            Assert.Equal("carol@example.com", Harness.Call(items, "GetCNSMTPAddress", " CN=Carol Diaz / OU=Finance / O=Acme"));
            // A name in no row gives an empty string, not the common name.
            Assert.Equal("", Harness.Call(items, "GetCNSMTPAddress", "CN=Dave Park/O=Acme"));

            // With no list the common name is taken.
            items.nscnList = null;
            // With no list, the common name is the text after "CN=" up to the first slash.
            Assert.Equal("Ann Lee", Harness.Call(items, "GetCNSMTPAddress", "CN=Ann Lee/O=Acme"));
        }

        [Fact]
        public void MappingFolderChosenInTheFormRenamesTheRunsFolder()
        {
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form);
                var gmail = new MigrateToGmail { sourceFileListData = Harness.Get<List<sourceFileList>>(form, "sourceFileListData") };
                // Checking the box is what opens FolderMappingReplace.
                Harness.WithDialog<FolderMappingReplace>(() => Harness.Get<CheckBox>(gmail, "checkBoxMappingFolder").Checked = true, dialog =>
                {
                    var row = Harness.Get<DataGridView>(dialog, "dataGridView1").Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "($Inbox)");
                    row.Cells[1].Value = "Old Inbox";
                    Harness.Call(dialog, "buttonOK_Click", null, EventArgs.Empty);
                });
                Assert.Equal("Old Inbox", Harness.Call(gmail, "getFolderPath", "($Inbox)"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void MappingIniIsWrittenOnOkAndShownNextTimeWhileCancelKeepsTheList()
        {
            string ini = Path.Combine(Harness.TempDir(), "FolderMapping.ini");
            var first = new List<MappingFolderReplace> { new MappingFolderReplace { source_folder = "($Inbox)", destination_folder = "Inbox" }, new MappingFolderReplace { source_folder = "2024", destination_folder = "2024" } };
            var dialog1 = new FolderMappingReplace { _mappingFolders = first, MappingPath = ini };
            Harness.WithDialog<FolderMappingReplace>(() => dialog1.ShowDialog(), dialog =>
            {
                Harness.Get<DataGridView>(dialog, "dataGridView1").Rows[0].Cells[1].Value = "Old Inbox";
                Harness.Call(dialog, "buttonOK_Click", null, EventArgs.Empty);
            });
            // OK writes every row as source=destination in list order, and also changes the list's
            // entries in place.
            Assert.Equal(new[] { "($Inbox)=Old Inbox", "2024=2024" }, File.ReadAllLines(ini));
            Assert.Equal("Old Inbox", first[0].destination_folder);

            // This list starts at "Inbox", so an "Old Inbox" shown in the grid can only come from
            // the ini.
            var second = new List<MappingFolderReplace> { new MappingFolderReplace { source_folder = "($Inbox)", destination_folder = "Inbox" } };
            var dialog2 = new FolderMappingReplace { _mappingFolders = second, MappingPath = ini };
            string shown = null;
            Harness.WithDialog<FolderMappingReplace>(() => dialog2.ShowDialog(), dialog =>
            {
                shown = (string)Harness.Get<DataGridView>(dialog, "dataGridView1").Rows[0].Cells[1].Value;
                Harness.Call(dialog, "buttonCancel_Click", null, EventArgs.Empty);
            });
            Assert.Equal("Old Inbox", shown);
            // Cancel leaves the list as it was passed in.
            Assert.Equal("Inbox", second[0].destination_folder);
        }
    }
}
