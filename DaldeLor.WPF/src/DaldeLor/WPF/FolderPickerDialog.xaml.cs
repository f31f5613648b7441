using System.Windows;

namespace DaldeLor.WPF
{
    /// <summary>
    /// Picks a folder from the Windows Forms folder tree that the overlay lays over the dialog.
    /// </summary>
    public sealed partial class FolderPickerDialog : Window
    {
        public FolderPickerDialog(string startFolder)
        {
            InitializeComponent();
            folderOverlay.transparentInputWindow.SelectedFolder = startFolder;
        }

        public string SelectedFolder
        {
            get { return folderOverlay.transparentInputWindow.SelectedFolder; }
        }

        private void SelectFolderButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
