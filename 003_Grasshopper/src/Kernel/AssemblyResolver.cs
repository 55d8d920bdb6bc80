using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Lets plug-in assemblies find the assemblies they depend on when those sit beside other
    /// plug-ins: an assembly the runtime cannot resolve is looked for (as .dll, then .gha) in every
    /// registered folder, in the order the folders were added.
    /// </summary>
    public static class AssemblyResolver
    {
        private static readonly List<string> m_folders = new List<string>();
        private static bool m_hooked;

        /// <summary>
        /// Adds a folder to search; a folder is added once however often it is named.
        /// </summary>
        public static void AddSearchFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder)) return;
            lock (m_folders)
            {
                foreach (string known in m_folders)
                    if (string.Equals(known, folder, StringComparison.OrdinalIgnoreCase)) return;
                m_folders.Add(folder);

                if (!m_hooked)
                {
                    AppDomain.CurrentDomain.AssemblyResolve += Resolve;
                    m_hooked = true;
                }
            }
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;

            // An assembly that is already loaded is handed out again rather than loaded twice.
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                if (string.Equals(loaded.GetName().Name, name, StringComparison.OrdinalIgnoreCase))
                    return loaded;

            string[] folders;
            lock (m_folders) folders = m_folders.ToArray();
            foreach (string folder in folders)
                foreach (string extension in new[] { ".dll", ".gha" })
                {
                    string path = Path.Combine(folder, name + extension);
                    if (!File.Exists(path)) continue;
                    try
                    {
                        return Assembly.LoadFrom(path);
                    }
                    catch (Exception)
                    {
                    }
                }
            return null;
        }
    }
}
