using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using BrightIdeasSoftware;
using CsvHelper;
using Domino;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using vsoftware_comman_api;
using Calendar = Aspose.Email.Mapi.MapiCalendar;
using Contact = Aspose.Email.Mapi.MapiContact;
using MapiAttachment = Aspose.Email.Mapi.MapiAttachment;
using MapiRecipient = Aspose.Email.Mapi.MapiRecipient;
using Task = Aspose.Email.Mapi.MapiTask;

namespace IxroVio
{
    /// <summary>
    /// Dialog that holds the state of one migration run: the list of source files, their
    /// destination mailboxes, the current folder being uploaded and the EWS connection used to
    /// upload it.
    /// </summary>
    public class MigrateToOffice365 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Source file that LoadData is migrating. Its notesDatabase, exporter and extactBodyByDXL
        /// settings are handed to each NotesMailItems, and its FilePath is cut out of the folder
        /// path.
        /// </summary>
        private sourceFileList CurrentSource = null;
     
        /// <summary>
        /// Set from each source file in turn. An entry is migrated only when it has a TreeNode and
        /// that node's full path is checked in the tree.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }  
        private bool IgnoreMetafile = true;
        /// <summary>
        /// Set by the Cancel button on the UI thread and read by the worker before each file, each
        /// folder and each item. LoadData sets it back to false when a run starts.
        /// </summary>
        private bool cancel_process = false;
        /// <summary>
        /// Non-null only while the mailbox mapping dialog is open, so a repeated click or Enter
        /// does not open a second dialog.
        /// </summary>
        private EWS_Mapping szFrmMapping = null;
        /// <summary>
        /// Destination mailbox of the source file being migrated. It is part of the log folder name
        /// and of each log row.
        /// </summary>
        private string currentmailbox = "";
        /// <summary>
        /// Every node below the roots of treeView, in depth-first order. CheckFolderForSave finds a
        /// folder's check state here by FullPath.
        /// </summary>
        private List<TreeNode> ListTreeNode = new List<TreeNode>();
        //Destination
        private PersonalStorage personalStorage;
        /// <summary>
        /// While migrating, this holds the source file name with its extension removed. It is shown
        /// as the mailbox name in each progress row.
        /// </summary>
        private string DestinationStoreName = "";
        PersonalStorage pst;
        /// <summary>
        /// Exchange folder that o365_Lib resolved or created for the Notes folder being uploaded.
        /// </summary>
        private Folder CurrentFolder;
        FolderInfo currentFolder = null;
        NotesSession currentNotesSession = null;


        /// <summary>
        /// Converter rebuilt for each folder. After CreateMapiMessage runs, its
        /// ics_calendar_mimecontent is read for the appointment path, so it also carries state from
        /// the entry just converted.
        /// </summary>
        private NotesMailItems notesMailItems = null;
        /// <summary>
        /// Copied from the "Translate CN Address" checkbox on the UI thread and passed to each
        /// NotesMailItems.
        /// </summary>
        private bool translate_cn_smtp = false;
        /// <summary>
        /// %LOCALAPPDATA%\_nsfLogs, created on load. Each migration writes its CSV logs into a
        /// subfolder of it, and the log button opens it.
        /// </summary>
        private string _logDirectory = "";
        /// <summary>
        /// Mailbox given on load to any source file whose name matches no entry in MailBoxList.
        /// </summary>
        public string defaultusername { get; set; }

        /// <summary>
        /// Any value other than "User" makes InitFolderPathID impersonate the target mailbox before
        /// it reads folders.
        /// </summary>
        public string usertype { get; set; }
        public string tempPath { get; set; }
        /// <summary>
        /// CN-to-SMTP pairs for address translation. They are reloaded from SQL when a run starts
        /// with translation checked, and they are replaced when the SMTP configuration dialog
        /// returns a non-empty list.
        /// </summary>
        public List<NSSMTPCN> nscnList { get; set; }
        public SQLData sqldata { get; set; }
        /// <summary>
        /// Folder tree of the caller. Only the check states of its nodes decide which folders are
        /// migrated.
        /// </summary>
        public TreeView treeView { get; set; }
        /// <summary>
        /// Rows of the upper list. Each row carries a file path, a destination mailbox, a status
        /// and the folder list used by LoadData.
        /// </summary>
        public List<sourceFileList> sourceFileListData { get; set; }
        /// <summary>
        /// Candidate destination addresses. They are matched against file names on load and offered
        /// in the mapping dialog. ChangeMappingField does nothing while this list is empty.
        /// </summary>
        public List<string> MailBoxList { get; set; }
        public bool connecting_thread { get; set; }

        private string SourceOSTPath = "";
        private Folder ContactCurrentFolder;
        private Folder CalendarCurrentFolder;
        private Folder TaskCurrentFolder;
        private Folder NotesCurrentFolder;
        private List<savingLogProgress> MessageLog = null;
        /// <summary>
        /// Path of FolderMapping.ini under %LOCALAPPDATA%, handed to the folder mapping dialog.
        /// </summary>
        private string MappingPath = "";
        /// <summary>
        /// Source/destination name pairs. When the mapping checkbox is set, getFolderPath applies
        /// them as plain substring replacements, in list order.
        /// </summary>
        private List<MappingFolderReplace> _mappingFolders = new List<MappingFolderReplace>();
        private string foldername = "";
        /// <summary>
        /// OAuth settings, the last token result, its expiry time and the ExchangeService.
        /// RefreshTokan reads these and updates them.
        /// </summary>
        public AccessParameters _access_paramiter { get; set; }
        /// <summary>
        /// EWS service used to build each O365_Lib. RefreshTokan can replace its credentials or the
        /// whole service during a run.
        /// </summary>
        public ExchangeService exservices { get; set; }
        /// <summary>
        /// Progress row for the folder being uploaded. It is created on the UI thread, the worker
        /// updates its saved count, and ReportingMessage redraws it.
        /// </summary>
        private savingLogProgress tempLog = null;
        /// <summary>
        /// Created once per source file, bound to exservices, the access parameters and the
        /// destination mailbox. RefreshTokan hands it a new service when it builds one.
        /// </summary>
        private O365_Lib o365_Lib;
        /// <summary>
        /// The value "Demo" limits each folder to entry positions 0 through 30.
        /// </summary>
        public string SoftwareAs { get; set; }
        public Product pd { get; set; }

        /// <summary>
        /// Designer component container, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label materialLabel1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Upper list of source files, with the FilePath, Mailbox and Status columns. Clicking it
        /// or pressing Enter opens the mailbox mapping dialog.
        /// </summary>
        private BrightIdeasSoftware.FastObjectListView objectListView1;
        private BrightIdeasSoftware.OLVColumn FilePath;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        /// <summary>
        /// Lower list with one savingLogProgress row per migrated folder.
        /// </summary>
        private BrightIdeasSoftware.FastObjectListView fastObjectListView1;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        private BrightIdeasSoftware.OLVColumn olvColumn5;
        /// <summary>
        /// Its text is "Cancel" while LoadData runs and "Exit" otherwise, and buttonCancel_Click
        /// decides what to do by that text.
        /// </summary>
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Its text "Import Now" starts a run. After a run the text is "Completed", and the next
        /// click closes the form.
        /// </summary>
        private System.Windows.Forms.Button buttonMigration;
        private System.Windows.Forms.Label toolStripStatusL1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel panelDesktop;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.LinkLabel linkLabel4;
        private System.Windows.Forms.CheckBox checkBoxCNAddress;
        private System.Windows.Forms.CheckBox checkBoxMappingFolder;
        private System.Windows.Forms.Button buttonLogFolder;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Shows the token expiry status or the current sign-in and refresh step.
        /// </summary>
        private System.Windows.Forms.Label labelTokan;
        private BrightIdeasSoftware.OLVColumn olvColumnCurrentMailbox;
        /// <summary>
        /// When set, entry positions found in an earlier run's folder log may be skipped.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxIgnoreItems;

        /// <summary>
        /// Builds the controls, then clips panelDesktop to a rectangle with corner ellipses 4
        /// pixels wide and high.
        /// </summary>
        public MigrateToOffice365()
        {
            InitializeComponent();
            try
            {
                // The GDI region handle is turned into a managed Region and assigned to the panel,
                // so the panel paints only inside the rounded shape.
                panelDesktop.Region = System.Drawing.Region.FromHrgn(CreateRoundRectRgn(0, 0, panelDesktop.Width, panelDesktop.Height, 4, 4));
            }
            catch (DllNotFoundException)
            {
                // Gdi32 exists only on Windows: under Mono the panel keeps square corners.
            }
        }


        /// <summary>
        /// Native call that returns a handle to a rectangular region with rounded corners. The last
        /// two arguments are the width and height of the corner ellipse.
        /// </summary>
        [DllImport("Gdi32.dll")]

        private static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

        /// <summary>
        /// Runs once when the form loads. It prepares the log directory, fills in missing
        /// mailboxes, shows the source files and flattens the folder tree. The try block wraps only
        /// the first two steps, so a failure there still lets the list and the tree lookup be
        /// built.
        /// </summary>
        private void MigrateToOffice365_Load(object sender, EventArgs e)
        {
            try
            {
                // Stays disabled until LoadData starts migrating a file that has a folder list.
                buttonLogFolder.Enabled = false;
                _logDirectory = PathCombine(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%"), "_nsfLogs");
                if (!System.IO.Directory.Exists(_logDirectory))
                {
                    System.IO.Directory.CreateDirectory(_logDirectory);
                }
                // Only rows whose Mailbox is empty are mapped automatically. Mailboxes set earlier
                // are kept.
                foreach (var file in sourceFileListData)
                {
                    if (string.IsNullOrEmpty(file.Mailbox))
                    {
                        try
                        {
                            file.Status = "Pending";

                            var destination = false;
                            var sourcefilename = file.FileName;
                            string[] sourcefile = sourcefilename.Split(new char[] { '@' });
                            if (sourcefile.Count() > 1)
                            {
                                sourcefilename = sourcefile[0];
                            }

                            foreach (var mailbox in MailBoxList)
                            {
                                try
                                {
                                    var destinationstr = "";
                                    // A mailbox without '@' leaves destinationstr empty, so it can
                                    // match only an empty source name.
                                    string[] sdestination = mailbox.Split(new char[] { '@' });
                                    if (sdestination.Count() > 1)
                                    {
                                        destinationstr = sdestination[0];
                                    }

                                    if (sourcefilename.ToLower() == destinationstr.ToLower())
                                    {
                                        destination = true;
                                        file.Mailbox = mailbox;
                                        break;
                                    }
                                }
                                catch
                                {

                                }
                            }
                            // No mailbox matched, so the configured default mailbox is used.
                            if (!destination)
                            {
                                file.Mailbox = defaultusername;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch { }

            // All rows are added, whether they were mapped automatically or had a mailbox already.
            objectListView1.AddObjects(sourceFileListData);
            // Runs after the list is filled, so CheckFolderForSave can find any non-root folder by
            // its full path when a run starts.
            foreach (TreeNode node in treeView.Nodes)
            {
                BuildTreeNodeList(ListTreeNode, node);
            }
        }
        /// <summary>
        /// Appends the descendants of Node in depth-first pre-order, but not Node itself. For
        /// example, root A with child B, which has child C, adds B and then C.
        /// </summary>
        public void BuildTreeNodeList(List<TreeNode> Nodes, TreeNode Node)
        {
            foreach (TreeNode node in Node.Nodes)
            {
                Nodes.Add(node);
                BuildTreeNodeList(Nodes, node);
            }
        }
        /// <summary>
        /// The text is "Cancel" only during a run. There, the click raises a flag that the worker
        /// checks at its next item, folder or file. Otherwise the dialog closes.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (buttonCancel.Text == "Cancel")
            {
                cancel_process = true;
            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// Returns the first row whose FilePath equals filepath exactly. When no row matches, it
        /// returns a new, empty sourceFileList, so the result is never null.
        /// </summary>
        public sourceFileList getSourceFileNode(string filepath)
        {
            sourceFileList node = new sourceFileList();
            foreach (var item in this.sourceFileListData)
            {
                try
                {
                    if (item.FilePath == filepath)
                    {
                        node = item;
                        break;
                    }
                }
                catch { }
            }
            return node;
        }
        /// <summary>
        /// Sets the destination on every row with this exact path, duplicates included, and redraws
        /// each of them. Nothing changes while MailBoxList is empty.
        /// </summary>
        public void ChangeMappingField(string source, string destination)
        {
            if (MailBoxList.Count > 0)
            {
                foreach (var item in this.sourceFileListData)
                {
                    if (item.FilePath == source)
                    {
                        item.Mailbox = destination;
                        this.objectListView1.RefreshObject(item);
                    }
                }
            }
        }
        /// <summary>
        /// Opens the mailbox mapping dialog for the selected source row. If nothing is selected,
        /// the first row is selected. The dialog opens only when the row's path is non-empty,
        /// MailBoxList has entries and no mapping dialog is open yet.
        /// </summary>
        public void ColumnMapping()
        {
            if(objectListView1.Items.Count > 0)
            {
                if(objectListView1.SelectedItem == null)
                {
                    objectListView1.Items[0].Selected = true;
                    objectListView1.Select();
                }

                if (objectListView1.SelectedItem != null)
                {
                    // Text is the first column (FilePath), and SubItems[1] is the Mailbox column.
                    // Both come from the column order set in InitializeComponent.
                    var Nsfpath = objectListView1.SelectedItem.Text.ToString();
                    var Mapping = objectListView1.SelectedItem.SubItems[1].Text.ToString();
                    if (Nsfpath != "" && MailBoxList.Count > 0 && szFrmMapping == null)
                    {
                        getSourceFileNode(Nsfpath);
                        szFrmMapping = new EWS_Mapping();
                        szFrmMapping.Owner = this;
                        szFrmMapping.CurrentNSFFile = Nsfpath;
                        szFrmMapping.OutlookMappingText = Mapping;
                        szFrmMapping.MailBoxList = MailBoxList;
                        szFrmMapping.exservices = exservices;
                        szFrmMapping.StartPosition = FormStartPosition.CenterParent;
                        // The handler is attached before ShowDialog so it runs when the dialog
                        // closes. When the dialog reports a change, its path and mailbox are
                        // written back. Clearing szFrmMapping then lets the next click open a new
                        // dialog.
                        szFrmMapping.FormClosed += (_, arg) => {
                            if (szFrmMapping != null)
                            {
                                if (szFrmMapping.changeAction)
                                {
                                    string filepath = szFrmMapping.CurrentNSFFile;
                                    string destination = szFrmMapping.OutlookMappingText;

                                    ChangeMappingField(filepath, destination);
                                }
                            }
                            szFrmMapping = null;
                            this.Enabled = true;
                        };
                        // Modal: this call returns only after the dialog has closed and the
                        // handler above has run.
                        szFrmMapping.ShowDialog();
                    }
                }
            }
            
        }
        private void objectListView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter on the list opens the same dialog as a click.
            if (e.KeyChar == Convert.ToChar(Keys.Enter))
            {
                ColumnMapping();
            }
        }
        private void objectListView1_Click(object sender, EventArgs e)
        {
            ColumnMapping();
        }
        private bool IsBetween(System.DateTime toTest, System.DateTime start, System.DateTime end)
        {
            return (start < toTest && toTest < end);
        }
        /// <summary>
        /// Returns the Checked state of the first flattened node whose FullPath equals fullpath.
        /// When no node matches, it returns false. Root nodes are not in ListTreeNode, so a root's
        /// path also gives false.
        /// </summary>
        private bool CheckFolderForSave(string fullpath)
        {
            bool isChecked = false;
            foreach (var item in ListTreeNode)
            {
                if (item.FullPath == fullpath)
                {
                    if (item.Checked)
                    {
                        isChecked = true;
                    }
                    else
                    {
                        isChecked = false;
                    }
                    break;
                }
            }

            return isChecked;
        }

        /// <summary>
        /// Splits append on backslashes, drops empty pieces and joins each piece with Path.Combine,
        /// so the result uses the platform separator. For example, ("logs", "Inbox\\\\Sub\\") gives
        /// logs, Inbox, Sub joined by that separator. A null or empty append returns sourcePath
        /// unchanged. An empty sourcePath gives a relative path.
        /// </summary>
        private string PathCombine(string sourcePath, string append)
        {
            if (!string.IsNullOrEmpty(append))
            {
                var appendList = append.Split(new char[] { '\\' });
                foreach (var folder in appendList)
                {
                    if (!string.IsNullOrEmpty(folder))
                    {
                        // Path.Combine discards what came before when a piece is rooted, so a
                        // rooted piece restarts the path.
                        sourcePath = Path.Combine(sourcePath, folder);
                    }
                }
            }
            return sourcePath;
        }
        /// <summary>
        /// Deletes the files, then, if recursive is true, each subfolder through the same method,
        /// and then the folder itself. Each failed delete is ignored. It returns false when the
        /// folder does not exist or an unexpected error escapes, and true otherwise, even if
        /// something could not be removed.
        /// </summary>
        public static bool EraseDirectory(string folderPath, bool recursive)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                    return false;
                try
                {
                    foreach (string filePath in Directory.GetFiles(folderPath))
                    {
                        try { System.IO.File.Delete(filePath); }
                        catch { }
                    }
                }
                catch { }
                if (recursive)
                {
                    try
                    {
                        foreach (string subfolderPath in Directory.GetDirectories(folderPath))
                        {
                            try { EraseDirectory(subfolderPath, recursive); }
                            catch { }
                        }
                    }
                    catch { }
                }
                try
                {
                    Directory.Delete(folderPath);
                }
                catch { }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Splits on both kinds of slash and drops empty pieces, so "a/b\\c\\" gives "c". An input
        /// that is empty or holds only separators gives null.
        /// </summary>
        public string GetLastPathSegment(string path)
        {
            return path.Split(new string[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        }
        /// <summary>
        /// Resolves an Exchange folder through the Aspose EWS client. It starts at the mailbox
        /// root, or at the given mailbox's root when currentmailbox is set. Calendar, Contacts,
        /// Journal and Tasks go straight to that mailbox's well-known folder. For other types it
        /// walks folderPath below the root and creates each missing level with FolderType. Any
        /// escaping error returns null.
        /// </summary>
        private Aspose.Email.Clients.Exchange.ExchangeFolderInfo InitFolderPathID(IEWSClient dest_exchange_client, string folderPath, Aspose.Email.Clients.Exchange.ExchangeFolderType FolderType, string currentmailbox)
        {
            try
            {
                // StringSplitOptions.None keeps empty pieces, such as the one before a leading
                // slash. The walk below skips them.
                string[] folders = folderPath.Split(new string[] { "\\", "/" }, StringSplitOptions.None);
                ExchangeFolderInfo currentSubFolder = null;
                try
                {
                    if (!string.IsNullOrEmpty(currentmailbox))
                    {
                        try
                        {
                            // Any account type other than "User" acts for the target mailbox
                            // through impersonation by SMTP address. An impersonation failure is
                            // only written to the console, and the root lookup is still tried.
                            if (usertype != "User")
                            {
                                dest_exchange_client.ImpersonateUser(ItemChoice.SmtpAddress, currentmailbox);
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                        // Reads the root folder of the named mailbox. If this lookup fails,
                        // currentSubFolder stays null and the method returns null.
                        currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.GetMailboxInfo(currentmailbox).RootUri);
                    }
                    else
                    {
                        currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.MailboxInfo.RootUri);

                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }

                if (currentSubFolder != null)
                {
                    bool foundWellKnownFolder = false;
                    try
                    {
                        // A failed lookup of a well-known folder leaves foundWellKnownFolder false
                        // and currentSubFolder at the root, so the method goes on to the path
                        // walk.
                        if (FolderType == Aspose.Email.Clients.Exchange.ExchangeFolderType.Calendar)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(currentmailbox))
                                {
                                    currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.GetMailboxInfo(currentmailbox).CalendarUri);
                                }
                                else
                                {
                                    currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.MailboxInfo.CalendarUri);
                                }
                                foundWellKnownFolder = true;
                            }
                            catch { }
                        }
                        else if (FolderType == Aspose.Email.Clients.Exchange.ExchangeFolderType.Contacts)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(currentmailbox))
                                {
                                    currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.GetMailboxInfo(currentmailbox).ContactsUri);
                                }
                                else
                                {
                                    currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.MailboxInfo.ContactsUri);
                                }
                                foundWellKnownFolder = true;
                            }
                            catch { }
                        }
                        else if (FolderType == Aspose.Email.Clients.Exchange.ExchangeFolderType.Journal)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(currentmailbox))
                                {
                                    currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.GetMailboxInfo(currentmailbox).JournalUri);
                                }
                                else
                                {
                                    currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.MailboxInfo.JournalUri);
                                }
                                foundWellKnownFolder = true;
                            }
                            catch { }
                        }
                        else if (FolderType == Aspose.Email.Clients.Exchange.ExchangeFolderType.Tasks)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(currentmailbox))
                                {
                                    currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.GetMailboxInfo(currentmailbox).TasksUri);
                                }
                                else
                                {
                                    currentSubFolder = dest_exchange_client.GetFolderInfo(dest_exchange_client.MailboxInfo.TasksUri);
                                }
                                foundWellKnownFolder = true;
                            }
                            catch { }
                        }
                    }
                    catch { }

                    // foundWellKnownFolder is true when the well-known folder was found. The
                    // path walk below then does not run.
                    if (foundWellKnownFolder)
                    {
                        return currentSubFolder;
                    }
                    // For example, "Inbox\\Projects" looks for a child named "Inbox" under the
                    // root, ignoring case, and then for "Projects" under it. A level that is not
                    // found is created under the folder resolved last.
                    foreach (string subfolder in folders)
                    {
                        if (!string.IsNullOrEmpty(subfolder))
                        {
                            if (dest_exchange_client != null)
                            {
                                try
                                {
                                    var alreadyExist = false;
                                    // When more than one child has the same name, ignoring case,
                                    // the last one listed is kept, because the loop does not stop
                                    // on a name match.
                                    var ListSubFolders = dest_exchange_client.ListSubFolders(currentSubFolder);
                                    foreach (var existsubfolder in ListSubFolders)
                                    {
                                        if (existsubfolder.DisplayName.ToLower() == subfolder.ToLower())
                                        {
                                            alreadyExist = true;
                                            currentSubFolder = existsubfolder;
                                        }

                                        if (FolderType == Aspose.Email.Clients.Exchange.ExchangeFolderType.Calendar)
                                        {
                                            alreadyExist = true;
                                            currentSubFolder = existsubfolder;
                                            break;
                                        }
                                        else if (FolderType == Aspose.Email.Clients.Exchange.ExchangeFolderType.Contacts)
                                        {
                                            alreadyExist = true;
                                            currentSubFolder = existsubfolder;
                                            break;
                                        }
                                        else if (FolderType == Aspose.Email.Clients.Exchange.ExchangeFolderType.Journal)
                                        {
                                            alreadyExist = true;
                                            currentSubFolder = existsubfolder;
                                            break;
                                        }
                                        else if (FolderType == Aspose.Email.Clients.Exchange.ExchangeFolderType.Tasks)
                                        {
                                            alreadyExist = true;
                                            currentSubFolder = existsubfolder;
                                            break;
                                        }
                                    }

                                    if (!alreadyExist)
                                    {
                                        currentSubFolder = dest_exchange_client.CreateFolder(currentSubFolder.Uri, subfolder, FolderType);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(ex.Message);
                                }
                            }
                        }
                    }
                }

                return currentSubFolder;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                return null;
            }
        }

        /// <summary>
        /// Sets the token label from any thread. Calls from the worker go through Invoke, which
        /// waits until the UI thread has applied the text. Errors are ignored.
        /// </summary>
        private void labelTokanPrint(string Message)
        {
            try
            {
                if (labelTokan.InvokeRequired)
                {
                    labelTokan.Invoke(new MethodInvoker(delegate
                    {
                        labelTokan.Text = Message;
                        labelTokan.Refresh();
                    }));
                }
                else
                {
                    labelTokan.Text = Message;
                    labelTokan.Refresh();
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks the OAuth token and signs in again when needed, then shows the expiry status.
        /// With an existing service, it refreshes the token when fewer than 10 minutes remain.
        /// Without one, it gets a token, builds an Office 365 ExchangeService and publishes it. The
        /// method is async void, so callers continue at its first await. LoadData waits on
        /// ews_refresh instead.
        /// </summary>
        private async void RefreshTokan()
        {

            string TokanStatus = "Please wait ....";
            // minute starts at 0, so if reading the expiry time throws, the test below still
            // passes and a refresh is tried. For example, an expiry 25 minutes away gives 25 and
            // no refresh, while 7 minutes triggers one.
            double minute = 0;
            DateTime currenttime = DateTime.Now;
            if (_access_paramiter.exservices != null)
            {
                try
                {
                    var session = _access_paramiter.session_expire_time;
                    TokanStatus = _access_paramiter.currentmailbox + " Tokan Expire Time : " + _access_paramiter.session_expire_time.LocalDateTime.ToString();
                    minute = _access_paramiter.session_expire_time.LocalDateTime.Subtract(currenttime).TotalMinutes;
                    TokanStatus += " (Minute :" + minute.ToString() + ")";

                }
                catch
                {

                }

                try
                {
                    if (minute < 10)
                    {
                        // ews_refresh stays true until the refresh has ended, whether it worked
                        // or failed. LoadData's wait loop depends on this flag.
                        ews_refresh = true;
                        labelTokanPrint("Please wait -- refresh access token");
                        if (_access_paramiter != null)
                        {
                            try
                            {
                                AuthenticationResult authResult = null;
                                try
                                {
                                    // The caller resumes at this await while ews_refresh stays
                                    // true.
                                    _access_paramiter.authResult = authResult = await _access_paramiter.RefreshAccessToken(authResult, _access_paramiter);

                                    // With a null result the old credentials stay on the service.
                                    // Otherwise the same service gets the new bearer token, and
                                    // the form's exservices points to it.
                                    if (authResult != null)
                                    {
                                        _access_paramiter.exservices.Credentials = new Microsoft.Exchange.WebServices.Data.OAuthCredentials(authResult.AccessToken);
                                        exservices = _access_paramiter.exservices;
                                    }
                                    labelTokanPrint("Refresh tokan Successfully: " + _access_paramiter.authResult.Account.Username);
                                    ews_refresh = false;
                                }
                                catch (MsalException ex)
                                {
                                    labelTokanPrint("Error acquiring access token: " + ex.Message);
                                }
                            }
                            catch (Exception excp)
                            {
                                labelTokan.Text = excp.Message;
                            }
                        }
                    }
                }
                catch (Exception excp)
                {
                    labelTokan.Text = excp.Message;
                }
            }
            else
            {

                // No service exists yet, so this branch does a full sign-in and builds the service
                // from scratch.
                try
                {
                    labelTokanPrint("Please wait -- refresh access token");
                    if (_access_paramiter == null)
                    {
                        _access_paramiter = new AccessParameters();

                    }
                    try
                    {
                        AuthenticationResult authResult = null;

                        try
                        {
                            ews_refresh = true;
                            var builder = PublicClientApplicationBuilder.CreateWithApplicationOptions(new PublicClientApplicationOptions()
                            {
                                ClientId = _access_paramiter.enterprise_client_id,
                                TenantId = _access_paramiter.enterprise_tenant_id
                            });
                            // The authority is always "common", and this value is also stored on
                            // the access parameters.
                            string Tenant_type = _access_paramiter.Tenant_type = "common";
                            var publicClientApp = builder.WithAuthority(AzureCloudInstance.AzurePublic, Tenant_type, true).Build();

                            // _delete_action chooses a new token request through GetAccessToken.
                            // Otherwise RefreshAccessToken is used. Both calls block through
                            // .Result until a token or an error is returned.
                            if (_access_paramiter._delete_action == true)
                            {
                                _access_paramiter.authResult = authResult = _access_paramiter.GetAccessToken(_access_paramiter).Result;
                            }
                            else
                            {

                                _access_paramiter.authResult = authResult = _access_paramiter.RefreshAccessToken(authResult, _access_paramiter).Result;
                            }
                            var accounts = publicClientApp.GetAccountsAsync().Result;
                            ews_refresh = false;
                        }
                        catch (MsalException ex)
                        {
                            labelTokanPrint("Error acquiring access token: " + ex.Message);
                            MessageBox.Show("Error acquiring access token: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        try
                        {
                            if (authResult != null)
                            {
                                // The new service points at the Office 365 EWS endpoint and
                                // carries the bearer token. The X-AnchorMailbox header names the
                                // signed-in account, and Exchange Online routes the request by it.
                                _access_paramiter.exservices = new ExchangeService();
                                _access_paramiter.exservices.Url = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");
                                _access_paramiter.exservices.Credentials = new Microsoft.Exchange.WebServices.Data.OAuthCredentials(authResult.AccessToken);
                                _access_paramiter.exservices.HttpHeaders.Add("X-AnchorMailbox", authResult.Account.Username);
                                Mailbox mb = new Mailbox(authResult.Account.Username);
                                try
                                {
                                    // A FindFolders call on the message root checks that the
                                    // connection works. If it fails, the error is shown to the
                                    // user. The 15-minute timeout (900000 ms) is set only after
                                    // this check succeeds.
                                    FolderView view = new FolderView(Int32.MaxValue);
                                    _access_paramiter.exservices.FindFolders(WellKnownFolderName.MsgFolderRoot, view);
                                     _access_paramiter.exservices.Timeout = 900000;
                                }
                                catch (Exception ex)
                                {
                                    labelTokanPrint(ex.Message);
                                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                }
                            }
                        }
                        catch (MsalException ex)
                        {
                            labelTokanPrint("Error acquiring access token: " + ex.Message);
                            MessageBox.Show("Error acquiring access token: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception excp)
                    {
                        labelTokanPrint(excp.Message);
                        MessageBox.Show(excp.Message);
                    }
                    // The new service is shared with the form, and with the current O365_Lib if
                    // one exists, so later imports use it.
                    if (_access_paramiter.exservices != null)
                    {
                        exservices = _access_paramiter.exservices;
                        if (o365_Lib != null)
                        {
                            o365_Lib.exservices = exservices;
                        }

                    }
                     
                }
                catch (Exception excp)
                {
                    MessageBox.Show(excp.Message);
                }
                try
                {
                    // The expiry text is rebuilt after sign-in. If the read fails, the status
                    // stays "Please wait ....".
                    var session = _access_paramiter.session_expire_time;
                    TokanStatus = _access_paramiter.currentmailbox + " Tokan Expire Time : " + _access_paramiter.session_expire_time.LocalDateTime.ToString();
                    minute = _access_paramiter.session_expire_time.LocalDateTime.Subtract(currenttime).TotalMinutes;
                    TokanStatus += " (Minute :" + minute.ToString() + ")";

                }
                catch
                {

                }
            }
            // Runs on every path out of the method, so ews_refresh always ends false here. The
            // label gets a status such as "<mailbox> Tokan Expire Time : <local time> (Minute
            // :42.5)".
            ews_refresh = false;
            labelTokanPrint(TokanStatus);
        }
        /// <summary>
        /// Reports progress from the worker. It first checks the token through RefreshTokan, then
        /// on the UI thread sets the status text, moves the progress bar and redraws the folder
        /// row.
        /// </summary>
        private void ReportingMessage(string message, int index, savingLogProgress tempLog)
        {
            try
            {
                // This runs on every progress report, so the token is checked as often as items
                // are reported. RefreshTokan is async void, so this call returns at its first
                // await or when it ends.
                RefreshTokan();
                    if (toolStripStatusL1.InvokeRequired)
                {
                    toolStripStatusL1.Invoke(new MethodInvoker(delegate
                    {
                        if (message != null)
                        {
                            toolStripStatusL1.Text = message;
                            toolStripStatusL1.Refresh();
                        }


                        // An index of 0 or less is ignored, and so is one not below Maximum. With
                        // Maximum = counter + 1, every position from 1 to counter can be shown.
                        // For example, counter 100 gives Maximum 101, so position 100 fits.
                        if (index > 0)
                        {
                            if (progressBar1.Maximum > index)
                            {
                                progressBar1.Value = index;
                            }
                        }

                        // A null row skips the redraw, and a null message leaves the status text
                        // unchanged.
                        if (tempLog != null)
                        {
                            fastObjectListView1.RefreshObject(tempLog);
                        }
                    }));
                }
                else
                {
                    if (message != null)
                    {
                        toolStripStatusL1.Text = message;
                        toolStripStatusL1.Refresh();
                    }

                    if (index > 0)
                    {
                        if (progressBar1.Maximum > index)
                        {
                            progressBar1.Value = index;
                        }
                    }
                    if (tempLog != null)
                    {
                        fastObjectListView1.RefreshObject(tempLog);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// DoWork handler that runs the whole migration on the worker thread. It contains no await,
        /// so it runs to its end before the BackgroundWorker counts the work as done. Order of
        /// work: choose or create the EWS service, lock the UI, then for each source file and each
        /// checked folder convert, upload and log every view entry, and finally restore the UI.
        /// </summary>
        private async void LoadData(Object sender, DoWorkEventArgs doWorkEventArgs)
        {
            // An existing service on the access parameters is reused. Otherwise a full sign-in
            // runs first.
            if (exservices == null)
            {
                if (_access_paramiter.exservices != null)
                {
                    exservices = _access_paramiter.exservices;
                }
                else
                {
                    RefreshTokan();
                    // This blocks the worker until RefreshTokan clears ews_refresh, which it does
                    // when it ends, whether the sign-in worked or failed. RefreshTokan is async
                    // void and cannot be awaited.
                    while (ews_refresh)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1000);
                    }
                }
            }

            // The controls are locked and the CN checkbox is read on the UI thread, because the
            // worker must not touch controls directly.
            if (buttonMigration.InvokeRequired)
            {
                buttonMigration.Invoke(new MethodInvoker(delegate
                {
                    objectListView1.Enabled = false;

                    buttonCancel.Text = "Cancel";
                    linkLabel4.Enabled = false;

                    if (checkBoxCNAddress.Checked)
                    {
                        translate_cn_smtp = true;
                    }
                    else
                    {
                        translate_cn_smtp = false;
                    }
                }));
            }
            else
            {
                objectListView1.Enabled = false;
                buttonCancel.Text = "Cancel";
                linkLabel4.Enabled = false;

                if (checkBoxCNAddress.Checked)
                {
                    translate_cn_smtp = true;
                }
                else
                {
                    translate_cn_smtp = false;
                }
            }

            // Cleared before the loop so that a cancel from an earlier run does not stop this one.
            this.cancel_process = false;

            if (sourceFileListData.Count > 0)
            {
                try
                {
                    // The check covers only the migration body. After a cancel, every remaining
                    // file still goes through the status step below and is marked "Cancel".
                    foreach (var SourceFile in sourceFileListData)
                    {
                        if (!this.cancel_process)
                        {
                            // State for each file: a fresh message log, the target mailbox, the
                            // folder list and the current source. The helpers and the progress
                            // rows read these.
                            MessageLog = new List<savingLogProgress>();
                            DestinationStoreName = SourceFile.FileName;
                            FolderList = SourceFile.FolderList;
                            CurrentSource = SourceFile;
                            currentmailbox = SourceFile.Mailbox;

                            var item_nsf_SourceFilename = Path.GetFileNameWithoutExtension(SourceFile.FilePath);
                            var ExportPath = _logDirectory;
                            ExportPath = PathCombine(ExportPath, "o365+" + item_nsf_SourceFilename + "+" + currentmailbox);
                            if (!Directory.Exists(ExportPath))
                            {
                                Directory.CreateDirectory(ExportPath);
                            }

                            // GetFileNameWithoutExtension has already removed the last extension,
                            // so this matters only for names like "a.nsf.bak". There it turns
                            // "a.nsf" into "a".
                            item_nsf_SourceFilename = item_nsf_SourceFilename.Replace(".nsf", "");
                            DestinationStoreName = item_nsf_SourceFilename;
                            
                            // Built for each file, so the imports and folder lookups of this file
                            // are bound to its own destination mailbox.
                            o365_Lib = new O365_Lib(exservices, _access_paramiter, this.currentmailbox);

                            // A file without a folder list uploads nothing but is still marked
                            // "Completed" or "Cancel" below.
                            if (FolderList != null)
                            {
                                if (buttonMigration.InvokeRequired)
                                {
                                    buttonMigration.Invoke(new MethodInvoker(delegate
                                    {

                                        // Opening the log folder becomes possible once a file
                                        // starts, and Import is disabled so a second run cannot
                                        // start during this one.
                                        buttonLogFolder.Enabled = true; buttonMigration.Enabled = false;
                                        SourceFile.Status = "Running";
                                    }));
                                }
                                else
                                {
                                    buttonLogFolder.Enabled = true; buttonMigration.Enabled = false;
                                    SourceFile.Status = "Running";
                                }

                                try
                                {
                                    foreach (var chkbxfolder in this.FolderList)
                                    {
                                        if (chkbxfolder.TreeNode != null)
                                        {
                                            NotesViewEntryCollection vec = null;
                                            // Only folders whose node is checked in the caller's
                                            // tree are migrated. Unchecked folders and root
                                            // folders are passed over.
                                            if (CheckFolderForSave(chkbxfolder.TreeNode.FullPath))
                                            {
                                                if (!this.cancel_process)
                                                {
                                                    var counter = 0;
                                                    // A new converter for each folder, set up with the
                                                    // database, exporter, body extraction mode, temp
                                                    // path, folder name and CN translation settings of
                                                    // this run.
                                                    notesMailItems = new NotesMailItems();
                                                    notesMailItems.notesDatabase = this.CurrentSource.notesDatabase;
                                                    notesMailItems.exporter = this.CurrentSource.exporter;
                                                    notesMailItems.extactBodyByDXL = this.CurrentSource.extactBodyByDXL;
                                                    notesMailItems.tempPath = tempPath;
                                                    notesMailItems.FolderName = chkbxfolder.FullPath;
                                                    notesMailItems.translate_cn_smtp = translate_cn_smtp;
                                                    notesMailItems.nscnList = nscnList;

                                                    // The Exchange path is derived from the Notes folder
                                                    // name. getFolderPath applies the mapping pairs and
                                                    // drops the store roots, and then the source path,
                                                    // parentheses and '$' are removed. For example,
                                                    // "Projects\\($Drafts)" becomes "Projects" and
                                                    // "Drafts" joined by the path separator.
                                                    var FolderPath = getFolderPath(chkbxfolder.FullPath);
                                                    FolderPath = FolderPath.Replace(this.CurrentSource.FilePath, "");
                                                    FolderPath = FolderPath.Replace("(", "");
                                                    FolderPath = FolderPath.Replace(")", "");
                                                    FolderPath = FolderPath.Replace("$", "");
                                                    // A folder whose name empties out, such as "()", is
                                                    // skipped.
                                                    if (!string.IsNullOrEmpty(FolderPath))
                                                    {
                                                        FolderPath = FolderPath.Replace("Top of Personal Folders\\", "");
                                                        FolderPath = FolderPath.Replace("Top of Personal Folders\\", "");
                                                        if (!string.IsNullOrEmpty(FolderPath))
                                                        {
                                                            if (!this.cancel_process)
                                                            {
                                                                // One CSV log per folder, named after the derived
                                                                // path, inside this file's log folder.
                                                                var filesavefile = PathCombine(ExportPath, FolderPath + ".csv");
                                                                LogWriter lw = new LogWriter();
                                                                List<LogItem> savedLogItems = null;
                                                                // An earlier log is read before it is reopened, so
                                                                // its records can decide which positions to skip.
                                                                if (System.IO.File.Exists(filesavefile))
                                                                {
                                                                    savedLogItems = LogWriter.ReadLogCsvFile(filesavefile);
                                                                }
                                                                // The writer stays open for the whole folder and is
                                                                // closed in the finally block, even when the upload
                                                                // fails.
                                                                lw.LogWriterOpen(filesavefile);
                                                                try
                                                                {


                                                                    counter = 0;
                                                                    foldername = chkbxfolder.FullPath;
                                                                    // The Notes view is looked up by the folder's full
                                                                    // name. When there is no view or no entries, counter
                                                                    // stays 0: the progress row is still shown, but
                                                                    // nothing is uploaded.
                                                                    var view = CurrentSource.notesDatabase.GetView(chkbxfolder.FullPath);

                                                                    if (view != null)
                                                                    {
                                                                        vec = view.AllEntries;
                                                                        if (vec != null)
                                                                        {
                                                                            counter = vec.Count;
                                                                        }
                                                                    }

                                                                    // The row is created on the UI thread. The progress
                                                                    // bar maximum is counter + 1, so the last position,
                                                                    // counter, still fits under it.
                                                                    if (buttonMigration.InvokeRequired)
                                                                    {
                                                                        buttonMigration.Invoke(new MethodInvoker(delegate
                                                                        {
                                                                            tempLog = new savingLogProgress();
                                                                            tempLog.mailbox_name = DestinationStoreName;
                                                                            tempLog.currentmailbox = DestinationStoreName + ".nsf ===> " + currentmailbox;
                                                                            tempLog.folder_path = FolderPath;
                                                                            tempLog.loaded_message_count = counter;
                                                                            tempLog.saved_message_count = 0;

                                                                            toolStripStatusL1.Text = "Please wait... loading folder";
                                                                            progressBar1.Maximum = counter + 1;
                                                                            if (tempLog != null)
                                                                            {
                                                                                fastObjectListView1.AddObject(tempLog);
                                                                                fastObjectListView1.RefreshObject(tempLog);
                                                                                fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                                            }
                                                                        }));
                                                                    }
                                                                    else
                                                                    {
                                                                        tempLog = new savingLogProgress();
                                                                        tempLog.mailbox_name = DestinationStoreName;
                                                                        tempLog.folder_path = FolderPath;
                                                                        tempLog.loaded_message_count = counter;
                                                                        tempLog.saved_message_count = 0;

                                                                        toolStripStatusL1.Text = "Please wait... loading folder";
                                                                        progressBar1.Maximum = counter + 1;
                                                                        if (tempLog != null)
                                                                        {

                                                                            fastObjectListView1.AddObject(tempLog);
                                                                            fastObjectListView1.RefreshObject(tempLog);
                                                                            fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                                        }
                                                                    }

                                                                    if (counter > 0)
                                                                    {
                                                                        // Folder resolution is tried up to six times, with
                                                                        // folderAttempts 0 to 5, and about 10 seconds
                                                                        // between tries. That is roughly 50 seconds before
                                                                        // the loop gives up with whatever CurrentFolder
                                                                        // holds.
                                                                        var folderAttempts = 0;
                                                                        while (true)
                                                                        {
                                                                            if (exservices != null)
                                                                            {
                                                                                CurrentFolder = o365_Lib.InitFolderPathID(FolderPath, "");

                                                                            }
                                                                            if (CurrentFolder != null || folderAttempts >= 5)
                                                                            {
                                                                                break;
                                                                            }
                                                                            folderAttempts++;
                                                                            // The service timeout is raised to 800000 ms (about
                                                                            // 13 minutes) before each retry.
                                                                            exservices.Timeout = 800000;
                                                                            ReportingMessage("Please wait - Creating Folders", 0, tempLog);
                                                                            Thread.Sleep(9999);
                                                                        }

                                                                        // Positions run from 0 to counter inclusive. In Demo
                                                                        // mode the folder stops after position 30.
                                                                        for (int ii = 0; ii <= counter; ii++)
                                                                        {
                                                                            bool skip = false;
                                                                            if (SoftwareAs == "Demo" && ii > 30)
                                                                            {
                                                                                break;
                                                                            }
                                                                            try
                                                                            {
                                                                                // The key is the entry position as text, the same
                                                                                // value written to ItemsId below. A rerun therefore
                                                                                // matches positions within the same folder's log.
                                                                                if (checkBoxIgnoreItems.Checked && savedLogItems != null && savedLogItems.Count > 0)
                                                                                {

                                                                                    skip = lw.verifyUploadedItems(ii.ToString(), savedLogItems);

                                                                                }
                                                                            }
                                                                            catch (Exception ex)
                                                                            {

                                                                            }
                                                                            if (!skip)
                                                                            {
                                                                                if (cancel_process)
                                                                                {
                                                                                    break;
                                                                                }
                                                                                try
                                                                                {
                                                                                    try
                                                                                    {
                                                                                        // The Notes view entry at position ii is read and
                                                                                        // converted to a MAPI message.
                                                                                        var viewEntry = vec.GetNthEntry(ii);
                                                                                        var mapiMessage = notesMailItems.CreateMapiMessage(viewEntry);



                                                                                        // Positions start at 1, so for ii = 0 GetNthEntry
                                                                                        // returns nothing. CreateMapiMessage still gives a
                                                                                        // message then, so the entry itself is checked and
                                                                                        // that position is passed over.
                                                                                        if (mapiMessage != null && viewEntry != null)
                                                                                        {
                                                                                            var MessageStatus = "";

                                                                                            // Retry loop for one item. It repeats only when the
                                                                                            // status contains both "error" and the server-busy
                                                                                            // text, waiting 10 seconds each time, with no limit
                                                                                            // on attempts. Any other status ends it after one
                                                                                            // try.
                                                                                            var tryAction = 0;
                                                                                            while (true)
                                                                                            {
                                                                                                if (exservices != null)
                                                                                                {

                                                                                                    if (mapiMessage != null)
                                                                                                    {
                                                                                                        if (mapiMessage.MessageClass == null)
                                                                                                        {
                                                                                                            mapiMessage.MessageClass = "";
                                                                                                        }
                                                                                                        // Appointments are matched without regard to case,
                                                                                                        // and so is any class containing "meeting". Tasks
                                                                                                        // are matched on "IPF.Task" or "IPM.Task" (the class
                                                                                                        // CreateMapiMessage gives them), sticky notes on
                                                                                                        // "IPF.StickyNote" or "IPM.StickyNote". Every other
                                                                                                        // class, including an empty one, goes to the mail
                                                                                                        // import.
                                                                                                        if (mapiMessage.MessageClass.ToLower() == "ipm.appointment" || mapiMessage.MessageClass.ToLower() == "ipf.appointment" || mapiMessage.MessageClass.ToLower().Contains("meeting"))
                                                                                                        {
                                                                                                            try
                                                                                                            {
                                                                                                                // Each item kind keeps its own target folder on
                                                                                                                // o365_Lib, set from the first folder that item kind
                                                                                                                // meets. InitFolderPathID lets them go when the next
                                                                                                                // folder starts, so each folder's items go to its
                                                                                                                // own CurrentFolder.
                                                                                                                if (o365_Lib.EWS_CalendarCurrentFolder == null)
                                                                                                                {
                                                                                                                    o365_Lib.EWS_CalendarCurrentFolder = CurrentFolder;
                                                                                                                }
                                                                                                                if (o365_Lib.EWS_CalendarCurrentFolder != null)
                                                                                                                {
                                                                                                                    // The status is preset to "fail" so that the MAPI
                                                                                                                    // calendar import runs both when there is no ICS
                                                                                                                    // content and when the ICS import itself returns
                                                                                                                    // "fail".
                                                                                                                    MessageStatus = "fail";

                                                                                                                    if (!string.IsNullOrEmpty(notesMailItems.ics_calendar_mimecontent))
                                                                                                                    {
                                                                                                                        MessageStatus = o365_Lib.ImportAppointmentItems(o365_Lib.EWS_CalendarCurrentFolder.Id, notesMailItems.ics_calendar_mimecontent);

                                                                                                                    }
                                                                                                                    if (MessageStatus == "fail")
                                                                                                                    {
                                                                                                                        // When this cast or the import throws, the catch
                                                                                                                        // leaves MessageStatus at "fail", and the item is
                                                                                                                        // logged that way.
                                                                                                                        Aspose.Email.Mapi.MapiCalendar maped = (Aspose.Email.Mapi.MapiCalendar)mapiMessage.ToMapiMessageItem();

                                                                                                                        MessageStatus = o365_Lib.ImportAppointmentItems(o365_Lib.EWS_CalendarCurrentFolder.Id, maped);
                                                                                                                    }

                                                                                                                }
                                                                                                            }
                                                                                                            catch
                                                                                                            {

                                                                                                            }
                                                                                                        }
                                                                                                        else if (mapiMessage.MessageClass.ToLower() == "ipm.contact" || mapiMessage.MessageClass.ToLower() == "ipf.contact")
                                                                                                        {
                                                                                                            try
                                                                                                            {

                                                                                                                if (o365_Lib.EWS_ContactCurrentFolder == null)
                                                                                                                {
                                                                                                                    o365_Lib.EWS_ContactCurrentFolder = CurrentFolder;
                                                                                                                }
                                                                                                                if (o365_Lib.EWS_ContactCurrentFolder != null)
                                                                                                                {
                                                                                                                    // A contact is converted to MapiContact and imported
                                                                                                                    // into the contact folder. If that fails, the status
                                                                                                                    // stays empty.
                                                                                                                    Aspose.Email.Mapi.MapiContact maped = (Aspose.Email.Mapi.MapiContact)mapiMessage.ToMapiMessageItem();

                                                                                                                    MessageStatus = o365_Lib.ImportContactItems(o365_Lib.EWS_ContactCurrentFolder.Id, maped);
                                                                                                                }

                                                                                                            }
                                                                                                            catch
                                                                                                            {

                                                                                                            }
                                                                                                        }
                                                                                                        else if (mapiMessage.MessageClass == "IPF.Task" || mapiMessage.MessageClass == "IPM.Task")
                                                                                                        {
                                                                                                            try
                                                                                                            {
                                                                                                                if (o365_Lib.EWS_TaskCurrentFolder == null)
                                                                                                                {
                                                                                                                    o365_Lib.EWS_TaskCurrentFolder = CurrentFolder;
                                                                                                                }
                                                                                                                if (o365_Lib.EWS_TaskCurrentFolder != null)
                                                                                                                {
                                                                                                                    // Tasks are matched by exact case. A class in other
                                                                                                                    // casing goes to the mail import below.
                                                                                                                    Aspose.Email.Mapi.MapiTask maped = (Aspose.Email.Mapi.MapiTask)mapiMessage.ToMapiMessageItem();

                                                                                                                    MessageStatus = o365_Lib.ImportTaskItems(o365_Lib.EWS_TaskCurrentFolder.Id, maped);
                                                                                                                }
                                                                                                            }
                                                                                                            catch
                                                                                                            {

                                                                                                            }
                                                                                                        }
                                                                                                        else if (mapiMessage.MessageClass == "IPF.StickyNote" || mapiMessage.MessageClass == "IPM.StickyNote")
                                                                                                        {
                                                                                                            try
                                                                                                            {


                                                                                                                if (o365_Lib.EWS_NotesCurrentFolder == null)
                                                                                                                {
                                                                                                                    o365_Lib.EWS_NotesCurrentFolder = CurrentFolder;
                                                                                                                }
                                                                                                                if (o365_Lib.EWS_NotesCurrentFolder != null)
                                                                                                                {
                                                                                                                    // Sticky notes are converted to MapiNote and
                                                                                                                    // imported through the notes folder.
                                                                                                                    Aspose.Email.Mapi.MapiNote maped = (Aspose.Email.Mapi.MapiNote)mapiMessage.ToMapiMessageItem();

                                                                                                                    MessageStatus = o365_Lib.ImportStickyNoteItems(o365_Lib.EWS_NotesCurrentFolder.Id, maped);
                                                                                                                }


                                                                                                            }
                                                                                                            catch
                                                                                                            {

                                                                                                            }
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // Every other class, including an empty one, is
                                                                                                            // uploaded as a mail item.
                                                                                                            if (o365_Lib.EWS_CurrentFolder == null)
                                                                                                            {
                                                                                                                o365_Lib.EWS_CurrentFolder = CurrentFolder;
                                                                                                            }
                                                                                                            if (o365_Lib.EWS_CurrentFolder != null)
                                                                                                            {
                                                                                                                MessageStatus = o365_Lib.ImportMailItems(o365_Lib.EWS_CurrentFolder.Id, mapiMessage);
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                                else {
                                                                                                    // No service is available: after 50 seconds a new
                                                                                                    // sign-in is started. The status contains "error"
                                                                                                    // but not the busy text, so the loop ends and the
                                                                                                    // item is logged as this error.
                                                                                                    MessageStatus = "error - exchange services return null";
                                                                                                    Thread.Sleep(50000);
                                                                                                    RefreshTokan();
                                                                                                }
                                                                                                if (MessageStatus.ToLower().Contains("error") && MessageStatus.ToLower().Contains("the server cannot service this request right now"))
                                                                                                {
                                                                                                    tryAction++;
                                                                                                    var messages = "Please wait - uploading again - Attept - " + tryAction.ToString() + System.Environment.NewLine;
                                                                                                    // The status is split into lines at each "--" so the
                                                                                                    // retry message is easier to read in the status
                                                                                                    // label.
                                                                                                    messages += MessageStatus.Replace("--", System.Environment.NewLine);

                                                                                                    ReportingMessage(messages, ii, tempLog);
                                                                                                    Thread.Sleep(10000);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    break;
                                                                                                }

                                                                                            }
                                                                                            // This is the position just handled, not a count of
                                                                                            // successful uploads.
                                                                                            tempLog.saved_message_count = ii;

                                                                                            // Items without a subject update the count but send
                                                                                            // no status message. A message reads, for example,
                                                                                            // "<status> -- Saving Message 5/100: ( <subject> )".
                                                                                            if (mapiMessage.Subject != null)
                                                                                            {
                                                                                                var Tmessage = MessageStatus + " -- Saving Message " + ii.ToString() + "/" + counter.ToString() + ": ( " + mapiMessage.Subject.ToString() + " )";

                                                                                                ReportingMessage(Tmessage, ii, tempLog);

                                                                                            }
                                                                                            try
                                                                                            {
                                                                                                // Each handled position gets one log row: the
                                                                                                // position, the subject and class joined by "--",
                                                                                                // the status, the folder and the source-to-mailbox
                                                                                                // route. The next run reads this log to decide what
                                                                                                // to skip.
                                                                                                LogItem li = new LogItem();
                                                                                                li.ItemsId = ii.ToString();
                                                                                                li.ItemsSubject = mapiMessage.Subject + "--" + mapiMessage.MessageClass;
                                                                                                li.ItemsStatus = MessageStatus;
                                                                                                li.ItemsFolder = FolderPath;
                                                                                                li.comments = "Upload From ("+ item_nsf_SourceFilename + ".nsf ==To=> " + currentmailbox + ")";
                                                                                                lw.Write(li);
                                                                                            }
                                                                                            catch { }
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {

                                                                                    }
                                                                                }
                                                                                catch
                                                                                {

                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                try
                                                                                {
                                                                                    // Skipped positions still move the progress bar and
                                                                                    // saved count forward.
                                                                                    tempLog.saved_message_count = ii;

                                                                                    var Tmessage = "SKIPED ITEMS -- Saving Message " + ii.ToString() + "/" + counter.ToString();

                                                                                    ReportingMessage(Tmessage, ii, tempLog);
                                                                                    if (lw != null)
                                                                                    {
                                                                                        if (lw.currentItems != null)
                                                                                        {
                                                                                            // lw.currentItems, when set, is written again into
                                                                                            // the reopened log, so the skipped position keeps a
                                                                                            // record there.
                                                                                            lw.Write(lw.currentItems);
                                                                                        }
                                                                                    }
                                                                                }
                                                                                catch { }
                                                                            }
                                                                        }

                                                                    }

                                                                }
                                                                catch { }
                                                                finally
                                                                {
                                                                    // The CSV log is always closed, even after an error
                                                                    // or a cancel in the loop above.
                                                                    lw.LogWriterClose();
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        // Every file reached by the loop gets a final status: "Cancel" once the
                        // flag is set, otherwise "Completed".
                        if (buttonMigration.InvokeRequired)
                        {
                            buttonMigration.Invoke(new MethodInvoker(delegate
                            {
                                if (this.cancel_process)
                                {
                                    SourceFile.Status = "Cancel";
                                }
                                else
                                {
                                    SourceFile.Status = "Completed";
                                }

                                objectListView1.RefreshObject(SourceFile);
                            }));
                        }
                        else
                        {


                            if (this.cancel_process)
                            {
                                SourceFile.Status = "Cancel";
                            }
                            else
                            {
                                SourceFile.Status = "Completed";
                            }

                            objectListView1.RefreshObject(SourceFile);
                        }
                    }
                    // The button text changes to "Completed" even after a cancel, so the next
                    // click on it closes the dialog.
                    if (buttonMigration.InvokeRequired)
                    {
                        buttonMigration.Invoke(new MethodInvoker(delegate
                        {
                            buttonMigration.Enabled = true;
                            progressBar1.Value = 0;
                            buttonMigration.Text = "Completed";
                            toolStripStatusL1.Text = "Saving process has been completed successfully";
                        }));
                    }
                    else
                    {
                        buttonMigration.Enabled = true;
                        progressBar1.Value = 0;
                        buttonMigration.Text = "Completed";
                        toolStripStatusL1.Text = "Saving process has been completed successfully";
                    }
                }
                catch (Exception ex)
                {
                    buttonMigration.Invoke(new MethodInvoker(delegate
                    {
                        buttonMigration.Enabled = true;
                        toolStripStatusL1.Text = ex.Message;
                    }));
                }
            }

            // Runs on every path. The Cancel button goes back to "Exit", and the source list and
            // the SMTP link become usable again.
            if (buttonMigration.InvokeRequired)
            {
                buttonMigration.Invoke(new MethodInvoker(delegate
                {
                    buttonCancel.Text = "Exit";
                    linkLabel4.Enabled = true;
                    objectListView1.Enabled = true;
                }));
            }
            else
            {
                buttonCancel.Text = "Exit";
                linkLabel4.Enabled = true;
                objectListView1.Enabled = true;
            }
        }
        /// <summary>
        /// True while RefreshTokan is signing in or refreshing the token. LoadData polls it before
        /// it starts uploading.
        /// </summary>
        private bool ews_refresh = false;
        /// <summary>
        /// The CN-to-SMTP list is reloaded from SQL when the checkbox asks for translation.
        /// </summary>
        private void buttonMigration_Click(object sender, EventArgs e)
        {
            // The checkbox is read on the UI thread. When it is set, the CN list is loaded here,
            // before the worker starts.
            translate_cn_smtp = checkBoxCNAddress.Checked;
            if (translate_cn_smtp)
            {
                nscnList = sqldata.GetSTMPCNList();
            }
            try
            {
                // Each run gets its own BackgroundWorker. LoadData disables this button once a
                // file starts, and afterwards the text "Completed" makes the same button close the
                // form.
                if(buttonMigration.Text == "Import Now")
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += LoadData;
                    bw.RunWorkerAsync();
                }
                else
                {
                    this.Close();
                }
               
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Opens the mailbox mapping dialog for the selected source row, the same way a click on
        /// the list does.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ColumnMapping();
        }

        /// <summary>
        /// Opens the CN-to-SMTP configuration dialog modally with the source files and SQL access.
        /// A null or empty list from the dialog keeps the current nscnList.
        /// </summary>
        private void linkLabel4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            SMTPConfigration szFrm = new SMTPConfigration();
            szFrm.sourceFileListData = sourceFileListData;
            szFrm.sqldata = sqldata;
            szFrm.StartPosition = FormStartPosition.CenterParent;
            szFrm.FormClosed += (_, arg) => {
                if (szFrm.nscnList != null)
                {
                    if (szFrm.nscnList.Count > 0)
                    {
                        this.nscnList = szFrm.nscnList;
                    }
                }
            };
            szFrm.ShowDialog();
        }
        /// <summary>
        /// Turns a Notes folder name into a relative path for Exchange: mapping replacements, then
        /// removal of the store root names, then a rejoin with the platform separator. For example,
        /// "\\Top of Personal Folders\\Inbox\\Sub" gives "Inbox" and "Sub" joined by that
        /// separator.
        /// </summary>
        private string getFolderPath(string folderPath)
        {
            try
            {
                try
                {
                    if (checkBoxMappingFolder.Checked)
                    {
                        if (_mappingFolders != null)
                        {
                            if (_mappingFolders.Count > 0)
                            {
                                foreach (var replace in _mappingFolders)
                                {
                                    if (!string.IsNullOrEmpty(replace.source_folder))
                                    {
                                        // Each pair replaces every occurrence of its source text,
                                        // in list order, so a later pair can change the result of
                                        // an earlier one. For example, ("($Inbox)", "Inbox") turns
                                        // "($Inbox)" into "Inbox".
                                        folderPath = folderPath.Replace(replace.source_folder, replace.destination_folder);
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }

                // The root names are removed wherever they appear, and the empty pieces they leave
                // are dropped by the split below.
                folderPath = folderPath.Replace("Top of Personal Folders", "");
                folderPath = folderPath.Replace("Top of Information Store", "");
                var paths = folderPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                var folderpath_temp = "";
                foreach (var path in paths)
                {
                    // Starting from an empty string, PathCombine builds a relative path from the
                    // non-empty pieces.
                    folderpath_temp = PathCombine(folderpath_temp, path);
                }
                return folderpath_temp;
            }
            catch { }
            // Reached only when an error escapes the block above. The path is returned with
            // whatever changes were already made.
            return folderPath;
        }

        /// <summary>
        /// Checking the box adds one default pair for each folder: the last name segment with '$',
        /// braces and parentheses removed. It then opens the mapping dialog and takes the dialog's
        /// list on close. The pairs are appended to whatever the list already holds. Unchecking the
        /// box changes nothing here, but getFolderPath then ignores the list.
        /// </summary>
        private void checkBoxMappingFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxMappingFolder.Checked)
            {
                if (_mappingFolders == null)
                {
                    _mappingFolders = new List<MappingFolderReplace>();
                }
                MappingPath = PathCombine(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%"), "FolderMapping.ini");
                if (_mappingFolders == null)
                {
                    _mappingFolders = new List<MappingFolderReplace>();
                }
                try
                {
                    if (sourceFileListData != null)
                    {
                        foreach (var file in sourceFileListData)
                        {
                            if (file.FolderList != null)
                            {
                                foreach (var Ffolder in file.FolderList)
                                {
                                    if (Ffolder.TreeNode != null && Ffolder.FolderName != null)
                                    {
                                        var source = Ffolder.FolderName;
                                        // For example, "Folders\\($Drafts)" gives the source
                                        // "($Drafts)" and the destination "Drafts".
                                        source = source.Split(new char[] { '\\' }).LastOrDefault();
                                        var destination = source;
                                        destination = destination.Replace("$", "");

                                        destination = destination.Replace("{", "");
                                        destination = destination.Replace("}", "");

                                        destination = destination.Replace("(", "");
                                        destination = destination.Replace(")", "");
                                        MappingFolderReplace mapFolder = new MappingFolderReplace();
                                        mapFolder.source_folder = source;
                                        mapFolder.destination_folder = destination;
                                        _mappingFolders.Add(mapFolder);
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }

                FolderMappingReplace mappingDialog = new FolderMappingReplace();
                mappingDialog._mappingFolders = _mappingFolders;
                mappingDialog.MappingPath = MappingPath;
                mappingDialog.StartPosition = FormStartPosition.CenterParent;
                mappingDialog.FormClosed += (_, arg) => {
                    try
                    {
                        _mappingFolders = mappingDialog._mappingFolders;
                    }
                    catch { }

                };
                mappingDialog.ShowDialog();
            }
        }

        private void buttonLogFolder_Click(object sender, EventArgs e)
        {
            if (System.IO.Directory.Exists(_logDirectory))
            {
                // Opens the log directory with xdg-open, and only if the directory exists. The
                // path is quoted so spaces in it survive.
                System.Diagnostics.Process.Start("xdg-open", "\"" + _logDirectory + "\"");
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Opens a help page about EWS throttling through xdg-open. The groupBox text beside
            // this button refers to the server-busy error.
            System.Diagnostics.Process.Start("xdg-open", "https://www.vendor.example/setting/disable-ews-throttling-in-exchange-online.html");
        }

        /// <summary>
        /// Disposes the designer components, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control. The list columns are bound through AspectName:
        /// FilePath, Mailbox and Status for the source list, and currentmailbox, folder_path,
        /// loaded_message_count and saved_message_count for the progress list. It also wires the
        /// click, key, checkbox and Load handlers and sets the starting button texts "Exit" and
        /// "Import Now" that those handlers compare against.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MigrateToOffice365));
            this.materialLabel1 = new System.Windows.Forms.Label();
            this.objectListView1 = new BrightIdeasSoftware.FastObjectListView();
            this.FilePath = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.fastObjectListView1 = new BrightIdeasSoftware.FastObjectListView();
            this.olvColumnCurrentMailbox = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn4 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn5 = new BrightIdeasSoftware.OLVColumn();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonMigration = new System.Windows.Forms.Button();
            this.toolStripStatusL1 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panelDesktop = new System.Windows.Forms.Panel();
            this.checkBoxIgnoreItems = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.labelTokan = new System.Windows.Forms.Label();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.checkBoxCNAddress = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxMappingFolder = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonLogFolder = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fastObjectListView1)).BeginInit();
            this.panelDesktop.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // materialLabel1
            // 
            this.materialLabel1.AutoSize = true;
            this.materialLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.materialLabel1.Location = new System.Drawing.Point(11, 13);
            this.materialLabel1.Name = "materialLabel1";
            this.materialLabel1.Size = new System.Drawing.Size(327, 17);
            this.materialLabel1.TabIndex = 76;
            this.materialLabel1.Text = "Click on Import Now Button Start Migration Process";
            // 
            // objectListView1
            // 
            this.objectListView1.AllColumns.Add(this.FilePath);
            this.objectListView1.AllColumns.Add(this.olvColumn2);
            this.objectListView1.AllColumns.Add(this.olvColumn1);
            this.objectListView1.AllowColumnReorder = true;
            this.objectListView1.AllowDrop = true;
            this.objectListView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.objectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FilePath,
            this.olvColumn2,
            this.olvColumn1});
            this.objectListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.objectListView1.FullRowSelect = true;
            this.objectListView1.GridLines = true;
            this.objectListView1.HeaderWordWrap = true;
            this.objectListView1.HideSelection = false;
            this.objectListView1.IncludeColumnHeadersInCopy = true;
            this.objectListView1.Location = new System.Drawing.Point(8, 48);
            this.objectListView1.Name = "objectListView1";
            this.objectListView1.RowHeight = 20;
            this.objectListView1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.objectListView1.ShowGroups = false;
            this.objectListView1.ShowImagesOnSubItems = true;
            this.objectListView1.Size = new System.Drawing.Size(654, 91);
            this.objectListView1.TabIndex = 4;
            this.objectListView1.UseCompatibleStateImageBehavior = false;
            this.objectListView1.UseSubItemCheckBoxes = true;
            this.objectListView1.View = System.Windows.Forms.View.Details;
            this.objectListView1.VirtualMode = true;
            this.objectListView1.Click += new System.EventHandler(this.objectListView1_Click);
            this.objectListView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.objectListView1_KeyPress);
            // 
            // FilePath
            // 
            this.FilePath.AspectName = "FilePath";
            this.FilePath.CellPadding = null;
            this.FilePath.Text = "File Path";
            this.FilePath.Width = 215;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "Mailbox";
            this.olvColumn2.CellPadding = null;
            this.olvColumn2.Text = "User Mailbox";
            this.olvColumn2.Width = 189;
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "Status";
            this.olvColumn1.CellPadding = null;
            this.olvColumn1.Text = "Status";
            this.olvColumn1.Width = 64;
            // 
            // fastObjectListView1
            // 
            this.fastObjectListView1.AllColumns.Add(this.olvColumnCurrentMailbox);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn3);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn4);
            this.fastObjectListView1.AllColumns.Add(this.olvColumn5);
            this.fastObjectListView1.AllowColumnReorder = true;
            this.fastObjectListView1.AllowDrop = true;
            this.fastObjectListView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fastObjectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnCurrentMailbox,
            this.olvColumn3,
            this.olvColumn4,
            this.olvColumn5});
            this.fastObjectListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.fastObjectListView1.FullRowSelect = true;
            this.fastObjectListView1.GridLines = true;
            this.fastObjectListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.fastObjectListView1.HeaderWordWrap = true;
            this.fastObjectListView1.HideSelection = false;
            this.fastObjectListView1.IncludeColumnHeadersInCopy = true;
            this.fastObjectListView1.Location = new System.Drawing.Point(8, 204);
            this.fastObjectListView1.Name = "fastObjectListView1";
            this.fastObjectListView1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.fastObjectListView1.ShowGroups = false;
            this.fastObjectListView1.ShowImagesOnSubItems = true;
            this.fastObjectListView1.Size = new System.Drawing.Size(657, 113);
            this.fastObjectListView1.TabIndex = 7;
            this.fastObjectListView1.UseCompatibleStateImageBehavior = false;
            this.fastObjectListView1.UseExplorerTheme = true;
            this.fastObjectListView1.UseFiltering = true;
            this.fastObjectListView1.View = System.Windows.Forms.View.Details;
            this.fastObjectListView1.VirtualMode = true;
            // 
            // olvColumnCurrentMailbox
            // 
            this.olvColumnCurrentMailbox.AspectName = "currentmailbox";
            this.olvColumnCurrentMailbox.CellPadding = null;
            this.olvColumnCurrentMailbox.Text = "Current Mailbox";
            this.olvColumnCurrentMailbox.Width = 260;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "folder_path";
            this.olvColumn3.CellPadding = null;
            this.olvColumn3.FillsFreeSpace = true;
            this.olvColumn3.Text = "Folder Path";
            this.olvColumn3.Width = 181;
            // 
            // olvColumn4
            // 
            this.olvColumn4.AspectName = "loaded_message_count";
            this.olvColumn4.CellPadding = null;
            this.olvColumn4.Text = "Folders Item";
            this.olvColumn4.Width = 120;
            // 
            // olvColumn5
            // 
            this.olvColumn5.AspectName = "saved_message_count";
            this.olvColumn5.CellPadding = null;
            this.olvColumn5.Text = "Saved Item";
            this.olvColumn5.Width = 120;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.Black;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(369, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(96, 35);
            this.buttonCancel.TabIndex = 74;
            this.buttonCancel.Text = "Exit";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonMigration
            // 
            this.buttonMigration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(140)))), ((int)(((byte)(186)))));
            this.buttonMigration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonMigration.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonMigration.ForeColor = System.Drawing.Color.White;
            this.buttonMigration.Location = new System.Drawing.Point(236, 5);
            this.buttonMigration.Name = "buttonMigration";
            this.buttonMigration.Size = new System.Drawing.Size(127, 35);
            this.buttonMigration.TabIndex = 73;
            this.buttonMigration.Text = "Import Now";
            this.buttonMigration.UseVisualStyleBackColor = false;
            this.buttonMigration.Click += new System.EventHandler(this.buttonMigration_Click);
            // 
            // toolStripStatusL1
            // 
            this.toolStripStatusL1.BackColor = System.Drawing.Color.White;
            this.toolStripStatusL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripStatusL1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.toolStripStatusL1.ForeColor = System.Drawing.Color.Black;
            this.toolStripStatusL1.Location = new System.Drawing.Point(0, 511);
            this.toolStripStatusL1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.toolStripStatusL1.Name = "toolStripStatusL1";
            this.toolStripStatusL1.Size = new System.Drawing.Size(687, 50);
            this.toolStripStatusL1.TabIndex = 72;
            this.toolStripStatusL1.Text = "-------";
            this.toolStripStatusL1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 502);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(687, 9);
            this.progressBar1.TabIndex = 71;
            // 
            // panelDesktop
            // 
            this.panelDesktop.BackColor = System.Drawing.Color.White;
            this.panelDesktop.Controls.Add(this.checkBoxIgnoreItems);
            this.panelDesktop.Controls.Add(this.groupBox1);
            this.panelDesktop.Controls.Add(this.linkLabel4);
            this.panelDesktop.Controls.Add(this.checkBoxCNAddress);
            this.panelDesktop.Controls.Add(this.panel1);
            this.panelDesktop.Controls.Add(this.label1);
            this.panelDesktop.Controls.Add(this.objectListView1);
            this.panelDesktop.Controls.Add(this.fastObjectListView1);
            this.panelDesktop.Controls.Add(this.panel3);
            this.panelDesktop.Controls.Add(this.panel2);
            this.panelDesktop.Location = new System.Drawing.Point(7, 12);
            this.panelDesktop.Name = "panelDesktop";
            this.panelDesktop.Size = new System.Drawing.Size(668, 482);
            this.panelDesktop.TabIndex = 77;
            // 
            // checkBoxIgnoreItems
            // 
            this.checkBoxIgnoreItems.AutoSize = true;
            this.checkBoxIgnoreItems.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxIgnoreItems.FlatAppearance.BorderColor = System.Drawing.Color.IndianRed;
            this.checkBoxIgnoreItems.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxIgnoreItems.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxIgnoreItems.Location = new System.Drawing.Point(526, 331);
            this.checkBoxIgnoreItems.Name = "checkBoxIgnoreItems";
            this.checkBoxIgnoreItems.Size = new System.Drawing.Size(139, 18);
            this.checkBoxIgnoreItems.TabIndex = 75;
            this.checkBoxIgnoreItems.Text = "Ignore Uploaded Items";
            this.checkBoxIgnoreItems.UseVisualStyleBackColor = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.labelTokan);
            this.groupBox1.Location = new System.Drawing.Point(10, 370);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(652, 64);
            this.groupBox1.TabIndex = 74;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Import Notes :";
            // 
            // button2
            // 
            this.button2.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Location = new System.Drawing.Point(572, 19);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(74, 24);
            this.button2.TabIndex = 84;
            this.button2.Text = "Click Here";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(254)));
            this.label2.ForeColor = System.Drawing.Color.IndianRed;
            this.label2.Location = new System.Drawing.Point(6, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(458, 12);
            this.label2.TabIndex = 83;
            this.label2.Text = "If Error Message Found : The server cannot service this request right now. Try again later";
            // 
            // labelTokan
            // 
            this.labelTokan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTokan.AutoSize = true;
            this.labelTokan.BackColor = System.Drawing.Color.Transparent;
            this.labelTokan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(254)));
            this.labelTokan.ForeColor = System.Drawing.Color.Goldenrod;
            this.labelTokan.Location = new System.Drawing.Point(3, 43);
            this.labelTokan.Name = "labelTokan";
            this.labelTokan.Size = new System.Drawing.Size(111, 13);
            this.labelTokan.TabIndex = 82;
            this.labelTokan.Text = "--------------------------";
            // 
            // linkLabel4
            // 
            this.linkLabel4.AutoSize = true;
            this.linkLabel4.Location = new System.Drawing.Point(25, 351);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.Size = new System.Drawing.Size(254, 13);
            this.linkLabel4.TabIndex = 26;
            this.linkLabel4.TabStop = true;
            this.linkLabel4.Text = "Click here to mapping CN Address to SMTP Address";
            this.linkLabel4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel4_LinkClicked);
            // 
            // checkBoxCNAddress
            // 
            this.checkBoxCNAddress.AutoSize = true;
            this.checkBoxCNAddress.Location = new System.Drawing.Point(13, 331);
            this.checkBoxCNAddress.Name = "checkBoxCNAddress";
            this.checkBoxCNAddress.Size = new System.Drawing.Size(215, 17);
            this.checkBoxCNAddress.TabIndex = 25;
            this.checkBoxCNAddress.Text = "Translate CN Address to SMTP Address";
            this.checkBoxCNAddress.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.checkBoxMappingFolder);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Location = new System.Drawing.Point(5, 141);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(660, 37);
            this.panel1.TabIndex = 9;
            // 
            // checkBoxMappingFolder
            // 
            this.checkBoxMappingFolder.AutoSize = true;
            this.checkBoxMappingFolder.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxMappingFolder.FlatAppearance.BorderColor = System.Drawing.Color.IndianRed;
            this.checkBoxMappingFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxMappingFolder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxMappingFolder.Location = new System.Drawing.Point(8, 9);
            this.checkBoxMappingFolder.Name = "checkBoxMappingFolder";
            this.checkBoxMappingFolder.Size = new System.Drawing.Size(253, 18);
            this.checkBoxMappingFolder.TabIndex = 73;
            this.checkBoxMappingFolder.Text = "Replace && Mapping Folder to Exchaneg Online";
            this.checkBoxMappingFolder.UseVisualStyleBackColor = false;
            this.checkBoxMappingFolder.CheckedChanged += new System.EventHandler(this.checkBoxMappingFolder_CheckedChanged);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(185)))));
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(486, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(170, 29);
            this.button1.TabIndex = 1;
            this.button1.Text = "Mapping Mailboxes - Click Here";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 183);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Migration Logs - Status";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(185)))));
            this.panel3.Controls.Add(this.buttonCancel);
            this.panel3.Controls.Add(this.buttonMigration);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 437);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(668, 45);
            this.panel3.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.buttonLogFolder);
            this.panel2.Controls.Add(this.materialLabel1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(668, 42);
            this.panel2.TabIndex = 0;
            // 
            // buttonLogFolder
            // 
            this.buttonLogFolder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(185)))));
            this.buttonLogFolder.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonLogFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLogFolder.ForeColor = System.Drawing.Color.White;
            this.buttonLogFolder.Location = new System.Drawing.Point(554, 3);
            this.buttonLogFolder.Name = "buttonLogFolder";
            this.buttonLogFolder.Size = new System.Drawing.Size(107, 31);
            this.buttonLogFolder.TabIndex = 77;
            this.buttonLogFolder.Text = "Open Log Folder";
            this.buttonLogFolder.UseVisualStyleBackColor = false;
            this.buttonLogFolder.Click += new System.EventHandler(this.buttonLogFolder_Click);
            // 
            // MigrateToOffice365
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(687, 561);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.toolStripStatusL1);
            this.Controls.Add(this.panelDesktop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MigrateToOffice365";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Migrate To Office 365 or Exchange Server";
            this.Load += new System.EventHandler(this.MigrateToOffice365_Load);
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fastObjectListView1)).EndInit();
            this.panelDesktop.ResumeLayout(false);
            this.panelDesktop.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
