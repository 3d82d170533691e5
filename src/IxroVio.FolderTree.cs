/*
 * Builds the folder tree for one Notes database and classifies each of its views.
 * StartNSFcaningProcess opens the database through currentNotesSession and wraps every named view
 * in a clsFolderList. It sorts each entry into "Default", "Folders" or "Predefine" by name rules,
 * skips names already present in the shared FolderList via checkFoundFolder, and then places the
 * entries under RootNode in three passes. PopulateTreeView splits each display path on backslashes
 * and finds or creates one node per segment, picking an icon and a GetFolderClass type for each
 * node it creates. Progress goes through the shared callback object. ignorefolder applies the same
 * substring keys as a standalone test, and LoadLInformation loads an Aspose.Email license from an
 * embedded value.
 */
using System;
using System.Windows.Forms;
using Aspose.Email;
using Domino;
using System.IO;
using vsoftware_comman_api;
using Microsoft.Exchange.WebServices.Data;
using System.Data;

using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrightIdeasSoftware;

using CsvHelper;
using System.Globalization;

namespace IxroVio
{
    public partial class IxroVio : Form
    {
        /// <summary>
        /// Returns true when the lowercased name contains any of the listed keys anywhere in it,
        /// not only as a whole word. For example, "Project Programs Backup" gives true through
        /// "programs", and any name with the three letters "sms" in a row also matches. The keys
        /// are the same substrings the else-if chain in StartNSFcaningProcess uses to mark views
        /// "Predefine", so the two lists have to be edited together to stay consistent. A null name
        /// throws NullReferenceException at the first ToLower call.
        /// </summary>
        private bool ignorefolder(string foldername)
        {
            // Every matching branch sets the same value, so the order of the tests never changes
            // the result; only the set of keys matters.
            bool Res = false;

            // The name is lowercased for each test and every key is written in lowercase, so
            // matching ignores case: "Birthdays & Anniversaries" and "BIRTHDAYS & ANNIVERSARIES"
            // both return true.
            if (foldername.ToLower().Contains("birthdays & anniversaries"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("contacts e-mail"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("adva_nced"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("adva_nced\\international mime settings"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("adva_nced\\accounts"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("adva_nced\\locations"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("adva_nced\\certificates"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("adva_nced\\connections"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("by category"))//meetings By Category
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("servergroups"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("programs"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("policies"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("vimgroups"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("vimpeople"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("vim23"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("vim42"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("vim98"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("vim256"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("vim100"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("profiles"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("pop3uidl"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("folderinfo"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("meeting by month"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("apptunid"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("folderallinfo"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("tareas"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("sms"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("calsummary"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("repeatlookup"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("reglas"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("softdeletions"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("folderallinfo"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("groups"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("folderrefinfo"))
            {
                Res = true;
            }        
            else if (foldername.ToLower().Contains("todo"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("meetings"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("headlinesview"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("users"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("serveraccess"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("people"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("locations"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("crosscertbyroot"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("crosscertbyname"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("connections"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("certifiers"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("adminp"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("bycategory"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("internationalmimesettings"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("accounts"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("companylist"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("folderhiddenpublic"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("icaiinfodocs"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("inotes_archivetoc"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("inotes_draftcleanup"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("inotes_notices"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("inotes_stationery"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("recallreports"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("stationery"))
            {
                Res = true;
            }
            else if (foldername.ToLower().Contains("stonlinemeetingrooms"))
            {
                Res = true;
            }

            // Returns false when no key occurs in the lowercased name.
            return Res;
        }

        /// <summary>
        /// Reports whether an entry with the same normalized name is already in FolderList. It
        /// scans the list one entry at a time, so loading n views costs about n²/2 comparisons.
        /// Returns false when FolderList is null. The comparison is case-sensitive after the strip,
        /// so "Inbox" and "inbox" count as two different folders.
        /// </summary>
        private bool checkFoundFolder(clsFolderList fol)
        {
            bool Res = false;

            if (FolderList != null)
            {
                foreach (clsFolderList fl in FolderList)
                {
                    // Both names are copied into locals before stripping. The stored FolderName
                    // values are not changed by this check.
                    string Fol = fl.FolderName;

                    string foln = fol.FolderName;

                    // Removes the three characters wherever they occur, not only at the ends.
                    // "($Drafts)" becomes "Drafts", and "Project (Old)" becomes "Project Old".
                    Fol = Fol.Replace("(", "");
                    Fol = Fol.Replace(")", "");
                    Fol = Fol.Replace("$", "");

                    foln = foln.Replace("(", "");
                    foln = foln.Replace(")", "");
                    foln = foln.Replace("$", "");

                    // An exact ordinal match on the stripped text. The scan stops at the first
                    // hit, because one match is enough for the answer.
                    if (Fol == foln)
                    {
                        Res = true;
                        break;
                    }
                }

            }

            return Res;
        }

        /// <summary>
        /// Loads the views of the database at source.FilePath into FolderList and the tree under
        /// RootNode. It also records the database handle and the final list on source. If
        /// currentNotesSession is null, nothing happens beyond resetting FolderList. If the
        /// database cannot be opened, the user is told, RootNode is removed, and source.FolderList
        /// is left untouched. Any exception outside the per-view loop sets source.FolderList to
        /// null and shows its message.
        /// </summary>
        private void StartNSFcaningProcess(sourceFileList source, TreeNode RootNode)
        {

            // A fresh list for each call means checkFoundFolder only removes duplicates within
            // this one database. The same list object is later stored on source.
            FolderList = new List<clsFolderList>();

            if (currentNotesSession != null)
            {
                try
                {
                    // A non-empty DominoServer opens the file on that server. Otherwise the empty
                    // server string is passed with the same file path.
                    if (!string.IsNullOrEmpty(DominoServer))
                    {
                        currentNotesDatabase = currentNotesSession.GetDatabase(DominoServer, source.FilePath, false);

                        // On failure the user sees a message box, and the root node added for this
                        // source is removed so no empty branch stays in the tree. The method then
                        // returns before source gets any database or folder list.
                        if (currentNotesDatabase == null)
                        {
                            MessageBox.Show("Unable to Open Your NSF database File - Please check file and Domino Server Details", PdName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                            // This method may run off the UI thread. Removing a node has to be
                            // marshalled to the thread that owns treeView1, and Invoke waits for
                            // that to finish before returning.
                            if (treeView1.InvokeRequired)
                            {
                                treeView1.Invoke(new MethodInvoker(delegate
                                {
                                    RootNode.Remove();
                                }));
                            }
                            else
                            {
                                RootNode.Remove();
                            }

                            return;
                        }
                    }
                    else
                    {
                        // The empty server name is used when no DominoServer is configured. The
                        // failure handling below mirrors the server branch, except that its
                        // message leaves out the server hint.
                        currentNotesDatabase = currentNotesSession.GetDatabase("", source.FilePath, false);

                        if (currentNotesDatabase == null)
                        {
                            MessageBox.Show("Unable to Open Your NSF database File ", PdName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                            if (treeView1.InvokeRequired)
                            {
                                treeView1.Invoke(new MethodInvoker(delegate
                                {
                                    RootNode.Remove();
                                }));
                            }
                            else
                            {
                                RootNode.Remove();
                            }

                            return;
                        }
                    }

                    if (currentNotesDatabase != null)
                    {
                        // The handle and the current extactBodyByDXL setting are stored on source
                        // before the views are read. The catch at the end sets only FolderList to
                        // null, so these two values stay set if a later step throws.
                        source.notesDatabase = currentNotesDatabase;

                        source.extactBodyByDXL = extactBodyByDXL;

                        // Setting FolderReferencesEnabled is wrapped on its own, and any exception
                        // from it is swallowed. A failure there does not stop the views from
                        // loading.
                        try
                        {
                            currentNotesDatabase.FolderReferencesEnabled = true; 
                        }
                        catch
                        {

                        }

                        if (currentNotesDatabase.Views != null)
                        {
                            // Views comes back as a plain object and is only used if it is an
                            // object array. Otherwise no view is read, and source.FolderList ends
                            // up as the empty list.
                            var views = currentNotesDatabase.Views as object[];

                            if (views != null)
                            {
                                // The progress range is the number of views. However, i only
                                // advances for entries actually added, so the bar stops short when
                                // views are skipped or are duplicates.
                                var count = views.Count();
                                callback.Begin(0, count);
                                int i = 0;

                                foreach (object viewObj in views)
                                {
                                    // Each view is handled inside its own try, so an exception on
                                    // one view skips only that view and the loop goes on with the
                                    // next.
                                    try
                                    {
                                        NotesView currentView = viewObj as NotesView;

                                        if (currentView != null)
                                        {
                                            // FullPath and FolderName keep the raw view name,
                                            // parentheses and "$" included. The shared foldername
                                            // field receives the same name and is then stripped
                                            // for the tests below.
                                            clsFolderList f1 = new clsFolderList();
                                            f1.folderInfo = currentView;
                                            f1.FullPath = currentView.Name;
                                            f1.FolderName = foldername = currentView.Name;
                                            f1.MessageCount = currentView.EntryCount;

                                            // Views with a null name are neither classified nor
                                            // added.
                                            if (currentView.Name != null)
                                            {
                                                f1.MessageCount = currentView.EntryCount;

                                                // The tests work on the stripped, lowercased name.
                                                // "($Inbox)" becomes "inbox" and is classed as
                                                // "Default", while f1.FolderName still holds
                                                // "($Inbox)".
                                                foldername = foldername.Replace("(", "");
                                                foldername = foldername.Replace(")", "");
                                                foldername = foldername.Replace("$", "");

                                                // Exactly these eleven stripped names count as
                                                // "Default". Any other view is "Folders" when the
                                                // view reports IsFolder, and "Predefine" when it
                                                // does not.
                                                if (foldername.ToLower() == "drafts" ||
                                                     foldername.ToLower() == "contacts" ||
                                                     foldername.ToLower() == "calendar" ||
                                                     foldername.ToLower() == "junkmail" ||
                                                     foldername.ToLower() == "inbox" ||
                                                     foldername.ToLower() == "trash" ||
                                                     foldername.ToLower() == "follow-up" ||
                                                     foldername.ToLower() == "all" ||
                                                     foldername.ToLower() == "journal" ||
                                                     foldername.ToLower() == "sent" ||
                                                    foldername.ToLower() == "alarms")
                                                {
                                                    f1.isFolder = "Default";
                                                }
                                                else
                                                {
                                                    if (currentView.IsFolder)
                                                    {
                                                        f1.isFolder = "Folders";
                                                    }
                                                    else
                                                        f1.isFolder = "Predefine";
                                                }

                                                // This chain runs after the first one and overrides
                                                // it. A user folder such as "Project Programs"
                                                // (IsFolder true) first gets "Folders", but it
                                                // contains "programs", so it becomes "Predefine". It
                                                // then appears under "System Folders", and only when
                                                // showpredefineFolder is set. Apart from the exact
                                                // "group calendars" and "rules" tests, the keys are
                                                // the same substrings that ignorefolder checks.
                                                if (foldername.ToLower() == "group calendars" || foldername.ToLower() == "rules")
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("birthdays & anniversaries"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("contacts e-mail"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("adva_nced"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("adva_nced\\international mime settings"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("adva_nced\\accounts"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("adva_nced\\locations"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("adva_nced\\certificates"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("adva_nced\\connections"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("by category"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("servergroups"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("programs"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("policies"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("vimgroups"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("vimpeople"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("vim23"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("vim42"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("vim98"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("vim256"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("vim100"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("profiles"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("pop3uidl"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("folderinfo"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("meeting by month"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("apptunid"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("folderallinfo"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("tareas"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("sms"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("calsummary"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("repeatlookup"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("reglas"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("softdeletions"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("folderallinfo"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("groups"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("folderrefinfo"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("todo"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("meetings"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("headlinesview"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("users"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("serveraccess"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("people"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("locations"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("crosscertbyroot"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("crosscertbyname"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("connections"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("certifiers"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("adminp"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("bycategory"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("internationalmimesettings"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("accounts"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("companylist"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("folderhiddenpublic"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("icaiinfodocs"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("inotes_archivetoc"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("inotes_draftcleanup"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("inotes_notices"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("inotes_stationery"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("recallreports"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("stationery"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }
                                                else if (foldername.ToLower().Contains("stonlinemeetingrooms"))
                                                {
                                                    f1.isFolder = "Predefine";
                                                }

                                                // Only the first view with a given stripped name is
                                                // kept. If "($Inbox)" and "Inbox" both exist,
                                                // whichever comes first in Views is listed, and the
                                                // other is dropped without notice.
                                                if (!checkFoundFolder(f1))
                                                {
                                                    FolderList.Add(f1);

                                                    // The progress step uses the count of added entries,
                                                    // so the position shown matches FolderList.Count
                                                    // rather than the view index.
                                                    callback.StepTo(i);
                                                    callback.SetText("Loading Folders : " + currentView.Name);
                                                    i++;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception Ex)
                                    {

                                    }
                                }

                                // The progress bar restarts over the whole list for the placement
                                // passes. Each of the up to three passes walks all entries and
                                // resets i to 0, so the bar runs from the start again for each
                                // pass.
                                callback.Begin(0, FolderList.Count);
                                i = 0;

                                // Default folders are placed first, directly under RootNode.
                                // Because of this order they come before the "Other Folder" and
                                // "System Folders" groups among RootNode's children.
                                foreach (clsFolderList flds in FolderList)
                                {
                                    foldername = flds.FolderName;
                                    var foldName = foldername;

                                    foldName = foldName.Replace("(", "");
                                    foldName = foldName.Replace(")", "");
                                    foldName = foldName.Replace("$", "");

                                    // Each pass places only entries of its own class and skips the
                                    // rest. Every entry is therefore placed by at most one pass.
                                    if (flds.isFolder == "Default")
                                    {
                                        // The count is added only when it is above zero.
                                        // "($Inbox)" with 12 entries is shown as "Inbox(12)", and
                                        // with 0 entries as "Inbox". PopulateTreeView strips the
                                        // "(12)" again to choose the icon.
                                        if (flds.MessageCount > 0)
                                        {
                                            foldName = foldName + "(" + flds.MessageCount.ToString() + ")";
                                        }
                                        // A default name without backslashes becomes one node
                                        // directly under RootNode. The returned node is also
                                        // stored on the entry.
                                        flds.TreeNode = PopulateTreeView(RootNode, foldName, '\\', flds);
                                    }
                                    callback.StepTo(i);
                                    callback.SetText("Loading Folders : " + foldName);
                                    i++;
                                }


                                i = 0;

                                // The second pass puts user folders under one "Other Folder" node,
                                // which is created on first use. A backslash in a view name nests
                                // it further: "Projects\Archive" with 5 entries becomes "Other
                                // Folder\Projects\Archive(5)". The count is attached to the last
                                // segment only.
                                foreach (clsFolderList flds in FolderList)
                                {
                                    foldername = flds.FolderName;
                                    var foldName = foldername;

                                    foldName = foldName.Replace("(", "");
                                    foldName = foldName.Replace(")", "");
                                    foldName = foldName.Replace("$", "");

                                    if (flds.isFolder == "Folders")
                                    {
                                        if (flds.MessageCount > 0)
                                        {
                                            foldName = foldName + "(" + flds.MessageCount.ToString() + ")";
                                        }
                                        flds.TreeNode = PopulateTreeView(RootNode, "Other Folder\\" + foldName, '\\', flds);
                                    }
                                    callback.StepTo(i);
                                    callback.SetText("Loading Folders : " + foldName);
                                    i++;
                                }

                                // Predefined views go into the tree only when showpredefineFolder
                                // is set. Otherwise they stay in FolderList and on source, but
                                // this method gives them no tree node.
                                if (showpredefineFolder)
                                {
                                    i = 0;

                                    foreach (clsFolderList flds in FolderList)
                                    {
                                        var foldName = flds.FolderName;

                                        foldName = foldName.Replace("(", "");
                                        foldName = foldName.Replace(")", "");
                                        foldName = foldName.Replace("$", "");

                                        if (flds.isFolder == "Predefine")
                                        {
                                            if (flds.MessageCount > 0)
                                            {
                                                foldName = foldName + "(" + flds.MessageCount.ToString() + ")";
                                            }
                                            // System views are grouped under a single "System
                                            // Folders" node, in the same way the second pass
                                            // groups user folders under "Other Folder".
                                            flds.TreeNode = PopulateTreeView(RootNode, "System Folders\\" + foldName, '\\', flds);
                                        }
                                        callback.StepTo(i);
                                        callback.SetText("Loading Folders : " + foldName);
                                        i++;
                                    }
                                }

                            }
                        }

                        // source.FolderList points to the same list as the FolderList field,
                        // including any predefined entries that were not shown.
                        source.FolderList = FolderList;
                    }
                    else
                    {
                        source.FolderList = null;
                        ShowErrorMessage("This database is not open or authorized to access. Please check local access protection(encrypted)");
                    }
                }
                catch (Exception Ex)
                {
                    source.FolderList = null;
                    ShowErrorMessage(Ex.Message);
                }
            }
        }

        /// <summary>
        /// Walks the backslash-separated path and reuses or creates one node per segment, each
        /// keyed by the path accumulated so far. For "Other Folder\Projects(3)" the keys are "Other
        /// Folder\" and then "Other Folder\Projects(3)\". The node text is the bare segment.
        /// Returns the deepest node. It is never null, because Split always yields at least one
        /// segment for a non-null path.
        /// </summary>
        private TreeNode PopulateTreeView(TreeNode RootNode, string path, char pathSeparator, clsFolderList folder)
        {
            // While lastNode is null, the next created node goes directly under RootNode. After
            // that, each new node goes under the node found or created for the previous segment.
            TreeNode lastNode = null;

            int imageIndex = 0;

            string subPathAgg = string.Empty;

            foreach (string subPath in path.Split(pathSeparator))
            {
                // The key keeps a trailing separator and contains every segment up to this one.
                // This keeps it unique for each position in the tree, even when two branches share
                // a segment name.
                subPathAgg += subPath + pathSeparator;
                // The search covers all descendants of RootNode, not only the children of
                // lastNode. This works because the key already encodes the full path from the
                // root.
                TreeNode[] nodes = RootNode.Nodes.Find(subPathAgg, true);
                if (nodes.Length == 0)
                {
                    // The icon and the folder class depend on the segment text without the
                    // count that a shown name carries, so "Inbox(12)" is matched as "Inbox".
                    string folderName = System.Text.RegularExpressions.Regex.Replace(subPath, @"\(\d+\)$", "");
                    // Icon choice compares the stripped segment exactly and with case. "Inbox"
                    // gets index 2, while "inbox" or any name not listed falls back to 0. Several
                    // names share one index, such as Calendar, Alarms and Meetings By Category,
                    // which all use 3.
                    if (folderName == "Notes Database")
                    {
                        imageIndex = 0;
                    }
                    else if (folderName == "Trash")
                    {
                        imageIndex = 5;
                    }
                    else if (folderName == "Sent")
                    {
                        imageIndex = 12;
                    }
                    else if (folderName == "Meetings By Category")
                    {
                        imageIndex = 3;
                    }
                    else if (folderName == "JunkMail")
                    {
                        imageIndex = 8;
                    }
                    else if (folderName == "Inbox")
                    {
                        imageIndex = 2;
                    }
                    else if (folderName == "Follow-Up")
                    {
                        imageIndex = 10;
                    }
                    else if (folderName == "Drafts")
                    {
                        imageIndex = 6;
                    }
                    else if (folderName == "Contacts")
                    {
                        imageIndex = 4;
                    }
                    else if (folderName == "Calendar")
                    {
                        imageIndex = 3;
                    }
                    else if (folderName == "All")
                    {
                        imageIndex = 0;
                    }
                    else if (folderName == "Alarms")
                    {
                        imageIndex = 3;
                    }
                    else if (folderName == "To do's")
                    {
                        imageIndex = 3;
                    }
                    else if (folderName == "Personal")
                    {
                        imageIndex = 0;
                    }
                    else if (folderName == "Incomplete")
                    {
                        imageIndex = 0;
                    }
                    else if (folderName == "Completed")
                    {
                        imageIndex = 0;
                    }
                    else if (folderName == "Journal" || folderName.Contains("IPF.Journal") || folderName.Contains("IPM.Journal"))
                    {
                        imageIndex = 7;
                    }
                    else
                    {
                        imageIndex = 0;
                    }

                    // Invoke blocks until the delegate has run on the UI thread. The captured
                    // lastNode is therefore updated before the loop moves on to the next segment,
                    // which needs it as its parent.
                    if (treeView1.InvokeRequired)
                    {
                        treeView1.Invoke(new MethodInvoker(delegate
                        {
                            if (lastNode == null)
                            {
                                // The same index is used for the normal and the selected image, so
                                // a node keeps its icon when selected.
                                lastNode = RootNode.Nodes.Add(subPathAgg, subPath, imageIndex, imageIndex);

                                // The folder's node and type are overwritten at every segment
                                // created on this path. After the loop they hold the deepest
                                // created node and the class of its segment, so an "Other Folder"
                                // segment's class is replaced by the class of the real folder
                                // under it.
                                folder.TreeNode = lastNode;

                                folder.type = GetFolderClass(folderName);
                            }
                            else
                            {
                                lastNode = lastNode.Nodes.Add(subPathAgg, subPath, imageIndex, imageIndex);

                                folder.TreeNode = lastNode;

                                folder.type = GetFolderClass(folderName);
                            }
                        }));
                    }
                    else
                    {
                        // This is the same logic as the branch above, run directly when the caller
                        // is already on treeView1's thread.
                        if (lastNode == null)
                        {
                            lastNode = RootNode.Nodes.Add(subPathAgg, subPath, imageIndex, imageIndex);
                            folder.TreeNode = lastNode;
                            folder.type = GetFolderClass(folderName);
                        }
                        else
                        {
                            lastNode = lastNode.Nodes.Add(subPathAgg, subPath, imageIndex, imageIndex);
                            folder.TreeNode = lastNode;
                            folder.type = GetFolderClass(folderName);
                        }
                    }
                }
                else
                {
                    // The segment already exists, so it is reused as the parent for the next
                    // segment. If every segment exists, this call leaves folder.TreeNode and
                    // folder.type unchanged and only returns the found node.
                    lastNode = nodes[0];
                }
            }
            return lastNode;
        }

        /// <summary>
        /// Maps a folder name to a message class by exact, case-sensitive names or by embedded
        /// "IPF."/"IPM." fragments. Only the task, contact, calendar, sticky note and journal rules
        /// give something other than "IPF.Note". For example, "Calendar" gives IPF.Appointment,
        /// "Address Book" gives IPF.Contact, and "Sent Items" or any unknown name gives IPF.Note.
        /// The name passed in has its "(n)" count removed, so "Calendar(4)" still maps to
        /// IPF.Appointment.
        /// </summary>
        private string GetFolderClass(string FolderName)
        {
            // The starting value matches the final else, so a name that reaches no specific branch
            // yields "IPF.Note" either way.
            string Type = "IPF.Note";

            if (FolderName == "Trash" || FolderName == "Deleted Items")
            {
                Type = "IPF.Note";
            }
            else if (FolderName == "Sent" || FolderName == "Sent Items")
            {
                Type = "IPF.Note";
            }
            else if (FolderName == "Meetings By Category")
            {
                Type = "IPF.Note";
            }
            else if (FolderName == "JunkMail")
            {
                Type = "IPF.Note";
            }
            else if (FolderName == "Inbox")
            {
                Type = "IPF.Note";
            }
            else if (FolderName == "Tasks")
            {
                Type = "IPF.Task";
            }
            else if (FolderName == "Drafts")
            {
                Type = "IPF.Note";
            }
            else if (FolderName == "Contacts" || FolderName == "Address Book" || FolderName.Contains("IPF.Contact") || FolderName.Contains("IPM.Contact"))
            {
                Type = "IPF.Contact";
            }
            else if (FolderName == "Calendar" || FolderName.Contains("IPF.Appointment") || FolderName.Contains("IPM.Appointment"))
            {
                Type = "IPF.Appointment";
            }
            else if (FolderName == "Notes" || FolderName.Contains("IPF.StickyNote") || FolderName.Contains("IPM.StickyNote"))
            {
                Type = "IPF.StickyNote";
            }
            else if (FolderName == "Journal" || FolderName.Contains("IPF.Journal") || FolderName.Contains("IPM.Journal"))
            {
                Type = "IPF.Journal";
            }
            else
            {
                Type = "IPF.Note";
            }
            return Type;
        }


        /// <summary>
        /// Applies an Aspose.Email license built from an embedded value. The text goes through
        /// Decrypt and then DecompressString, and the resulting XML is handed to License.SetLicense
        /// as a stream. Any exception is swallowed by the inner catch, so the method returns
        /// normally whether or not the license was applied.
        /// </summary>
        private void LoadLInformation()
        {
            try
            {
                try
                {
                         string License = "bkBjSsosb4KRm6vQTYeDKZvFOFG1+adWelh1IZyINC2dpZwPZsl/lZ7zmkAw0naRQN/wvADQ4pugpbnZr4q28mAX6EebiCF6kaRi68DPyCoMXJomkkdZTVIUNRtFUXLeqpnbr9k0ASiRzWxc7qQ6RPRCg4x7q3Cse1j/lY5pOXe6oy/OXPVnK6Odiox6FL3K/2d2NcPgLKwQSIm8qjv3cS6B4RCzuL8I+9RDRhgo+Q/UmuX3sFl0uuZTUusHfcGXylDOdEV9/1i+aaqR8SQG6G5WfmcwvKEG9YXUtssDhr0qG661tlIZCjL+E0Q/sAeMY/Nk4B5Ef+yDz/JhCfBv5Zcty0CoyF4ez0WgVo7Ugk4XpIYSDUSfvc2WgSux8xAZ2rkoTV9nBVwRLjXQW1BfT84DCDLU+1ZKGkYsVopJAtDyS6ZG/2YUmWh4s+jiKe2YthPVnh/6y6QiiJIT2GOSEsquIHAs9si+xpEfbrDUKfWtog9GhotK27J4qu1l32eebotHyUwGbC3TbR89zAyG3qPvOTJqp0NJ9ATI+x9lkFhUmDLV4+OlkgalU4wWcsxShjhWfEWnB+qlYtqh938fkD+sg6pVkNH5k7pYdQ2ge3MpZoOj3PO98rHSVzDMhTi6acB9SPGbmKDXNOOfmPu1/AZZ6PD8TLcoP09tZ144RHMs+ruVBefbPC6jBnt9BbFgopv486GClWkRncSvL3oJ0J4AL8TQI1v/VjUgiVvktG6WFbpxbwttfCpm9t/J/UPur0amR1ckS3ieilSXF1VbJunOqYce5t2xMB9oDWbzts1lms8wJCPUJ4Blyq+9FAwahXpLkuXr2I5Lz8sYQoTxEoQA2jXPP+UBCZAC9hj7WsHSpENHoYHkftnSc4c74qHtjavgW03ZZ5qgfdlvuZrvajAsm/HR7M5lBwdCRqIA8N+AXZ8GAwVaKT6vw80itOrhDiy05Nr74FsPrzCfO68OQRSvu1yfgShj9qSLXC1u6dtudsD8wNiQetGlztWMPBddfeMiccTp/y/+nB0ECsbp88ybfhe3LxON20HQdEU67rp4EU0D8/hLktlqK2qSEtDw9mC+ISGvkgl1JyCcvZvaqywTlclQ0nItI3ndUl4vmZpkGhdZCva50Q63EorkclzlVlqkgmx5ZHOy+rrNlgotZBNdZy87QE6cqUXc1v4996ECGsC8PNpMx3RhpRQJs5AySo9RaaSYmyQxDwrsSGTY4z+7O2pW5hqAxGw/4YnTgRrVMJIfQgTUG0g4rZtTHTzA4Lzw9mRF8L1ZB8iOKksTvBdW4fY2qCf8CTaG/tCBJtCxY8dKc9lv8FG3YdgBcLr47GaHoMmm8/E9+eiAo56qzCBrpv/g8Hx01QKLwbhurzI8diI7uw6zbEEESxGhMWGload6L+YlazH9pq9wrmEdley8ElAMMsVPjQYwRPjj+CP67+KqmRh3wx1u0NXHNH4sjDkH4nUn3WuZ9HCP7nDakTRboOYkXUzmeAUgab7tsaGXUitPNrusTtvM+HrWNWFOcbMbptAO+Jqmn6NI6xUJHuMu75fnLCGsAjQaXTlZUsdcr+IzPjU1e1+pgtITZcPw9+aJF5V5Zc94oJnw1lJuTmUF0r1tkeKsTW56b7T351ZK3CJ5LwK6/+vo9OzhXIh44XpUXnSSokqkIZRwOBOzLpn7BH3fsJKMw3Zf8EoHESjbKVL9ovJvk5oTHfrC3y6GqmK6GMbMkn+mJWSqS65TQ/SY79Hhkq1odkSKcKslcEhF089BrZuRdvPSXUmZAygSNf5Vfmcf3CP8kUoG74KdramI+p0TkJCu7aaGXjDViWsytP4SOKABVgGVzopxepFCsn77QQ2Ke0vt7Vm0wSg1L5somkhMbpmeDQueyMEd5kRi9jB4j2dkRDn4JXNn0OjyuySXQMjwubFX2MHLP7riCgwDker7zMoPYlIaTDcS06gS3bal6hNZpCGUPILfUpv57fbbaZf+CiIEy8Or40mloicREyXm1qFabyyXJG20EM+c/A0cmoyBqYg+zCJ9lBdfe31oL3FnTztFj1hsCYaPQZKGm6CyIicyFl1OHiVKOpZSNfsnBNI1h6Zcp6/RmzjB2rpJGwBlPImeC6nfEHZJe2gECmOKl6FUu+bWlOGEmGUB2JuVAV5R4XPKqRmpZ9sGW1R4nTI+XkP/K6FffWDK+fFMbQEnYqyzLDvF4snSI8mRhRNGrQw8+ummU74P/dMKYbbxhmbVfX6JYd7kLk7PiWu2xUPjEE6Ryv+YlOEe6UiNinToMgnOohcnQofjAkhG+A3fnymKhXChXVaauWFt0rzSwe1u2uJn36eLTwIAnVAMyv/hZMCXdNTlyqXzQuvnjl6jHg4RUJzB3W+geOpK80zqvlz+ottRuCyHiEm22uTKcsRxiC1+9vp2PqeHOJec+rrzNFSBstFSUHNo4fJVCOjvu/thADVf9H/gCGblsFuE2bs3Ysq3TYrZKgr/jtvLJSyRjtZlP5V6YDLt9n/jAI1m/KCEXck5FM72W+0ADYe4sltDgYefOx/bXXR8cnEonNJffpP3R/fmzBeQ4PcU+ri7KJCgnKhxU1rgmKVHQ934ul/7R6rJL02dlo86OV3cMbQjR6h+REXU2/yVLPjnlTxIb0DzvN6o7tnbblyAfizyJ/Ecv9Pg1IaNrffHk532";

                         Aspose.Email.License lic = new Aspose.Email.License();

                         // Decrypt has to run first. Its output is what DecompressString expects,
                         // and the decompressed text is the license XML.
                         License = Decrypt(License);
                         string xmlLic = DecompressString(License);

                         // The XML text is turned into UTF-8 bytes in a memory stream, which is
                         // positioned at the start before SetLicense reads it.
                         Stream s = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlLic));
                         s.Seek(0, SeekOrigin.Begin);
                         lic.SetLicense(s);
                         // The stream is closed only after SetLicense has read it.
                         s.Close();
                }
                catch
                {
                }
               

            }
            catch (Exception esse)
            {
               
            }
        }


    }
}
