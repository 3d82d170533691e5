using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using vsoftware_comman_api;
using Xunit;

namespace IxroVio.Tests
{
    public class OpenNsfTests
    {
        static string[] Children(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Closes every message box the code shows while action runs (under Mono a MessageBox is
        /// a form holding its text in msgbox_text); gives their texts.
        /// </summary>
        static List<string> DismissingMessages(Action action)
        {
            var texts = new List<string>();
            Harness.WhileTicking(action, () =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        texts.Add(Harness.Get<string>(f, "msgbox_text"));
                        f.Close();
                    }
                }
            }, 200);
            return texts;
        }

        [Fact]
        public void OpenListsEachDatabaseFoldersAsATree()
        {
            var form = Harness.NewMainForm();
            try
            {
                string copy = Path.Combine(Harness.TempDir(), "copy.nsf");
                File.Copy(Harness.SampleNsf, copy);
                Harness.Set(form, "showpredefineFolder", true);
                Harness.OpenSample(form, Harness.SampleNsf, copy);

                var tree = Harness.Get<TreeView>(form, "treeView1");
                Assert.Equal(new[] { Harness.SampleNsf, copy }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                foreach (TreeNode root in tree.Nodes)
                {
                    Assert.True(root.Checked);
                    Assert.Equal(new[] { "Inbox(4)", "Sent(1)", "Drafts(1)", "Trash", "Calendar(2)", "Contacts(2)", "Alarms(1)", "Other Folder", "System Folders" }, Children(root));
                    Assert.Equal(new[] { "Projects" }, Children(root.Nodes[7]));
                    Assert.Equal(new[] { "2024(2)" }, Children(root.Nodes[7].Nodes[0]));
                    Assert.Equal(new[] { "To do's(1)", "Rules(1)", "Hidden" }, Children(root.Nodes[8]));
                }
                var source = Harness.Get<List<sourceFileList>>(form, "sourceFileListData")[0];
                clsFolderList projects2024 = source.FolderList.Single(f => f.FullPath == "Projects\\2024");
                Assert.Same(tree.Nodes[0].Nodes[7].Nodes[0].Nodes[0], projects2024.TreeNode);
                // The count in a shown name is no part of the folder's class or icon.
                Assert.Equal("IPF.Appointment", source.FolderList.Single(f => f.FolderName == "($Calendar)").type);
                Assert.Equal("IPF.Contact", source.FolderList.Single(f => f.FolderName == "($Contacts)").type);
                Assert.Equal(2, tree.Nodes[0].Nodes[0].ImageIndex);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ViewsSortIntoDefaultFoldersAndPredefine()
        {
            string nsf = Path.Combine(Harness.TempDir(), "rules.nsf");
            File.WriteAllText(nsf, "<database>" +
                "<view name='($Inbox)' folder='true'><document/></view>" +
                "<view name='Inbox' folder='true'></view>" +
                "<view name='($Trash)' folder='false'></view>" +
                "<view name='Clients' folder='true'></view>" +
                "<view name='($Rules)' folder='false'></view>" +
                "<view name='Group Calendars' folder='true'></view>" +
                "<view name='Archive\\People' folder='true'></view>" +
                "<view name='($Meetings)' folder='false'></view>" +
                "</database>");
            var form = Harness.NewMainForm();
            try
            {
                Harness.OpenSample(form, nsf);

                var folders = Harness.Get<List<sourceFileList>>(form, "sourceFileListData")[0].FolderList;
                // "Inbox" counts as the same folder as "($Inbox)" and is dropped; a name holding
                // a system fragment is Predefine even when it is a folder.
                Assert.Equal(new[] { "($Inbox)", "($Trash)", "Clients", "($Rules)", "Group Calendars", "Archive\\People", "($Meetings)" }, folders.Select(f => f.FolderName));
                Assert.Equal(new[] { "Default", "Default", "Folders", "Predefine", "Predefine", "Predefine", "Predefine" }, folders.Select(f => f.isFolder));
                // Without "show predefined folders" the system views get no node.
                TreeNode root = Harness.Get<TreeView>(form, "treeView1").Nodes[0];
                Assert.Equal(new[] { "Inbox(1)", "Trash", "Other Folder" }, Children(root));
                Assert.All(folders.Where(f => f.isFolder == "Predefine"), f => Assert.Null(f.TreeNode));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AFileThatCannotBeOpenedShowsTheErrorAndGetsNoRoot()
        {
            string missing = Path.Combine(Harness.TempDir(), "missing.nsf");
            var form = Harness.NewMainForm();
            try
            {
                var messages = DismissingMessages(() => Harness.OpenSample(form, missing, Harness.SampleNsf));

                Assert.Contains(messages, m => m.Contains("Unable to Open Your NSF database File"));
                var tree = Harness.Get<TreeView>(form, "treeView1");
                Assert.Equal(new[] { Harness.SampleNsf }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Null(Harness.Get<List<sourceFileList>>(form, "sourceFileListData")[0].FolderList);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DialogOkHandsBackTheFilesAndRefusesAnEmptyList()
        {
            var dialog = new BrowseLoadDialog { sourceFileListData = new List<sourceFileList>() };
            dialog.Show();
            try
            {
                var messages = DismissingMessages(() => Harness.Call(dialog, "buttonOK_Click", null, EventArgs.Empty));
                Assert.Single(messages);
                Assert.True(dialog.Visible);
                Assert.True(dialog.CancelProcess);

                Harness.Get<TextBox>(dialog, "textBoxServer").Text = "mail01/Acme";
                Harness.Get<TextBox>(dialog, "textBoxPath").Text = "mail\\ann.lee.nsf";
                Harness.Call(dialog, "buttonAdd_Click", null, EventArgs.Empty);
                Harness.Call(dialog, "buttonOK_Click", null, EventArgs.Empty);

                Assert.False(dialog.CancelProcess);
                Assert.Equal("mail01/Acme", dialog.DominoServer);
                sourceFileList file = Assert.Single(dialog.sourceFileListData);
                Assert.Equal("mail\\ann.lee.nsf", file.FilePath);
                Assert.Equal("ann.lee", file.FileName);
            }
            finally
            {
                dialog.Dispose();
            }
        }

        [Fact]
        public void ProgressWindowEndedBeforeShownClosesWhenShown()
        {
            var window = new ProgressWindow();
            window.End();
            var watch = Stopwatch.StartNew();
            var guard = new Timer { Interval = 5000 };
            guard.Tick += (s, e) => window.Close();
            guard.Start();
            window.ShowDialog();
            guard.Stop();
            Assert.True(watch.ElapsedMilliseconds < 4000);
            Assert.False(window.IsAborting);
        }
    }
}
