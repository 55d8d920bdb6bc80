using System;
using System.IO;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// A folder that is searched for component libraries (*.gha), and the kind of folder it is.
    /// The default library folder is searched with its subfolders; the others only at the top.
    /// </summary>
    public class GH_AssemblyFolderInfo
    {
        private readonly string m_folder;
        private readonly GH_PluginFolderType m_type;

        public GH_AssemblyFolderInfo(string folder, GH_PluginFolderType type)
        {
            m_folder = folder;
            m_type = type;
        }

        public string Folder { get { return m_folder; } }
        public GH_PluginFolderType Type { get { return m_type; } }

        public SearchOption SearchOption
        {
            get
            {
                if (m_type == GH_PluginFolderType.Default) return SearchOption.AllDirectories;
                return SearchOption.TopDirectoryOnly;
            }
        }
    }
}
