/*
 * Moves mail from Notes databases into an IMAP mailbox, such as a Gmail account, and logs each
 * folder's progress. On Load, each source without a mailbox gets one from MailBoxList, matched on
 * the part before '@', or else defaultusername. The tree is also flattened into ListTreeNode. The
 * import button starts a BackgroundWorker that runs LoadData. For each source and each checked
 * folder, LoadData builds the IMAP folder path through getFolderPath and InitFolderPathID. It then
 * turns each Notes view entry into a MapiMessage, and ImportMailItems appends it as an EML file. A
 * CSV per folder goes under _nsfLogs\imap. The caller must set sourceFileListData, MailBoxList,
 * treeView, imapclientservices, sqldata and tempPath before the form loads; cancel_process is the
 * only signal from the UI thread to the worker.
 */
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using BrightIdeasSoftware;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;
using Domino;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Aspose.Email.Clients.Exchange.WebService;
using vsoftware_comman_api;
using Aspose.Email;
using Aspose.Email.Clients;
namespace IxroVio
{
    public partial class MigrateToGmail : Form
    {
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

        /// <summary>
        /// When this equals "Demo", LoadData stops each folder after the entry at index 30.
        /// </summary>
        public string SoftwareAs { get; set; }
        public vsoftware_comman_api.Product pd { get; set; }
        string rootFolder = "Inbox";
        /// <summary>
        /// Holds every descendant of treeView's root nodes, collected on Load. CheckFolderForSave
        /// searches it by FullPath; the root nodes themselves are not in it.
        /// </summary>
        List<TreeNode> ListTreeNode = new List<TreeNode>();
        /// <summary>
        /// Reassigned to the current source's folder list at the start of each source in LoadData.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }
        /// <summary>
        /// Must be connected before an import starts. ImportMailItems appends to whatever folder
        /// this client last selected, so LoadData selects each target folder first.
        /// </summary>
        public ImapClient imapclientservices { get; set; }
        /// <summary>
        /// Fallback mailbox given on Load to any source whose file name matches no MailBoxList
        /// entry.
        /// </summary>
        public string defaultusername { get; set; }
        public string usertype { get; set; }
        /// <summary>
        /// One entry per source database. Load fills Mailbox and Status, and LoadData sets Status
        /// to "Running", then "Completed" or "Cancel".
        /// </summary>
        public List<sourceFileList> sourceFileListData { get; set; }
        /// <summary>
        /// Directory for the temporary EML files, also handed to each NotesMailItems.
        /// </summary>
        public string tempPath { get; set; }
        /// <summary>
        /// Set on the UI thread by the Cancel button and read by the worker before each folder and
        /// each message; button1_Click clears it for a new run.
        /// </summary>
        private bool cancel_process = false;
        /// <summary>
        /// The checked state of its nodes decides which folders LoadData migrates.
        /// </summary>
        public TreeView treeView { get; set; }
        /// <summary>
        /// Target addresses. Load compares only the part before '@', ignoring case.
        /// </summary>
        public List<string> MailBoxList { get; set; }
        /// <summary>
        /// Searched by InitFolderPathID for a folder named exactly "Inbox" when the target folder
        /// cannot be created.
        /// </summary>
        private ImapFolderInfoCollection folderInfoColl = null;
        string foldername = "";
        public bool connecting_thread { get; set; }
        PersonalStorage personalStorage = null;
        PersonalStorage pst = null;
        /// <summary>
        /// IMAP folder for the Notes folder now being migrated. LoadData skips the folder when this
        /// comes back null.
        /// </summary>
        ImapFolderInfo CurrentFolder = null;
        FolderInfo currentFolder = null;
        /// <summary>
        /// Ends up as the source file name with ".nsf" removed and is recorded as mailbox_name in
        /// each progress row.
        /// </summary>
        string DestinationStoreName = "";
        /// <summary>
        /// Source now being processed; its notesDatabase, exporter and FilePath feed the per-folder
        /// steps.
        /// </summary>
        sourceFileList CurrentSource = null;
        /// <summary>
        /// CN-to-SMTP list handed to NotesMailItems. It is loaded from sqldata when an import
        /// starts with translation checked, or replaced by a non-empty list from the SMTP dialog.
        /// </summary>
        public List<NSSMTPCN> nscnList { get; set; }
        public SQLData sqldata { get; set; }
        bool IgnoreMetafile = true;
        /// <summary>
        /// Copied from checkBoxCNAddress before each run and passed to every NotesMailItems.
        /// </summary>
        bool translate_cn_smtp = false;
        string SourceOSTPath = "";
        /// <summary>
        /// Path of FolderMapping.ini under %LOCALAPPDATA%, given to the mapping dialog.
        /// </summary>
        string MappingPath = "";
        /// <summary>
        /// %LOCALAPPDATA%\_nsfLogs, created on Load; per-folder CSV logs go in its imap subfolder.
        /// </summary>
        string _logDirectory = "";

        /// <summary>
        /// Source/destination name pairs. getFolderPath applies them as plain substring
        /// replacements, but only while checkBoxMappingFolder is checked.
        /// </summary>
        List<vsoftware_comman_api.MappingFolderReplace> _mappingFolders = new List<MappingFolderReplace>();
        Domino.NotesSession currentNotesSession = null;
        /// <summary>
        /// Recreated for each migrated folder, so settings such as FolderName and the CN list are
        /// set fresh every time.
        /// </summary>
        NotesMailItems notesMailItems = null;
        private List<savingLogProgress> MessageLog = null;
        /// <summary>
        /// Progress row of the current folder. The worker changes its counts, and the second list
        /// is refreshed on the UI thread.
        /// </summary>
        savingLogProgress tempLog = null;
        /// <summary>
        /// Once a folder creation fails, this stays true for the rest of the form's life, and every
        /// later path in CreateFolder gets an "Inbox\" prefix.
        /// </summary>
        bool prefixInbox = false;
        public MigrateToGmail()
        {
            InitializeComponent();
        }
        #region <<<< Cancle Current Process  >>>>>
        /// <summary>
        /// One button serves as both Exit and Cancel. LoadData sets its text to "Cancel" while it
        /// runs and back to "Exit" at the end.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (buttonCancel.Text == "Cancel")
            {
                // Only raises the flag. The worker sees it before the next folder or message, so
                // the message in progress still finishes; the source then shows status "Cancel".
                cancel_process = true;
                return;
            }
            // When no run is active, the button closes the form.
            Close();
        }
        #endregion
        #region <<<< Import Mails to Gmail and IMAP Account  >>>>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // A new run starts uncancelled, and the CN list is loaded again when the
                // checkbox asks for translation, on the first run as on later ones.
                cancel_process = false;
                // Read here on the UI thread so that the CN list is loaded before the worker
                // starts; LoadData reads the checkbox again through Invoke.
                translate_cn_smtp = checkBoxCNAddress.Checked;
                if (translate_cn_smtp)
                {
                   // This replaces any list chosen earlier in the SMTP mapping dialog.
                   nscnList= sqldata.GetSTMPCNList();
                }
                // No completion handler is attached, so LoadData itself restores the buttons,
                // labels and progress bar at its end.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(this.LoadData);
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Shown when reading the CN list or starting the worker throws; no worker runs
                // then.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region <<<< Loading From  >>>>>
        /// <summary>
        /// Order matters: the log directory must exist before any run, mailboxes must be assigned
        /// before the rows are added, and ListTreeNode must be filled before CheckFolderForSave can
        /// select any folder.
        /// </summary>
        private void MigrateToGmail_Load(object sender, EventArgs e)
        {
            try
            {
                // Stays disabled until LoadData marks a source as "Running".
                buttonLogFolder.Enabled = false;
                // PathCombine splits "_nsfLogs" on backslashes and appends each part to the
                // expanded LOCALAPPDATA path.
                _logDirectory = PathCombine(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%"), "_nsfLogs");
                if (!Directory.Exists(_logDirectory))
                {
                    Directory.CreateDirectory(_logDirectory);
                }

                foreach (var f in sourceFileListData)
                {


                    // A source that already has a mailbox keeps both its mailbox and its status.
                    if (string.IsNullOrEmpty(f.Mailbox))
                    {
                        try
                        {
                            f.Status = "Pending";
                            bool matched = false;
                            var mailaddress = f.FileName;
                            // A FileName of the form name@domain keeps only name; a FileName
                            // without '@' is compared whole.
                            var seprateOne = mailaddress.Split(new Char[] { '@' });
                            if (seprateOne.Count() > 1)
                            {
                                mailaddress = seprateOne[0];
                            }

                            foreach (var mb in MailBoxList)
                            {
                                try
                                {
                                    // A MailBoxList entry without '@' leaves targetMail empty, so
                                    // it can only match an empty source name.
                                    var seprateTwo = mb.Split(new Char[] { '@' });
                                    var targetMail = "";
                                    if (seprateTwo.Count() > 1)
                                    {
                                        targetMail = seprateTwo[0];
                                    }

                                    // Comparison ignores case, and the first matching entry wins
                                    // because of the break.
                                    if (mailaddress.ToLower() == targetMail.ToLower())
                                    {
                                        matched = true;
                                        f.Mailbox = mb;
                                        break;
                                    }

                                }
                                catch
                                {

                                }
                            }

                            if (!matched)
                            {
                                // Runs when no MailBoxList entry matched, including when
                                // MailBoxList is empty.
                                f.Mailbox = defaultusername;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
            // Outside the try, so the rows are added even when mailbox matching fails partway.
            objectListView1.AddObjects(sourceFileListData);
            // Only the children of each root go into the list, so a folder whose path equals a
            // root node's FullPath is never treated as checked.
            foreach (TreeNode node in treeView.Nodes)
            {
                BuildTreeNodeList(ListTreeNode, node);
            }
        }
        /// <summary>
        /// Depth-first and pre-order: each child is added before its own descendants.
        /// </summary>
        public void BuildTreeNodeList(List<TreeNode> Nodes, TreeNode Node)
        {
            foreach (TreeNode TN in Node.Nodes)
            {
                Nodes.Add(TN);
                BuildTreeNodeList(Nodes, TN);
            }
        }

        /// <summary>
        /// Splits append on backslashes and joins each non-empty part with Path.Combine. Because of
        /// this, a leading backslash does not make the second argument rooted: ("C:\t",
        /// "\temp-A.eml") gives "C:\t\temp-A.eml". Forward slashes are not split.
        /// </summary>
        private string PathCombine(string sourcePath,string append)
        {
            if (!string.IsNullOrEmpty(append))
            {
                var segments = append.Split('\\');
                foreach(var l in segments)
                {
                    if (!string.IsNullOrEmpty(l))
                    {
                        sourcePath = Path.Combine(sourcePath, l);
                    }
                }
            }
            return sourcePath;
        }
        /// <summary>
        /// Creates the IMAP folder path one level at a time, reusing levels that already exist, and
        /// joins the levels with the server's delimiter. With delimiter "/", "Projects\2020"
        /// creates "Projects" and then "Projects/2020". Returns that folder's info, or null on any
        /// failure.
        /// </summary>
        private ImapFolderInfo CreateFolder(string folderPath, string FolderType)
        {
            try
            {
                int retry = 0;
                ImapFolderInfo newFolder = null;
                if (!string.IsNullOrEmpty(folderPath))
                {
                    string fname = "";
                    bool restart = true;
                    while (restart)
                    {
                        restart = false;

                        if (prefixInbox)
                        {
                            // StartsWith is case-sensitive, so a path such as "INBOX\x" still gets
                            // the prefix.
                            if (!folderPath.StartsWith("Inbox"))
                            {
                                folderPath = "Inbox\\" + folderPath;
                            }
                        }
                        // "/" would otherwise be read as a level separator, so it becomes a space,
                        // and brackets are dropped: "A/B [x]" becomes "A B x".
                        folderPath = folderPath.Replace("/", " "); folderPath = folderPath.Replace("[", "");
                        folderPath = folderPath.Replace("]", "");
                        fname = "";
                        try
                        {
                            foreach (var l in folderPath.Split(new string[] { @"\", "/" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(l))
                                    {
                                        // fname holds the server-side path built so far, for
                                        // example "Projects/" before "2020" is added.
                                        fname = fname + l;
                                        if (!imapclientservices.ExistFolder(fname))
                                        {
                                            imapclientservices.CreateFolder(fname);
                                        }
                                        // Each level ends with the delimiter, which is why the
                                        // trailing character is cut off after the loop.
                                        fname = fname + imapclientservices.Delimiter;
                                    }

                                }
                                catch (Exception ex)
                                {
                                    // Up to six failures restart the whole path with the "Inbox\"
                                    // prefix. After that the loop no longer restarts and moves on
                                    // to the next level.
                                    if (retry <= 5)
                                    {
                                        retry = retry + 1;
                                        prefixInbox = true;
                                        restart = true;
                                        break;
                                    }
                                    else
                                    {
                                        retry = retry + 1;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // nothinf to do;
                        }
                    }
                    // If the path had no non-empty levels, fname is empty, Substring throws, and
                    // the method returns null.
                    folderPath = fname.Substring(0, fname.Length - 1);
                    // Checked again after the loop, and the folder is created if it is still
                    // missing, so GetFolderInfo gets an existing folder.
                    if (imapclientservices.ExistFolder(folderPath))
                    {
                        newFolder = imapclientservices.GetFolderInfo(folderPath);
                    }
                    else
                    {
                        imapclientservices.CreateFolder(folderPath);
                        newFolder = imapclientservices.GetFolderInfo(folderPath);
                    }
                }
                return newFolder;
            }
            catch (Exception ex)
            {
                // The null return is handled by InitFolderPathID, which falls back to Inbox.
                return null;
            }
        }
        /// <summary>
        /// Asks CreateFolder for the target folder. On null or an exception, it takes the first
        /// entry in folderInfoColl named exactly "Inbox". It returns null when there is no such
        /// entry or folderInfoColl is null, and LoadData then skips the folder.
        /// </summary>
        private ImapFolderInfo InitFolderPathID(string folderpath, string folderType)
        {
            ImapFolderInfo folder = null;
            try
            {
                folder = CreateFolder(folderpath, folderType);
                if (folder == null)
                {
                    if (folderInfoColl != null)
                    {
                        foreach (ImapFolderInfo F in folderInfoColl)
                        {
                            if (F.Name == "Inbox")
                            {
                                folder = F;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                if (folderInfoColl != null)
                {
                    foreach (ImapFolderInfo F in folderInfoColl)
                    {
                        if (F.Name == "Inbox")
                        {
                            folder = F;
                            break;
                        }
                    }
                }
            }
            return folder;
        }
        /// <summary>
        /// Deletes files, then subdirectories when recursive, then the directory itself, carrying
        /// on past every failure. Returns false only when the directory does not exist or an
        /// unexpected error escapes; it returns true even if some items could not be removed.
        /// </summary>
        public static bool EraseDirectory(string folderPath, bool recursive)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    return false;
                }

                try
                {
                    var subFiles = Directory.GetFiles(folderPath);
                    foreach (var subFile in subFiles)
                    {
                        try
                        {
                            File.Delete(subFile);
                        }
                        catch
                        {
                            // Continue deleting other files;
                        }
                    }
                }
                catch
                {
                    // Continue;
                }
                // Each subdirectory goes through the same routine, so its files are removed before
                // the directory is.
                if (recursive)
                {
                    try
                    {
                        var subDirectories = Directory.GetDirectories(folderPath);
                        foreach (var subDirectory in subDirectories)
                        {
                            try
                            {
                                EraseDirectory(subDirectory, recursive);
                            }
                            catch
                            {
                                // Continue deleting other folders;
                            }
                        }
                    }
                    catch
                    {
                        // Continue;
                    }
                }

                // Directory.Delete without recursion fails if anything is left inside; that
                // failure is ignored.
                try
                {
                    Directory.Delete(folderPath);
                }
                catch
                {
                    // ignore
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Splits on both separators. "A\B/C" gives "C", and an empty or separator-only path gives
        /// null.
        /// </summary>
        public string GetLastPathSegment(string path)
        {
            return path.Split(new string[] { @"\", "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        }

        /// <summary>
        /// Turns a Notes folder path into the IMAP path. Mapping pairs are applied first, but only
        /// while the checkbox is checked. Any failure returns the path as it stood at that point,
        /// possibly with some mappings already applied.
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
                                foreach (var l in _mappingFolders)
                                {
                                    if (!string.IsNullOrEmpty(l.source_folder))
                                    {
                                        // A plain substring replacement over the whole path, in
                                        // list order. With the pair ("($Drafts)", "Drafts"),
                                        // "Archive\($Drafts)" becomes "Archive\Drafts", and any
                                        // other segment containing the same text changes too.
                                        folderPath = folderPath.Replace(l.source_folder, l.destination_folder);
                                    }
                                }
                            }
                        }
                    }

                }
                catch
                {

                }
                // Store-root labels are removed first; the path is then rebuilt from its
                // non-empty segments joined with "\", which drops any empty segments left
                // behind by that removal.
                folderPath = folderPath.Replace("Top of Personal Folders", "");
                folderPath = folderPath.Replace("Top of Information Store", "");
                var segments = folderPath.Split(new String[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                var target = "";
                foreach (var f in segments)
                {
                    target = string.IsNullOrEmpty(target) ? f : target + "\\" + f;
                }
                return target;
            }
            catch
            {
            }
            return folderPath;
        }
        /// <summary>
        /// Runs on the BackgroundWorker thread, so every change to a control goes through
        /// buttonMigration.Invoke; the else branches do the same work when called on the UI thread.
        /// Steps: lock the UI; for each source, migrate each checked folder message by message and
        /// write a CSV log; set the source's status; finally unlock the UI.
        /// </summary>
        private void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            if (buttonMigration.InvokeRequired == true)
            {
                buttonMigration.Invoke(new MethodInvoker(delegate {
                    objectListView1.Enabled = false;
                    buttonCancel.Text = "Cancel";
                    linkLabel4.Enabled = false;
                    // Read again through Invoke because the checkbox may have changed since the
                    // button was clicked.
                    if(checkBoxCNAddress.Checked)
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
            // With no sources the migration is skipped, and only the final UI reset runs.
            if (sourceFileListData.Count > 0)
            {
                try
                {
                    foreach (vsoftware_comman_api.sourceFileList sofList in sourceFileListData)
                    {
                        MessageLog = new List<savingLogProgress>();
                        DestinationStoreName = sofList.FileName;

                        FolderList = sofList.FolderList;

                        CurrentSource = sofList;
                        string tempstorename = Path.GetFileName(sofList.FilePath);

                        // All sources share one log folder, _nsfLogs\imap, with one CSV per target
                        // folder path.
                        var tempPathoutput = _logDirectory;
                        tempPathoutput = PathCombine(tempPathoutput, "imap");
                        if (!Directory.Exists(tempPathoutput))
                        {
                            Directory.CreateDirectory(tempPathoutput);
                        }

                        tempstorename = tempstorename.Replace(".nsf", "");
                        DestinationStoreName = tempstorename;

                        Domino.NotesViewEntryCollection entryCollection = null;
                        // With no folder list, or after a cancel, the source only gets its final
                        // status.
                        if (FolderList != null && !cancel_process)
                        {
                            if (buttonMigration.InvokeRequired == true)
                            {
                                buttonMigration.Invoke(new MethodInvoker(delegate {
                                    buttonLogFolder.Enabled = true;
                                    buttonMigration.Enabled = false;
                                    sofList.Status = "Running";
                                }));
                            }
                            else
                            {
                                buttonLogFolder.Enabled = true;
                                buttonMigration.Enabled = false;
                                sofList.Status = "Running";
                            }

                            try
                            {
                                foreach (vsoftware_comman_api.clsFolderList folder in FolderList)
                                {
                                    if (folder.TreeNode != null)
                                    {
                                        // TreeNode.FullPath must equal the FullPath of a checked
                                        // node in treeView for the folder to be migrated.
                                        if (CheckFolderForSave(folder.TreeNode.FullPath) && !cancel_process)
                                        {
                                            int temp = 0;
                                            // Each folder gets a fresh converter carrying the
                                            // source's database, exporter and CN settings.
                                            notesMailItems = new NotesMailItems();
                                            notesMailItems.notesDatabase = CurrentSource.notesDatabase;
                                            notesMailItems.exporter = CurrentSource.exporter;
                                            notesMailItems.extactBodyByDXL = CurrentSource.extactBodyByDXL;
                                            notesMailItems.tempPath = tempPath;
                                            notesMailItems.importtoGmail = true;
                                            notesMailItems.FolderName = folder.FullPath;
                                            notesMailItems.translate_cn_smtp = translate_cn_smtp;
                                            notesMailItems.nscnList = nscnList;
                                            // The folder path is mapped and has its store-root
                                            // labels removed; then the source FilePath and the
                                            // characters ( ) $ are taken out. With no mapping,
                                            // "($Inbox)" becomes "Inbox".
                                            string folderpath = getFolderPath(folder.FullPath);
                                            folderpath = folderpath.Replace(CurrentSource.FilePath, "");
                                            folderpath = folderpath.Replace("(", "");
                                            folderpath = folderpath.Replace(")", "");
                                            folderpath = folderpath.Replace("$", "");
                                            
                                            // A path that ends up empty skips the folder with no
                                            // log and no progress row.
                                            if (!string.IsNullOrEmpty(folderpath))
                                            {
                                                folderpath = folderpath.Replace("Top of Personal Folders\\", "");
                                                folderpath = folderpath.Replace("Top of Personal Folders\\", "");

                                                // CreateFolder adds the "Inbox\" prefix after an
                                                // earlier failure, so the returned folder can differ
                                                // from folderpath.
                                                CurrentFolder = InitFolderPathID(folderpath, "");
                                                if (CurrentFolder != null && !cancel_process)
                                                {
                                                    // The log path mirrors the folder path:
                                                    // "Projects\2020" gives
                                                    // _nsfLogs\imap\Projects\2020.csv.
                                                    string filesavefile = PathCombine(tempPathoutput, folderpath + ".csv");
                                                    var logger = new vsoftware_comman_api.LogWriter();
                                                    List<vsoftware_comman_api.LogItem> exitinglog = null;
                                                    // The previous run's entries are read before the
                                                    // writer opens the file, so they can drive the skip
                                                    // check below.
                                                    if (File.Exists(filesavefile))
                                                    {
                                                        exitinglog = vsoftware_comman_api.LogWriter.ReadLogCsvFile(filesavefile);
                                                    }
                                                    logger.LogWriterOpen(filesavefile);
                                                    try
                                                    {
                                                        imapclientservices.SelectFolder(CurrentFolder.Name);
                                                        // This selection decides where ImportMailItems
                                                        // appends. A failure here is only written to the
                                                        // console, and the folder is still processed.
                                                        imapclientservices.SubscribeFolder(imapclientservices.CurrentFolder.Name);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Console.WriteLine(ex.Message);
                                                    }
                                                    try
                                                    {
                                                        int counter = 0;

                                                        foldername = folder.FullPath;
                                                        // The view is looked up by the folder's full path.
                                                        // When the view or its entries are missing, counter
                                                        // stays 0: the folder still gets a progress row and
                                                        // a log file, but no messages are sent.
                                                        Domino.NotesView notesView = CurrentSource.notesDatabase.GetView(folder.FullPath);

                                                        if (notesView != null)
                                                        {
                                                            List<AttachmentList> attch_list = new List<AttachmentList>();
                                                            entryCollection = notesView.AllEntries;
                                                            if (entryCollection != null)
                                                            {
                                                                counter = entryCollection.Count;
                                                            }
                                                        }
                                                        // The row shows loaded_message_count as the view's
                                                        // entry count; saved_message_count moves forward as
                                                        // the loop does.
                                                        tempLog = new savingLogProgress();
                                                        tempLog.mailbox_name = DestinationStoreName;
                                                        tempLog.folder_path = folderpath;
                                                        tempLog.loaded_message_count = counter;
                                                        tempLog.saved_message_count = 0;
                                                        if (buttonMigration.InvokeRequired == true)
                                                        {
                                                            buttonMigration.Invoke(new MethodInvoker(delegate {
                                                                // The maximum is one above counter so that index
                                                                // counter is still a legal Value: with 50 entries,
                                                                // the maximum is 51 and i runs from 0 to 50.
                                                                progressBar1.Maximum = counter + 1;
                                                                toolStripStatusL1.Text = "Loading Message :" + folderpath;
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
                                                            progressBar1.Maximum = counter + 1;
                                                            toolStripStatusL1.Text = "Loading Message :" + folderpath;
                                                            if (tempLog != null)
                                                            {
                                                                fastObjectListView1.AddObject(tempLog);
                                                                fastObjectListView1.RefreshObject(tempLog);
                                                                fastObjectListView1.EnsureVisible(fastObjectListView1.GetItemCount() - 1);
                                                            }
                                                        }
                                                        if (counter > 0)
                                                        {
                                                           // The loop runs counter + 1 times, over i from 0 to
                                                           // counter inclusive.
                                                           for (int i = 0; i <= counter; i++)
                                                            {
                                                                var skip = false;
                                                                if (SoftwareAs == "Demo")
                                                                {
                                                                    // In demo mode, indices 0 to 30 are processed, which
                                                                    // is 31 passes, and the folder's log is then closed
                                                                    // as usual.
                                                                    if (i > 30)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                try
                                                                {
                                                                    // The skip check uses only the index as text, the
                                                                    // same value written to ItemsId below, so it depends
                                                                    // on entries keeping their positions between runs.
                                                                    if (checkBoxIgnoreItems.Checked)
                                                                    {
                                                                        if (exitinglog != null)
                                                                        {
                                                                            if (exitinglog.Count > 0)
                                                                            {
                                                                                skip = logger.verifyUploadedItems(i.ToString(), exitinglog);
                                                                            }
                                                                        }
                                                                    }

                                                                }
                                                                catch (Exception ex)
                                                                {

                                                                }
                                                                if (!skip)
                                                                {
                                                                    if (!cancel_process)
                                                                    {
                                                                        try
                                                                        {
                                                                            // GetNthEntry is called with the same i that the log
                                                                            // uses. For i = 0 or i = counter, the call may
                                                                            // return nothing. CreateMapiMessage still gives a
                                                                            // message then, so the entry itself is checked and
                                                                            // that index is passed over.
                                                                            Domino.NotesViewEntry notesViewEntry = entryCollection.GetNthEntry(i);
                                                                            Aspose.Email.Mapi.MapiMessage message = notesMailItems.CreateMapiMessage(notesViewEntry);
                                                                            if (message != null && notesViewEntry != null)
                                                                            {
                                                                                // rs is either "success" or "error:" followed by the
                                                                                // exception text, and it goes into the log either
                                                                                // way.
                                                                                var rs = ImportMailItems(message);
                                                                                // Holds the index just handled, not a count of
                                                                                // successful appends, so it advances even when an
                                                                                // append fails.
                                                                                tempLog.saved_message_count = i;
                                                                                if (buttonMigration.InvokeRequired == true)
                                                                                {
                                                                                    buttonMigration.Invoke(new MethodInvoker(delegate {
                                                                                        progressBar1.Value = i;
                                                                                        string statusmessage = "Saving Message " + i.ToString() + "/" + counter.ToString() + ": ( " + message.Subject.ToString() + " )";
                                                                                        ReportingMessage(statusmessage, i, tempLog);
                                                                                    }));
                                                                                }
                                                                                else
                                                                                {
                                                                                    progressBar1.Value = i;
                                                                                    string statusmessage = "Saving Message " + i.ToString() + "/" + counter.ToString() + ": ( " + message.Subject.ToString() + " )";
                                                                                    ReportingMessage(statusmessage, i, tempLog);
                                                                                }
                                                                                // A log entry is written for each converted message,
                                                                                // whether the append succeeded or not.
                                                                                vsoftware_comman_api.LogItem saveLog = new vsoftware_comman_api.LogItem();
                                                                                saveLog.ItemsId = i.ToString();
                                                                                saveLog.ItemsSubject = message.Subject;
                                                                                saveLog.ItemsStatus = rs;
                                                                                saveLog.ItemsFolder = folderpath;
                                                                                logger.Write(saveLog);
                                                                            }
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                    }

                                                                }
                                                                else
                                                                {
                                                                    try
                                                                    {
                                                                        // Skipped indices still advance the row and the
                                                                        // status text, so the progress display keeps moving.
                                                                        tempLog.saved_message_count = i;
                                                                        string statusmessage = "SKIPED ITEMS -- Saving Message " + i.ToString() + "/" + counter.ToString();
                                                                        ReportingMessage(statusmessage, i, tempLog);
                                                                      
                                                                        if (logger != null)
                                                                        {
                                                                            if (logger.currentItems != null)
                                                                            {
                                                                                // Writes logger.currentItems again when it is set,
                                                                                // as the entry kept for this skipped index.
                                                                                logger.Write(logger.currentItems);
                                                                            }
                                                                        }
                                                                    }
                                                                    catch
                                                                    {

                                                                    }

                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        // Nothing to Do
                                                    }
                                                    // Reached even when the message loop throws, because
                                                    // the catch above swallows errors, so each folder's
                                                    // log is closed before the next folder opens its
                                                    // own.
                                                    logger.LogWriterClose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // Noting to DO;
                            }
                        }

                        // Applied after every source, so a cancel marks the current source and
                        // every later one as "Cancel".
                        if (buttonMigration.InvokeRequired == true)
                        {
                            buttonMigration.Invoke(new MethodInvoker(delegate {
                                if (cancel_process)
                                {
                                    sofList.Status = "Cancel";
                                }
                                else
                                {
                                    sofList.Status = "Completed";
                                }
                                objectListView1.RefreshObject(sofList);
                            }));
                        }
                        else
                        {
                            if (cancel_process)
                            {
                                sofList.Status = "Cancel";
                            }
                            else
                            {
                                sofList.Status = "Completed";
                            }
                            objectListView1.RefreshObject(sofList);
                        }
                    }
                    // Runs once after all sources. It re-enables the import button and resets the
                    // progress bar.
                    if (buttonMigration.InvokeRequired == true)
                    {
                        buttonMigration.Invoke(new MethodInvoker(delegate {
                            buttonMigration.Enabled = true;
                            progressBar1.Value = 0;
                            toolStripStatusL1.Text = "Gmail or IMAP Account Import process has been completed successfully";
                        }));
                    }
                    else
                    {
                        buttonMigration.Enabled = true;
                        progressBar1.Value = 0;
                        toolStripStatusL1.Text = "Gmail or IMAP Account Import process has been completed successfully";
                    }
                }
                catch (Exception ex)
                {
                    // Reached when an error escapes the per-folder catches; the sources after the
                    // failing one are not processed.
                    buttonMigration.Invoke(new MethodInvoker(delegate {
                        buttonMigration.Enabled = true;
                        toolStripStatusL1.Text = ex.Message;
                    }));
                }
            }

            #region <<<< Update Status >>>>
            // Runs in every case, including an empty source list, and puts the button back into
            // Exit mode.
            if (buttonMigration.InvokeRequired == true)
            {
                buttonMigration.Invoke(new MethodInvoker(delegate {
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
            #endregion
        }
        /// <summary>
        /// Shows a status line, moves the progress bar and refreshes a progress row, on the UI
        /// thread. LoadData already calls it inside Invoke, so there it takes the direct branch.
        /// </summary>
        private void ReportingMessage(string message, int index,savingLogProgress tempLog)
        {
            try
            {
                if (toolStripStatusL1.InvokeRequired)
                {
                    toolStripStatusL1.Invoke(new MethodInvoker(delegate {
                        if (message != null)
                        {
                            toolStripStatusL1.Text = message;
                            toolStripStatusL1.Refresh();
                        }
                        // Index 0 leaves the bar unchanged.
                        if (index > 0)
                        {
                            // Value is only set while Maximum is above index: with Maximum 51,
                            // index 50 is shown but 51 is not.
                            if (progressBar1.Maximum > index)
                            {
                                progressBar1.Value = index;
                            }
                        }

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
                // Oho some thing wrong;
            }

        }
        /// <summary>
        /// Saves the message as an EML file under tempPath with a random name and appends it to the
        /// currently selected IMAP folder. Returns "success" or "error:" with the exception
        /// message. The temporary file is deleted only after a successful append.
        /// </summary>
        private string ImportMailItems(Aspose.Email.Mapi.MapiMessage message)
        {
            string rs = "";
            try
            {

                // The leading backslash is safe here because PathCombine drops empty segments.
                var tempEmlFile = PathCombine(tempPath, "\\temp-" + GetFormNumber() + ".eml");
                message.Save(tempEmlFile, Aspose.Email.SaveOptions.DefaultEml);
                try
                {
                    imapclientservices.AppendMessage(imapclientservices.CurrentFolder.Name, tempEmlFile);
                    rs = "success";
                    File.Delete(tempEmlFile);
                }catch(Exception ex)
                {
                    rs = "error:" + ex.Message;
                }
            }
            catch (Exception ex)
            {
                rs = "error:" + ex.Message;
            }
            return rs;
        }
        /// <summary>
        /// XORs the four 32-bit words of a new GUID and writes the result in upper-case hex without
        /// padding, so the value 0x0000ABCD gives "ABCD". The names are random but not guaranteed
        /// distinct.
        /// </summary>
        public string GetFormNumber()
        {
            byte[] guidArray = Guid.NewGuid().ToByteArray();

            var x = BitConverter.ToUInt32(guidArray, 0) ^
                  BitConverter.ToUInt32(guidArray, 4) ^
                  BitConverter.ToUInt32(guidArray, 8) ^
                  BitConverter.ToUInt32(guidArray, 12);

            return x.ToString("X");
        }
        /// <summary>
        /// The first node whose FullPath matches decides the result, and a path with no matching
        /// node is treated as unchecked.
        /// </summary>
        private bool CheckFolderForSave(string fullpath)
        {
            bool state = false;
            foreach (TreeNode node in ListTreeNode)
            {
                if (node.FullPath == fullpath)
                {
                    if (node.Checked)
                    {
                        state = true;
                        break;
                    }
                    else
                    {
                        state = false;
                        break;
                    }
                }
            }
            return state;
        }
        #endregion

        /// <summary>
        /// Opens the SMTP mapping dialog modally. Its list is taken only when non-empty, so closing
        /// with an empty list keeps the previous one; starting an import with translation checked
        /// reloads the list from sqldata anyway.
        /// </summary>
        private void linkLabel4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SMTPConfigration szFrm = new SMTPConfigration();
            szFrm.sourceFileListData = sourceFileListData;
            szFrm.sqldata = sqldata;
            szFrm.StartPosition = FormStartPosition.CenterParent;
            szFrm.FormClosed += (_, arg) =>
            {
                if (szFrm.nscnList != null)
                {
                    if (szFrm.nscnList.Count > 0)
                    {
                        nscnList = szFrm.nscnList;
                    }
                }
            };
            szFrm.ShowDialog();
        }
        /// <summary>
        /// Starts xdg-open with the quoted log directory path, and only if the directory exists.
        /// </summary>
        private void buttonLogFolder_Click(object sender, EventArgs e)
        {
            if (System.IO.Directory.Exists(_logDirectory))
            {
                System.Diagnostics.Process.Start("xdg-open", "\"" + _logDirectory + "\"");
            }
        }
        /// <summary>
        /// Only checking the box does anything. Unchecking leaves _mappingFolders in place, but
        /// getFolderPath ignores it while the box is unchecked.
        /// </summary>
        private void checkBoxMappingFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxMappingFolder.Checked)
            {
                if (_mappingFolders == null)
                {
                    _mappingFolders = new List<vsoftware_comman_api.MappingFolderReplace>();
                }

                // The ini path is built with PathCombine in the same way as the log directory.
                MappingPath = PathCombine(Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%"), "FolderMapping.ini");

                if (_mappingFolders == null)
                {
                    _mappingFolders = new List<vsoftware_comman_api.MappingFolderReplace>();
                }
                try
                {
                    if (sourceFileListData != null)
                    {
                        // One pair is added for each folder of each source that has both a tree
                        // node and a name. New pairs are appended to whatever the list already
                        // holds.
                        foreach(var s in sourceFileListData)
                        {
                            if (s.FolderList != null)
                            {
                                foreach (var f in s.FolderList)
                                {
                                    if (f.TreeNode != null)
                                    {
                                        if (f.FolderName!=null)
                                        {
                                            string sourfoldername = f.FolderName;
                                            // Only the last segment is mapped, and the destination
                                            // drops $ { } ( ): "Archive\($Drafts)" gives source
                                            // "($Drafts)" and target "Drafts".
                                            sourfoldername = sourfoldername.Split(new Char[] { '\\' }).LastOrDefault();

                                            string targetName = sourfoldername;
                                            targetName = targetName.Replace("$", "");
                                            targetName = targetName.Replace("{", "");
                                            targetName = targetName.Replace("}", "");
                                            targetName = targetName.Replace("(", "");
                                            targetName = targetName.Replace(")", "");

                                            vsoftware_comman_api.MappingFolderReplace r = new vsoftware_comman_api.MappingFolderReplace();
                                            r.source_folder = sourfoldername;
                                            r.destination_folder = targetName;
                                            _mappingFolders.Add(r);
                                        }
                                    }
                                    
                                }
                            }
                        }
                        
                    }
                }
                catch
                {

                }
                

                // The dialog gets the list and the ini path, and runs modally over this form.
                vsoftware_comman_api.FolderMappingReplace mappingDialog = new vsoftware_comman_api.FolderMappingReplace();
                mappingDialog._mappingFolders = _mappingFolders;
                mappingDialog.MappingPath = MappingPath;
                mappingDialog.StartPosition = FormStartPosition.CenterParent;
                mappingDialog.FormClosed += (_, arg) =>
                {
                    try
                    {
                        // After the dialog closes, the form takes the dialog's list, which
                        // getFolderPath then uses.
                        _mappingFolders = mappingDialog._mappingFolders;
                    }
                    catch
                    {
                    }
                };
                mappingDialog.ShowDialog();
            }
        }
    }
}
