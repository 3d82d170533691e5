using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IxroVio.Tests
{
    /// <summary>Export Mailbox.</summary>
    public class ExportTests
    {
        /// <summary>
        /// Toolbar Export on the main window: the destination typed, Export pressed and its run
        /// waited for. Gives every .eml written under the destination.
        /// </summary>
        internal static string[] ExportChecked(global::IxroVio.IxroVio form, bool translate)
        {
            string destination = Harness.TempDir();
            Harness.WithDialog<ExportData>(() => Harness.Call(form, "toolStripButton2_Click", null, EventArgs.Empty), dialog =>
            {
                Harness.Get<TextBox>(dialog, "textBoxDestination").Text = destination;
                Harness.Get<CheckBox>(dialog, "checkBoxCNAddress").Checked = translate;
                var export = Harness.Get<Button>(dialog, "buttonExport");
                Harness.Call(dialog, "buttonExport_Click", null, EventArgs.Empty);
                var until = DateTime.Now.AddSeconds(60);
                while (!export.Enabled && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            });
            return Directory.GetFiles(destination, "*.eml", SearchOption.AllDirectories);
        }

        static TreeNode Node(global::IxroVio.IxroVio form, string startsWith)
        {
            return Harness.Get<TreeView>(form, "treeView1").Nodes[0].Nodes.Cast<TreeNode>()
                .SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>()))
                .SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>()))
                .First(n => n.Text.StartsWith(startsWith));
        }

        [Fact]
        public void ExportWritesOneEmlPerItemOfTheCheckedFoldersOnly()
        {
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form);
                Node(form, "Sent").Checked = false;
                var files = ExportChecked(form, false);
                var bySubject = files.ToLookup(f => MimeKit.MimeMessage.Load(f).Subject);

                Assert.EndsWith(Path.Combine("sample", "Inbox", "1.eml"), bySubject["Project kickoff on Monday"].Single());
                Assert.Contains(Path.Combine("sample", "Projects", "2024") + Path.DirectorySeparatorChar, bySubject["Minutes of the 2024 review"].Single());
                Assert.Empty(bySubject["Re: Project kickoff on Monday"]);
                Assert.Equal("news@acme.example", MimeKit.MimeMessage.Load(bySubject["Acme News - March 2024"].Single()).From.Mailboxes.Single().Address);
                Assert.Equal("Ann Lee", MimeKit.MimeMessage.Load(bySubject["Project kickoff on Monday"].Single()).From.Mailboxes.Single().Name);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DemoExportsAtMost31EntriesOfAFolder()
        {
            string nsf = Path.Combine(Harness.TempDir(), "big.nsf");
            File.WriteAllText(nsf, "<database><view name='($Inbox)' folder='true'>"
                + string.Concat(Enumerable.Range(1, 33).Select(i => "<document><item name='From'><text>a@example.com</text></item><item name='Subject'><text>Mail " + i + "</text></item></document>"))
                + "</view></database>");
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form, nsf);
                Assert.Equal(31, ExportChecked(form, false).Length);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
