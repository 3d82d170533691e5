using System.Collections.Generic;
using System.Windows.Forms;
using Domino;

namespace vsoftware_comman_api
{
    /// <summary>
    /// One NSF database chosen in BrowseLoadDialog: its path and name, the open database and its
    /// folders once scanned, its root in the tree, and the mailbox and status of a migration.
    /// </summary>
    public class sourceFileList
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string Mailbox { get; set; }
        public string Status { get; set; }
        public TreeNode RootNode { get; set; }
        public List<clsFolderList> FolderList { get; set; }
        public NotesDatabase notesDatabase { get; set; }
        public NotesDXLExporter exporter { get; set; }
        public bool extactBodyByDXL { get; set; }
    }
}
