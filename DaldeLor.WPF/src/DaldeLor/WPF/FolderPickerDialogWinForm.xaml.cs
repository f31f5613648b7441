/*
 * Fills a hosted Windows Forms tree with one node per drive and keeps the chosen node's path in
 * SelectedFolder. Every real node holds its full path in Tag and starts with one untagged
 * placeholder child so the expand arrow shows. BeforeExpand swaps that placeholder for the
 * folder's subfolders.
 */
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace DaldeLor.WPF
{
    /// <summary>
    /// The overlay's borderless input window: a Windows Forms folder tree, whose selected folder
    /// becomes SelectedFolder. Each folder's subfolders are read when it is first expanded.
    /// </summary>
    public sealed partial class FolderPickerDialogWinForm : Window
    {
        public FolderPickerDialogWinForm()
        {
            InitializeComponent();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
                hostedControl.Nodes.Add(CreateNode(drive.RootDirectory.FullName, drive.Name));
        }

        public string SelectedFolder { get; set; }

        private static TreeNode CreateNode(string path, string text)
        {
            var node = new TreeNode(text) { Tag = path };
            node.Nodes.Add(new TreeNode());
            return node;
        }

        private void hostedControl_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Only a node whose sole child is the untagged placeholder gets loaded. A node with
            // one real, tagged subfolder, or an already loaded one, is left alone, so each folder
            // is read once.
            if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
                return;
            e.Node.Nodes.Clear();
            try
            {
                // A drive that is not ready, or a folder that cannot be read, leaves the node with
                // no children instead of failing the expand.
                foreach (string folder in Directory.GetDirectories((string)e.Node.Tag))
                    e.Node.Nodes.Add(CreateNode(folder, Path.GetFileName(folder)));
            }
            catch (IOException)
            {
            }
            catch (System.UnauthorizedAccessException)
            {
            }
        }

        private void hostedControl_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Placeholders are never selectable before being cleared, so Tag here is a real path.
            SelectedFolder = (string)e.Node.Tag;
        }
    }
}
