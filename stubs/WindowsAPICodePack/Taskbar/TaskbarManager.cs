// Replacement for the Windows API Code Pack's taskbar manager: it hands on to WPF's
// TaskbarItemInfo of a window and to shell32 for the application id.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shell;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>
    /// The state of the progress bar on the taskbar button; the values are those of TaskbarItemProgressState.
    /// </summary>
    public enum TaskbarProgressBarState
    {
        NoProgress = 0,
        Indeterminate = 1,
        Normal = 2,
        Error = 3,
        Paused = 4
    }

    /// <summary>
    /// The taskbar button of the main window, and the thumbnails of the program's windows.
    /// </summary>
    public class TaskbarManager
    {
        private static readonly TaskbarManager instance = new TaskbarManager();

        private TaskbarManager()
        {
            TabbedThumbnail = new TabbedThumbnailManager();
            ThumbnailToolbars = new ThumbnailToolbarManager();
        }

        public static TaskbarManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True on Windows 7 (6.1) or later.
        /// </summary>
        public static bool IsPlatformSupported
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT
                    && Environment.OSVersion.Version >= new Version(6, 1);
            }
        }

        /// <summary>
        /// The explicit AppUserModelID of the process, which groups its taskbar buttons and its jump list.
        /// </summary>
        public string ApplicationId
        {
            set { SetCurrentProcessExplicitAppUserModelID(value); }
        }

        public TabbedThumbnailManager TabbedThumbnail { get; private set; }

        public ThumbnailToolbarManager ThumbnailToolbars { get; private set; }

        public void SetProgressState(TaskbarProgressBarState state)
        {
            TaskbarItemOf(Application.Current.MainWindow).ProgressState = (TaskbarItemProgressState)state;
        }

        public void SetProgressValue(int currentValue, int maximumValue)
        {
            TaskbarItemOf(Application.Current.MainWindow).ProgressValue = (double)currentValue / maximumValue;
        }

        /// <summary>
        /// Shows the icon over the main window's taskbar button; null removes it. WPF takes no
        /// accessibility text for the overlay, so that text is not passed on.
        /// </summary>
        public void SetOverlayIcon(Icon icon, string accessibilityText)
        {
            TaskbarItemOf(Application.Current.MainWindow).Overlay = icon == null ? null : ToImageSource(icon);
        }

        /// <summary>
        /// Only a WPF window's handle works here. For any other handle FromHwnd gives null and this
        /// throws, unlike the Code Pack, which takes any top-level window's handle.
        /// </summary>
        internal static Window WindowOf(IntPtr windowHandle)
        {
            return (Window)HwndSource.FromHwnd(windowHandle).RootVisual;
        }

        internal static TaskbarItemInfo TaskbarItemOf(Window window)
        {
            if (window.TaskbarItemInfo == null)
            {
                window.TaskbarItemInfo = new TaskbarItemInfo();
            }

            return window.TaskbarItemInfo;
        }

        internal static ImageSource ToImageSource(Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void SetCurrentProcessExplicitAppUserModelID(string appId);
    }

    public class TabbedThumbnailManager
    {
        /// <summary>
        /// The taskbar thumbnail of the window shows only the rectangle of its client area.
        /// </summary>
        public void SetThumbnailClip(IntPtr windowHandle, Rectangle clippingRectangle)
        {
            Window window = TaskbarManager.WindowOf(windowHandle);
            FrameworkElement clientArea = (FrameworkElement)VisualTreeHelper.GetChild(window, 0);

            TaskbarManager.TaskbarItemOf(window).ThumbnailClipMargin = new Thickness(
                clippingRectangle.Left,
                clippingRectangle.Top,
                clientArea.ActualWidth - clippingRectangle.Right,
                clientArea.ActualHeight - clippingRectangle.Bottom);
        }
    }

    public class ThumbnailToolbarManager
    {
        /// <summary>
        /// Puts the buttons under the taskbar thumbnail of the window.
        /// </summary>
        public void AddButtons(IntPtr windowHandle, params ThumbnailToolbarButton[] buttons)
        {
            // The count of buttons is not checked here, unlike the Code Pack, which throws for
            // more than seven.
            TaskbarItemInfo taskbarItem = TaskbarManager.TaskbarItemOf(TaskbarManager.WindowOf(windowHandle));

            foreach (ThumbnailToolbarButton button in buttons)
            {
                ThumbButtonInfo buttonInfo = new ThumbButtonInfo();
                buttonInfo.ImageSource = TaskbarManager.ToImageSource(button.Icon);
                buttonInfo.Description = button.Tooltip;
                buttonInfo.Click += button.OnClick;
                taskbarItem.ThumbButtonInfos.Add(buttonInfo);
            }
        }
    }

    public class ThumbnailToolbarButton
    {
        public ThumbnailToolbarButton(Icon icon, string tooltip)
        {
            Icon = icon;
            Tooltip = tooltip;
        }

        public event EventHandler<ThumbnailButtonClickedEventArgs> Click;

        internal Icon Icon { get; private set; }

        internal string Tooltip { get; private set; }

        internal void OnClick(object sender, EventArgs e)
        {
            if (Click != null)
            {
                Click(this, new ThumbnailButtonClickedEventArgs());
            }
        }
    }

    public class ThumbnailButtonClickedEventArgs : EventArgs
    {
    }
}
