using System;
using System.Collections.Generic;
using GH_IO;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provide an interface to access name and ID information for Grasshopper Instances.
    /// </summary>
    public interface IGH_InstanceDescription : GH_ISerializable
    {
        /// <summary> Gets or sets the public Name of this IGH_Instance. </summary>
        string Name { get; set; }

        /// <summary> Gets or sets the public NickName/Abbreviation of this IGH_Instance. </summary>
        string NickName { get; set; }

        /// <summary> Gets or sets a comprehensive and detailed Description of this IGH_Instance. </summary>
        string Description { get; set; }

        /// <summary> Gets the Description String of this Instance. Basically a convenient combination of the Name and Description variables. </summary>
        string InstanceDescription { get; }

        /// <summary> Gets or sets the Category string for this Instance. </summary>
        string Category { get; set; }

        /// <summary> Gets or sets the Subcategory string for this Instance. </summary>
        string SubCategory { get; set; }

        /// <summary> Gets the Keyword search tags for this Instance. </summary>
        IEnumerable<string> Keywords { get; }

        /// <summary> Gets true if this Instance Description has a valid Category string. </summary>
        bool HasCategory { get; }

        /// <summary> Gets true if this Instance Description has a valid Subcategory string.
        /// In order for a subcategory to be valid, the instance needs to have a valid category as well. </summary>
        bool HasSubCategory { get; }

        /// <summary> Gets the ID for this Instance. </summary>
        Guid InstanceGuid { get; }

        /// <summary> Create a new ID for this instance. </summary>
        void NewInstanceGuid();

        /// <summary> Create a specific ID for this instance.</summary>
        /// <param name="UUID">Wanted Unique ID.</param>
        void NewInstanceGuid(Guid UUID);
    }
}
