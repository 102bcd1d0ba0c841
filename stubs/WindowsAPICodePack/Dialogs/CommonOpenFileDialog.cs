// Replacement for the Windows API Code Pack's open-file dialog: it hands on to
// Microsoft.Win32.OpenFileDialog, the system's own dialog.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonOpenFileDialog
    {
        public CommonOpenFileDialog(string title)
        {
            Title = title;
            Filters = new Collection<CommonFileDialogFilter>();
        }

        public Collection<CommonFileDialogFilter> Filters { get; private set; }

        public bool Multiselect { get; set; }

        public bool EnsureFileExists { get; set; }

        /// <summary>
        /// Only false, an open-file dialog, is served.
        /// </summary>
        public bool IsFolderPicker { get; set; }

        public string InitialDirectory { get; set; }

        internal string Title { get; private set; }

        /// <summary>
        /// Shows the dialog modally over the main window; true when a file was chosen.
        /// </summary>
        public bool? ShowDialog()
        {
            // IsFolderPicker is never read: true still opens a file dialog, unlike the Code Pack,
            // which then picks folders.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = Title;
            dialog.Filter = string.Join("|", Filters.Select(filter => filter.DisplayName + "|" + filter.Extensions.Replace(',', ';')));
            dialog.Multiselect = Multiselect;
            dialog.CheckFileExists = EnsureFileExists;
            dialog.InitialDirectory = InitialDirectory;

            return dialog.ShowDialog(Application.Current.MainWindow);
        }
    }

    /// <summary>
    /// A filter of the file dialog: its name and its patterns, separated by commas.
    /// </summary>
    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            Extensions = extensionList;
        }

        internal string DisplayName { get; private set; }

        internal string Extensions { get; private set; }
    }
}
