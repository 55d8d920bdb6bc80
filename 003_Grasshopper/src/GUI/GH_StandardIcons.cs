using System.Drawing;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Provides access to standard Grasshopper icons.
    /// </summary>
    public sealed class GH_StandardIcons
    {
        /// <summary>
        /// Static members only; the private constructor prevents instances.
        /// </summary>
        private GH_StandardIcons() { }

        /// <summary>
        /// Gets the object icon used for unknown components and parameters.
        /// </summary>
        public static Bitmap UnknownObjectIcon_24x24
        {
            get { return Res_ObjectIcons.Obj_Unknown_24x24; }
        }
        /// <summary>
        /// Gets the object icon used for parameters that have no icon.
        /// </summary>
        public static Bitmap BlankParameterIcon_24x24
        {
            get { return Res_ObjectIcons.Icon_Black_24x24; }
        }
        /// <summary>
        /// Gets the object icon used for components that have no icon.
        /// </summary>
        public static Bitmap BlankObjectIcon_24x24
        {
            get { return Res_ObjectIcons.Icon_White_24x24; }
        }
        /// <summary>
        /// Gets the icon used for user objects.
        /// </summary>
        public static Bitmap UserObjectIcon_24x24
        {
            get { return Res_ObjectIcons.Obj_UserObject_24x24; }
        }

        /// <summary>
        /// Gets the icon used for clusters.
        /// </summary>
        public static Bitmap ClusterIcon_24x24
        {
            get { return Res_ObjectIcons.Obj_Cluster_24x24; }
        }
        /// <summary>
        /// Gets the object icon used for component groups.
        /// </summary>
        public static Bitmap GroupIcon_24x24
        {
            get { return Res_ObjectIcons.Obj_Group_24x24; }
        }
        /// <summary>
        /// Gets the object icon used for the "Flatten" component.
        /// </summary>
        public static Bitmap FlattenIcon_24x24
        {
            get { return Res_ObjectIcons.Obj_FlattenStructure_24x24; }
        }
        /// <summary>
        /// Gets the object icon used for the "Graft" component.
        /// </summary>
        public static Bitmap GraftIcon_24x24
        {
            get { return Res_ObjectIcons.Obj_Graft_24x24; }
        }

        /// <summary>
        /// Gets the icon used for 32 bit Grasshopper File Format "GH" files 
        /// that are present on the disk.
        /// </summary>
        public static Bitmap FileIconGH_32x36
        {
            // The sizes in these names are the bitmap dimensions, 32 wide by 36 high for document
            // files.
            get { return Res_FileIcons.MRU_GH_32x36; }
        }
        /// <summary>
        /// Gets the icon used for 32 bit Grasshopper File Format "GH" files 
        /// that cannot be found.
        /// </summary>
        public static Bitmap FileIconGHMissing_32x36
        {
            get { return Res_FileIcons.MRU_GH_Missing_32x36; }
        }
        /// <summary>
        /// Gets the icon used for 32 bit Grasshopper File Format "GHX" files 
        /// that are present on the disk.
        /// </summary>
        public static Bitmap FileIconGHX_32x36
        {
            get { return Res_FileIcons.MRU_GHX_32x36; }
        }
        /// <summary>
        /// Gets the icon used for 32 bit Grasshopper File Format "GHX" files 
        /// that cannot be found.
        /// </summary>
        public static Bitmap FileIconGHXMissing_32x36
        {
            get { return Res_FileIcons.MRU_GHX_Missing_32x36; }
        }
        /// <summary>
        /// Gets the icon used for .NET 32 bit DLL files.
        /// </summary>
        public static Bitmap FileIconDll_32x32
        {
            get { return Res_FileIcons.AssemblyDll_32; }
        }
        /// <summary>
        /// Gets the icon used for .NET 32 bit EXE files
        /// </summary>
        public static Bitmap FileIconExe_32x32
        {
            get { return Res_FileIcons.AssemblyExe_32; }
        }
        /// <summary>
        /// Gets the icon used for Grasshopper Assembly 32 bit GHA files.
        /// </summary>
        public static Bitmap FileIconGha_32x32
        {
            get { return Res_FileIcons.AssemblyGha_32; }
        }
        /// <summary>
        /// Gets the icon used for Rhinoceros Plugin 32 bit RHP files.
        /// </summary>
        public static Bitmap FileIconRhp_32x32
        {
            get { return Res_FileIcons.AssemblyRhp_32; }
        }
    }
}
