/*
 * Custom entry point that enforces a single running instance through a named mutex, reacts to the
 * Command-A jump-list argument and checks for taskbar support. Only then does it create the main
 * window and run the application.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Windows7API
{
    /// <summary>
    /// Interaction logic for WPFApplication.xaml
    /// </summary>
    public partial class WPFApplication : Application
    {
        [STAThread]
        public static void Main()
        {
            // Waits up to 500 ms for the named mutex; if another instance holds it, this process
            // reports that and exits, which also happens when a jump-list command is launched
            // while the app runs.
            if (!mutex.WaitOne(TimeSpan.FromMilliseconds(500), false))
            {
                MessageBox.Show("Ein andere Instanz läuft schon");
                return;
            }

            string[] args = Environment.GetCommandLineArgs();

            // args[0] is the program path, so a jump-list argument arrives as args[1].
            if (args.Count() > 1 && args[1] == "Command-A")
            {
                MessageBox.Show("Command-A");
            }

            WPFApplication app = new WPFApplication();

            if (!Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.IsPlatformSupported)
            {
                MessageBox.Show("Diese Anwendung benötig Windows 7");
                app.Shutdown();
                return;
            }

            MainWindow window = new MainWindow();

            // Closing the main window ends the application even if child windows are still open.
            app.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;
            app.Run(window);
        }

        /// <summary>
        /// The static initializer runs before Main touches the mutex; the name is shared across
        /// processes, which makes the instance check work.
        /// </summary>
        private static Mutex mutex = new Mutex(false, "Win7ApiDemo");
    }
}
