using System;
using System.Drawing;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides a lightweight description of Grasshopper objects without actually loading the objects in memory.
    /// </summary>
    public interface IGH_ObjectProxy
    {
        /// <summary> Gets the source Location of this object within the Grasshopper Assembly Library. </summary>
        string Location { get; }

        /// <summary> Gets the Library GUID of the Grasshopper Library containing this Instance Proxy. </summary>
        Guid LibraryGuid { get; }

        /// <summary> Gets true if this object is considered SDK Compliant, false otherwise. </summary>
        bool SDKCompliant { get; }

        /// <summary> Gets true if this Instance Proxy is Deprecated. </summary>
        bool Obsolete { get; }

        /// <summary> Gets the type of Instance this IGH_ObjectProxy represents. This type does not have to be instanced. </summary>
        Type Type { get; }

        /// <summary> Gets the GH_ObjectType for the Instance that this IGH_ObjectProxy represents. </summary>
        GH_ObjectType Kind { get; }

        /// <summary> Gets the Unique ID for the Instance that his IGH_ObjectProxy represents. </summary>
        Guid Guid { get; }

        /// <summary> Gets the icon of the Instance that this IGH_ObjectProxy represents. </summary>
        Bitmap Icon { get; }

        /// <summary> Gets the public attributes of the instance described by this IGH_ObjectProxy. </summary>
        IGH_InstanceDescription Desc { get; }

        /// <summary> Gets or sets the document exposure of the instance class described by this IGH_ObjectProxy. </summary>
        GH_Exposure Exposure { get; set; }

        /// <summary>
        /// Create a copy of this proxy.
        /// </summary>
        /// <returns>A proxy duplicate.</returns>
        IGH_ObjectProxy DuplicateProxy();

        /// <summary>
        /// Instantiate a new IGH_Instance from the proxy description. If the IGH_Instance
        /// cannot be instantiated, this method will return null.
        /// </summary>
        /// <returns>The new IGH_Instance created from the proxy description, or null on failure.</returns>
        IGH_DocumentObject CreateInstance();
    }
}
