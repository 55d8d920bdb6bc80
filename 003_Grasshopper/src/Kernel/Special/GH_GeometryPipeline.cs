/*
 * Pulls geometry from the active Rhino document into a parameter, filtered by object type,
 * wildcard layer and name patterns, and locked/hidden flags. Matches can optionally be sorted into
 * tree branches by layer and/or type. CollectVolatileData_Custom enumerates objects, converts
 * them, and records their IDs and a combined bounding box. While the parameter is unlocked and in
 * a document, it listens to Rhino events. Object events only raise the m_expired flag when a
 * relevant object changes, and the actual recompute waits for the end of an undo record. Layer
 * changes and document opens expire at once. The filters are edited through the context menu,
 * where each edit records undo and expires, and are persisted by Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.Kernel.Geometry;

using GH_IO.Serialization;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;




namespace Grasshopper.Kernel.Special
{
  public class GH_GeometryPipeline : GH_Param<IGH_GeometricGoo>, IGH_PreviewObject
  {
    #region constants
    /// <summary>
    /// Every type the pipeline can pull; the TypeFilter setter masks any assigned value with this
    /// set.
    /// </summary>
    const ObjectType TotalFilter =
      ObjectType.Point | ObjectType.Curve | ObjectType.Surface |
      ObjectType.Brep  | ObjectType.Mesh  | ObjectType.Extrusion;
    const ObjectType BlankFilter = 0;
    #endregion
    #region members
    /// <summary>
    /// Has no initializer, so it starts at zero and collection yields nothing until a filter is
    /// assigned, for instance by Read or the menu.
    /// </summary>
    ObjectType m_typeFilter;
    /// <summary>
    /// Wildcard patterns matched with Visual Basic Like semantics; "*" matches any name.
    /// </summary>
    string m_layerFilter = "*";
    string m_nameFilter = "*";
    bool m_includeLocked = true;
    bool m_includeHidden = true;
    bool m_groupLayer = false;
    bool m_groupType = false;
    /// <summary>
    /// True means the collected data is stale. Event handlers return early while it is set, and it
    /// is cleared only after a collection.
    /// </summary>
    bool m_expired = true;
    /// <summary>
    /// Union of the bounding boxes of everything collected, exposed as ClippingBox.
    /// </summary>
    BoundingBox m_clip;
    bool m_hidden = false;
    #endregion
    #region fields
    /// <summary>
    /// IDs from the last collection. IsRelevantObject treats them as relevant, so changes to
    /// objects that were collected still mark the data stale.
    /// </summary>
    List<Guid> m_idCache = new List<Guid>();
    #endregion


    /// <summary>
    /// Initializes a new instance of the <see cref="GH_GeometryPipeline"/> class.
    /// </summary>
    public GH_GeometryPipeline()
      : base(new GH_InstanceDescription("Geometry Pipeline", "Pipeline", "Defines a geometry pipeline from Rhino to Grasshopper", "Params", "Geometry"))
    {
    }


    /// <summary>
    /// Create a new Geometry Pipeline attributes object.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new GH_GeometryPipelineAttributes(this);
    }

    /// <summary>
    /// Gets Geometry pipeline icon in 24px format.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Grasshopper.Resources.Res_ObjectIcons.Param_GeometryPipeline_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.septenary | GH_Exposure.dropdown;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{B341E2E5-C4B3-49a3-B3A4-B4E6E2054516}");
      }
    }



    /// <summary>
    /// Gets or sets the Layer Filter expression.
    /// </summary>
    public string LayerFilter
    {
      get { return m_layerFilter; }
      set
      {
        // A null pattern is stored as an empty string.
        if (value == null) value = string.Empty;
        m_layerFilter = value;
      }
    }

    /// <summary>
    /// Gets or sets the Name Filter expression.
    /// </summary>
    public string NameFilter
    {
      get { return m_nameFilter; }
      set
      {
        if (value == null) value = string.Empty;
        m_nameFilter = value;
      }
    }

    /// <summary>
    /// Gets or sets the object type filter.
    /// NOTE: This will filter out text, instances and hatches as well.
    /// </summary>
    public ObjectType TypeFilter
    {
      get { return m_typeFilter; }
      set
      {
        // Bits outside TotalFilter are dropped, and Surface and Extrusion always follow Brep. For
        // example, Point|Surface becomes Point, and Brep becomes Brep|Surface|Extrusion.
        m_typeFilter = value & TotalFilter;
        if ((m_typeFilter & ObjectType.Brep) == ObjectType.Brep) m_typeFilter |= ObjectType.Surface;
        else m_typeFilter &= ~ObjectType.Surface;
        if ((m_typeFilter & ObjectType.Brep) == ObjectType.Brep) m_typeFilter |= ObjectType.Extrusion;
        else m_typeFilter &= ~ObjectType.Extrusion;
      }
    }


    /// <summary>
    /// Gets or sets the locked object filter.
    /// </summary>
    public bool IncludeLocked
    {
      get { return m_includeLocked; }
      set
      {
        m_includeLocked = value;
      }
    }

    /// <summary>
    /// Gets or sets the hidden object filter.
    /// </summary>
    public bool IncludeHidden
    {
      get { return m_includeHidden; }
      set
      {
        m_includeHidden = value;
      }
    }


    public bool GroupByLayer
    {
      get { return m_groupLayer; }
      set { m_groupLayer = value; }
    }

    public bool GroupByType
    {
      get { return m_groupType; }
      set { m_groupType = value; }
    }



    public override string TypeName
    {
      get { return "Geometry"; }
    }


    /// <summary>
    /// Deserialize a new instance of type T.
    /// </summary>
    /// <returns>A new instance of type T.</returns>
    protected override IGH_GeometricGoo InstantiateT()
    {
      return new GH_GeometricGooWrapper();
    }



    public override void ExpireSolution(bool recompute)
    {
      // Marks the data stale so the event handlers stop checking until the next collection clears
      // the flag.
      m_expired = true;
      base.ExpireSolution(recompute);
    }



    /// <summary>
    /// This method collects data from the current Rhino document according to
    /// the filter settings.
    /// </summary>
    protected override void CollectVolatileData_Custom()
    {
      // The clip box and ID cache are rebuilt from scratch on every collection.
      m_clip = BoundingBox.Empty;
      m_idCache.Clear();

      // An empty type filter produces no data but counts as an up-to-date collection.
      if (m_typeFilter == ObjectType.None)
      {
        m_expired = false;
        return;
      }

      RhinoDoc doc = Instances.ActiveRhinoDoc;
      // Without an active Rhino document, nothing is collected and m_expired is left unchanged.
      if (doc == null) return;

      ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings();
      settings.ActiveObjects = true;
      settings.LockedObjects = this.IncludeLocked;
      settings.HiddenObjects = this.IncludeHidden;
      settings.IncludeGrips = false;
      settings.IncludeLights = false;
      settings.IncludePhantoms = false;
      settings.ObjectTypeFilter = this.TypeFilter;

      var objs = doc.Objects.GetObjectList(settings);

      List<IGH_GeometricGoo> geo = new List<IGH_GeometricGoo>();
      List<ObjectAttributes> atts = new List<ObjectAttributes>();

      // Maps a layer index to its object count; only the keys' sorted order is used later, to
      // number the layer branches.
      SortedList<int, int> layers = new SortedList<int, int>();
      
      //Step 1 - select relevant objects, prepare for ordering
      foreach (RhinoObject x in objs)
      {
        //Check name/type/layer
        if (!IsRelevantObject(x)) continue;
        // Objects that cannot be converted are skipped entirely, so they are not cached and do not
        // widen the clip box.
        IGH_GeometricGoo g = GH_Convert.ToGeometricGoo(x.Id);
        if (g == null) continue;

        geo.Add(g);
        atts.Add(x.Attributes);
        m_idCache.Add(x.Id);
        m_clip.Union(g.Boundingbox);

        //Group by layer
        if (GroupByLayer)
        {
          if (layers.ContainsKey(x.Attributes.LayerIndex))
            layers[x.Attributes.LayerIndex]++;
          else
            layers.Add(x.Attributes.LayerIndex, 1);
        }

      }

      //Step 2 - sort into groups if necessary.
      GH_Structure<IGH_GeometricGoo> data = new GH_Structure<IGH_GeometricGoo>();
      for (int i = 0; i < geo.Count; i++)
      {
        GH_Path p = new GH_Path(0);

        //By layer.
        if (GroupByLayer)
        {
          // The rank of the layer index among the layers in use. For example, objects on layers 3
          // and 7 land in branches {0;0} and {0;1}.
          int l = layers.IndexOfKey(atts[i].LayerIndex);
          p = p.AppendElement(l);
        }
        //By type.
        if (GroupByType)
        {
          IGH_GeometricGoo g = geo[i];
          // Type branches: points 0, curves 1, surfaces and breps 2, meshes 3, anything else 4.
          // Combined with layer grouping, a curve on the second layer goes to {0;1;1}.
          if (g is GH_Point) p = p.AppendElement(0);
          else if (g is GH_Curve) p = p.AppendElement(1);
          else if ((g is GH_Surface) || (g is GH_Brep)) p = p.AppendElement(2);
          else if (g is GH_Mesh) p = p.AppendElement(3);
          else p = p.AppendElement(4);
        }

        data.Append(geo[i], p);
      }

      m_expired = false;
      // The freshly built tree replaces any previous volatile data.
      m_data.Clear();
      m_data.MergeStructure(data);
    }

    public override bool Locked
    {
      get { return base.Locked; }
      set
      {
        if (base.Locked == value) return;
        // Handlers are attached or detached before the base state flips; an unchanged value does
        // nothing.
        if (value) RemoveHandlers(); else AddHandlers();
        base.Locked = value;
      }
    }

    public override void AddedToDocument(GH_Document document)
    {
      // Subscribes to Rhino events only when unlocked.
      if (Locked)
        RemoveHandlers();
      else
        AddHandlers();
    }
    public override void RemovedFromDocument(GH_Document document)
    {
      RemoveHandlers();
    }
    public override void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
    {
      // Closing, unloading or locking always detaches. Opening, loading or unlocking reattaches,
      // but only if the parameter is not locked.
      switch (context)
      {
        case GH_DocumentContext.Close:
        case GH_DocumentContext.Unloaded:
        case GH_DocumentContext.Lock:
          RemoveHandlers();
          break;

        case GH_DocumentContext.Open:
        case GH_DocumentContext.Loaded:
        case GH_DocumentContext.Unlock:
          if (Locked)
            RemoveHandlers();
          else
            AddHandlers();
          break;
      }
    }



    private void AddHandlers()
    {
      // Detaching first keeps repeated calls from subscribing the same handler twice.
      RemoveHandlers();

      RhinoDoc.EndOpenDocument += OnEndOpenDocument;
      Command.UndoRedo += OnUndoRedo;

      RhinoDoc.AddRhinoObject += OnObjectAdded;
      RhinoDoc.DeleteRhinoObject += OnObjectDeleted;
      RhinoDoc.UndeleteRhinoObject += OnObjectUndeleted;
      RhinoDoc.ModifyObjectAttributes += OnObjectAttributesChanged;

      RhinoDoc.LayerTableEvent += OnLayerChanged;
    }

    private void RemoveHandlers()
    {
      RhinoDoc.EndOpenDocument -= OnEndOpenDocument;
      Command.UndoRedo -= OnUndoRedo;

      RhinoDoc.AddRhinoObject -= OnObjectAdded;
      RhinoDoc.DeleteRhinoObject -= OnObjectDeleted;
      RhinoDoc.UndeleteRhinoObject -= OnObjectUndeleted;
      RhinoDoc.ModifyObjectAttributes -= OnObjectAttributesChanged;

      RhinoDoc.LayerTableEvent -= OnLayerChanged;
    }


    #region ping handlers

    private void OnEndOpenDocument(object sender, DocumentOpenEventArgs e)
    {
      // Reference and merge opens are ignored; only a full document open triggers a recompute.
      if (e.Reference) return;
      if (e.Merge) return;

      ExpireSolution(true);
    }


    private void OnUndoRedo(object sender, UndoRedoEventArgs e)
    {
      // Deferred recompute: object events only raise the flag, and the solution is expired once an
      // undo record ends or a redo finishes. This is skipped while a solution is running.
      if (e.IsEndRecording || e.IsEndRedo)
      {
        if (m_expired)
        {
          GH_Document doc = OnPingDocument();
          if (doc == null) return;
          if (doc.SolutionState == GH_ProcessStep.Process) return;
          ExpireSolution(true);
        }
      }
    }
    private void OnObjectAttributesChanged(object sender, RhinoModifyObjectAttributesEventArgs e)
    {
      // The object is looked up by the ID in its new attributes, and the change counts only if it
      // is relevant.
      if (m_expired) return;

      RhinoDoc doc = Instances.ActiveRhinoDoc;
      if (doc == null) return;
      RhinoObject ob = doc.Objects.Find(e.NewAttributes.ObjectId);
      if (ob == null) return;
      if (IsRelevantObject(ob))
      {
        m_expired = true;
      }
    }
    private void OnObjectAdded(object sender, RhinoObjectEventArgs e)
    {
      if (m_expired) return;
      // Adds, deletes and undeletes of relevant objects only flag the data as stale; OnUndoRedo
      // performs the recompute.
      if (IsRelevantObject(e.TheObject))
      {
        m_expired = true;
      }
    }
    private void OnObjectDeleted(object sender, RhinoObjectEventArgs e)
    {
      if (m_expired) return;
      if (IsRelevantObject(e.TheObject))
      {
        m_expired = true;
      }
    }
    private void OnObjectUndeleted(object sender, RhinoObjectEventArgs e)
    {
      if (m_expired) return;
      if (IsRelevantObject(e.TheObject))
      {
        m_expired = true;
      }
    }

    private void OnLayerChanged(object sender, LayerTableEventArgs e)
    {
      if (m_expired) return;

      // Only modifications matter. A lock or visibility change counts only when that category is
      // excluded, and a rename counts only when it crosses the layer pattern in either direction.
      if (e.EventType == LayerTableEventType.Modified)
      {
        if (!IncludeLocked && e.OldState.IsLocked != e.NewState.IsLocked)
        {
          ExpireSolution(true);
          return;
        }
        if (!IncludeHidden && e.OldState.IsVisible != e.NewState.IsVisible)
        {
          ExpireSolution(true);
          return;
        }
        bool oldMatch = Microsoft.VisualBasic.CompilerServices.Operators.LikeString(e.OldState.Name, this.LayerFilter, Microsoft.VisualBasic.CompareMethod.Binary);
        bool newMatch = Microsoft.VisualBasic.CompilerServices.Operators.LikeString(e.NewState.Name, this.LayerFilter, Microsoft.VisualBasic.CompareMethod.Binary);
        if (oldMatch ^ newMatch)
        {
          ExpireSolution(true);
          return;
        }
      }
    }

    private bool IsRelevantObject(RhinoObject obj)
    {
      // Previously collected objects are always relevant, even if they no longer pass the filters.
      if (m_idCache.Contains(obj.Id)) return true;

      // The object's type must lie wholly within the filter. With Curve|Mesh, a Curve passes,
      // while a Brep gives zero and fails.
      if ((obj.ObjectType & TypeFilter) != obj.ObjectType) return false;

      //check name
      bool name_match = Microsoft.VisualBasic.CompilerServices.Operators.LikeString(obj.Attributes.Name, this.NameFilter, Microsoft.VisualBasic.CompareMethod.Binary);
      if (!name_match) return false;

      //check layer
      RhinoDoc f = obj.Document;
      if (f == null) return false;
      // The layer is taken from the object's own document by its layer index.
      Layer l = f.Layers[obj.Attributes.LayerIndex];
      bool layer_match = Microsoft.VisualBasic.CompilerServices.Operators.LikeString(l.Name, this.LayerFilter, Microsoft.VisualBasic.CompareMethod.Binary);
      if (!layer_match) return false;

      return true;
    }

    #endregion

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      var tsi1 = Menu_AppendItem(menu, "Layer Filter");
      // The filter text boxes commit only through their key handlers, when Enter is pressed.
      Menu_AppendTextItem(tsi1.DropDown, this.LayerFilter, LayerFilterMenuKeyDown, null, true, -1, true);

      var tsi2 = Menu_AppendItem(menu, "Name Filter");
      Menu_AppendTextItem(tsi2.DropDown, this.NameFilter, NameFilterMenuKeyDown, null, true, -1, true);

      Menu_AppendItem(menu, "Points", PointTypeFilterClicked, true, (this.TypeFilter & ObjectType.Point) == ObjectType.Point);
      Menu_AppendItem(menu, "Curves", CurveTypeFilterClicked, true, (this.TypeFilter & ObjectType.Curve) == ObjectType.Curve);
      Menu_AppendItem(menu, "Breps", BrepTypeFilterClicked, true, (this.TypeFilter & ObjectType.Brep) == ObjectType.Brep);
      Menu_AppendItem(menu, "Meshes", MeshTypeFilterClicked, true, (this.TypeFilter & ObjectType.Mesh) == ObjectType.Mesh);

      Menu_AppendSeparator(menu);

      Menu_AppendItem(menu, "Include Locked Objects", LockedFilterClicked, true, this.IncludeLocked);
      Menu_AppendItem(menu, "Include Hidden Objects", HiddenFilterClicked, true, this.IncludeHidden);

      Menu_AppendSeparator(menu);

      var tsi3 = Menu_AppendItem(menu, "Group by Layer", GroupLayerClicked, true, GroupByLayer);
      var tsi4 = Menu_AppendItem(menu, "Group by Type", GroupTypeClicked, true, GroupByType);
    }

    /// <summary>
    /// Each toggle records undo before the change and then expires with recompute.
    /// </summary>
    private void LockedFilterClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Locked Filter Toggle");
      IncludeLocked = !IncludeLocked;
      m_expired = true;
      ExpireSolution(true);
    }
    private void HiddenFilterClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Hidden Filter Toggle");
      IncludeHidden = !IncludeHidden;
      m_expired = true;
      ExpireSolution(true);
    }

    /// <summary>
    /// Other keys are ignored, so the typed text is applied only on Enter.
    /// </summary>
    private void LayerFilterMenuKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Enter:
          RecordUndoEvent("Layer Filter");
          LayerFilter = sender.Text;
          m_expired = true;
          ExpireSolution(true);
          break;
      }
    }
    private void NameFilterMenuKeyDown(GH_MenuTextBox sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Enter:
          RecordUndoEvent("Name Filter");
          NameFilter = sender.Text;
          m_expired = true;
          ExpireSolution(true);
          break;
      }
    }

    private void PointTypeFilterClicked(object sender, EventArgs e)
    {
      ToggleTypeFilter(ObjectType.Point);
    }
    private void CurveTypeFilterClicked(object sender, EventArgs e)
    {
      ToggleTypeFilter(ObjectType.Curve);
    }
    private void BrepTypeFilterClicked(object sender, EventArgs e)
    {
      ToggleTypeFilter(ObjectType.Brep);
    }
    private void MeshTypeFilterClicked(object sender, EventArgs e)
    {
      ToggleTypeFilter(ObjectType.Mesh);
    }

    private void GroupLayerClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Group By Layer");
      // Grouping changes reshape the tree only; ExpireSolution itself raises the flag.
      GroupByLayer = !GroupByLayer;

      ExpireSolution(true);
    }
    private void GroupTypeClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Group By Type");
      GroupByType = !GroupByType;

      ExpireSolution(true);
    }

    public void ToggleTypeFilter(ObjectType filter)
    {
      RecordUndoEvent("Type Filter");
      // A filter whose bits are all set is cleared, otherwise it is added, and the setter then
      // re-links Surface and Extrusion to Brep. For example, toggling Brep on
      // Point|Brep|Surface|Extrusion yields Point.
      if ((TypeFilter & filter) == filter)
        TypeFilter = TypeFilter & (~filter);
      else
        TypeFilter = TypeFilter | filter;

      m_expired = true;
      ExpireSolution(true);
    }

    #region IGH_PreviewObject Members

    /// <summary>
    /// Reflects the last collection only; it is reset at the start of each collection.
    /// </summary>
    public BoundingBox ClippingBox
    {
      get { return m_clip; }
    }

    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      Preview_DrawMeshes(args);
    }

    public void DrawViewportWires(IGH_PreviewArgs args)
    {
      Preview_DrawWires(args);
    }

    public bool Hidden
    {
      get { return m_hidden; }
      set { m_hidden = value; }
    }

    public bool IsPreviewCapable
    {
      get { return true; }
    }

    #endregion

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetString("LayerFilter", this.LayerFilter);
      writer.SetString("NameFilter", this.NameFilter);
      // The type filter is stored as its integer value.
      writer.SetInt32("TypeFilter", Convert.ToInt32(this.TypeFilter));
      writer.SetBoolean("IncludeLocked", this.IncludeLocked);
      writer.SetBoolean("IncludeHidden", this.IncludeHidden);
      writer.SetBoolean("GroupByLayer", this.GroupByLayer);
      writer.SetBoolean("GroupByType", this.GroupByType);

      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Defaults are set first so that any key missing from the file keeps its default value.
      this.LayerFilter = "*";
      this.NameFilter = "*";
      this.TypeFilter = GH_GeometryPipeline.TotalFilter;
      this.IncludeLocked = true;
      this.IncludeHidden = true;
      this.GroupByLayer = false;
      this.GroupByType = false;

      // These read straight into the fields through ref, so they bypass the property setters.
      reader.TryGetString("LayerFilter", ref this.m_layerFilter);
      reader.TryGetString("NameFilter", ref this.m_nameFilter);
      reader.TryGetBoolean("IncludeLocked", ref this.m_includeLocked);
      reader.TryGetBoolean("IncludeHidden", ref this.m_includeHidden);
      reader.TryGetBoolean("GroupByLayer", ref this.m_groupLayer);
      reader.TryGetBoolean("GroupByType", ref this.m_groupType);

      // The type filter goes through the setter so that masking and the Brep linkage are applied;
      // if the key is absent, TotalFilter from the line above stands.
      Int32 typeFilter = Convert.ToInt32(GH_GeometryPipeline.TotalFilter);
      if (reader.TryGetInt32("TypeFilter", ref typeFilter))
      {
        UInt32 typeBits = Convert.ToUInt32(typeFilter);
        this.TypeFilter = (ObjectType)typeBits;
      }

      return base.Read(reader);
    }

  }
}
