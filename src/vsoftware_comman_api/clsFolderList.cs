using System.Windows.Forms;
using Domino;

namespace vsoftware_comman_api
{
    /// <summary>
    /// One view or folder of a scanned database: its Notes name, entry count, kind ("Default",
    /// "Folders" or "Predefine"), folder class and the node that shows it in the tree.
    /// </summary>
    public class clsFolderList
    {
        public string FolderName { get; set; }
        public string FullPath { get; set; }
        public int MessageCount { get; set; }
        public string isFolder { get; set; }
        public string type { get; set; }
        public TreeNode TreeNode { get; set; }
        public NotesView folderInfo { get; set; }
    }
}
