/*
 * Code-behind for the main window, which exercises Windows taskbar and shell features through the
 * API Code Pack. When the window loads, it builds the jump list, clips the taskbar thumbnail to
 * one button and adds thumbnail toolbar buttons. These steps need the native window handle, which
 * the Handle property fetches and caches. Button handlers toggle an overlay icon, animate the
 * taskbar progress bar, open a child window, and show task dialogs and a file dialog. Two task
 * dialogs use Tick callbacks, and the progress-bar dialog shares its range with those callbacks
 * through maxValueTicks.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Taskbar;
using Windows7API.Properties;

namespace Windows7API
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Native window handle cached by the Handle property; it stays IntPtr.Zero until first
        /// read after the window has an HWND.
        /// </summary>
        private IntPtr handle;
        public Boolean showOverlayIcon { get; set; }
        /// <summary>
        /// Upper bound of the progress-bar task dialog, in the same millisecond units as
        /// TaskDialogTickEventArgs.Ticks, so the bar fills after about 10 seconds.
        /// </summary>
        private int maxValueTicks = 10000;

        public MainWindow()
        { 
            InitializeComponent();

            Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.ApplicationId = "MyCompany.MyApplication";

            showOverlayIcon = false;
        }

        /// <summary>
        /// Runs after layout, so the button's ActualWidth, ActualHeight and position are known and
        /// the HWND exists for the thumbnail calls.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            JumpList jumpList = JumpList.CreateJumpList();
            // Clears earlier user tasks first, so repeated loads do not add the calculator and
            // Paint links twice.
            jumpList.ClearAllUserTasks();

            // Both task links point into the system folder, and icon index 0 takes the first icon
            // embedded in each executable.
            string winDir = Environment.GetFolderPath(Environment.SpecialFolder.System);

            jumpList.AddUserTasks(
                new JumpListLink(Path.Combine(winDir, "calc.exe"), "Rechner öffnen") { IconReference = new Microsoft.WindowsAPICodePack.Shell.IconReference(Path.Combine(winDir, "calc.exe"), 0) }
                );
            jumpList.AddUserTasks(
             new JumpListLink(Path.Combine(winDir, "mspaint.exe"), "Paint öffnen") { IconReference = new Microsoft.WindowsAPICodePack.Shell.IconReference(Path.Combine(winDir, "mspaint.exe"), 0) }
                   );

            // The custom-category links relaunch this same executable, and the command is passed
            // only through Arguments; Main compares args[1] with "Command-A".
            string AppPath = Assembly.GetEntryAssembly().Location;

            JumpListCustomCategory customCategory = new JumpListCustomCategory("Persönliche Kategorie");

            jumpList.AddCustomCategories(customCategory);

            JumpListLink item1 = new JumpListLink(AppPath, "Befehl A ausführen");
            item1.IconReference = new IconReference(Assembly.GetEntryAssembly().Location, 0);
            item1.Arguments = "Command-A";

            customCategory.AddJumpListItems(item1);

            JumpListLink item2 = new JumpListLink(AppPath, "Befehl B ausführen");
            item2.IconReference = new IconReference(Assembly.GetEntryAssembly().Location, 0);
            item2.Arguments = "Command-B";
            
            customCategory.AddJumpListItems(item2);

            // Nothing added above reaches the taskbar until Refresh commits the list.
            jumpList.Refresh();

            // Get the position and size of the button on the form.
            Point topLeft = btnOverlay.TransformToAncestor(this).Transform(new Point(0, 0));
            // WPF coordinates are doubles; the casts truncate them, so a left edge at 12.7 becomes
            // 12.
            System.Drawing.Point pt = new System.Drawing.Point((int)topLeft.X, (int)topLeft.Y);
            System.Drawing.Size sz = new System.Drawing.Size((int)btnOverlay.ActualWidth, (int)btnOverlay.ActualHeight);

            // Set the clipping rectangle for the button.
            System.Drawing.Rectangle clip = new System.Drawing.Rectangle(pt, sz);

            // The taskbar preview then shows only this rectangle of the window instead of the
            // whole window.
            TaskbarManager.Instance.TabbedThumbnail.SetThumbnailClip(this.Handle, clip);

            // Icons come from the project resources; the string is the button tooltip.
            ThumbnailToolbarButton favouriteButton = new ThumbnailToolbarButton(Properties.Resources.favourite, "Favorite");
            favouriteButton.Click += new EventHandler<ThumbnailButtonClickedEventArgs>(favouriteButton_Click);

            ThumbnailToolbarButton restartButton = new ThumbnailToolbarButton(Properties.Resources.restart, "Restart");
            restartButton.Click += new EventHandler<ThumbnailButtonClickedEventArgs>(restartButton_Click);

            // Buttons are registered against the HWND, so the handle must exist, which
            // Window_Loaded guarantees.
            TaskbarManager.Instance.ThumbnailToolbars.AddButtons(this.Handle, favouriteButton, restartButton);
        }

        private void restartButton_Click(object sender, ThumbnailButtonClickedEventArgs e)
        {
        }

        private void favouriteButton_Click(object sender, ThumbnailButtonClickedEventArgs e)
        {
        }

        /// <summary>
        /// Lazily reads the HWND through WindowInteropHelper and caches it.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                // A zero result is not treated as cached, so a read made before the HWND exists is
                // retried on the next access.
                if (handle == IntPtr.Zero)
                {
                    handle = new WindowInteropHelper(this).Handle;
                }

                return handle;
            }
        }

        private void btnOverlay_Click(object sender, RoutedEventArgs e)
        {
            // The flag flips first, so the branch below applies the new state: from false, the
            // first click shows the icon and relabels the button for hiding it.
            showOverlayIcon = !showOverlayIcon;

            if (showOverlayIcon)
            {
                btnOverlay.Content = "Overlay Icon ausblenden";
                TaskbarManager.Instance.SetOverlayIcon(Properties.Resources.favourite, "Favorite");
            }
            else
            {
                btnOverlay.Content = "Overlay Icon einblenden";
                // Passing a null icon removes the overlay from the taskbar button.
                TaskbarManager.Instance.SetOverlayIcon(null, "");
            }

        }

        private void btnProgressbar_Click(object sender, RoutedEventArgs e)
        {
            AnimateProgressbar(TaskbarProgressBarState.Normal);
        }

        private void btnProgressbarPause_Click(object sender, RoutedEventArgs e)
        {
            AnimateProgressbar(TaskbarProgressBarState.Paused);
        }

        private void btnProgressbarError_Click(object sender, RoutedEventArgs e)
        {
            AnimateProgressbar(TaskbarProgressBarState.Error);
        }

        private void btnProgressbarIndeterminate_Click(object sender, RoutedEventArgs e)
        {
            // Indeterminate has no value and no loop, so it lasts until another call changes the
            // state, for example the NoProgress set when AnimateProgressbar finishes.
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Indeterminate);
        }

        /// <summary>
        /// async void lets a click handler start it without waiting; each await Task.Delay returns
        /// to the UI thread, so the window stays responsive during the roughly 10-second run.
        /// </summary>
        private async void AnimateProgressbar(TaskbarProgressBarState TaskBarState)
        {
            int Min = 0;
            int Max = 100;

            TaskbarManager.Instance.SetProgressState(TaskBarState);
            // Value runs from 0 to 99 against a maximum of 100, so the last value shown is 99
            // percent.
            for (int Value = Min; Value < Max; Value++)
            {
                TaskbarManager.Instance.SetProgressValue(Value, Max);
                await Task.Delay(100);
            }

            // Clears the progress indicator once the loop has finished.
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
        }

        private void btnChildWindow_Click(object sender, RoutedEventArgs e)
        {

            ChildWindow w = new ChildWindow() ;
            w.Show();
        }

        private void btnTaskDialog_Click(object sender, RoutedEventArgs e)
        {
            TaskDialog td = new TaskDialog();
            
            td.Icon = TaskDialogStandardIcon.Warning;
            td.Caption = "Die Überschrift";
            td.Text = "Wollen Sie die Daten wirklich löschen?";
            td.InstructionText = "Wichtige Mitteilung";
            td.FooterCheckBoxText = "Diese Fenster nicht wieder anzeigen";
            td.FooterIcon = TaskDialogStandardIcon.Information;
            td.StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No;

            // Show blocks until the dialog closes; neither the Yes/No result nor the checkbox
            // state is read.
            td.Show();
        }

        private void btnTaskDialogTimer_Click(object sender, RoutedEventArgs e)
        {
            TaskDialog td = new TaskDialog();
            td.Icon = TaskDialogStandardIcon.Warning;
            // Tick fires repeatedly while the dialog is open and drives td_Tick.
            td.Tick += new EventHandler<TaskDialogTickEventArgs>(td_Tick);
            td.InstructionText = "";
            // This later assignment replaces the Warning icon set two lines above, so the dialog
            // shows a shield.
            td.Icon = TaskDialogStandardIcon.Shield;
            td.Caption = "TaskDialog mit Timer";
            td.FooterText = "Bitte warten";

            td.Cancelable = true;



            td.Show();
        }

        void td_Tick(object sender, TaskDialogTickEventArgs e)
        {
            TaskDialog td = sender as TaskDialog;
            // Ticks counts milliseconds, and integer division truncates: 4999 gives 4, and any
            // tick from 5000 to 5999 gives 5, so the dialog is cancelled on the first such tick.
            int Seconds = e.Ticks / 1000;
            td.InstructionText = String.Format("Vergangene Zeit: {0} Sekunden", Seconds) ;

            // after 5 s
            if (Seconds == 5)
            {
                td.Close(TaskDialogResult.Cancel);
            }
        }

        private void btnTaskDialogProgressTimer_Click(object sender, RoutedEventArgs e)
        {
           
            TaskDialog td = new TaskDialog();
     
            td.Icon = TaskDialogStandardIcon.Information;
            td.FooterText = "Bitte warten";
            td.Caption = "TaskDialog mit Progress Bar";
            td.Tick += new EventHandler<TaskDialogTickEventArgs>(tdprogress_Tick);

            td.Cancelable = true;
            td.StandardButtons = TaskDialogStandardButtons.Cancel;

            // Range 0 to maxValueTicks, starting at 0, so bar value and elapsed milliseconds share
            // one scale.
            td.ProgressBar = new TaskDialogProgressBar(0, maxValueTicks, 0);

            td.Show();
        }

        void tdprogress_Tick(object sender, TaskDialogTickEventArgs e)
        {
            TaskDialog td = sender as TaskDialog;

            // After maxValueTicks milliseconds the value is pinned at the maximum and the
            // completion text replaces the counter; the dialog stays open until the user cancels.
            if (maxValueTicks < e.Ticks)
            {
                td.InstructionText = "Vorgang abgeschlossen.";
                td.FooterText = "";
                td.ProgressBar.Value = maxValueTicks;
            }
            else
            {
                td.InstructionText = String.Format("Ticks: {0}", e.Ticks);
                // Elapsed milliseconds are used directly as the bar value: at 4200 ticks the bar
                // shows 42 percent of 10000.
                td.ProgressBar.Value = e.Ticks;
            }
        }

        private void btnTaskDialogError_Click(object sender, RoutedEventArgs e)
        {
            TaskDialog td = new TaskDialog();

            td.DetailsExpanded = false;
            td.Cancelable = true;

            td.Icon = TaskDialogStandardIcon.Error;
            td.Caption = "Fehler Dialog";
            td.InstructionText = "Ein unerwarteter Fehler ist aufgetreten.\nBitte senden Sie uns das Fehlerprotokol.";
            td.Text = "Die Fehlermeldung steht hier.";
            td.DetailsExpandedLabel = "Fehlerdetails verbergen";
            td.DetailsCollapsedLabel = "Fehlerdetails anzeigen";
            td.DetailsExpandedText = "Hier stehen die Fehlerdetails";
            td.FooterCheckBoxText = "Dieses Fenster nicht wieder anzeigen";
            td.FooterCheckBoxChecked = false;
            td.ExpansionMode = TaskDialogExpandedDetailsLocation.ExpandFooter;
            // The first argument is the control name, and the second is the text shown on the
            // command link.
            TaskDialogCommandLink sendReport = new TaskDialogCommandLink("sendButton", "Fehlerprotokol senden\nDas könnte wirklich helfen.");
            sendReport.Click += new EventHandler(sendBtn_Click);
            TaskDialogCommandLink dontsend = new TaskDialogCommandLink("dontSendButton", "Fehlerprotokol nicht senden\nMeine Fehler gehören mir alleine.");
            dontsend.Click += new EventHandler(dontSendBtn_Click);
            td.Controls.Add(sendReport);
            td.Controls.Add(dontsend);

            td.Show();
        }

        private void dontSendBtn_Click(object sender, EventArgs e)
        {
            // The sender is the command link, so the dialog to close is reached through
            // HostingDialog rather than a captured variable.
            TaskDialog td = ((TaskDialogControl)sender).HostingDialog as TaskDialog;
            td.Close(TaskDialogResult.Cancel);
        }

        private void sendBtn_Click(object sender, EventArgs e)
        {
            
        }

        private void btnCommonOpenFileDialog_Click(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog("Bitte Datei wählen");


            // One filter named Bilder groups the four image extensions, given as a comma-separated
            // list.
            dialog.Filters.Add(new CommonFileDialogFilter("Bilder", "*.jpg,*.gif,*.png,*.bmp"));

            dialog.Multiselect = false;
            dialog.EnsureFileExists = true;
            dialog.IsFolderPicker = false;

            // Starts browsing at the current user's Desktop, resolved through the shell's
            // known-folder lookup.
            dialog.InitialDirectory = KnownFolders.Desktop.Path;

            dialog.ShowDialog();
        }
    }
}
