using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// If any components or parameters require GUID patching, having them implement this interface will allow
    /// Grasshopper to patch invalid GUIDs prior to object addition. This will resolve GUID conflicts.
    /// </summary>
    public interface IGH_InstanceGuidDependent
    {
        #region Methods

        /// <summary>
        /// Patch instance references whenever one or more instance GUIDs needs to be changed.
        /// </summary>
        /// <param name="map">IDictionary of the form oldId => newId</param>
        void InstanceGuidsChanged(SortedDictionary<Guid, Guid> map);

        #endregion
    }
}
