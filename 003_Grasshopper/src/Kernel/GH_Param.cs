using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI.Canvas.TagArtists;
using Grasshopper.GUI.Canvas;
using Grasshopper.Resources;

using Rhino.Geometry;
using Bitmap = System.Drawing.Bitmap;

using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// The Param class is the basic (abstract) Parameter type.
  /// </summary>
  public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param, IGH_ParamWithPostProcess where T : class, IGH_Goo
  {
    #region members

    private bool m_optional;
    private GH_ParamKind m_kind;
    private GH_ParamAccess m_access;
    private GH_DataMapping m_mapping;
    private bool m_reverse;
    private bool m_simplify;
    private GH_ParamWireDisplay m_display;

    private List<IGH_Param> m_sources = new List<IGH_Param>();
    private List<IGH_Param> m_recipients = new List<IGH_Param>();
    protected GH_Structure<T> m_data = new GH_Structure<T>();//The local parameter data
    private Type static_type = typeof(T);
    #endregion

    #region profiling
    TimeSpan m_proc_span = System.TimeSpan.Zero;
    #endregion

    private Rhino.Geometry.BoundingBox m_clippingBox = Rhino.Geometry.BoundingBox.Empty;

    /// <summary>
    /// Constructor that allows all parameter meta-data to be set from within the constructor.
    /// </summary>
    protected GH_Param(IGH_InstanceDescription tag) : base(tag)
    { }

    /// <summary>
    /// Constructor that allows tag data and parameter access to be set from within the constructor.
    /// </summary>
    protected GH_Param(IGH_InstanceDescription tag, GH_ParamAccess access) : base(tag)
    {
      m_access = access;
    }

    /// <summary>
    /// Initializes a new Grasshopper Parameter with basic meta data and parameter access defined in the constructor.
    /// </summary>
    /// <param name="name">Name to use for the parameter.</param>
    /// <param name="nickname">Nickname to use for the parameter, typically a single word or character.</param>
    /// <param name="description">Optional description of the parameter.</param>
    /// <param name="category">Category the component will be filed under in the parameters tab.</param>
    /// <param name="subcategory">Subcategory the component will be filed under in the parameters tab.</param>
    /// <param name="access">Parameter access. To be set.</param>
    protected GH_Param(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access)
      : this(new GH_InstanceDescription(name, nickname, description, category, subcategory), access)
    {
    }

    /// <summary>
    /// Sets the attributes of a new parameter.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new GH_FloatingParamAttributes(this);
    }

    #region source topology
    /// <summary>
    /// Gets the list of sources. Sources may be proxy parameters.
    /// </summary>
    public virtual IList<IGH_Param> Sources { get { return m_sources; } }
    /// <summary>
    /// Returns the current amount of sources that are attached to this parameter.
    /// </summary>
    public virtual int SourceCount { get { return m_sources.Count; } }
    /// <summary>
    /// Gets a list with current recipients.
    /// </summary>
    public virtual IList<IGH_Param> Recipients { get { return m_recipients; } }
    /// <summary>
    /// Adds a new source parameter at the end of the source list. If source is null, 
    /// no operation is performed. 
    /// </summary>
    /// <param name="source">Source parameter. May not be null, but may be a proxy parameter.</param>
    public virtual void AddSource(IGH_Param source)
    {
      AddSource(source, int.MaxValue);
    }
    /// <summary>
    /// Adds a new source parameter at the specified position in the source list. If source is null, 
    /// no operation is performed. 
    /// </summary>
    /// <param name="source">Source parameter. May not be null, but may be a proxy parameter.</param>
    /// <param name="index">Position to insert source.</param>
    public virtual void AddSource(IGH_Param source, int index)
    {
      // Ignore invalid or duplicate sources.
      if (source == null) return; //Nothing to do with null sources
      // A proxy can resolve to this parameter, so self-links are refused here as well as direct
      // ones.
      if (object.ReferenceEquals(this, source)) return; //This could happen via proxies
      // Duplicates are detected by reference, so the same parameter can never appear twice in the
      // source list.
      if (Sources.Contains(source)) return; //Already have this parameter as source.

      //Ensure index is in range.
      index = Math.Max(index, 0);
      index = Math.Min(index, SourceCount);

      //Update the source list.
      if (index == SourceCount)
      {
        Sources.Add(source);
      }
      else
      {
        Sources.Insert(index, source);
      }

      //Register this parameter as a recipient of the source.
      if (!source.Recipients.Contains(this)) source.Recipients.Add(this);

      // Subscribers are told about the new wire before the expiry, and the expiry is
      // non-recursive; ExpireDownStreamObjects still spreads it to recipients and the owner.
      OnObjectChanged(GH_ObjectEventType.Sources);
      ExpireSolution(false);
    }
    /// <summary>
    /// Remove a parameter from the list of sources if it exists.
    /// If source is null or not a source, no operation is performed.
    /// </summary>
    /// <param name="source">Source parameter. May not be null, but may be a proxy parameter.</param>
    public virtual void RemoveSource(IGH_Param source)
    {
      if (source == null) return; // Nothing to do with null sources.
      if (!m_sources.Contains(source)) return; // Not a source, nothing to do.

      //Remove from the source list.
      Sources.Remove(source);

      //Remove from the recipients list at source.
      source.Recipients.Remove(this);

      OnObjectChanged(GH_ObjectEventType.Sources);
      ExpireSolution(false); // Recalculate me and all my recipients.
    }
    /// <summary>
    /// Remove all sources that are related to a specific component instance identifier.
    /// </summary>
    /// <param name="source_id">The InstanceID (Guid) of the parameter that you wish to detach.</param>
    public virtual void RemoveSource(Guid source_id)
    {
      // Only the first source with a matching InstanceGuid is removed. The return also avoids
      // changing m_sources while the foreach is still enumerating it.
      foreach (IGH_Param src in m_sources)
      {
        if (src.InstanceGuid == source_id)
        {
          RemoveSource(src);
          return;
        }
      }
    }
    /// <summary>
    /// Remove all sources and clean up source/recipient topology after a component is deleted.
    /// </summary>
    public virtual void RemoveAllSources()
    {
      // Without sources there is nothing to change, so no change event or expiry is raised.
      if (Sources.Count == 0) return;

      // The recipient links on each source are removed before the list is cleared, so no source
      // keeps pointing back at this parameter.
      foreach (IGH_Param src in Sources)
      {
        src.Recipients.Remove(this);
      }

      // Remove the source list.
      m_sources.Clear();

      OnObjectChanged(GH_ObjectEventType.Sources);
      ExpireSolution(false); // Recalculate me and all my recipients.
    }
    /// <summary>
    /// Replace an existing source with another one.
    /// </summary>
    /// <param name="old_source">Old source to replace.</param>
    /// <param name="new_source">New source to attach. May not be null.</param>
    public virtual void ReplaceSource(IGH_Param old_source, IGH_Param new_source)
    {
      // The search uses List.IndexOf, so a proxy is matched by reference and not by the guid it
      // stands for.
      int index = m_sources.IndexOf(old_source);
      if (index < 0) return; //No such source.

      // The recipient links are moved before the list is edited. A null new_source throws here,
      // after old_source has already lost its link.
      old_source.Recipients.Remove(this);
      if (!new_source.Recipients.Contains(this)) new_source.Recipients.Add(this);

      // If the new source is already a source to this parameter, remove it at the specified index. 
      // Otherwise edit it so that it will be at the specified index.
      if (m_sources.Contains(new_source))
        m_sources.RemoveAt(index);
      else
        m_sources[index] = new_source;

      OnObjectChanged(GH_ObjectEventType.Sources);
      ExpireSolution(false);
    }
    /// <summary>
    /// Replace a source with another one, based on instance identifiers.
    /// </summary>
    /// <param name="old_source_id">Old source Id to replace.</param>
    /// <param name="new_source">New source to attach, may not be null.</param>
    public virtual void ReplaceSource(Guid old_source_id, IGH_Param new_source)
    {
      foreach (IGH_Param src in m_sources)
      {
        // Proxy sources are matched by the guid they stand for, and real sources by their own
        // InstanceGuid, so either form of the old link can be replaced.
        if (src is GH_ProxyParameter)
        {
          if ((src as GH_ProxyParameter).ProxyGuid == old_source_id)
          {
            ReplaceSource(src, new_source);
            return;
          }
        }
        else if (src.InstanceGuid == old_source_id)
        {
          ReplaceSource(src, new_source);
          return;
        }
      }
    }
    /// <summary>
    /// True only if this parameter is dependent on the specified potential source object.
    /// </summary>
    public override bool DependsOn(IGH_ActiveObject potential_source)
    {
      // Dependence is judged by top-level attributes, so a source that is any parameter of the
      // potential component counts, not only the object itself.
      if (SourceCount == 0) return false;

      //Compare the top-level attributes of each source with those of the potential source.
      IGH_Attributes att = potential_source.Attributes.GetTopLevel;
      foreach (IGH_Param src in m_sources)
      {
        if (object.ReferenceEquals(src.Attributes.GetTopLevel, att))
          return true;
      }

      return false;
    }
    #endregion

    #region proxy topology
    /// <summary>
    /// Get whether this Parameter has Proxy sources or not.
    /// Proxy sources are pseudo-parameters that can be safely removed without warning.
    /// </summary>
    public virtual bool HasProxySources
    {
      get
      {
        foreach (IGH_Param source in m_sources)
          if (source is IGH_ProxyParameter)
            return true;

        return false;
      }
    }
    /// <summary>
    /// Count how many proxy sources are associated with this parameter.
    /// </summary>
    public virtual int ProxySourceCount
    {
      get
      {
        int result = 0;

        foreach (IGH_Param param in m_sources)
          if (param is IGH_ProxyParameter)
            result++;

        return result;
      }
    }
    /// <summary>
    /// Attempt to convert proxy sources to real sources.
    /// </summary>
    /// <param name="document">Document to search in.</param>
    /// <returns>False if any proxies failed to be fixed.</returns>
    public virtual bool RelinkProxySources(GH_Document document)
    {
      bool fixed_all = true;
      bool pointer_changed = false;

      // Sources[i] is overwritten in place, so the wire order set at load time is kept. Unresolved
      // proxies stay in the list, and the loop carries on with the others.
      for (int i = 0; i < SourceCount; i++)
      {
        IGH_Param source = Sources[i];

        if (source is IGH_ProxyParameter)
        {
          IGH_ProxyParameter ppr = source as IGH_ProxyParameter;
          IGH_Param actual_source = document.FindParameter(ppr.ProxyGuid);

          if (actual_source == null) { fixed_all = false; continue; } //Unable to fix. 

          // The proxy is replaced without removing it as a recipient anywhere, because proxies are
          // not registered as sources' recipients.
          Sources[i] = actual_source;
          if (!actual_source.Recipients.Contains(this))
            actual_source.Recipients.Add(this);

          pointer_changed = true;
        }
      }

      // Nothing is expired when no proxy was resolved, which avoids a needless recompute.
      if (pointer_changed)
        ExpireSolution(false);

      return fixed_all;
    }
    /// <summary>
    /// Create proxy sources for all normal sources.
    /// </summary>
    public virtual void CreateProxySources()
    {
      for (int i = 0; i < SourceCount; i++)
      {
        IGH_Param source = Sources[i];
        // Existing proxies are left alone so a second call does not wrap a proxy in another proxy.
        if (source is GH_ProxyParameter) continue; // Don't bother with duplicate proxies.

        // Remove recipient link.
        source.Recipients.Remove(this);

        // Create a new proxy and set its guid to the actual source's guid.
        Sources[i] = new GH_ProxyParameter(source.InstanceGuid);

        // Set the pivot to -100 units left of my own pivot.
        Sources[i].Attributes.Pivot = new PointF(Attributes.InputGrip.X - 100.0f, Attributes.InputGrip.Y);
      }

      ExpireSolution(false);
    }
    /// <summary>
    /// Remove all proxies from the sources list.
    /// </summary>
    public virtual void ClearProxySources()
    {
      // A new list is built instead of removing items in place, so the loop never changes the list
      // it is reading. Recipient links, change events and expiry are not touched here.
      List<IGH_Param> sources = new List<IGH_Param>();
      foreach (IGH_Param source in m_sources)
      {
        if (source is IGH_ProxyParameter)
          continue;

        sources.Add(source);
      }

      m_sources = sources;
    }
    /// <summary>
    /// Remove all source and recipient links.
    /// </summary>
    public override void IsolateObject()
    {
      RemoveAllSources();

      // The recipients are copied first because each RemoveSource call removes this parameter from
      // m_recipients during the loop.
      List<IGH_Param> recp = new List<IGH_Param>();
      recp.AddRange(m_recipients);

      foreach (IGH_Param recp_i in recp)
      {
        recp_i.RemoveSource(this);
      }
    }
    #endregion

    #region IGH_Param
    /// <summary>
    /// Returns the type of this parameters. Will be a sub-class of IGH_Goo.
    /// </summary>
    public virtual Type Type { get { return typeof(T); } }
    // Computing data access: beware difference between Kind and DataType.
    /// <summary>
    /// Kind identifies the parameter kind. There are three kinds of parameters: input, output and floating.
    /// </summary>
    public virtual GH_ParamKind Kind
    {
      // Once the kind has been resolved to input, output or floating it is cached in m_kind and
      // never re-evaluated. A parameter moved between an owner's input and output lists keeps its
      // first answer.
      get
      {
        #region check overrides

        //If this is supposed to be an input, output or floating parameter explicitly, return predefined kind.
        if (m_kind != GH_ParamKind.unknown)
          return m_kind;

        #endregion

        #region check attribs

        //Give up if there are no attributes.
        if (Attributes == null)
          return GH_ParamKind.unknown;

        #endregion

        #region anatomy check: missing top-level parameter -> linked -> cannot be static
        // A linked parameter belongs to a component, so its attributes must not also be top level.
        // Only the top-level owner is asked, never an intermediate parent.
        if (Attributes is GH_LinkedParamAttributes)
        {
          if (Attributes.IsTopLevel)
          {
            Tracing.Assert(new Guid("{77D9DD8A-B1E4-413f-94E2-E5E4BF30F485}"), "Attributes are both linked and top-level at the same time.");
            return GH_ParamKind.unknown;
          }

          //We ask TOP LEVEL only!
          var parent_attribs = Attributes.GetTopLevel;
          if (parent_attribs.DocObject as IGH_Component == null)
          {
            Tracing.Assert(new Guid("{66E2AAF4-9566-4ea6-8F65-C6CFCDCA1052}"), "Parameter has linked attributes but it lacks an owner object.");
            return GH_ParamKind.unknown;
          }

          //Get the owner component.
          IGH_Component component = parent_attribs.DocObject as IGH_Component;

          // Input is tested before output. A parameter registered in both lists resolves as input.
          if (component.Params.IsInputParam(this))
          {
            // The parameter is in the Input collection of parameters.
            m_kind = GH_ParamKind.input;
            return m_kind;
          }
          else
            if (component.Params.IsOutputParam(this))
            {
              // The parameter is in the Output collection of parameters.
              m_kind = GH_ParamKind.output;
              return m_kind;
            }

            // The owner is still being constructed.
            else if (component.InConstructor)
              return GH_ParamKind.unknown;
        }
        #endregion

        #region check linkage to constructor

        //This parameter may still return as floating!
        if (Attributes.IsTopLevel)
        {
          m_kind = GH_ParamKind.floating;
          return m_kind;
        }

        #endregion

        return GH_ParamKind.unknown;
      }
    }
    /// <summary>
    /// List access identifies if this parameter is accessed as single items, as lists and as data trees.
    /// </summary>
    public virtual GH_ParamAccess Access { get { return m_access; } set { m_access = value; } }
    /// <summary>
    /// Optional parameters do not cause runtime warnings when they contain no data.
    /// </summary>
    public bool Optional { get { return m_optional; } set { m_optional = value; } }

    /// <summary>
    /// Returns a set of tags that encode this parameter's state. Used mostly for display.
    /// </summary>
    public virtual GH_StateTagList StateTags
    {
      get
      {
        GH_StateTagList tags = new GH_StateTagList();

        if (IsPrincipal == GH_PrincipalState.IsPrincipal)
          tags.Add(new GH_StateTag_Principal());

        if (Reverse)
          tags.Add(new GH_StateTag_Reverse());

        if (Simplify)
          tags.Add(new GH_StateTag_Simplify());

        switch (DataMapping)
        {
          case GH_DataMapping.Flatten:
            tags.Add(new GH_StateTag_Flatten());
            break;
          case GH_DataMapping.Graft:
            tags.Add(new GH_StateTag_Graft());
            break;
        }

        return tags;
      }
    }
    /// <summary>
    /// Gets or sets the wire display.
    /// </summary>
    public GH_ParamWireDisplay WireDisplay
    {
      get { return m_display; }
      set { m_display = value; }
    }
    /// <summary>
    /// Gets or sets the <see cref="GH_DataMapping"/> for the parameter. Data mapping can be used to flatten or graft the incoming data.
    /// </summary>
    public GH_DataMapping DataMapping
    {
      get { return m_mapping; }
      set
      {
        if (m_mapping == value) return;
        m_mapping = value;

        OnObjectChanged(GH_ObjectEventType.DataMapping);
      }
    }
    /// <summary>
    /// Gets or sets the reverse value, that is, items in lists will be appended in the reverse order of input.
    /// </summary>
    public bool Reverse { get { return m_reverse; } set { m_reverse = value; } }
    /// <summary>
    /// Gets or sets a value indicating whether the parameter should simplify its incoming data.
    /// If so, then path duplication caused by a source parameter will be pruned. For example:
    /// Path {1;0;0} containing just {1;0}
    /// Path {2;0;0} containing just {1;0}
    /// becomes just
    /// Path {0;0} containing {1;0}
    /// </summary>
    public bool Simplify { get { return m_simplify; } set { m_simplify = value; } }
    /// <summary>
    /// Gets the parameter description.
    /// </summary>
    public override string InstanceDescription
    {
      get
      {
        // The wording depends on both SourceCount and VolatileDataCount. With no sources, data
        // counts as locally defined; with sources, it counts as inherited.
        int count = VolatileDataCount;
        switch (SourceCount)
        {
          case 0:
            switch (count)
            {
              case 0:
                return string.Format("Empty {0} parameter", TypeName);
              case 1:
                return "One locally defined value…" + Environment.NewLine + VolatileDataDescription();
              default:
                return count + " locally defined values…" + Environment.NewLine + VolatileDataDescription();
            }
          case 1:
            switch (count)
            {
              case 0:
                return "No values inherited from 1 source…";
              case 1:
                return "1 value inherited from 1 source…" + Environment.NewLine + VolatileDataDescription();
              default:
                return count + " values inherited from 1 source…" + Environment.NewLine + VolatileDataDescription();
            }
          default:
            switch (count)
            {
              case 0:
                return string.Format("No values inherited from {0} sources…", SourceCount) + Environment.NewLine + VolatileDataDescription();
              case 1:
                return string.Format("1 value inherited from {0} sources…", SourceCount) + Environment.NewLine + VolatileDataDescription();
              default:
                return string.Format("{0} values inherited from {1} sources…", count, SourceCount) + Environment.NewLine + VolatileDataDescription();
            }
        }
      }
    }

    /// <summary>
    /// Provides a small description of the current state of this parameter's volatile data.
    /// </summary>
    /// <returns></returns>
    protected virtual string VolatileDataDescription()
    {
      if (m_data == null) return string.Empty;
      if (m_data.IsEmpty) return string.Empty;

      int branch_count = m_data.PathCount;
      if (branch_count == 0) return string.Empty;

      List<string> lines = new List<string>();

      // With one branch the items themselves are listed; with several branches, one line per path
      // with its item count.
      if (branch_count == 1)
      {
        int max_index = m_data.Branches[0].Count - 1;
        // Long lists show only the first 10 entries, then an arrow and the last one. Example: 20
        // items show items 0-9, "↓" and item 19. Lists of up to 12 items are shown in full.
        if (max_index > 11) { max_index = 9; }

        for (int i = 0; i <= max_index; i++)
        {
          string format = Format(m_data.Branches[0][i]);
          if (format == null) format = string.Empty;
          // Strings longer than 85 characters are cut to 80 and get an ellipsis, so lines between
          // 81 and 85 characters are kept whole.
          if (format.Length > 85) format = format.Substring(0, 80) + "…";

          lines.Add(format);
        }

        if (m_data.Branches[0].Count > 12)
        {
          lines.Add("   ↓");
          // LastItem(false) is read across the whole tree; with a single branch it is that
          // branch's final item.
          lines.Add(Format(m_data.LastItem(false)));
        }
      }
      else
      {
        int max_index = m_data.PathCount - 1;
        // The same 12/10 cut-off applies to paths: 30 branches show paths 0-9, an arrow and path
        // 29.
        if (max_index > 11) { max_index = 9; }
        for (int i = 0; i <= max_index; i++)
        {
          lines.Add(String.Format("{0} (N = {1})", m_data.Path(i).ToString(), m_data.Branch(i).Count));
        }

        if (m_data.PathCount > 12)
        {
          lines.Add("    ↓");
          lines.Add(String.Format("{0} (N = {1})", m_data.Path(m_data.PathCount - 1).ToString(), m_data.Branch(m_data.PathCount - 1).Count));
        }
      }

      return string.Join(Environment.NewLine, lines.ToArray());
    }

    /// <summary>
    /// Override of <see cref="IsDataProvider"/>; only output and floating parameters provide data.
    /// </summary>
    public sealed override bool IsDataProvider
    {
      get
      {
        // Input and unknown parameters do not provide data; only output and floating parameters
        // do.
        switch (Kind)
        {
          case GH_ParamKind.output:
          case GH_ParamKind.floating:
            return true;
          default:
            return false;
        }
      }
    }

    /// <summary>
    /// Get an identifier for the type of connection with the data source.
    /// </summary>
    public virtual GH_ParamData DataType
    {
      get
      {
        // Only the presence of sources matters here, so locally held data without sources still
        // reports void.
        if (SourceCount == 0) return GH_ParamData.@void;
        return GH_ParamData.remote;
      }
    }

    /// <summary>
    /// Remove all Graft, Flatten and Reverse modifiers.
    /// </summary>
    public virtual void RemoveEffects()
    {
      Simplify = false;
      Reverse = false;
      DataMapping = GH_DataMapping.None;
    }
    #endregion

    #region volatile data
    /// <summary>
    /// Adds a volatile data object to the parameter.
    /// If data is null, a null element will be added to the path at the specified index.
    /// If data cannot be cast to type T, no operation will be carried out.
    /// </summary>
    /// <param name="path">Location to put the data.</param>
    /// <param name="index">Element index in location <paramref name="path"/>.</param>
    /// <param name="data">Data to insert. This data can be a T.</param>
    /// <returns>False if data cannot be converted to type T.</returns>
    public bool AddVolatileData(GH_Path path, int index, object data)
    {
      T data_module = null;
      // A null argument is stored as a null item. Only a non-null value that fails to cast is
      // refused.
      if (data != null)
      {
        data_module = Cast_Object(data);
        if (data_module == null)
        {
          Tracing.Assert(new Guid("{678DDACC-CC6A-4953-909A-4E6DDD5F16A9}"),
            "The supplied data could not be converted:" + Environment.NewLine +
            string.Format("Parameter type: {0}", typeof(T).Name) + Environment.NewLine +
            string.Format("Supplied type: {0}", data.GetType().Name));
          return false;
        }
      }

      return AddVolatileData(path, index, data_module);
    }
    /// <summary>
    /// Adds a volatile data object to the parameter.
    /// If data cannot be cast to type T, no operation will be carried out.
    /// </summary>
    /// <param name="path">Location to put the data.</param>
    /// <param name="index">Element index in location <paramref name="path"/>.</param>
    /// <param name="data">Data to insert.</param>
    /// <returns>True on success.</returns>
    public bool AddVolatileData(GH_Path path, int index, T data)
    {
      // Data is inserted at the given index in the branch at path, and no cast is attempted
      // because it is already T.
      m_data.Insert(data, path, index);
      return true;
    }
    /// <summary>
    /// Adds a list of volatile data objects to the parameter. The order of elements in
    /// <paramref name="list"/> is preserved. All null data will create null items in the list.
    /// </summary>
    /// <param name="path">Path location for the new data.</param>
    /// <param name="list">List of data to insert.</param>
    /// <returns>True on success, false on failure.</returns>
    public bool AddVolatileDataList(GH_Path path, System.Collections.IEnumerable list)
    {
      List<T> items = null;

      // A null list adds an empty branch at path, which still creates the path.
      if (list == null)
        items = new List<T>();
      else if (list is List<T>)
        items = list as List<T>;
      else
      {
        items = new List<T>(100);

        foreach (object item in list)
        {
          T data_module = null;

          // Null entries are kept as null items so the element order matches the input list.
          if (item == null)
          {
            items.Add(null);
            continue;
          }

          data_module = Cast_Object(item);
          if (data_module == null)
          {
            Tracing.Assert(new Guid("{8AFAFF0E-E4ED-40cf-A2E3-758C078C8D2C}"),
              "One of the supplied items could not be converted:" + Environment.NewLine +
              string.Format("Parameter type: {0}", typeof(T).Name) + Environment.NewLine +
              string.Format("Supplied type: {0}", item.GetType().Name));
            // Items that cannot be cast become null slots and do not abort the rest, so the list
            // length stays equal to the input.
            items.Add(null);
          }
          else
            items.Add(data_module);
        }
        items.TrimExcess();
      }

      return AddVolatileDataList(path, items);
    }
    /// <summary>
    /// Adds a list of volatile data objects to the parameter. The order of elements in
    /// <paramref name="list"/> is preserved.
    /// </summary>
    /// <param name="path">Path location for the new data.</param>
    /// <param name="list">List of <typeparamref name="T"/> elements to insert.</param>
    /// <returns>True on success, false on failure.</returns>
    public bool AddVolatileDataList(GH_Path path, List<T> list)
    {
      if (list == null) list = new List<T>();
      m_data.AppendRange(list, path);
      return true;
    }
    /// <summary>
    /// Adds an entire tree of volatile data to the parameter. The way the tree is
    /// structured is preserved (ie. all paths are copied).
    /// </summary>
    /// <param name="tree">Tree of data to insert. This tree does not have to have <typeparamref name="T"/> items.</param>
    /// <returns>True on success.</returns>
    public bool AddVolatileDataTree(IGH_Structure tree)
    {
      var result = true;

      for (int i = 0; i < tree.PathCount; i++)
      {
        var list = tree.Branch(i);
        var path = tree.Path(i);

        // The result is AND-ed over all branches, so it is false if any branch reports failure,
        // while every branch is still added.
        result &= AddVolatileDataList(path, list);
      }

      return result;
    }
    /// <summary>
    /// Adds an entire tree of volatile data to the parameter. The way the tree is
    /// structured is preserved (ie. all paths are copied).
    /// </summary>
    /// <param name="tree">Strongly typed tree of <typeparamref name="T"/> to append.</param>
    /// <returns>True on success.</returns>
    public bool AddVolatileDataTree(GH_Structure<T> tree)
    {
      m_data.MergeStructure(tree);
      return true;
    }

    /// <summary>
    /// Gets the count of all locally held data.
    /// </summary>
    public int VolatileDataCount { get { return m_data.DataCount; } }
    /// <summary>
    /// Retrieves the volatile data from this parameter without changing it in any way.
    /// </summary>
    public IGH_Structure VolatileData { get { return m_data; } }
    #endregion

    #region data processing
    /// <summary>
    /// Helper method to create new instances of the type parameter.
    /// Types that require custom construction should override this method.
    /// </summary>
    /// <returns>Null if this cannot be done without an additional constructor argument.</returns>
    protected virtual T InstantiateT()
    {
      try
      {
        // Activator needs a public parameterless constructor. Abstract T or T without one lands in
        // the catch and returns null, which callers such as Cast_Object and TypeName accept as a
        // normal outcome.
        object instance = Activator.CreateInstance(typeof(T));
        if (instance == null)
        {
          Tracing.Assert(new Guid("{A8002794-FE65-4853-8406-441D586E8A13}"),
            "InstantiateT could not instantiate an instance of the template <T>.");
          return null;
        }
        else
          return (T)instance;
      }
      catch (Exception e)
      {
        Tracing.Assert(new Guid("{EBD8CEF2-61E2-4fef-A5C8-46B9866701DE}"),
          "InstantiateT() cannot be called if T is an abstract type or if T has no default constructor. " + Environment.NewLine +
          e.Message, e);
        return null;
      }
    }

    /// <summary>
    /// Virtual method that dictates how data should be cast if the source object is both of a correct IGH_Goo type as well as being a type that
    /// is known to the host parameter. For example, all geometry parameters will return true here if the incoming data is Rhino.Geometry based.
    /// </summary>
    /// <param name="data">Input data. This should not be null.</param>
    /// <returns>Converted input. This should be a valid instance of type T or null on failure.</returns>
    protected virtual T PreferredCast(object data) { return null; }

    /// <summary>
    /// Attempt to cast the input object to type T.
    /// </summary>
    /// <param name="data">Input data (not null).</param>
    /// <returns>An instance of T or null on failure.</returns>
    protected T Cast_Object(object data)
    {
      // Cast order: direct type, then PreferredCast, then unwrap an object wrapper, then
      // T.CastFrom, then the source's own CastTo. The first success wins, so a subclass's
      // PreferredCast overrides both generic routes.
      if (data == null) return null;

      //If the object is correct type, cast and return.
      T cast1 = data as T;
      if (cast1 != null) return cast1;

      //Attempt a clean preferred cast.
      T pref_cast = PreferredCast(data);
      if (pref_cast != null) return pref_cast;

      //Attempt to unwrap wrapper objects.
      if (data is GH_ObjectWrapper)
      {
        //If we're dealing with a wrapper type (usually null, but may be valid type), handle this automatically.
        if (typeof(T).Equals(GH_TypeLib.t_gh_objwrapper))
        {
          //If we've got a strongly typed ObjectWrapper parameter, physically return it.
          return (T)data;
        }
        else
        {
          GH_ObjectWrapper wrap = (GH_ObjectWrapper)data;
          // A wrapper holding null casts to null, which callers treat as a failed conversion.
          if (wrap.Value == null) return null;
          data = wrap.Value;
        }
      }

      //Attempt to get an instance of T and cast it using scripty casting magic.
      // This could fail.
      T obj = InstantiateT();
      // A fresh T is created for each cast attempt, so CastFrom never changes a shared instance.
      if (obj != null)
        if (obj.CastFrom(data)) return obj;

      //This could fail massively for strongly typed data (PreferredCast will always win).
      if (data is IGH_Goo)
      {
        if ((data as IGH_Goo).CastTo<T>(out obj)) return obj;
      }

      return null;
    }

    /// <summary>
    /// Input and Floating parameters will return the time duration spent on data pre-processing.
    /// This is all the time spent to gather data for this parameter, and involves time spent in data clean-up.
    /// </summary>
    public override TimeSpan ProcessorTime { get { return m_proc_span; } }

    /// <summary>
    /// Clears the volatile data.
    /// </summary>
    public override void ClearData()
    {
      // The cached clipping box is reset together with the data so previews never use bounds of
      // discarded geometry.
      base.ClearData();
      m_data.Clear();
      m_clippingBox = Rhino.Geometry.BoundingBox.Empty;
    }
    /// <summary>
    /// Buffers the volatile part of the Data
    /// </summary>
    public sealed override void CollectData()
    {
      // The timer is reset on every call, including locked and early-return paths, so
      // ProcessorTime never carries over from an earlier solution.
      m_proc_span = System.TimeSpan.Zero; //Reset profiling

      // A locked parameter is marked Collected without touching its data. Whatever data is already
      // held, possibly none, is kept as is.
      if (Locked)
      {
        Phase = GH_SolutionPhase.Collected;
        return;
      }

      // Only Blank and Failed phases go on to collect. Collecting means this parameter was
      // re-entered through its own upstream chain. Any other phase means the work for this
      // solution is already done.
      switch (Phase)
      {
        case GH_SolutionPhase.Blank: break;
        case GH_SolutionPhase.Collecting:
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Cyclical data stream detected, parameter {0} is recursive.", NickName));
          Phase = GH_SolutionPhase.Failed;
          return;
        case GH_SolutionPhase.Failed: break;
        default: return;
      }

      // Check if we have data stored in our volatile storage.
      if (!VolatileData.IsEmpty)
      {
        // Volatile data collected. We can safely skip the code below.
        PostProcessData();
        Phase = GH_SolutionPhase.Collected;
        return;
      }

      // The phase is set to Collecting before any upstream call, so a cyclical wire chain that
      // reaches this parameter again hits the Collecting case above instead of recursing forever.
      Phase = GH_SolutionPhase.Collecting;
      GH_ParamKind kind = Kind;
      switch (kind)
      {
        // An output parameter has no sources of its own. Its data is produced by asking the owning
        // top-level object to collect and compute. Post-processing for outputs is not applied
        // here.
        case GH_ParamKind.output:
          //This is an output parameter of some component.
          //Order computation an wait for completion.
          IGH_DocumentObject obj = m_attributes.GetTopLevel.DocObject;
          if (obj is IGH_ActiveObject)
          {
            IGH_ActiveObject obj_active = (IGH_ActiveObject)obj;
            obj_active.CollectData();
            obj_active.ComputeData();

            Phase = GH_SolutionPhase.Collected;
          }
          else
          {
            Tracing.Assert(new Guid("{19EB3179-D525-4e49-B803-A43CAC3338EE}"), "Unhandled GH_ActiveObject found at attribute toplevel.");
          }
          break;
        case GH_ParamKind.floating:
        case GH_ParamKind.input:
          if (SourceCount > 0)
          {
            //Collect data from our sources in a standard fashion.
            CollectVolatileData_FromSources();
          }
          else
          {
            //Collect data from our source in some custom / unknown fashion.
            CollectVolatileData_Custom();
          }

          // Perform data post-processing separately as we have more and more custom params.
          PostProcessData();

          Phase = GH_SolutionPhase.Collected;
          break;
        // An unknown kind, for example a linked parameter whose owner is still in its constructor,
        // fails at once and skips the empty-data warnings below.
        case GH_ParamKind.unknown:
          Phase = GH_SolutionPhase.Failed;
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Parameter failed to collect data");
          return;
      }

      // Handle non-optional parameters that fail to collect data.
      if (VolatileData.IsEmpty && !Optional)
      {
        switch (kind)
        {
          case GH_ParamKind.input:
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Input parameter {0} failed to collect data", NickName));
            break;
          // An empty output is still treated as Collected, because a component may legitimately
          // produce no data.
          case GH_ParamKind.output:
            Phase = GH_SolutionPhase.Collected;
            return;
          case GH_ParamKind.floating:
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Floating parameter {0} failed to collect data", NickName));
            break;
          case GH_ParamKind.unknown:
            Tracing.Assert(new Guid("{13655338-70CC-41e1-90B8-21EB41ACD666}"), string.Format("Unknown parameter kind encountered: {0}", kind));
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Parameter {0} of unknown type failed to collect data", NickName));
            break;
        }

        Phase = GH_SolutionPhase.Failed;
      }
      else
        Phase = GH_SolutionPhase.Collected;
    }

    /// <summary>
    /// This function will never be called for User Interface parameters. Interface parameters
    /// are all implemented differently.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void PostProcessData()
    {
      Stopwatch sw = new Stopwatch();
      sw.Start();

      // We start by reversing any data
      if (Reverse)
        m_data.Reverse();

      // Flatten all data into a single branch.
      if (DataMapping == GH_DataMapping.Flatten)
      {
        m_data.Flatten(null);
      }

      // When grafting data, we need to graft all levels.
      if (DataMapping == GH_DataMapping.Graft)
      {
        m_data.Graft(GH_GraftMode.GraftAll);
      }

      // Path Simplification should be the last thing we do.
      if (Simplify)
      {
        m_data.Simplify(GH_SimplificationMode.CollapseAllOverlaps);
      }

      // The hook runs after all built-in processing, so overrides see reversed, mapped and
      // simplified data. Its time is counted in the profile.
      OnVolatileDataCollected();

      sw.Stop();
      m_proc_span += sw.Elapsed;
    }

    /// <summary>
    /// Computes values on call.
    /// </summary>
    public sealed override void ComputeData()
    {
      // The clipping box is reset whenever data is recomputed, so Preview_ComputeClippingBox
      // rebuilds it from the new data on its next call.
      Phase = GH_SolutionPhase.Computed;
      m_clippingBox = Rhino.Geometry.BoundingBox.Empty;
    }
    /// <summary>
    /// Expires all recipients and, for input parameters, the owner object.
    /// </summary>
    protected override void ExpireDownStreamObjects()
    {
      #region handle downstream objects
      // Expire downstream IGH_ActiveObjects
      foreach (IGH_Param param in Recipients)
      {
        // Recipients already blank are skipped, which stops repeated expiry when several paths
        // lead to the same object.
        if (param.Phase == GH_SolutionPhase.Blank) continue; //Already expired.
        param.ExpireSolution(false);
      }
      #endregion

      #region expire owner object if input param
      if (this.Attributes != null)
      {
        // Only inputs expire their owner; an output's owner is the object that produces its data.
        // A floating parameter is its own top-level object, hence the reference check.
        switch (this.Kind)
        {
          case GH_ParamKind.input:
            {
              IGH_DocumentObject proxy_source = this.Attributes.GetTopLevel.DocObject;
              if (object.ReferenceEquals(proxy_source, this))
              {
                //Object is a floating parameter. Do nothing.
              }
              else
                if (proxy_source is IGH_ActiveObject)
                {
                  (proxy_source as IGH_ActiveObject).ExpireSolution(false);
                }
            }
            break;
        }
      }
      #endregion
    }

    /// <summary>
    /// Registers all referenced geometry objects in this parameter's VolatileData.
    /// </summary>
    /// <param name="id_table">Reference table to append to.</param>
    protected void RegisterRemoteIDsUtil(GH_GuidTable id_table)
    {
      // Enumerating as IGH_GeometricGoo assumes T items are geometric goo. Null entries are
      // skipped, and each referenced item registers its document id against this parameter.
      foreach (IGH_GeometricGoo ggh in m_data)
      {
        if (ggh == null) continue;

        if (ggh.IsReferencedGeometry)
        {
          id_table.Add(ggh.ReferenceID, this);
        }
      }
    }

    /// <summary>
    /// Gathers data from sources in a standard fashion.
    /// </summary>
    protected virtual void CollectVolatileData_FromSources()
    {
      // Volatile data is cleared first, because every source is appended in turn and anything left
      // over would be duplicated.
      VolatileData.Clear();
      if (SourceCount == 0)
        return;

      foreach (IGH_Param source in m_sources)
      {
        // Each source is asked to collect before it is read, so collection runs recursively
        // upstream. A source still in the Collecting phase at this point means a cycle, which the
        // Phase check in CollectData reports.
        source.CollectData();

        // Sources that failed or are still blank add nothing, so one broken source leaves the data
        // of the other sources in place.
        if (source.Phase != GH_SolutionPhase.Collected && source.Phase != GH_SolutionPhase.Computed)
          continue;

        // Begin profiling.
        Stopwatch sw = new Stopwatch();
        sw.Start();

        // Boolean to keep track of whether the reference table was cleared or not
        bool referenceDataSet = false;

        // When the source has the same component guid, its tree is taken to be a GH_Structure<T>
        // and merged as is, with no per-item cast. If two parameter types ever share a guid but
        // hold different T, this cast throws at run time.
        if (source.ComponentGuid == ComponentGuid)
        {
          // Both source and this parameter are of the same type.
          // Directly append the source structure to the local structure.
          m_data.MergeStructure((GH_Structure<T>)source.VolatileData);
        }
        else
        {
          for (int i = 0; i < source.VolatileData.PathCount; i++)
          {
            GH_Path p = source.VolatileData.Path(i);
            System.Collections.IList list = source.VolatileData.Branch(i);

            // Empty source branches are kept as empty paths so the branch count and path layout
            // still match the source tree.
            if (list.Count == 0)
            {
              // Preserve the source branch, even if it's empty.
              m_data.EnsurePath(p);
              continue;
            }

            foreach (IGH_Goo item in list)
            {
              // Null items are appended at their own path rather than skipped, so item indices
              // still line up with the source list.
              if (item == null)
              {
                m_data.Append(null, p);
                continue;
              }

              // Respond to Esc key presses.
              if (GH_Document.IsEscapeKeyDown())
              {
                var asd = OnPingDocument();
                if (asd != null)
                {
                  asd.RequestAbortSolution();
                }
                ClearData();
                return;
              }

              // A failed cast still appends a null and logs one error per failed item. This keeps
              // the tree shape identical to the source, so downstream matching by index is not
              // shifted.
              var item_m = Cast_Object(item);
              if (item_m == null)
              {
                // Cast failed, we need to insert null items to maintain tree structure.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Data conversion failed from {0} to {1}", item.TypeName, TypeName));
                m_data.Append(null, p);
                continue;
              }

              // We're inserting a geometric goo subclass, and the reference table
              // hasn't been cleared yet.
              if (!referenceDataSet && item_m is IGH_GeometricGoo)
              {
                // Get the IGH_GeometricGoo part of the data
                var ggh = item_m as IGH_GeometricGoo;

                // Our data is referenced geometry.
                if (ggh.IsReferencedGeometry)
                {
                  // Clear the document's reference table once.
                  GH_Document doc = OnPingDocument();
                  if (doc != null)
                  {
                    doc.ClearReferenceTable();
                    referenceDataSet = true;
                  }
                }
              }

              // Data seems castable to the standard object, so we'll insert it.
              m_data.Append(item_m, p);
            }
          }
        }
        // Only the gather time for sources that reached Collected or Computed is added. Time spent
        // inside source.CollectData belongs to that source's own profile.
        sw.Stop(); m_proc_span += sw.Elapsed;
      }

      // Trim excess space.
      m_data.TrimExcess();
    }

    /// <summary>
    /// Gathers data in a custom fashion that is not dependent on parameter sources.
    /// </summary>
    protected virtual void CollectVolatileData_Custom()
    { }

    /// <summary>
    /// Called after all volatile data has been processed and it is about to be included in the current run. If you wish to preprocess
    /// the data stream, you could override this method and interact with the data tree directly.
    /// </summary>
    protected virtual void OnVolatileDataCollected()
    { }

    /// <summary>
    /// Tests if this input parameter is the principal input for its owner component. Can only be called on valid input parameters attached to custom components.
    /// </summary>
    /// <returns>
    /// IsPrincipal if the parameter is the principal input for its owner component.
    /// IsNotprincipal if the parameter is not the principal input for its owner component.
    /// CannotBePrincipal if the parameter does not support the concept of principality.
    /// </returns>
    /// <see cref="GH_PrincipalState"/>
    public GH_PrincipalState IsPrincipal
    {
      get
      {
        //Only input parameters can test principality.
        if (Kind != GH_ParamKind.input)
          return GH_PrincipalState.CannotBePrincipal;

        //No attributes means we can't test principality.
        if (Attributes == null)
          return GH_PrincipalState.CannotBePrincipal;

        //Top-level parameters can never be principal.
        if (Attributes.IsTopLevel)
          return GH_PrincipalState.CannotBePrincipal;

        //Only Grasshopper components have principality.
        var component = (Attributes.GetTopLevel.DocObject as IGH_Component);
        if (component == null) return GH_PrincipalState.CannotBePrincipal;

        //Check if this parameter is part of the component's input param list.
        int index = component.Params.Input.IndexOf(this);
        if (index < 0) return GH_PrincipalState.CannotBePrincipal;

        // Principality is stored on the owner as one index, so at most one input of a component is
        // principal at a time.
        if (index == component.MasterParameterIndex)
          return GH_PrincipalState.IsPrincipal;
        else
          return GH_PrincipalState.IsNotPrincipal;
      }
    }
    /// <summary>
    /// Sets or unsets the parameter as principal input for its owner component. Can only be called on valid input parameters attached to custom components.
    /// </summary>
    /// <returns>True if the parameter was valid, false if not.</returns>
    public bool SetPrincipal(bool @set, bool recordUndo, bool recompute)
    {
      //Only input parameters can test principality.
      if (Kind != GH_ParamKind.input)
        return false;

      //No attributes means we can't test principality.
      if (Attributes == null)
        return false;

      //Top-level parameters can never be principal.
      if (Attributes.IsTopLevel)
        return false;

      //Only Grasshopper components have principality.
      var component = (Attributes.GetTopLevel.DocObject as IGH_Component);
      if (component == null) return false;

      //Check if this parameter is part of the component's input param list.
      int index = component.Params.Input.IndexOf(this);
      if (index < 0) return false;

      if (@set)
      {
        // Setting an index that is already principal returns true without recording undo or
        // expiring the component.
        if (component.MasterParameterIndex == index) return true; //Principality is unchanged.

        if (recordUndo) component.RecordUndoEvent("Set Principal");
        component.MasterParameterIndex = index;
      }
      else
      {
        // Clearing principality on a parameter that is not principal leaves another input's
        // principal state alone.
        if (component.MasterParameterIndex != index) return true; //Principality is unchanged.

        if (recordUndo) component.RecordUndoEvent("Unset Principal");
        // -1 means the component has no principal input.
        component.MasterParameterIndex = -1;
      }

      if (recompute)
        component.ExpireSolution(true); //Recompute this component.
      else
        component.ExpireSolution(false);//Just mark this as dirty.

      return true;
    }
    /// <summary>
    /// Obtain a formatted string for an element. This routine will automatically catch and handle any exceptions that may occur.
    /// </summary>
    /// <param name="Data">Data element to format.</param>
    /// <returns>A string that describes the current element.</returns>
    protected virtual string Format(T Data)
    {
      // Null items show as "Null". Exceptions from ToString are turned into a placeholder, so
      // tooltips never throw.
      if (Data == null) return "Null";

      try
      {
        string formatted = Data.ToString();
        return formatted;
      }
      catch (Exception e)
      {
        Tracing.Assert(new Guid("{150104C1-5FCD-4a59-90F1-03BD0FC89250}"), "Data formatting threw an exception", e);
        return "format_failure";
      }
    }

    /// <summary>
    /// Gets the type name of the current parameter. The string representation is derived from the first item in the volatile data for the parameter.
    /// If this parameter has no volatile data the type name will be derived from instantiating <typeparamref name="T"/>.
    /// </summary>
    public virtual string TypeName
    {
      get
      {
        // The first non-null item names the type, which may be a subclass name rather than T's
        // default name.
        foreach (T t in m_data)
        {
          if (t != null)
            return t.TypeName;
        }

        // "Data" is the fallback when T cannot be created without constructor arguments.
        T obj = InstantiateT();
        if (obj == null)
          return "Data";
        else
          return obj.TypeName;
      }
    }
    #endregion

    #region component menu
    /// <summary>
    /// The AppendAdditionalMenuItems method when overridden in a sub-class
    /// should append any additional menu items that the object needs to the
    /// given menu.
    /// </summary>
    /// <param name="menu">The menu to which to append additional menu items</param>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendWireDisplay(menu);
      Menu_AppendDisconnectWires(menu);
      Menu_AppendPrincipalParameter(menu);
      Menu_AppendReverseParameter(menu);
      Menu_AppendFlattenParameter(menu);
      Menu_AppendGraftParameter(menu);
      Menu_AppendSimplifyParameter(menu);
      Menu_AppendSeparator(menu);
    }

    /// <summary>
    /// Appends the Wire Display menu to an existing ToolStripDropDown menu.
    /// </summary>
    /// <param name="menu"></param>
    protected void Menu_AppendWireDisplay(ToolStripDropDown menu)
    {
      // Wire display applies only to incoming wires, so it is offered only on inputs and floating
      // parameters with an input grip.
      if (Kind != GH_ParamKind.input && Kind != GH_ParamKind.floating) return;
      if (this.Attributes != null && !this.Attributes.HasInputGrip) return;

      // Append a top-level menu.
      ToolStripMenuItem root = Menu_AppendItem(menu, "Wire Display");

      // Append actual menu items
      ToolStripMenuItem item_default = Menu_AppendItem(
        root.DropDown,
        "Default",
        new EventHandler(Menu_WireDisplayDefaultClicked),
        Grasshopper.Resources.Res_ContextMenu.WireDisplay_Default,
        true,
        (WireDisplay == GH_ParamWireDisplay.@default));
      ToolStripMenuItem item_faint = Menu_AppendItem(
        root.DropDown,
        "Faint",
        new EventHandler(Menu_WireDisplayFaintClicked),
        Grasshopper.Resources.Res_ContextMenu.WireDisplay_Faint,
        true,
        (WireDisplay == GH_ParamWireDisplay.faint));
      ToolStripMenuItem item_hidden = Menu_AppendItem(
        root.DropDown,
        "Hidden",
        new EventHandler(Menu_WireDisplayHiddenClicked),
        Grasshopper.Resources.Res_ContextMenu.WireDisplay_Hidden,
        true,
        (WireDisplay == GH_ParamWireDisplay.hidden));

      // Set descriptions.
      item_default.ToolTipText = "All incoming wires are drawn using the default Grasshopper style";
      item_faint.ToolTipText = "All incoming wires are drawn as faint lines";
      item_hidden.ToolTipText = "All incoming wires are not drawn unless selected";
    }
    private void Menu_WireDisplayDefaultClicked(object sender, EventArgs e)
    {
      // Do nothing if the state is the same.
      if (WireDisplay == GH_ParamWireDisplay.@default) return;

      //For undo capabilities, record the previous state of this parameter.
      var wire_action = new GH_WireDisplayAction(this);
      RecordUndoEvent("Wire Display", wire_action);

      // Set the parameter state.
      WireDisplay = GH_ParamWireDisplay.@default;

      // Redraw the canvas so the user gets to see immediate results.
      Instances.RedrawCanvas();
    }
    private void Menu_WireDisplayFaintClicked(object sender, EventArgs e)
    {
      // Do nothing if the state is the same.
      if (WireDisplay == GH_ParamWireDisplay.faint) return;

      //For undo capabilities, record the previous state of this parameter.
      var wire_action = new GH_WireDisplayAction(this);
      RecordUndoEvent("Wire Display", wire_action);

      // Set the parameter state.
      WireDisplay = GH_ParamWireDisplay.faint;

      // Redraw the canvas so the user gets to see immediate results.
      Instances.RedrawCanvas();
    }
    private void Menu_WireDisplayHiddenClicked(object sender, EventArgs e)
    {
      // Do nothing if the state is the same.
      if (WireDisplay == GH_ParamWireDisplay.hidden) return;

      //For undo capabilities, record the previous state of this parameter.
      var wire_action = new GH_WireDisplayAction(this);
      RecordUndoEvent("Wire Display", wire_action);

      // Set the parameter state.
      WireDisplay = GH_ParamWireDisplay.hidden;

      // Redraw the canvas so the user gets to see immediate results.
      Instances.RedrawCanvas();
    }

    /// <summary>
    /// Appends the Disconnect Wires menu to an existing ToolStripDropDown menu.
    /// </summary>
    /// <param name="menu"></param>
    protected void Menu_AppendDisconnectWires(ToolStripDropDown menu)
    {
      #region thorough checks
      int src_count = Sources.Count;
      int rec_count = Recipients.Count;
      // The Disconnect menu is left out when there are no wires in either direction.
      if (src_count + rec_count == 0) return;
      #endregion

      ToolStripMenuItem remove = Menu_AppendItem(menu, "Disconnect");
      Menu_AppendSeparator(menu);

      //Add sub-items now.
      if (src_count > 0)
      {
        // A floating parameter can have both sources and recipients, so labels separate the two
        // groups. Inputs and outputs show only one group and need none.
        if (Kind == GH_ParamKind.floating)
        {
          var label = Menu_AppendItem(remove.DropDown, "Input:");
          label.Enabled = false;
          label.TextAlign = ContentAlignment.MiddleCenter;
          label.Font = GH_FontServer.NewFont(label.Font, FontStyle.Italic);
        }
        Menu_AppendDisconnectSources(remove.DropDown);
        Menu_AppendDisconnectSelectedSources(remove.DropDown);
        Menu_AppendDisconnectSource(remove.DropDown);
      }
      if (rec_count > 0)
      {
        if (Kind == GH_ParamKind.floating)
        {
          Menu_AppendSeparator(remove.DropDown);
          var label = Menu_AppendItem(remove.DropDown, "Output:");
          label.Enabled = false;
          label.TextAlign = ContentAlignment.MiddleCenter;
          label.Font = GH_FontServer.NewFont(label.Font, FontStyle.Italic);
        }
        Menu_AppendDisconnectRecipients(remove.DropDown);
        Menu_AppendDisconnectSelectedRecipients(remove.DropDown);
        Menu_AppendDisconnectRecipient(remove.DropDown);
      }
    }
    private void Menu_AppendDisconnectSources(ToolStripDropDown menu)
    {
      // "Disconnect All" is only offered for two or more wires, because the per-wire entries
      // already cover a single one.
      if (Sources.Count < 2) return; //No need to show 'Disconnect All' for single parameters.

      Menu_AppendItem(menu, "Disconnect All", new EventHandler(Menu_DisconnectSourcesClicked), SourceCount > 0);
    }
    private void Menu_DisconnectSourcesClicked(object sender, EventArgs e)
    {
      // Forward an undo event to the server
      OnPingDocument().UndoUtil.RecordWireEvent("Disconnect Sources", this);

      // Remove all sources and signal a solution expiry.
      RemoveAllSources();

      // RemoveAllSources only expires without recomputing; this second call asks for a new
      // solution right away.
      ExpireSolution(true);
    }
    private void Menu_AppendDisconnectSelectedSources(ToolStripDropDown menu)
    {
      int count = 0;

      //Count how many source parameters are selected.
      foreach (IGH_Param src in Sources)
      {
        if (src.Attributes == null) continue;
        if (src.Attributes.Selected) count++;
      }

      if (count == 0) return; // None of my sources are selected.

      Menu_AppendItem(menu, "Disconnect Selected", new EventHandler(Menu_DisconnectSelectedSourcesClicked));
    }
    private void Menu_DisconnectSelectedSourcesClicked(object sender, EventArgs e)
    {
      // Send an undo event to the server.
      OnPingDocument().UndoUtil.RecordWireEvent("Disconnect Sources", this);

      // Remove all selected sources.
      List<IGH_Param> sources = new List<IGH_Param>(Sources);
      foreach (IGH_Param src in sources)
      {
        if (src.Attributes == null) continue;
        if (!src.Attributes.Selected) continue;

        RemoveSource(src);
      }

      ExpireSolution(true);
    }
    private void Menu_AppendDisconnectSource(ToolStripDropDown menu)
    {
      if (SourceCount == 0) return; //No sources.

      foreach (IGH_Param source in m_sources)
      {
        // Each entry holds its source in Tag, so the click handler finds it by reference and not
        // by name, since path names may repeat.
        var item = Menu_AppendItem(menu, source.Attributes.PathName, new EventHandler(Menu_DisconnectSourceClicked), source.Icon_24x24, true, false);
        item.Tag = source;

        item.MouseEnter += new EventHandler(Menu_DisconnectSourceMouseEnter);
        item.MouseLeave += new EventHandler(Menu_DisconnectSourceMouseLeave);
      }
    }
    private void Menu_DisconnectSourceMouseEnter(object sender, EventArgs e)
    {
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      if (item == null || item.Tag == null) return;

      IGH_Param param = item.Tag as IGH_Param;

      // Hovering highlights the wire that would be removed; the painter is removed by its id on
      // leave or click.
      var painter = new GH_TagArtist_WirePainter(param, this, Color.DarkRed, 5);
      Instances.ActiveCanvas.AddTagArtist(painter);
      Instances.InvalidateCanvas();
    }
    private void Menu_DisconnectSourceMouseLeave(object sender, EventArgs e)
    {
      Instances.ActiveCanvas.RemoveTagArtist(GH_TagArtist_WirePainter.WirePainter_ID);
      Instances.InvalidateCanvas();
    }
    private void Menu_DisconnectSourceClicked(object sender, EventArgs e)
    {
      // The highlight is removed first, so it does not stay on the canvas after the wire is gone.
      Instances.ActiveCanvas.RemoveTagArtist(GH_TagArtist_WirePainter.WirePainter_ID);

      if (!(sender is ToolStripMenuItem)) { return; }
      var sender_item = sender as ToolStripMenuItem;

      // The clicked source is searched for again instead of using Tag directly, so a stale menu
      // whose source has already been disconnected does nothing.
      foreach (IGH_Param source in m_sources)
      {
        if (object.ReferenceEquals(source, sender_item.Tag))
        {
          OnPingDocument().UndoUtil.RecordWireEvent("Disconnect Source", this);

          RemoveSource(source);

          ExpireSolution(true);
          return;
        }
      }
    }
    private void Menu_AppendDisconnectRecipients(ToolStripDropDown menu)
    {
      if (Recipients.Count < 2) return; //No need to show 'Disconnect All' for single parameters.

      Menu_AppendItem(menu, "Disconnect All", new EventHandler(Menu_DisconnectRecipientsClicked), Recipients.Count > 0);
    }
    private void Menu_DisconnectRecipientsClicked(object sender, EventArgs e)
    {
      //We record undo records, not on ourselves, but on each element that has a link to us.
      GH_UndoRecord record = new GH_UndoRecord("Disconnect Recipients");

      // The recipients are copied first because RemoveSource on each one removes it from this
      // list.
      List<IGH_Param> recipients = new List<IGH_Param>(this.Recipients);

      foreach (IGH_Param param in recipients)
      {
        record.AddAction(new GH_WireAction(param));
        param.RemoveSource(this);
      }

      OnPingDocument().UndoServer.PushUndoRecord(record);

      ExpireSolution(true);
    }
    private void Menu_AppendDisconnectSelectedRecipients(ToolStripDropDown menu)
    {
      int count = 0;

      //Count how many recipient parameters are selected.
      foreach (IGH_Param recp in Recipients)
      {
        if (recp.Attributes == null) continue;
        if (recp.Attributes.Selected) count++;
      }

      if (count == 0) return; // None of my recipients are selected.

      Menu_AppendItem(menu, "Disconnect Selected", new EventHandler(Menu_DisconnectSelectedRecipientsClicked));
    }
    private void Menu_DisconnectSelectedRecipientsClicked(object sender, EventArgs e)
    {
      //We record undo records, not on ourselves, but on each element that has a link to us.
      GH_UndoRecord record = new GH_UndoRecord("Disconnect Recipients");

      List<IGH_Param> recipients = new List<IGH_Param>(this.Recipients);
      foreach (IGH_Param param in recipients)
      {
        if (param.Attributes == null) continue;
        if (!param.Attributes.Selected) continue;

        record.AddAction(new GH_WireAction(param));
        param.RemoveSource(this);
      }

      OnPingDocument().UndoServer.PushUndoRecord(record);

      ExpireSolution(true);
    }
    private void Menu_AppendDisconnectRecipient(ToolStripDropDown menu)
    {
      if (Recipients.Count == 0) return;

      foreach (IGH_Param recipient in Recipients)
      {
        var item = Menu_AppendItem(menu, recipient.Attributes.PathName, new EventHandler(Menu_DisconnectRecipientClicked), recipient.Icon_24x24, true, false);
        item.Tag = recipient;

        item.MouseEnter += new EventHandler(Menu_DisconnectRecipientMouseEnter);
        item.MouseLeave += new EventHandler(Menu_DisconnectRecipientMouseLeave);
      }
    }
    private void Menu_DisconnectRecipientMouseEnter(object sender, EventArgs e)
    {
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      if (item == null || item.Tag == null) return;

      IGH_Param param = item.Tag as IGH_Param;

      // The argument order is reversed compared with the source highlight, because here this
      // parameter is the upstream end of the wire.
      var painter = new GH_TagArtist_WirePainter(this, param, Color.DarkRed, 5);
      Instances.ActiveCanvas.AddTagArtist(painter);
      Instances.InvalidateCanvas();
    }
    private void Menu_DisconnectRecipientMouseLeave(object sender, EventArgs e)
    {
      Instances.ActiveCanvas.RemoveTagArtist(GH_TagArtist_WirePainter.WirePainter_ID);
      Instances.InvalidateCanvas();
    }
    private void Menu_DisconnectRecipientClicked(object sender, EventArgs e)
    {
      Instances.ActiveCanvas.RemoveTagArtist(GH_TagArtist_WirePainter.WirePainter_ID);

      if (!(sender is ToolStripMenuItem)) { return; }
      var sender_item = sender as ToolStripMenuItem;

      // The clicked recipient is looked up again by reference, so a menu opened before another
      // disconnect cannot remove a link that is already gone.
      foreach (IGH_Param recipient in Recipients)
      {
        if (object.ReferenceEquals(recipient, sender_item.Tag))
        {
          //Record undo BEFORE we apply changes, just to be safe.
          OnPingDocument().UndoUtil.RecordWireEvent("Disconnect Recipient", recipient);

          // Remove the actual recipient.
          recipient.RemoveSource(this);

          //We also set the solution dirty status on ourselves rather than on the object we just
          // disconnected. This way the effect of removing the source should automatically bubble
          // downstream with the least amount of recursion as possible.
          ExpireSolution(true);
          return;
        }
      }
    }
    /// <summary>
    /// Appends the Principal menu to an existing ToolStripDropDown menu.
    /// </summary>
    /// <param name="menu"></param>
    protected void Menu_AppendPrincipalParameter(ToolStripDropDown menu)
    {
      var state = IsPrincipal;
      if (state == GH_PrincipalState.CannotBePrincipal)
        return;

      var toggle = Menu_AppendItem(
        menu,
        "Principal",
        new EventHandler(Menu_PrincipalParameterClicked),
        Grasshopper.Resources.Res_ContextMenu.Modifier_Principal_16x16,
        true,
        (state == GH_PrincipalState.IsPrincipal));

      if (state == GH_PrincipalState.IsPrincipal)
        toggle.ToolTipText = "Change this input into a regular parameter." + Environment.NewLine + "Output data will be structured using standard logic.";
      else
        toggle.ToolTipText = "Change this input into a principal parameter." + Environment.NewLine + "Output data will be structured based on this parameter.";
    }
    private void Menu_PrincipalParameterClicked(object sender, EventArgs e)
    {
      // The state is read again at click time because the principal input may have changed since
      // the menu was built.
      switch (IsPrincipal)
      {
        case GH_PrincipalState.CannotBePrincipal:
          return;

        case GH_PrincipalState.IsPrincipal:
          // Remove principal state and ask owner component to recompute.
          SetPrincipal(false, true, true);
          break;

        case GH_PrincipalState.IsNotPrincipal:
          // Make this parameter principal and ask owner component to recompute.
          SetPrincipal(true, true, true);
          break;
      }
    }

    /// <summary>
    /// Appends the Flatten menu to an existing ToolStripDropDown menu.
    /// </summary>
    /// <param name="menu"></param>
    protected void Menu_AppendFlattenParameter(ToolStripDropDown menu)
    {
      var ToolStripMenuItem = Menu_AppendItem(
        menu,
        "Flatten",
        new EventHandler(Menu_FlattenParamItemClicked),
        Grasshopper.Resources.Res_ContextMenu.Modifier_Flatten_16x16,
        true,
        (DataMapping == GH_DataMapping.Flatten));
      ToolStripMenuItem.ToolTipText = "Flatten all data in this parameter into a single list";
    }
    private void Menu_FlattenParamItemClicked(object sender, EventArgs e)
    {
      // The autosave is triggered before the mapping changes.
      TriggerAutoSave(GH_AutoSaveTrigger.data_modification_event);

      var doc = OnPingDocument();
      if (doc != null)
      {
        var data_action = new GH_DataModificationAction(this);
        doc.UndoUtil.RecordEvent("Flatten", data_action);
      }

      // Flatten and Graft share DataMapping, so enabling one turns the other off. Clicking the
      // active one resets it to None.
      if (DataMapping == GH_DataMapping.Flatten)
        DataMapping = GH_DataMapping.None;
      else
        DataMapping = GH_DataMapping.Flatten;

      // For outputs, mapping is applied to data the owner produces, so the owner must recompute as
      // well, not just this parameter.
      if (Kind == GH_ParamKind.output)
        ExpireOwner();

      ExpireSolution(true);
    }

    /// <summary>
    /// Appends the Graft menu to an existing ToolStripDropDown menu.
    /// </summary>
    /// <param name="menu"></param>
    protected void Menu_AppendGraftParameter(ToolStripDropDown menu)
    {
      var ToolStripMenuItem = Menu_AppendItem(menu, "Graft", new EventHandler(Menu_GraftParamItemClicked), Grasshopper.Resources.Res_ContextMenu.Modifier_Graft_16x16, true, (DataMapping == GH_DataMapping.Graft));
      ToolStripMenuItem.ToolTipText = "Graft all data in this parameter";
    }
    private void Menu_GraftParamItemClicked(object sender, EventArgs e)
    {
      TriggerAutoSave(GH_AutoSaveTrigger.data_modification_event);

      var doc = OnPingDocument();
      if (doc != null)
      {
        var data_action = new GH_DataModificationAction(this);
        doc.UndoUtil.RecordEvent("Graft", data_action);
      }

      if (DataMapping == GH_DataMapping.Graft)
        DataMapping = GH_DataMapping.None;
      else
        DataMapping = GH_DataMapping.Graft;

      if (Kind == GH_ParamKind.output)
        ExpireOwner();

      ExpireSolution(true);
    }

    /// <summary>
    /// Appends the Reverse menu to an existing ToolStripDropDown menu.
    /// </summary>
    /// <param name="menu"></param>
    protected void Menu_AppendReverseParameter(ToolStripDropDown menu)
    {
      var ToolStripMenuItem = Menu_AppendItem(
        menu,
        "Reverse",
        new EventHandler(Menu_ReverseParamItemClicked),
        Grasshopper.Resources.Res_ContextMenu.Modifier_Reverse_16x16,
        true,
        Reverse);
      ToolStripMenuItem.ToolTipText = "Reverse the order of all lists in this parameter";
    }
    private void Menu_ReverseParamItemClicked(object sender, EventArgs e)
    {
      TriggerAutoSave(GH_AutoSaveTrigger.data_modification_event);

      var doc = OnPingDocument();
      if (doc != null)
      {
        var data_action = new GH_DataModificationAction(this);
        doc.UndoUtil.RecordEvent("Reverse", data_action);
      }

      Reverse = !Reverse;

      if (Kind == GH_ParamKind.output)
        ExpireOwner();

      ExpireSolution(true);
    }

    /// <summary>
    /// Appends the Simplify menu to an existing ToolStripDropDown menu.
    /// </summary>
    /// <param name="menu"></param>
    protected void Menu_AppendSimplifyParameter(ToolStripDropDown menu)
    {
      var ToolStripMenuItem = Menu_AppendItem(
        menu,
        "Simplify",
        new EventHandler(Menu_SimplifyParamItemClicked),
            Grasshopper.Resources.Res_ContextMenu.Modifier_Simplify_16x16,
        true,
        Simplify);
      ToolStripMenuItem.ToolTipText = "Simplify the data in this parameter by removing all redundant path elements";
    }
    private void Menu_SimplifyParamItemClicked(object sender, EventArgs e)
    {
      TriggerAutoSave(GH_AutoSaveTrigger.data_modification_event);

      var doc = OnPingDocument();
      if (doc != null)
      {
        var data_action = new GH_DataModificationAction(this);
        doc.UndoUtil.RecordEvent("Simplify", data_action);
      }

      Simplify = !Simplify;

      if (Kind == GH_ParamKind.output)
        ExpireOwner();

      ExpireSolution(true);
    }
    #endregion

    #region user interface definitions
    /// <summary>
    /// Forces the owner of the parameter to recalculate its value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ExpireOwner()
    {
      if (this.Attributes == null) return;

      var owner = this.Attributes.GetTopLevel.DocObject as IGH_ActiveObject;
      if (owner == null) return;

      // A floating parameter is its own top-level object; expiring it here would repeat the
      // caller's own expiry.
      if (object.ReferenceEquals(owner, this)) return; //Floating parameter.

      owner.ExpireSolution(false);
    }
    #endregion

    #region preview tools
    /// <summary>
    /// Locate all geometry inside the internal data tree and return the union bounding box.
    /// This value is lazy and cached for re-use.
    /// </summary>
    /// <returns></returns>
    protected BoundingBox Preview_ComputeClippingBox()
    {
      // The box is cached until ClearData or ComputeData resets it to Empty. An Empty box is not
      // valid, so a parameter with no previewable geometry rebuilds it on every call.
      if (m_clippingBox.IsValid)
        return m_clippingBox;

      m_clippingBox = BoundingBox.Empty;
      if (m_data.IsEmpty)
        return m_clippingBox;

      foreach (List<T> branch in m_data.Branches)
      {
        foreach (T item in branch)
        {
          if (item == null) continue;
          // Invalid items and items without preview support do not add to the bounds.
          if (!item.IsValid) continue;

          IGH_PreviewData ipd = item as IGH_PreviewData;
          if (ipd == null)
            continue;

          BoundingBox bbox = ipd.ClippingBox;
          if (bbox.IsValid)
            m_clippingBox.Union(bbox);
        }
      }

      return m_clippingBox;
    }
    /// <summary>
    /// Draws the current volatile wires data.
    /// </summary>
    /// <param name="args"></param>
    protected void Preview_DrawWires(IGH_PreviewArgs args)
    {
      //Bail on empty.
      if (m_data.IsEmpty)
        return;

      //Also bail on locked.
      if (Locked)
        return;

      GH_PreviewWireArgs wire_args = null;
      // Selection is read from the top-level object, so parameters inside a selected component
      // draw in the selected colour.
      if (this.Attributes.GetTopLevel.Selected)
        wire_args = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
      else
        wire_args = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour, args.DefaultCurveThickness);

      foreach (IList branch in m_data.Branches)
      {
        foreach (object item in branch)
        {
          if (item == null) continue;
          if (!(item is IGH_PreviewData)) continue;

          IGH_PreviewData data_item = (IGH_PreviewData)item;
          data_item.DrawViewportWires(wire_args);
        }
      }
    }
    /// <summary>
    /// Draws the current volatile mesh data.
    /// </summary>
    /// <param name="args"></param>
    protected void Preview_DrawMeshes(IGH_PreviewArgs args)
    {
      //Bail on empty.
      if (m_data.IsEmpty)
        return;

      //Also bail on locked.
      if (Locked)
        return;

      GH_PreviewMeshArgs mesh_args = null;
      if (this.Attributes.GetTopLevel.Selected)
        mesh_args = new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial_Selected, args.MeshingParameters);
      else
        mesh_args = new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial, args.MeshingParameters);

      foreach (IList branch in m_data.Branches)
      {
        foreach (object item in branch)
        {
          if (item == null) continue;
          if (!(item is IGH_PreviewData)) continue;

          IGH_PreviewData data_item = (IGH_PreviewData)item;
          data_item.DrawViewportMeshes(mesh_args);
        }
      }
    }
    /// <summary>
    /// Rendered geometry for this parameter.
    /// </summary>
    /// <param name="args"></param>
    protected void Render_AppendGeometry(GH_RenderArgs args)
    {
      //Bail on empty.
      if (m_data.IsEmpty)
        return;

      //Bail if locked.
      if (Locked)
        return;

      throw new GhNeedsApiException();
    }
    #endregion

    #region serialization
    /// <summary>
    /// Writes the parameter settings and source links.
    /// </summary>
    /// <param name="writer">Writer object to serialize into.</param>
    public override bool Write(GH_IWriter writer)
    {
      bool rc = base.Write(writer);

      // Item access is the default and is not written. Read restores item when the key is missing,
      // so absent keys mean default values.
      switch (Access)
      {
        // These numbers are part of the file format and must match the cases in Read.
        case GH_ParamAccess.list: // 1
          writer.SetInt32("Access", 1);
          break;
        case GH_ParamAccess.tree: // 2
          writer.SetInt32("Access", 2);
          break;
      }

      switch (DataMapping)
      {
        case GH_DataMapping.Flatten: // 1
          writer.SetInt32("Mapping", 1);
          break;
        case GH_DataMapping.Graft: // 2
          writer.SetInt32("Mapping", 2);
          break;
      }

      // Don't cascade serialize default items.
      if (Reverse) writer.SetBoolean("ReverseData", true);
      if (Simplify) writer.SetBoolean("SimplifyData", true);
      // Optional is always written, unlike Reverse and Simplify.
      writer.SetBoolean("Optional", Optional);

      switch (WireDisplay)
      {
        case GH_ParamWireDisplay.faint: // 1
          writer.SetInt32("WireDisplay", 1);
          break;
        case GH_ParamWireDisplay.hidden: // 2:
          writer.SetInt32("WireDisplay", 2);
          break;
      }

      // Only source guids are stored; Read turns them into proxies that RelinkProxySources
      // resolves later.
      writer.SetInt32("SourceCount", SourceCount);
      for (int i = 0; i < SourceCount; i++)
        writer.SetGuid("Source", i, Sources[i].InstanceGuid);

      return rc;
    }

    /// <summary>
    /// Reads the parameter settings and source links.
    /// </summary>
    /// <param name="reader">Reader object to deserialize from.</param>
    public override bool Read(GH_IReader reader)
    {
      bool rc = base.Read(reader);

      // Set all fields to defaults.
      m_access = GH_ParamAccess.item;
      m_mapping = GH_DataMapping.None;
      m_display = GH_ParamWireDisplay.@default;
      m_reverse = false;
      m_simplify = false;

      // An older boolean "Flat" key takes priority over "Mapping" when both are present.
      if (reader.ItemExists("Flat"))
      {
        // For old files
        if (reader.GetBoolean("Flat"))
          m_mapping = GH_DataMapping.Flatten;
      }
      else
      {
        int iMapping = 0;
        if (reader.TryGetInt32("Mapping", ref iMapping))
        {
          // Mapping values other than Flatten or Graft leave the mapping at None without a
          // message.
          switch ((GH_DataMapping)iMapping)
          {
            case GH_DataMapping.Flatten: // 1
              m_mapping = GH_DataMapping.Flatten;
              break;
            case GH_DataMapping.Graft:
              m_mapping = GH_DataMapping.Graft;
              break;
          }
        }
      }

      reader.TryGetBoolean("ReverseData", ref m_reverse);
      reader.TryGetBoolean("SimplifyData", ref m_simplify);
      reader.TryGetBoolean("Optional", ref m_optional);

      int iWireDisplay = 0;
      if (reader.TryGetInt32("WireDisplay", ref iWireDisplay))
      {
        switch ((GH_ParamWireDisplay)iWireDisplay)
        {
          case GH_ParamWireDisplay.faint: // 1
            m_display = GH_ParamWireDisplay.faint;
            break;
          case GH_ParamWireDisplay.hidden: // 2
            m_display = GH_ParamWireDisplay.hidden;
            break;
        }
      }

      if (reader.ItemExists("Access"))
      {
        switch (reader.GetInt32("Access"))
        {
          case 1:
            m_access = GH_ParamAccess.list;
            break;
          case 2:
            m_access = GH_ParamAccess.tree;
            break;
          default:
            // Unknown access values keep item access and add an error to the reader log.
            reader.AddMessage(string.Format("Unknown Parameter Access flag: {0}. Value set to default.", reader.GetInt32("Access")), GH_Message_Type.error);
            break;
        }
      }
      else if (reader.ItemExists("List"))
      {
        // Older files store list access as a boolean flag.
        if (reader.GetBoolean("List"))
          m_access = GH_ParamAccess.list;
      }

      // Existing wires are dropped before the proxies are added, so reading into a live parameter
      // does not merge old and new sources.
      RemoveAllSources();
      int SourceCount = reader.GetInt32("SourceCount");
      for (int i = 0; i < SourceCount; i++)
      {
        Guid sourceId = reader.GetGuid("Source", i);
        GH_ProxyParameter proxy = new GH_ProxyParameter(sourceId);
        // The proxy pivot is set only as a placeholder position at the origin.
        proxy.Attributes.Pivot = new PointF(0.0f, 0.0f);
        // AddSource ignores duplicates by reference. Every proxy is a new object, so repeated
        // guids in the file still each produce a proxy.
        AddSource(proxy);
      }

      return rc;
    }
    #endregion
  }
}
