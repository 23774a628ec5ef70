namespace MSGtoNSFConverter {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    public static class Program {
        [STAThread]
        static void Main(string[] args) {
            if(args.Length == 0) {
                Console.WriteLine("Usage: MSGtoNSFConverter.exe <folder of .msg files>");
                return;
            }
            Application.Run(CreateForm(args[0]));
        }

        /// <summary>
        /// Builds the export form on a folder: the folder is the root node of the tree and the
        /// first entry of FolderList, and its subfolders follow, all checked. SoftwareAs stays
        /// unset.
        /// </summary>
        public static ExportOptions CreateForm(string folder) {
            TreeView treeView = new TreeView();
            treeView.CheckBoxes = true;
            treeView.PathSeparator = Path.DirectorySeparatorChar.ToString();
            List<clsFolderList> folderList = new List<clsFolderList>();
            AddFolder(treeView.Nodes, folder, folder, folderList);
            ExportOptions form = new ExportOptions();
            form.treeView = treeView;
            form.FolderList = folderList;
            form.tempPath = Path.GetTempPath();
            return form;
        }

        private static void AddFolder(TreeNodeCollection nodes, string name, string path, List<clsFolderList> folderList) {
            TreeNode node = nodes.Add(name);
            node.Checked = true;
            folderList.Add(new clsFolderList { TreeNode = node });
            foreach(string subfolder in Directory.GetDirectories(path)) {
                AddFolder(node.Nodes, Path.GetFileName(subfolder), subfolder, folderList);
            }
        }
    }
}
