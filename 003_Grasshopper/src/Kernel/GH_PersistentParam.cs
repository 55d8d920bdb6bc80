/*
 * Keeps a user-set ("persistent") data tree for a typed parameter next to the volatile data it
 * inherits from GH_Param. Setters append to or replace that tree, usually record an undo entry
 * first, then raise a PersistentData change event and expire the solution. When the solution
 * collects data, CollectVolatileData_Custom copies a duplicate of the persistent tree into m_data
 * whenever it is non-empty. Context-menu handlers let the user prompt for one or many values, edit
 * the collection in a dialog, clear it, internalise it or extract it into a new parameter. Write
 * and Read store and restore the tree through GH_IO archives.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Data;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Describes an "almost" abstract class capable of serving as the basis for every
  /// parameter that supports persistent values.
  /// </summary>
  public abstract class GH_PersistentParam<T> : GH_Param<T>
    where T : class, IGH_Goo
  {
    #region constants and fields
    /// <summary>
    /// Backing store for PersistentData. It is copied into the volatile data during collection and
    /// is the only data Write serialises; most SetPersistentData overloads append to it rather than
    /// replacing it.
    /// </summary>
    private GH_Structure<T> m_dataPersistent = new GH_Structure<T>();
    #endregion
    #region constructors
    /// <summary>
    /// Initializes a new instance of the GH_Param class.
    /// </summary>
    /// <param name="nTag"></param>
    protected GH_PersistentParam(GH_InstanceDescription nTag)
      : base(nTag)
    {
    }
    /// <summary>
    /// Initializes a new instance of the GH_Param class. This also sets the parameter access.
    /// </summary>
    /// <param name="nTag"></param>
    /// <param name="bIsListParam"></param>
    [Obsolete("This constructor is Obsolete and will be removed in future versions of Grasshopper.")]
    protected GH_PersistentParam(GH_InstanceDescription nTag, bool bIsListParam)
      : base(nTag)
    {
      Access = Grasshopper.Utility.TernaryIf(bIsListParam, GH_ParamAccess.list, GH_ParamAccess.item);
    }
    /// <summary>
    /// Wraps the five strings into a GH_InstanceDescription and hands it to the base constructor.
    /// </summary>
    protected GH_PersistentParam(string name, string nickname, string description, string category, string subcategory)
      : base(new GH_InstanceDescription(name, nickname, description, category, subcategory))
    {
    }
    #endregion

    /// <summary>
    /// Prompts the user for a single value.
    /// </summary>
    protected abstract GH_GetterResult Prompt_Singular(ref T value);
    /// <summary>
    /// Prompts the user for multiple values.
    /// </summary>
    protected abstract GH_GetterResult Prompt_Plural(ref List<T> values);
    
    /// <summary>
    /// Appends one indexable source to the local data collection.
    /// </summary>
    /// <param name="data">The Object to append. You may also specify a Null Object.</param>
    [Obsolete("This method has been superceded by SetPersistenData overloads")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool AddPersistentData(object data)
    {
      // A null argument, or a value that Cast_Object turns into null, returns false and changes
      // nothing; otherwise the value goes through SetPersistentData(T), which appends it and
      // records undo.
      if (data == null) return false;

      T realData = Cast_Object(data);
      if (realData == null) return false;

      SetPersistentData(realData);
      return true;
    }
    //and this one is for C# scripting.
    [Obsolete("This method has been superceded by SetPersistenData overloads")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool AddPersistentData(T data)
    {
      // Unlike SetPersistentData(T), this appends without recording an undo entry, and it expires
      // the solution before raising the change event.
      if (data == null) return false; //Not allowing Nothings is a constructive decision.
      PersistentData.Append(data);
      ExpireSolution(false);
      OnObjectChanged(GH_ObjectEventType.PersistentData);
      return true;
    }

    /// <summary>
    /// Sets persistent data, overwriting whatever is already available. This function ensures
    /// that all arrays found in the "values" collection are dissolved. This function is fully typed
    /// and thus safe against improper input.
    /// </summary>
    /// <param name="values">Values of the appropriate type.</param>
    public void SetPersistentData(params object[] values)
    {
      // Flattens one level before delegating. A null becomes a null entry, an Array adds each of
      // its elements after casting, and anything else is cast. For example ("a", [1, 2], null)
      // yields four entries; the IEnumerable overload then drops the null ones.
      if (values == null) return;          //Don't allow improper input.
      if (values.Length == 0) return;      //Don't waste our time.

      List<T> mixed = new List<T>(values.Length);
      foreach (object obj in values)
      {
        if (obj == null)
          mixed.Add(default(T));
        else if (obj is Array)
        {
          Array narr = (Array)obj;
          foreach (object elem in narr)
            mixed.Add(Cast_Object(elem));
        }
        else
          mixed.Add(Cast_Object(obj));
      }//End foreach (object obj)

      //Assign the Persistent Data.
      SetPersistentData(mixed);
    }
    /// <summary>
    /// A null item returns before any undo record, so nothing changes. A non-null item is labelled
    /// "Set " plus its TypeName in the undo history and appended after the existing data; callers
    /// that want replacement clear the data first.
    /// </summary>
    public void SetPersistentData(T item)
    {
      if (item == null) return;

      string dummyName = "Data";
      if (item != null) dummyName = item.TypeName;
      RecordPersistentDataEvent("Set " + dummyName);

      if (item != null)
        PersistentData.Append(item);
      OnObjectChanged(GH_ObjectEventType.PersistentData);
      ExpireSolution(false);
    }
    /// <summary>
    /// Nulls are filtered out first, and if none remain the method returns without recording undo.
    /// The undo label uses the plural of the first kept item's TypeName. The items are appended to
    /// the existing tree, not substituted for it.
    /// </summary>
    public void SetPersistentData(IEnumerable<T> items)
    {
      if (items == null) return;

      //Gather non-null items.
      List<T> true_items = new List<T>();
      if (items != null)
      {
        foreach (T item in items)
        {
          if (item == null) continue;
          true_items.Add(item);
        }
      }
      if (true_items.Count == 0) return;


      //Register with the undo server.
      string typeName = "Data";
      if (true_items.Count > 0)
      {
        //Try to do something nice about it.
        typeName = true_items[0].TypeName;
        typeName = GH_Convert.ToPlural(typeName);
      }
      RecordPersistentDataEvent("Set Multiple " + typeName);

      //Assign the Data
      PersistentData.AppendRange(true_items);
      OnObjectChanged(GH_ObjectEventType.PersistentData);
      ExpireSolution(false);
    }
    /// <summary>
    /// Unlike the other overloads this one replaces: it clears the tree, then merges a duplicate of
    /// items. The early returns skip the undo record when both the current and incoming trees are
    /// empty; an empty items with existing data still clears it.
    /// </summary>
    public void SetPersistentData(GH_Structure<T> items)
    {
      if (m_dataPersistent.IsEmpty && items == null)
        return;
      if (m_dataPersistent.IsEmpty && items.IsEmpty)
        return;

      // Labels the undo entry with the plural TypeName of the first non-null item, falling back to
      // "Data" when every item is null.
      string typeName = "Data";
      foreach (var item in items)
      {
        if (item == null) continue; //Not a name-able item.

        typeName = item.TypeName;
        typeName = GH_Convert.ToPlural(typeName);
        break;
      }
      RecordPersistentDataEvent("Set Multiple " + typeName);

      PersistentData.Clear();
      PersistentData.MergeStructure(items.Duplicate());
      OnObjectChanged(GH_ObjectEventType.PersistentData);
      ExpireSolution(false);
    }

    /// <summary>
    /// Returns the live structure, not a copy. Edits made through it record no undo and raise no
    /// events unless the caller does so, as the menu handlers below do.
    /// </summary>
    public GH_Structure<T> PersistentData
    {
      get { return m_dataPersistent; }
    }
    /// <summary>
    /// Item count taken from the structure's DataCount; used throughout to test whether persistent
    /// data exists.
    /// </summary>
    public int PersistentDataCount
    {
      get { return m_dataPersistent.DataCount; }
    }

    /// <summary>
    /// Clears all persistent data in this parameter.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Script_ClearPersistentData()
    {
      // Clears directly, with no undo record, change event or solution expiry.
      m_dataPersistent.Clear();
    }
    /// <summary>
    /// Appends a fixed collection of values to the persistent data collection.
    /// </summary>
    /// <param name="data">Values to append.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Script_AddPersistentData(List<object> data)
    {
      // A null or empty list is ignored; otherwise it goes through the params overload, so arrays
      // inside the list are flattened and nulls dropped.
      if (data == null) return;
      if (data.Count == 0) return;
      SetPersistentData(data.ToArray());
    }

    /// <summary>
    /// Override for CollectVolatileData_Custom.
    /// </summary>
    protected sealed override void CollectVolatileData_Custom()
    {
      // With no persistent data, m_data is left as it is. Otherwise the volatile tree is replaced
      // by a duplicate of the persistent tree, so later processing of m_data works on the
      // duplicate.
      if (PersistentData.IsEmpty) return;

      m_data.Clear();
      m_data.MergeStructure(m_dataPersistent.Duplicate());

    }

    /// <summary>
    /// All persistent params are strongly typed so we can respond to the DataType
    /// question definitively. All we have to do is answer whether we have data or not.
    /// </summary>
    public sealed override GH_ParamData DataType
    {
      get
      {
        // Sources take precedence: a parameter that has both wired sources and persistent data
        // reports remote. Without sources it reports local if any items exist, otherwise void.
        if (SourceCount > 0) return GH_ParamData.remote;
        if (PersistentDataCount > 0) return GH_ParamData.local;
        return GH_ParamData.@void;
      }
    }

    #region UI methods
    /// <summary>
    /// Callers invoke this before mutating, so the undo record captures the prior state. Nothing is
    /// recorded when no document is found, and an exception from the recorder is reported through
    /// Tracing.Assert and swallowed, so the edit itself still goes ahead.
    /// </summary>
    protected void RecordPersistentDataEvent(string name)
    {
      GH_Document doc = OnPingDocument();
      if (doc != null)
      {
        try
        {
          doc.UndoUtil.RecordPersistentDataEvent<T>(name, this);
        }
        catch (Exception ex)
        {
          Tracing.Assert(new Guid("{E76497B5-3E6E-4a5e-B393-4D3BCEC03D1A}"), "Persistent Data record undo recording threw an exception: " + ex.Message, ex);
        }
      }
    }
    /// <summary>
    /// Edits the structure passed in and writes the editor's result back into it only on OK. It
    /// returns false without showing anything if there is no document editor, T cannot be
    /// instantiated, or the instance emits no proxy.
    /// </summary>
    protected virtual bool Prompt_ManageCollection(GH_Structure<T> values)
    {
      GH_DocumentEditor editor = Instances.DocumentEditor;
      if(editor == null) return false;

      IGH_Goo instance = InstantiateT();
      if(instance == null) return false;

      IGH_GooProxy proxy = instance.EmitProxy();
      if(proxy == null) return false;

      //Load all referenced geometry, so we can show it.
      foreach(var goo in values)
        if(goo != null)
          if(!goo.IsValid)
          {
            // Invalid items that are referenced geometry are loaded so the editor can display
            // them; the load result is not checked.
            IGH_GeometricGoo geometry = goo as IGH_GeometricGoo;
            if(geometry != null)
              if(geometry.IsReferencedGeometry)
                geometry.LoadGeometry();
          }

      // The editor is shown modelessly, and canvas modifiers are disabled until it closes. Every
      // exit from the loop below unregisters the form, closes it and re-enables modifiers.
      GH_PersistentDataEditor pde = new GH_PersistentDataEditor();
      pde.SetData(values, instance);

      GH_WindowsFormUtil.CenterFormOnCursor(pde, true);
      pde.Show(editor);
      editor.FormShepard.RegisterForm(pde);
      editor.Canvas.ModifiersEnabled = false;

      // Waits by pumping the message queue while DialogResult is still None. OK replaces the
      // contents of values with the editor's data and returns true; any other result leaves values
      // untouched and returns false.
      while(true)
      {
        switch(pde.DialogResult)
        {
          case DialogResult.OK:
            values.Clear();
            GH_Structure<T> newvalues = pde.GetData<T>();
            values.MergeStructure(newvalues);
            editor.FormShepard.UnregisterForm(pde);
            pde.Close();
            editor.Canvas.ModifiersEnabled = true;
            return true;
          case DialogResult.None:
            System.Windows.Forms.Application.DoEvents();
            break;
          default:
            editor.FormShepard.UnregisterForm(pde);
            pde.Close();
            editor.Canvas.ModifiersEnabled = true;
            return false;
        }
      }
    }

    /// <summary>
    /// Output parameters get only the base items. For inputs, a subclass may supply custom single-
    /// or multi-value items; their Enabled flag is combined with having no sources, matching the
    /// default prompt items, which are enabled only when SourceCount is zero.
    /// </summary>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);
      if (Kind == GH_ParamKind.output) return;

      //First append "Set one" and "Set many"
      var custom1 = Menu_CustomSingleValueItem();
      if (custom1 == null)
        Menu_AppendPromptOne(menu);
      else
      {
        custom1.Enabled = custom1.Enabled && SourceCount == 0;
        menu.Items.Add(custom1);
      }

      var custom2 = Menu_CustomMultiValueItem();
      if (custom2 == null)
        Menu_AppendPromptMore(menu);
      else
      {
        custom2.Enabled = custom2.Enabled && SourceCount == 0;
        menu.Items.Add(custom2);
      }

      Menu_AppendManageCollection(menu);
      Menu_AppendSeparator(menu);

      Menu_AppendDestroyPersistent(menu);
      Menu_AppendInternaliseData(menu);
      Menu_AppendExtractParameter(menu);
    }
    /// <summary>
    /// Returning null makes AppendAdditionalMenuItems fall back to the default "Set one" prompt
    /// item; Menu_CustomMultiValueItem does the same for "Set Multiple".
    /// </summary>
    protected virtual ToolStripMenuItem Menu_CustomSingleValueItem()
    {
      return null;
    }
    protected virtual ToolStripMenuItem Menu_CustomMultiValueItem()
    {
      return null;
    }

    /// <summary>
    /// Fades the document editor out while a prompt runs; the prompt handlers call
    /// RecoverFromPrompt in a finally block, so it fades back in even if the prompt throws.
    /// </summary>
    protected virtual void PrepareForPrompt()
    {
      if (Instances.DocumentEditor != null)
        Instances.DocumentEditor.FadeOut();
    }
    protected virtual void RecoverFromPrompt()
    {
      if (Instances.DocumentEditor != null)
        Instances.DocumentEditor.FadeIn();
    }
    protected virtual void Menu_AppendPromptOne(ToolStripDropDown menu)
    {
      Menu_AppendItem(menu, String.Format("Set one {0}", TypeName), Menu_PromptSingular, (SourceCount == 0), false);
    }
    /// <summary>
    /// Only a successful prompt records undo, clears the tree and appends the new value. Exceptions
    /// are reported, not rethrown. The finally block restores the editor, clears the document
    /// reference table and expires with recompute, even after a cancel.
    /// </summary>
    private void Menu_PromptSingular(object sender, EventArgs e)
    {
      try
      {
        PrepareForPrompt();

        T temp = default(T);
        if (Prompt_Singular(ref temp) == GH_GetterResult.success)
        {
          RecordPersistentDataEvent("Change data");

          PersistentData.Clear();
          // A successful prompt that leaves temp null ends with empty persistent data.
          if (temp != null) SetPersistentData(temp);
        }
      }
      catch (Exception ex)
      {
        Tracing.Assert(
          new Guid("{F063E769-B609-4256-8C7F-18D0F6E2469C}"),
          "Prompt_Singular threw an unhandled exception:" + Environment.NewLine + ex.Message,
          ex);
      }
      finally
      {
        RecoverFromPrompt();

        GH_Document doc = OnPingDocument();
        if (doc != null) doc.ClearReferenceTable();

        ExpireSolution(true);
      }
    }

    protected virtual void Menu_AppendPromptMore(ToolStripDropDown menu)
    {
      string typeName = GH_Convert.ToPlural(TypeName);
      Menu_AppendItem(menu, "Set Multiple " + typeName, Menu_PromptPlural, (SourceCount == 0), false);
    }
    /// <summary>
    /// Same flow as Menu_PromptSingular, except the returned list is appended directly with
    /// AppendRange. Unlike SetPersistentData(IEnumerable&lt;T&gt;), null entries in it are not
    /// filtered here.
    /// </summary>
    private void Menu_PromptPlural(object sender, EventArgs e)
    {
      try
      {
        PrepareForPrompt();

        List<T> temp = null;
        if (Prompt_Plural(ref temp) == GH_GetterResult.success)
        {
          RecordPersistentDataEvent("Change data");

          PersistentData.Clear();
          if (temp != null)
          {
            PersistentData.AppendRange(temp);
            OnObjectChanged(GH_ObjectEventType.PersistentData);
          }
        }
      }
      catch (Exception ex)
      {
        Tracing.Assert(
          new Guid("{172886AE-999A-4113-B5F3-88001A203BC5}"),
          "Prompt_Plural threw an unhandled exception:" + Environment.NewLine + ex.Message,
          ex);
      }
      finally
      {
        RecoverFromPrompt();

        GH_Document doc = OnPingDocument();
        if (doc != null) doc.ClearReferenceTable();

        ExpireSolution(true);
      }
    }
    protected virtual void Menu_AppendManageCollection(ToolStripDropDown menu)
    {
      Menu_AppendItem(menu, String.Format("Manage {0} collection", this.TypeName), Menu_ManageCollection, (this.SourceCount == 0));
    }
    /// <summary>
    /// The dialog edits a duplicate, so cancelling leaves persistent data untouched and, unlike the
    /// prompt handlers, triggers no expiry. On OK the duplicate replaces the tree after an undo
    /// record is taken.
    /// </summary>
    private void Menu_ManageCollection(object sender, EventArgs e)
    {
      GH_Structure<T> temp = PersistentData.Duplicate();
      if (Prompt_ManageCollection(temp))
      {
        RecordPersistentDataEvent("Change data");
        PersistentData.Clear();
        PersistentData.MergeStructure(temp);
        OnObjectChanged(GH_ObjectEventType.PersistentData);

        GH_Document doc = OnPingDocument();
        if (doc != null) doc.ClearReferenceTable();

        ExpireSolution(true);
      }
    }

    protected virtual void Menu_AppendExtractParameter(ToolStripDropDown menu)
    {
      Menu_AppendItem(menu, "Extract parameter", Menu_ExtractParameterClicked, (this.SourceCount == 0));
    }
    /// <summary>
    /// Copies this parameter by writing it into an archive, emitting a fresh object with the same
    /// ComponentGuid and reading the archive into it, so the copy carries this parameter's stored
    /// state. The copy is then added to the document and wired in as a source, after which DataType
    /// reports remote.
    /// </summary>
    private void Menu_ExtractParameterClicked(object sender, EventArgs e)
    {
      GH_Archive archive = new GH_Archive();
      if (!archive.AppendObject(this, "Parameter"))
      {
        Tracing.Assert(new Guid("{96ACE3FC-F716-4b2e-B226-9E2D1F9DA229}"), "Parameter serialization failed.");
        return;
      }

      IGH_DocumentObject obj = null;
      obj = Instances.ComponentServer.EmitObject(ComponentGuid);
      if (obj == null) return;

      // The emitted object is assumed to be an IGH_Param; the cast throws if it is not.
      IGH_Param param = (IGH_Param)obj; //Safe assumption, if this fails something is VERY wrong.
      param.CreateAttributes();
      if (!archive.ExtractObject(param, "Parameter"))
      {
        Tracing.Assert(new Guid("{2EA6E057-E390-4fc5-B9AB-1B74A8A17625}"), "Parameter deserialization failed.");
        return;
      }

      // Gives the copy its own instance ID so it does not share this parameter's ID in the
      // document.
      param.NewInstanceGuid();
      param.Attributes.Selected = false;
      // Places the copy 120 units left of this parameter at the same height, e.g. a pivot at (300,
      // 50) puts the copy at (180, 50).
      param.Attributes.Pivot = new PointF(this.Attributes.Pivot.X - 120.0f, this.Attributes.Pivot.Y);
      param.Attributes.ExpireLayout();
      if (param.Attributes is GH_FloatingParamAttributes)
      {
        var flp = (GH_FloatingParamAttributes)param.Attributes;
        flp.PerformLayout();
      }

      GH_Document doc = OnPingDocument();
      if (doc == null)
      {
        Tracing.Assert(new Guid("{D74F80C4-CA72-4dbd-8597-450D27098F55}"), "Document could not be located.");
        return;
      }

      doc.AddObject(param, false, int.MaxValue);
      AddSource(param);
      ExpireSolution(true);
    }

    /// <summary>
    /// When ExeVersion is 4 and ComponentGuid equals one of the five GUIDs below, a disabled item
    /// with an explanatory tooltip is added and the method returns.
    /// </summary>
    protected virtual void Menu_AppendInternaliseData(ToolStripDropDown menu)
    {
      // rhinocommon version 4 returns 4 here,
      // version 5 returns 5.
      if (Rhino.RhinoApp.ExeVersion == 4)
      {
        Guid guid_DateTimePicker = new Guid("{919E146F-30AE-4aae-BE34-4D72F555E7DA}");
        Guid guid_ScriptVariableParam = new Guid("{DEAF8653-5528-4286-807C-3DE8B8DAD781}");
        Guid guid_SelectStringParam = new Guid("{1E936DF3-0EEA-4246-8549-514CB8862B7A}");
        Guid guid_RelativeItemParam = new Guid("{D5967B9F-E8EE-436b-A8AD-29FDCECF32D5}");
        Guid guid_LineParam = new Guid("{AC2BC2CB-70FB-4dd5-9C78-7E1EA97FE278}");
        if (ComponentGuid == guid_DateTimePicker ||
            ComponentGuid == guid_ScriptVariableParam ||
            ComponentGuid == guid_SelectStringParam ||
            ComponentGuid == guid_RelativeItemParam ||
            ComponentGuid == guid_LineParam)
        {
          var item1 = Menu_AppendItem(menu, "Internalise data", null, false);
          item1.ToolTipText = "This feature is not available on Rhino 4 due to many bug reports";
          return;
        }
      }

      // Data on a parameter can be internalized if that parameter has local data
      // or has a source that can expose local data.
      bool enabled = false;
      // Without sources the item is enabled only if some persistent item is referenced geometry;
      // non-geometric or already-local data leaves it disabled. With any source it is always
      // enabled.
      if (SourceCount == 0)
      {
        foreach (var goo in this.PersistentData)
        {
          if (goo == null) continue;
          var geom_goo = goo as IGH_GeometricGoo;
          if (geom_goo == null) continue;
          if (geom_goo.IsReferencedGeometry)
          {
            enabled = true;
            break;
          }
        }
      }
      else
      {
        enabled = true;
      }

      var item = Menu_AppendItem(menu, "Internalise data", Menu_InternaliseDataClicked, enabled);
      item.ToolTipText = "Make volatile data permanent and disconnect all sources";
    }
    /// <summary>
    /// Uses RecordUndoEvent rather than RecordPersistentDataEvent; the second branch also removes
    /// sources. With no sources and some persistent data, only references are stripped. Otherwise
    /// current volatile data becomes the persistent data, volatile data is cleared, references are
    /// stripped and all sources are disconnected.
    /// </summary>
    private void Menu_InternaliseDataClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Internalise Data");
      if (SourceCount == 0 && PersistentDataCount > 0)
      {
        NaughtyDestroyPersistentReferences();
        ExpireSolution(true);
      }
      else
      {
        PersistentData.Clear();
        PersistentData.MergeStructure(m_data.Duplicate());
        m_data.Clear();
        NaughtyDestroyPersistentReferences(); //Must be called after PersistentData has been cleared.
        RemoveAllSources();
        ExpireSolution(true);
      }
    }
    /// <summary>
    /// For each referenced geometric item, makes sure its geometry is loaded, loading it if needed,
    /// and then sets ReferenceID to Guid.Empty. Items whose geometry fails to load keep their
    /// reference ID.
    /// </summary>
    private void NaughtyDestroyPersistentReferences()
    {
      foreach (T data in PersistentData)
      {
        if (data == null) continue;
        if (data is IGH_GeometricGoo)
        {
          IGH_GeometricGoo geom = (IGH_GeometricGoo)(object)data;
          if (geom.IsReferencedGeometry)
          {
            if (geom.IsGeometryLoaded) geom.ReferenceID = Guid.Empty;
            else if (geom.LoadGeometry()) geom.ReferenceID = Guid.Empty;
          }
        }
      }
    }
    /// <summary>
    /// Enabled only when the persistent tree enumerates at least one item; Count() here is the LINQ
    /// extension over the structure.
    /// </summary>
    protected virtual void Menu_AppendDestroyPersistent(ToolStripDropDown menu)
    {
      ToolStripMenuItem clean = Menu_AppendItem(menu, "Clear values",
        new EventHandler(Menu_DestroyPersistentData),
        (PersistentData.Count() > 0));
    }
    /// <summary>
    /// Besides clearing the data, this clears the document reference table and expires with
    /// recompute.
    /// </summary>
    private void Menu_DestroyPersistentData(object sender, EventArgs e)
    {
      if (PersistentDataCount == 0) return; //We don't want to fire an unintended Undo event. (Causes history spam)

      RecordPersistentDataEvent("Clear data");

      PersistentData.Clear();
      OnObjectChanged(GH_ObjectEventType.PersistentData);

      //Wipe the reference based params.
      GH_Document doc = OnPingDocument();
      if (doc != null) doc.ClearReferenceTable();

      ExpireSolution(true);
    }


    /// <summary>
    /// Builds a "Set Multiple ..." item hosting a multiline editor preloaded with the current
    /// persistent tree; keystrokes in it are handled by Menu_MultiValueKeyDown.
    /// </summary>
    protected ToolStripMenuItem Menu_CreateMultilineTextEditItem()
    {
      GH_MultilineGooEditor editor = new GH_MultilineGooEditor();
      editor.SetDataTree(PersistentData);

      ToolStripMenuItem pitem = new ToolStripMenuItem("Set Multiple " + GH_Convert.ToPlural(TypeName));
      Menu_AppendCustomItem(pitem.DropDown, editor, Menu_MultiValueKeyDown);
      return pitem;
    }
    /// <summary>
    /// Return replaces the persistent tree with the editor's parsed tree after recording undo, then
    /// notifies and expires. Escape closes the menu without changes, and other keys are ignored.
    /// </summary>
    private void Menu_MultiValueKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Return:
          //The sender is the little editor and will send the appropriate Keydown events
          var editor = (sender.Control as GH_MultilineGooEditor);
          if (editor == null) return;

          //Don't forget to think about Undo Events! Freeze the previous state!
          RecordPersistentDataEvent("Set Multiple " + GH_Convert.ToPlural(TypeName));


          var data = editor.GetDataTree<T>();
          PersistentData.Clear();
          PersistentData.MergeStructure(data);
          OnObjectChanged(GH_ObjectEventType.PersistentData);

          // ModifierKeys is compared for equality, so only Shift alone or Control alone closes the
          // menu; with no modifier, or Control+Shift, it stays open for further edits.
          if ((Control.ModifierKeys == Keys.Shift) || (Control.ModifierKeys == Keys.Control)) sender.CloseEntireMenuStructure();
          ExpireSolution(true);
          break;

        case Keys.Escape:
          sender.CloseEntireMenuStructure();
          break;
      }
    }
    #endregion UI methods

    #region Persistence
    /// <summary>
    /// Base state is written first. The PersistentData chunk is created only when items exist, and
    /// the result is the base Write result.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      bool rc = base.Write(writer);

      if (PersistentDataCount > 0)
      {
        var data = writer.CreateChunk("PersistentData");
        PersistentData.Write(data);
      }

      return rc;
    }
    /// <summary>
    /// Persistent data is cleared before reading, so an archive holding neither layout leaves the
    /// parameter empty.
    /// </summary>
    public override bool Read(GH_IReader reader)
    {
      bool rc = base.Read(reader);

      PersistentData.Clear();

      // A PersistentCount item means the archive stores that many indexed "Data" chunks. Each is
      // read into a fresh instance and appended. A missing chunk is reported and skipped without
      // affecting rc, while a chunk that fails to read sets rc to false.
      if (reader.ItemExists("PersistentCount"))
      {
        //Old Format
        int branches = reader.GetInt32("PersistentCount");
        for (int i = 0; i < branches; i++)
        {
          var chunk1 = reader.FindChunk("Data", i);
          if (chunk1 == null)
          {
            reader.AddMessage("Missing persistent data entry.", GH_Message_Type.error);
            continue; //Attempt to continue.
          }

          T datum = InstantiateT();
          bool read = datum.Read(chunk1);
          if (read)
          {
            m_dataPersistent.Append(datum);
          }
          else
          {
            rc = false;
            reader.AddMessage("Persistent data deserialization failed.", GH_Message_Type.error);
          }
        }
      }
      else
      {
        //New format
        var chunk2 = reader.FindChunk("PersistentData");
        // Otherwise the whole tree is restored from the single PersistentData chunk written by
        // Write.
        if (chunk2 != null)
        {
          PersistentData.Read(chunk2);
        }
      }

      return rc;
    }
    #endregion Persistence
  }
}
