// Replacement for the Windows API Code Pack's task dialog: a WPF window built in code,
// with a DispatcherTimer behind the Tick event.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.WindowsAPICodePack.Taskbar;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// Stands in for the Code Pack task dialog with a WPF window built in code instead of the
    /// native Windows task dialog. Show lays out the texts, icons, progress bar, details expander,
    /// command links and standard buttons. A 200 ms DispatcherTimer raises Tick and copies changed
    /// texts and the progress value into the open window.
    /// </summary>
    public enum TaskDialogStandardIcon
    {
        None,
        Warning,
        Error,
        Information,
        Shield
    }

    /// <summary>
    /// The standard buttons; each has the value of the result it gives.
    /// </summary>
    [Flags]
    public enum TaskDialogStandardButtons
    {
        /// <summary>
        /// Unlike the Code Pack, which also has Retry and Close buttons, this stub offers only
        /// these four.
        /// </summary>
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8
    }

    public enum TaskDialogResult
    {
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8
    }

    public enum TaskDialogExpandedDetailsLocation
    {
        ExpandContent,
        ExpandFooter
    }

    public class TaskDialogTickEventArgs : EventArgs
    {
        public TaskDialogTickEventArgs(int ticks)
        {
            Ticks = ticks;
        }

        /// <summary>
        /// The milliseconds since the dialog opened.
        /// </summary>
        public int Ticks { get; private set; }
    }

    public class TaskDialogProgressBar
    {
        public TaskDialogProgressBar(int minimum, int maximum, int value)
        {
            Minimum = minimum;
            Maximum = maximum;
            Value = value;
        }

        public int Value { get; set; }

        internal int Minimum { get; private set; }

        internal int Maximum { get; private set; }
    }

    public class TaskDialogControl
    {
        protected TaskDialogControl(string name)
        {
            Name = name;
        }

        public TaskDialog HostingDialog { get; internal set; }

        internal string Name { get; private set; }
    }

    /// <summary>
    /// A command link: the first line of its text is the link, the rest its note.
    /// </summary>
    public class TaskDialogCommandLink : TaskDialogControl
    {
        public TaskDialogCommandLink(string name, string text) : base(name)
        {
            Text = text;
        }

        public event EventHandler Click;

        internal string Text { get; private set; }

        internal void OnClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }
    }

    public class TaskDialog
    {
        /// <summary>
        /// These labels are fixed German text, in the order of the bits 1, 2, 4 and 8. The native
        /// dialog labels its standard buttons in the system's language.
        /// </summary>
        private static readonly string[] buttonLabels = { "OK", "Ja", "Nein", "Abbrechen" };

        private Window window;
        private TextBlock instruction;
        private TextBlock content;
        private TextBlock footer;
        private System.Windows.Controls.ProgressBar progress;
        private TaskDialogResult result;
        private bool closedByDialog;

        public TaskDialog()
        {
            Controls = new Collection<TaskDialogControl>();
        }

        /// <summary>
        /// Raised about every 200 ms while the dialog is open.
        /// </summary>
        public event EventHandler<TaskDialogTickEventArgs> Tick;

        public string Caption { get; set; }

        public TaskDialogStandardIcon Icon { get; set; }

        public string InstructionText { get; set; }

        public string Text { get; set; }

        public TaskDialogProgressBar ProgressBar { get; set; }

        public Collection<TaskDialogControl> Controls { get; private set; }

        public bool DetailsExpanded { get; set; }

        public string DetailsExpandedLabel { get; set; }

        public string DetailsCollapsedLabel { get; set; }

        public string DetailsExpandedText { get; set; }

        public TaskDialogExpandedDetailsLocation ExpansionMode { get; set; }

        public TaskDialogStandardButtons StandardButtons { get; set; }

        public bool Cancelable { get; set; }

        public string FooterCheckBoxText { get; set; }

        public bool FooterCheckBoxChecked { get; set; }

        public TaskDialogStandardIcon FooterIcon { get; set; }

        public string FooterText { get; set; }

        /// <summary>
        /// Shows the dialog modally over the main window until a button, a Close call or,
        /// when it is Cancelable, Esc or the close box ends it.
        /// </summary>
        public TaskDialogResult Show()
        {
            StackPanel body = new StackPanel { Margin = new Thickness(12, 4, 12, 12) };

            instruction = new TextBlock { FontSize = 15, Foreground = Brushes.DarkBlue, TextWrapping = TextWrapping.Wrap };
            body.Children.Add(IconRow(Icon, 32, instruction));
            content = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) };
            body.Children.Add(content);

            if (ProgressBar != null)
            {
                progress = new System.Windows.Controls.ProgressBar { Minimum = ProgressBar.Minimum, Maximum = ProgressBar.Maximum, Height = 16, Margin = new Thickness(0, 8, 0, 0) };
                body.Children.Add(progress);
            }

            Expander details = DetailsExpander();
            if (details != null && ExpansionMode == TaskDialogExpandedDetailsLocation.ExpandContent)
            {
                body.Children.Add(details);
            }

            foreach (TaskDialogCommandLink link in Controls)
            {
                link.HostingDialog = this;
                body.Children.Add(CommandLinkButton(link));
            }

            DockPanel buttonRow = new DockPanel { Margin = new Thickness(0, 12, 0, 0) };
            CheckBox checkBox = new CheckBox { Content = FooterCheckBoxText, IsChecked = FooterCheckBoxChecked, VerticalAlignment = VerticalAlignment.Center };
            if (!string.IsNullOrEmpty(FooterCheckBoxText))
            {
                buttonRow.Children.Add(checkBox);
            }

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            TaskDialogStandardButtons standardButtons = StandardButtons;
            if (standardButtons == TaskDialogStandardButtons.None && Controls.Count == 0)
            {
                standardButtons = TaskDialogStandardButtons.Ok;
            }

            for (int i = 0; i < buttonLabels.Length; i++)
            {
                TaskDialogResult buttonResult = (TaskDialogResult)(1 << i);
                if ((standardButtons & (TaskDialogStandardButtons)buttonResult) != 0)
                {
                    Button button = new Button { Content = buttonLabels[i], MinWidth = 75, Margin = new Thickness(6, 0, 0, 0) };
                    button.Click += delegate { Close(buttonResult); };
                    buttons.Children.Add(button);
                }
            }

            buttonRow.Children.Add(buttons);
            body.Children.Add(buttonRow);

            footer = new TextBlock { TextWrapping = TextWrapping.Wrap };
            body.Children.Add(IconRow(FooterIcon, 16, footer));

            if (details != null && ExpansionMode == TaskDialogExpandedDetailsLocation.ExpandFooter)
            {
                body.Children.Add(details);
            }

            window = new Window
            {
                Title = Caption,
                Content = body,
                Width = 420,
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow
            };
            // Esc and the close box are blocked unless Cancelable is set. The native dialog also
            // lets them end it when a Cancel button is shown, but this stub does not.
            window.Closing += (sender, e) => e.Cancel = !closedByDialog && !Cancelable;
            window.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    window.Close();
                }
            };

            Stopwatch openFor = Stopwatch.StartNew();
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(200) };
            timer.Tick += delegate
            {
                if (Tick != null)
                {
                    Tick(this, new TaskDialogTickEventArgs((int)openFor.ElapsedMilliseconds));
                }

                Refresh();
            };
            window.Closed += delegate { timer.Stop(); };

            result = TaskDialogResult.Cancel;
            closedByDialog = false;
            Refresh();
            timer.Start();
            window.ShowDialog();

            FooterCheckBoxChecked = checkBox.IsChecked == true;
            return result;
        }

        /// <summary>
        /// Ends the open dialog; Show returns the result.
        /// </summary>
        public void Close(TaskDialogResult closingResult)
        {
            result = closingResult;
            closedByDialog = true;
            window.Close();
        }

        /// <summary>
        /// Only these three texts and the progress value are pushed, on opening and on each tick,
        /// so changes show up to 200 ms later. The Code Pack sends these texts to the open dialog
        /// as soon as they are set.
        /// </summary>
        private void Refresh()
        {
            instruction.Text = InstructionText;
            content.Text = Text;
            footer.Text = FooterText;

            if (progress != null)
            {
                progress.Value = ProgressBar.Value;
            }
        }

        private Expander DetailsExpander()
        {
            if (string.IsNullOrEmpty(DetailsExpandedText))
            {
                return null;
            }

            Expander details = new Expander { IsExpanded = DetailsExpanded, Margin = new Thickness(0, 8, 0, 0) };
            details.Content = new TextBlock { Text = DetailsExpandedText, TextWrapping = TextWrapping.Wrap };
            RoutedEventHandler showLabel = delegate { details.Header = details.IsExpanded ? DetailsExpandedLabel : DetailsCollapsedLabel; };
            details.Expanded += showLabel;
            details.Collapsed += showLabel;
            showLabel(details, null);

            return details;
        }

        private static Button CommandLinkButton(TaskDialogCommandLink link)
        {
            string[] lines = link.Text.Split(new[] { '\n' }, 2);
            StackPanel text = new StackPanel();
            text.Children.Add(new TextBlock { Text = lines[0], FontSize = 14, Foreground = Brushes.DarkBlue });
            if (lines.Length > 1)
            {
                text.Children.Add(new TextBlock { Text = lines[1], TextWrapping = TextWrapping.Wrap });
            }

            Button button = new Button { Name = link.Name, Content = text, HorizontalContentAlignment = HorizontalAlignment.Left, Padding = new Thickness(8, 4, 8, 4), Margin = new Thickness(0, 8, 0, 0) };
            button.Click += delegate { link.OnClick(); };
            return button;
        }

        private static DockPanel IconRow(TaskDialogStandardIcon icon, double iconSize, TextBlock text)
        {
            DockPanel row = new DockPanel { Margin = new Thickness(0, 8, 0, 0) };
            System.Drawing.Icon systemIcon = SystemIconOf(icon);
            if (systemIcon != null)
            {
                row.Children.Add(new Image { Source = TaskbarManager.ToImageSource(systemIcon), Width = iconSize, Height = iconSize, Margin = new Thickness(0, 0, 8, 0), VerticalAlignment = VerticalAlignment.Top });
            }

            row.Children.Add(text);
            return row;
        }

        private static System.Drawing.Icon SystemIconOf(TaskDialogStandardIcon icon)
        {
            switch (icon)
            {
                case TaskDialogStandardIcon.Warning:
                    return System.Drawing.SystemIcons.Warning;
                case TaskDialogStandardIcon.Error:
                    return System.Drawing.SystemIcons.Error;
                case TaskDialogStandardIcon.Information:
                    return System.Drawing.SystemIcons.Information;
                case TaskDialogStandardIcon.Shield:
                    return System.Drawing.SystemIcons.Shield;
                default:
                    return null;
            }
        }
    }
}
