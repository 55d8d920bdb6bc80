/*
 * Describes the objects that can be placed on the canvas without keeping live instances around.
 * The two object proxies each hold a snapshot taken at construction: id, description, exposure,
 * obsolete flag and SDK compliance. One describes a compiled type and one a saved user-object
 * file. A missing icon is fetched later from the component server, and CreateInstance builds a
 * fresh object when one is needed: compiled proxies by reflection on the stored type, user-object
 * proxies by reading the file at their path. GH_GraphProxy is a separate sortable record of a
 * graph type's name, description, id, icon and type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Graphs;

using GH_IO.Serialization;

using Grasshopper.Kernel.Data;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Represents a compiled object.
    /// </summary>
    internal class GH_CompiledObjectProxy : IGH_ObjectProxy
    {
        Guid m_id;
        Type m_type;
        /// <summary>
        /// Can be null after construction; the Icon getter fills it in lazily and caches the
        /// result.
        /// </summary>
        Bitmap m_icon;
        bool m_obsolete;
        /// <summary>
        /// False only when the object's own SDK compliance test rejects the running Rhino version;
        /// otherwise stays true.
        /// </summary>
        bool m_compliant;

        GH_Exposure m_exposure;
        GH_AssemblyInfo m_assembly;
        IGH_InstanceDescription m_description;

        /// <summary>
        /// Takes a snapshot of the live object, so later changes to that object do not reach this
        /// proxy.
        /// </summary>
        internal GH_CompiledObjectProxy(IGH_DocumentObject obj, GH_AssemblyInfo assembly)
        {
            m_id = obj.ComponentGuid;
            m_icon = obj.Icon_24x24;
            m_type = obj.GetType();
            m_exposure = obj.Exposure;
            m_obsolete = obj.Obsolete;
            m_description = new GH_InstanceDescription(obj);
            m_assembly = assembly;
            m_compliant = true;

            // Only active objects have a compliance test; every other kind of object counts as
            // compliant.
            if (obj is IGH_ActiveObject)
            {
                IGH_ActiveObject obja = (IGH_ActiveObject)obj;
                if (!obja.SDKCompliancy(Rhino.RhinoApp.ExeVersion, Rhino.RhinoApp.ExeServiceRelease)) m_compliant = false;
            }
        }

        /// <summary>
        /// Used only by DuplicateProxy, which sets every field directly.
        /// </summary>
        private GH_CompiledObjectProxy(){}

        public Guid LibraryGuid
        {
      	    get
            {
                    return m_assembly.Id;
            }
        }
        public Bitmap Icon
        {
            get
            {
                // The icon is fetched only when none is cached and a component server exists.
                // Without a server the getter returns null and tries again on the next call.
                if (m_icon == null && Instances.IsComponentServer)
                {
                    IGH_DocumentObject obj = Instances.ComponentServer.EmitObject(this.Guid);
                    if (obj != null) m_icon = obj.Icon_24x24;
                    // Falls back to the generic unknown-object icon, so once a server exists the
                    // getter never returns null.
                    if (m_icon == null) m_icon = Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24;
                }
                return m_icon;
            }
        }
        public IGH_InstanceDescription Desc
        {
            get
            {
                return m_description;
            }
        }
        public Type Type
        {
            get
            {
                return m_type;
            }
        }
        public GH_ObjectType Kind
        {
            get
            {
                return GH_ObjectType.CompiledObject;
            }
        }
        public Guid Guid
        {
            get
            {
                return m_id;
            }
        }
        public GH_Exposure Exposure
        {
            get
            {
                return m_exposure;
            }
            // Exposure is the only value that can change after construction.
            set
            {
                m_exposure = value;
            }
        }
        public bool SDKCompliant
        {
            get
            {
                return m_compliant;
            }
        }
        public bool Obsolete
        {
            get
            {
                return m_obsolete;
            }
        }

        public GH_AssemblyInfo Assembly
        {
            get
            {
                return m_assembly;
            }
        }
        public string Location
        {
            get { return Assembly.Location; }
        }

        public IGH_ObjectProxy DuplicateProxy()
        {
            GH_CompiledObjectProxy obj = new GH_CompiledObjectProxy();

            // A new description object, so edits to the copy's description do not reach this
            // proxy.
            obj.m_description = new GH_InstanceDescription(this.Desc);

            obj.m_id = this.Guid;
            obj.m_type = this.Type;
            obj.m_exposure = this.Exposure;
            // The assembly info is shared by reference, not copied.
            obj.m_assembly = this.Assembly;
            obj.m_obsolete = this.Obsolete;
            obj.m_compliant = this.SDKCompliant;

            // The bitmap is cloned so each proxy owns its image. A null icon stays null, and the
            // copy then fetches its own icon through the lazy getter.
            if (m_icon != null) obj.m_icon = (Bitmap)m_icon.Clone();
            return obj;
        }
        public IGH_DocumentObject CreateInstance()
        {
            try
            {
                // Needs a public parameterless constructor on the stored type. Any exception it
                // throws is caught below and turned into null.
                object obj = Activator.CreateInstance(Type);
                if (obj == null) return null;
                // A type that builds but does not implement IGH_DocumentObject also gives null.
                return obj as IGH_DocumentObject;
            }
            catch (Exception) { return null; }
        }
    }
    /// <summary>
    /// Represents a saved user object.
    /// </summary>
    internal class GH_UserObjectProxy : IGH_ObjectProxy
    {
        Guid m_id;
        string m_location = String.Empty;
        Type m_type;
        Bitmap m_icon;
        Guid m_lib_id;
        bool m_obsolete;
        bool m_compliant;

        GH_Exposure m_exposure;
        IGH_InstanceDescription m_description;

        internal GH_UserObjectProxy(GH_UserObject obj)
        {
            // The description is copied from the user object's description rather than built from
            // a live instance.
            m_description = new GH_InstanceDescription(obj.Description);
            m_id = obj.Guid;
            m_icon = obj.Icon;
            m_exposure = obj.Exposure;
            // User objects are never marked obsolete here.
            m_obsolete = false;
            m_compliant = true;

            m_location = obj.Path;

            // The library id is derived from the file path string, so two proxies with the same
            // path get the same LibraryGuid.
            m_lib_id = GH_Convert.StringToGuid(m_location);

            //Check if base element is SDK complaint as well.
            IGH_ObjectProxy prox = Instances.ComponentServer.EmitObjectProxy(obj.BaseGuid);
            // Compliance is inherited from the proxy of the object the user object is based on. If
            // the server has no such proxy, the value stays true.
            if (prox != null) m_compliant = prox.SDKCompliant;
        }
        private GH_UserObjectProxy() { }

        public string Location
        {
            get { return m_location; }
        }
        public Guid LibraryGuid
        {
            get { return m_lib_id; }
        }
        public Bitmap Icon
        {
            get
            {
                if (m_icon == null && Instances.IsComponentServer)
                {
                    IGH_DocumentObject obj = Instances.ComponentServer.EmitObject(this.Guid);
                    if (obj != null) m_icon = obj.Icon_24x24;
                    if (m_icon == null) m_icon = Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24;
                }
                return m_icon;
            }
        }
        public IGH_InstanceDescription Desc
        {
            get
            {
                return m_description;
            }
        }
        public Type Type
        {
            get
            {
                return m_type;
            }
        }
        public GH_ObjectType Kind
        {
            get
            {
                return GH_ObjectType.UserObject;
            }
        }
        public Guid Guid
        {
            get
            {
                return m_id;
            }
        }
        public GH_Exposure Exposure
        {
            get
            {
                return m_exposure;
            }
            set
            {
                m_exposure = value;
            }
        }
        public bool SDKCompliant
        {
            get
            {
                return m_compliant;
            }
        }
        public bool Obsolete
        {
            get
            {
                return m_obsolete;
            }
        }

        public IGH_ObjectProxy DuplicateProxy()
        {
            GH_UserObjectProxy obj = new GH_UserObjectProxy();

            obj.m_description = new GH_InstanceDescription(this.Desc);
            obj.m_id = this.Guid;
            obj.m_type = this.Type;
            // Copies the path so the duplicate can still instantiate from the same file.
            obj.m_location = this.Location;
            obj.m_exposure = this.Exposure;
            obj.m_lib_id = this.LibraryGuid;
            obj.m_compliant = this.SDKCompliant;
            obj.m_obsolete = this.Obsolete;

            if (m_icon != null) obj.m_icon = (Bitmap)m_icon.Clone();
            return obj;
        }
        /// <summary>
        /// Each call re-reads the file from disk, so changes to the file show up in later
        /// instances. A read or instantiation failure of any kind gives null.
        /// </summary>
        public IGH_DocumentObject CreateInstance()
        {
            try
            {
                GH_UserObject obj = new GH_UserObject();
                obj.Path = m_location;
                obj.ReadFromFile();
                return obj.InstantiateObject();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
    /// <summary>
    /// Graph type proxy.
    /// </summary>
    public class GH_GraphProxy : IComparable<GH_GraphProxy>
    {
        protected string m_name;
        protected string m_desc;
        protected Guid m_guid;
        protected Type m_type;
        protected Image m_icon;

        /// <summary>
        /// The type is stored as passed in and is not taken from the graph instance.
        /// </summary>
        public GH_GraphProxy(IGH_Graph nGraph, Type T)
        {
            m_name = nGraph.Name;
            m_desc = nGraph.Description;
            m_guid = nGraph.GraphTypeID;
            m_icon = nGraph.Icon_16x16;
            m_type = T;
        }

        public string Name
        {
            get { return m_name; }
        }
        public string Description
        {
            get { return m_desc; }
        }
        public Guid GUID
        {
            get { return m_guid; }
        }
        public Type Type
        {
            get { return m_type; }
        }
        public Image Icon
        {
            get { return m_icon; }
        }

        public int CompareTo(GH_GraphProxy other)
        {
            // A null other is compared as an empty name. A non-empty name therefore sorts after
            // null, and an empty name ties with it.
            if (other == null) return this.Name.CompareTo(String.Empty);
            return m_name.CompareTo(other.m_name);
        }
    }
}
