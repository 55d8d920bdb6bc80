using System;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Defines a parameter that is bound to another parameter by ID.
    /// </summary>
    public interface IGH_ProxyParameter : IGH_Param
    {
        /// <summary> Gets the ID of the parameter this IGH_ProxyParameter is bound to. </summary>
        Guid ProxyGuid { get; }
    }
}
