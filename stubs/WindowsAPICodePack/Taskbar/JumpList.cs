// Replacement for the Windows API Code Pack's jump list: it hands on to WPF's
// System.Windows.Shell.JumpList, one JumpTask a link.
using System.Collections.Generic;
using System.Windows.Shell;
using Microsoft.WindowsAPICodePack.Shell;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>
    /// The program's jump list: its tasks and its own categories, sent to the shell by Refresh.
    /// </summary>
    public class JumpList
    {
        /// <summary>
        /// Keeps tasks and custom categories in lists. Refresh rebuilds a WPF JumpList from them,
        /// with each category's links as JumpTasks tagged with the category name, and applies it to
        /// the shell.
        /// </summary>
        private readonly List<JumpListLink> userTasks = new List<JumpListLink>();
        private readonly List<JumpListCustomCategory> customCategories = new List<JumpListCustomCategory>();

        public static JumpList CreateJumpList()
        {
            return new JumpList();
        }

        public void ClearAllUserTasks()
        {
            userTasks.Clear();
        }

        public void AddUserTasks(params JumpListLink[] tasks)
        {
            userTasks.AddRange(tasks);
        }

        public void AddCustomCategories(params JumpListCustomCategory[] categories)
        {
            customCategories.AddRange(categories);
        }

        public void Refresh()
        {
            System.Windows.Shell.JumpList shellJumpList = new System.Windows.Shell.JumpList();

            foreach (JumpListLink task in userTasks)
            {
                shellJumpList.JumpItems.Add(task.ToJumpTask(null));
            }

            foreach (JumpListCustomCategory category in customCategories)
            {
                foreach (JumpListLink link in category.Items)
                {
                    shellJumpList.JumpItems.Add(link.ToJumpTask(category.Name));
                }
            }

            shellJumpList.Apply();
        }
    }

    public class JumpListCustomCategory
    {
        public JumpListCustomCategory(string categoryName)
        {
            Name = categoryName;
            Items = new List<JumpListLink>();
        }

        internal string Name { get; private set; }

        internal List<JumpListLink> Items { get; private set; }

        public void AddJumpListItems(params JumpListLink[] items)
        {
            Items.AddRange(items);
        }
    }

    /// <summary>
    /// An entry of the jump list that starts a program.
    /// </summary>
    public class JumpListLink
    {
        public JumpListLink(string pathValue, string titleValue)
        {
            Path = pathValue;
            Title = titleValue;
        }

        public string Arguments { get; set; }

        public IconReference IconReference { get; set; }

        internal string Path { get; private set; }

        internal string Title { get; private set; }

        internal JumpTask ToJumpTask(string customCategory)
        {
            JumpTask task = new JumpTask();
            task.ApplicationPath = Path;
            task.Title = Title;
            task.Arguments = Arguments;
            task.CustomCategory = customCategory;

            if (IconReference != null)
            {
                task.IconResourcePath = IconReference.ModuleName;
                task.IconResourceIndex = IconReference.ResourceId;
            }

            return task;
        }
    }
}
