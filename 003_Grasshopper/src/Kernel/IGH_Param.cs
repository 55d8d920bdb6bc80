using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides a base interface for all parameters.
    /// </summary>
    public interface IGH_Param : IGH_ActiveObject
    {
        /// <summary> Gets the Grasshopper parameter hierarchy designation. </summary>
        /// <returns>Parameter hierarchy designation value.</returns>
        GH_ParamKind Kind { get; }

        /// <summary> Gets the Grasshopper parameter data type value. </summary>
        /// <returns>Parameter data type value.</returns>
        GH_ParamData DataType { get; }

        /// <summary> Gets the root Goo type of this Param. </summary>
        Type Type { get; }

        /// <summary> Gets the documentation representation of the root Goo type of this Param. </summary>
        string TypeName { get; }

        /// <summary> Gets the set of state tags for this Param. </summary>
        GH_StateTagList StateTags { get; }

        #region wire properties

        /// <summary> Gets or sets the current wire display state for this parameter.</summary>
        GH_ParamWireDisplay WireDisplay { get; set; }

        #endregion

        #region desc properties

        /// <summary>
        /// Gets or sets the value that is true if this Param represents optional data, or false otherwise.
        /// </summary>
        bool Optional { get; set; }

        /// <summary>
        /// Gets or sets a value that describes how data lists are defined.
        /// </summary>
        GH_DataMapping DataMapping { get; set; }

        #endregion

        #region access properties
        /// <summary>
        /// Specifies the data access mode of this parameter. The data access determines
        /// how multiple data values, assigned to this parameter, are handled.
        /// </summary>
        GH_ParamAccess Access { get; set; }

        /// <summary>
        /// Specifies wether the contents of the parameter should be reversed.
        /// </summary>
        bool Reverse { get; set; }

        /// <summary>
        /// Specifies wether the contents of the parameter should be simplified.
        /// </summary>
        bool Simplify { get; set; }

        #endregion

        /// <summary> Remove any effects applied to this parameter. </summary>
        void RemoveEffects();

        #region source management

        /// <summary> Add an Input Parameter to this Param. </summary>
        /// <param name="source">Source to add.</param>
        void AddSource(IGH_Param source);

        /// <summary> Add an Input Parameter to this Param. </summary>
        /// <param name="source">Source to add.</param>
        /// <param name="index">Index of the source at which to insert.</param>
        void AddSource(IGH_Param source, int index);

        /// <summary> Remove an Input Parameter from this Param. </summary>
        /// <param name="source">Source to remove.</param>
        void RemoveSource(IGH_Param source);

        /// <summary> Remove an Input Parameter from this Param. </summary>
        /// <param name="source_id">Guid of parameter to remove.</param>
        void RemoveSource(Guid source_id);

        /// <summary> Remove all Input Parameters from this Param. </summary>
        void RemoveAllSources();

        /// <summary> Replace one source with another. This method is necessary for proper event handling. </summary>
        /// <param name="old_source">Old source object.</param>
        /// <param name="new_source">New source object.</param>
        void ReplaceSource(IGH_Param old_source, IGH_Param new_source);

        /// <summary> Replace one source with another. This method is necessary for proper event handling. </summary>
        /// <param name="old_source_id">Old source GUID.</param>
        /// <param name="new_source">New source object.</param>
        void ReplaceSource(Guid old_source_id, IGH_Param new_source);

        /// <summary> Gets a list of all parameters that are serving as Input for this Param. </summary>
        IList<IGH_Param> Sources { get; }

        /// <summary> Gets the number of Input Params that are serving this Param. </summary>
        int SourceCount { get; }

        /// <summary> Retrieve if this parameter has proxy sources or not. </summary>
        bool HasProxySources { get; }

        /// <summary> Retrieve how many proxy sources this parameter has. </summary>
        int ProxySourceCount { get; }

        /// <summary>
        /// Re-connect proxy sources.
        /// </summary>
        bool RelinkProxySources(GH_Document document);

        /// <summary>
        /// Remove all proxies.
        /// </summary>
        void ClearProxySources();

        /// <summary>
        /// Create proxies for all Source GUIDs that have no non-proxy.
        /// </summary>
        void CreateProxySources();
        #endregion

        #region recipient management

        /// <summary> Gets a list of all parameters that are using this Param as Input. </summary>
        IList<IGH_Param> Recipients { get; }
        #endregion

        #region volatile data handling
        /// <summary>
        /// Number of items held in the volatile data tree; zero when the parameter has no data.
        /// </summary>
        int VolatileDataCount { get; }

        /// <summary>
        /// Data held by this parameter for the current solution, as a tree of branches keyed by
        /// GH_Path.
        /// </summary>
        IGH_Structure VolatileData { get; }

        /// <summary> Adds a single volatile data item to the volatile data collection. </summary>
        /// <param name="path">Path to inject data at.</param>
        /// <param name="index">Index to inject data at.</param>
        /// <param name="data">Data to inject.</param>
        /// <returns>True on success, false on failure.</returns>
        bool AddVolatileData(GH_Path path, int index, object data);

        /// <summary> Add a collection of volatile data to the volatile data collection. </summary>
        /// <param name="path">Path to inject data at.</param>
        /// <param name="list">Data collection to inject.</param>
        /// <returns>True on success, false on failure.</returns>
        bool AddVolatileDataList(GH_Path path, System.Collections.IEnumerable list);

        /// <summary> Add a tree of data to this parameter. </summary>
        /// <param name="tree">Tree of data to copy.</param>
        /// <returns>True on success, false on failure.</returns>
        bool AddVolatileDataTree(IGH_Structure tree);

        #endregion
    }

    /// <summary>
    /// Produces a sequence of parameter names; Reset starts over, Next advances and Current repeats
    /// the last one without advancing.
    /// </summary>
    public interface IGH_ParamNameConstructor
    {
        void Reset();
        string Next();
        string Current();
    }

    /// <summary>
    /// Hidden from editor browsing; implementers get a hook that runs over the collected data after
    /// it has been gathered.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IGH_ParamWithPostProcess
    {
        /// <summary>
        /// Not meant for direct calls from user code, so it is also hidden from IntelliSense.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void PostProcessData();
    }
}
