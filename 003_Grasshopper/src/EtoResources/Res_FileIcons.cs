/*
 * Loads PNG icons embedded in the assembly under the Grasshopper.Images.FileIcons prefix and hands
 * them out as Eto bitmaps. Every public property is a one-line getter that passes a fixed file
 * name to the private Resource helper. Resource prepends the namespace prefix, opens the manifest
 * resource stream from the assembly that defines this class, and wraps that stream in a new
 * Eto.Drawing.Bitmap. Nothing is cached or shared between calls, so each property read decodes the
 * image again and yields a separate bitmap object. No call order is needed, and any getter can be
 * read at any time.
 */
using System;
using System.Reflection;

using Grasshopper;
using Grasshopper.Kernel;


namespace Grasshopper.EtoResources {
    /// <summary>
    /// Provides access to the icon images kept in he Grasshopper.Images.FileIcons namespace
    /// </summary>
    internal static class Res_FileIcons {
        /// <summary>
        /// Turns a bare file name into a bitmap. It is the only place that builds the resource
        /// path, so moving the images to another namespace means changing just the format string
        /// below.
        /// </summary>
        private static Eto.Drawing.Bitmap Resource(string name) {
            // Manifest resource names join the namespace path and the file name with dots, so
            // "GH_Link_48.png" becomes "Grasshopper.Images.FileIcons.GH_Link_48.png". The lookup
            // is case-sensitive, so the literal in each getter must match the embedded name
            // exactly, extension included.
            name = String.Format("Grasshopper.Images.FileIcons.{0}",name);
            // typeof(Res_FileIcons).Assembly pins the lookup to the assembly that contains this
            // class rather than to the calling or entry assembly. GetManifestResourceStream
            // returns null when no resource carries the requested name.
            System.IO.Stream stream = typeof(Res_FileIcons).Assembly.GetManifestResourceStream(name);
            // The stream is handed to the bitmap and not closed here. A fresh bitmap is built on
            // every call, so callers receive their own instance rather than a shared one.
            return new Eto.Drawing.Bitmap(stream);
        }

    /// <summary>
    /// The getters from here down differ only in the file name they pass to Resource. Each one
    /// reads and decodes the embedded PNG again on every access, so code that draws an icon
    /// repeatedly can keep the returned bitmap instead of reading the property again.
    /// </summary>
    public static Eto.Drawing.Bitmap  AssemblyDll_32 {
      get {
        return Resource("AssemblyDll_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  AssemblyExe_32 {
      get {
        return Resource("AssemblyExe_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  AssemblyGha_32 {
      get {
        return Resource("AssemblyGha_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  AssemblyRhp_32 {
      get {
        return Resource("AssemblyRhp_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  AssemblyUnk_32 {
      get {
        return Resource("AssemblyUnk_32.png");
      }
    }

    /// <summary>
    /// The two _24x24 file names carry that suffix in the resource itself. The property name
    /// mirrors it, but only the string literal decides which resource is loaded.
    /// </summary>
    public static Eto.Drawing.Bitmap  FileCSharp_24x24 {
      get {
        return Resource("FileCSharp_24x24.png");
      }
    }

    public static Eto.Drawing.Bitmap  FileVisualBasic_24x24 {
      get {
        return Resource("FileVisualBasic_24x24.png");
      }
    }

    /// <summary>
    /// The GH_ properties come in families that share one prefix, such as GH_Assembly, GH_Binary
    /// and GH_Cluster, and the members of a family differ only in the numeric suffix of the file
    /// name. Each suffix maps to a distinct embedded file, so adding a variant needs both the PNG
    /// resource and a matching getter.
    /// </summary>
    public static Eto.Drawing.Bitmap  GH_Assembly_16 {
      get {
        return Resource("GH_Assembly_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Assembly_24 {
      get {
        return Resource("GH_Assembly_24.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Assembly_256 {
      get {
        return Resource("GH_Assembly_256.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Assembly_32 {
      get {
        return Resource("GH_Assembly_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Assembly_48 {
      get {
        return Resource("GH_Assembly_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Assembly_96 {
      get {
        return Resource("GH_Assembly_96.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Binary_16 {
      get {
        return Resource("GH_Binary_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Binary_256 {
      get {
        return Resource("GH_Binary_256.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Binary_32 {
      get {
        return Resource("GH_Binary_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Binary_48 {
      get {
        return Resource("GH_Binary_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Binary_96 {
      get {
        return Resource("GH_Binary_96.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Cluster_16 {
      get {
        return Resource("GH_Cluster_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Cluster_256 {
      get {
        return Resource("GH_Cluster_256.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Cluster_32 {
      get {
        return Resource("GH_Cluster_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Cluster_48 {
      get {
        return Resource("GH_Cluster_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Cluster_96 {
      get {
        return Resource("GH_Cluster_96.png");
      }
    }

    /// <summary>
    /// GH_Glossary_256 follows the same pattern and resolves to
    /// "Grasshopper.Images.FileIcons.GH_Glossary_256.png". A misspelled suffix would only show up
    /// at run time, when the stream comes back null.
    /// </summary>
    public static Eto.Drawing.Bitmap  GH_Glossary_16 {
      get {
        return Resource("GH_Glossary_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Glossary_256 {
      get {
        return Resource("GH_Glossary_256.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Glossary_32 {
      get {
        return Resource("GH_Glossary_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Glossary_48 {
      get {
        return Resource("GH_Glossary_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Glossary_96 {
      get {
        return Resource("GH_Glossary_96.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Layout_16 {
      get {
        return Resource("GH_Layout_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Layout_256 {
      get {
        return Resource("GH_Layout_256.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Layout_32 {
      get {
        return Resource("GH_Layout_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Layout_48 {
      get {
        return Resource("GH_Layout_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Layout_96 {
      get {
        return Resource("GH_Layout_96.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Link_16 {
      get {
        return Resource("GH_Link_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Link_256 {
      get {
        return Resource("GH_Link_256.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Link_32 {
      get {
        return Resource("GH_Link_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Link_48 {
      get {
        return Resource("GH_Link_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Link_96 {
      get {
        return Resource("GH_Link_96.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_User_16 {
      get {
        return Resource("GH_User_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_User_256 {
      get {
        return Resource("GH_User_256.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_User_32 {
      get {
        return Resource("GH_User_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_User_48 {
      get {
        return Resource("GH_User_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_User_96 {
      get {
        return Resource("GH_User_96.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Xml_16 {
      get {
        return Resource("GH_Xml_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Xml_256 {
      get {
        return Resource("GH_Xml_256.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Xml_32 {
      get {
        return Resource("GH_Xml_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Xml_48 {
      get {
        return Resource("GH_Xml_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GH_Xml_96 {
      get {
        return Resource("GH_Xml_96.png");
      }
    }

    /// <summary>
    /// The Generic* getters follow the same scheme as the GH_ families, with 16, 32, 48 and 96
    /// variants and no 256 variant.
    /// </summary>
    public static Eto.Drawing.Bitmap  GenericConsoleApplication_16 {
      get {
        return Resource("GenericConsoleApplication_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GenericConsoleApplication_32 {
      get {
        return Resource("GenericConsoleApplication_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GenericConsoleApplication_48 {
      get {
        return Resource("GenericConsoleApplication_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GenericConsoleApplication_96 {
      get {
        return Resource("GenericConsoleApplication_96.png");
      }
    }

    public static Eto.Drawing.Bitmap  GenericDynamicLibrary_16 {
      get {
        return Resource("GenericDynamicLibrary_16.png");
      }
    }

    public static Eto.Drawing.Bitmap  GenericDynamicLibrary_32 {
      get {
        return Resource("GenericDynamicLibrary_32.png");
      }
    }

    public static Eto.Drawing.Bitmap  GenericDynamicLibrary_48 {
      get {
        return Resource("GenericDynamicLibrary_48.png");
      }
    }

    public static Eto.Drawing.Bitmap  GenericDynamicLibrary_96 {
      get {
        return Resource("GenericDynamicLibrary_96.png");
      }
    }

    /// <summary>
    /// The MRU_ file names end in _32x36 rather than in a single number. As elsewhere, the string
    /// passed to Resource must carry that suffix verbatim.
    /// </summary>
    public static Eto.Drawing.Bitmap  MRU_GHX_32x36 {
      get {
        return Resource("MRU_GHX_32x36.png");
      }
    }

    public static Eto.Drawing.Bitmap  MRU_GHX_Missing_32x36 {
      get {
        return Resource("MRU_GHX_Missing_32x36.png");
      }
    }

    public static Eto.Drawing.Bitmap  MRU_GH_32x36 {
      get {
        return Resource("MRU_GH_32x36.png");
      }
    }

    public static Eto.Drawing.Bitmap  MRU_GH_Missing_32x36 {
      get {
        return Resource("MRU_GH_Missing_32x36.png");
      }
    }

    public static Eto.Drawing.Bitmap  MRU_ScriptCache_32x36 {
      get {
        return Resource("MRU_ScriptCache_32x36.png");
      }
    }

    /// <summary>
    /// MRU_Unknown_32x36 is the last getter. Like every other one here, it builds a new bitmap on
    /// each read through the same Resource helper.
    /// </summary>
    public static Eto.Drawing.Bitmap  MRU_Unknown_32x36 {
      get {
        return Resource("MRU_Unknown_32x36.png");
      }
    }
  }
}
