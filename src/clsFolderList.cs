namespace MSGtoNSFConverter {
    using System.Windows.Forms;

    /// <summary>
    /// One entry of ExportOptions.FolderList: the tree node of a source folder, whose FullPath is
    /// the folder's path and whose check box says whether it is imported.
    /// </summary>
    public class clsFolderList {
        public TreeNode TreeNode {
            get;
            set;
        }
    }
}
