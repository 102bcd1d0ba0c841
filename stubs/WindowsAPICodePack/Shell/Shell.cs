// Replacement for the Windows API Code Pack's shell types: an icon in a module, and the
// desktop folder, which it hands on to Environment.GetFolderPath.
using System;

namespace Microsoft.WindowsAPICodePack.Shell
{
    /// <summary>
    /// The icon with that index in a module (an .exe or .dll).
    /// </summary>
    public class IconReference
    {
        public IconReference(string moduleName, int resourceId)
        {
            ModuleName = moduleName;
            ResourceId = resourceId;
        }

        internal string ModuleName { get; private set; }

        internal int ResourceId { get; private set; }
    }

    public static class KnownFolders
    {
        /// <summary>
        /// The user's desktop folder.
        /// </summary>
        public static KnownFolder Desktop
        {
            get { return new KnownFolder(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)); }
        }
    }

    public class KnownFolder
    {
        internal KnownFolder(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
