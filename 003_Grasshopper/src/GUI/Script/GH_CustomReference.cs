using System;
using System.Reflection;

namespace Grasshopper.GUI.Script
{
    /// <summary>
    /// Describes an added custom reference.
    /// </summary>
    public class GH_CustomReference
    {
        private string m_path;
        private Assembly m_assembly;

        /// <summary>
        /// Initializes a new empty custom reference.
        /// </summary>
        public GH_CustomReference()
        {
        }

        /// <summary>
        /// Path to the actually assembly on file or null if the reference has been loaded from the GAC.
        /// </summary>
        public GH_CustomReference(string path, Assembly assembly)
        {
            // Path may be null or empty when the assembly did not come from a file on disk.
            m_path = path;
            m_assembly = assembly;
        }

        /// <summary>
        /// Gets or sets the full file system path to the assembly being referenced.
        /// If the path is null or empty, the custom reference is most likely loaded
        /// from the GAC. This type of reference will not appear in the IntelliSense system.
        /// </summary>
        public string Path { get { return m_path; } set { m_path = value; } }

        /// <summary>
        /// Gets or sets the loaded assembly. Seeing as assemblies are also loaded into the
        /// main AppDomain when referenced in these components, this pointer will always be
        /// filled out in a valid scenario.
        /// </summary>
        public Assembly Assembly { get { return m_assembly; } set { m_assembly = value; } }
    }
}
