/*
 * Code-behind for a secondary window that, when constructed, assigns a separate taskbar
 * application ID through the shared TaskbarManager instance.
 */
using System;
using System.Windows;
using Microsoft.WindowsAPICodePack.Taskbar;

namespace Windows7API
{
    /// <summary>
    /// Interaction logic for ChildWindow.xaml
    /// </summary>
    public partial class ChildWindow : Window
    {
        public ChildWindow()
        {
            InitializeComponent();
            TaskbarManager.Instance.ApplicationId = "MyCompany.MyApplication.ChildWindow";
        }
    }
}
