/*
 * Keeps the state behind a box-editing panel for one Rhino document, found again each time through
 * its runtime serial number. Document, command, selection and view events feed a list of tracked
 * object ids; selection changes are buffered and handled a moment later by one-shot UI timers that
 * then refresh the dialog. CalculateBoundingBox fills eight corner points plus a pivot, either for
 * the whole selection or for each object in local mode. CalculateTransform combines the dialog's
 * size or scale, move and rotate transforms from those points. TransformObjects hands the results
 * to ApplyBoxEditCommand and runs it. Panel settings are stored as strings in the document, in a
 * section keyed by the plug-in id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.UI;

namespace Commands.Commands
{
  class BoxEditViewModel : ViewModel
  {
    /// <summary>
    /// Compared against the integer PivotMode setting: 1 makes the gumball origin the pivot when a
    /// gumball plane is known, and 2 uses a block's insertion point; any other value falls back to
    /// the per-axis box pivot.
    /// </summary>
    public enum EPivotMode : int
    {
      MdBbox = 0,
      MdGumball = 1,
      MdBlockInsertionPoint = 2
    }

    /// <summary>
    /// Each value's integer is also its slot in m_timers and its case in OnTimer, so the five
    /// values must stay in step with that array's length of five.
    /// </summary>
    public enum TimerType : int
    {
      AddCacheTimer,
      RemoveCacheTimer,
      UpdateControlsTimer,
      FindSelectedTimer,
      UpdateDisableTimer
    }

    /// <summary>
    /// Makes HookEvents and UnHookEvents safe to call twice without adding or removing handlers
    /// more than once.
    /// </summary>
    private bool m_events_hooked;
    /// <summary>
    /// Remembers whether drawing is wanted, so SetIntProperty and SetBoolProperty can switch
    /// drawing off and then restore the earlier state.
    /// </summary>
    private bool m_allow_draw;
    /// <summary>
    /// Set by Apply from the name of the last edited property and passed to CalculateTransform:
    /// true uses the size transform, false uses the scale transform.
    /// </summary>
    private bool m_do_size;

    BoxEditDialog Dialog { get; }

    /// <summary>
    /// Indices 0, 1 and 2 of these arrays hold the X, Y and Z values bound to the panel.
    /// </summary>
    private readonly double[] m_size = new double[3];
    private readonly double[] m_scale = new double[3];
    private readonly double[] m_pos = new double[3];
    private readonly double[] m_rot = new double[3];
    /// <summary>
    /// Per axis, 0 puts the pivot on the minimum face, 2 on the maximum face, and any other value
    /// at the midpoint (see CalculatePivotPoint).
    /// </summary>
    private readonly int[] m_pivot = new int[3];

    /// <summary>
    /// Tracked objects kept in a partly sorted order: the first m_sorted_count entries are sorted
    /// by Uuid, later entries are appended unsorted, and removed ones are marked with
    /// BoxEditObject.MaxUuid until the next sort drops them.
    /// </summary>
    private readonly List<BoxEditObject> m_list = new List<BoxEditObject>();
    /// <summary>
    /// After CalculateBoundingBox, indices 0 to 7 hold the selection box corners in world
    /// coordinates and index 8 holds the pivot.
    /// </summary>
    public Point3dList Points = new Point3dList(9);

    /// <summary>
    /// Left as Plane.Unset until UpdateGumBallPlane gets a plane from the document; UseGumBallPivot
    /// treats Unset as no gumball.
    /// </summary>
    private Plane m_gumball_plane = Plane.Unset;
    private readonly BoxEditViewDraw m_draw;
    private int m_uniform_constraint;
    /// <summary>
    /// The single transform for the whole selection, used when GetLocalMode is false; local mode
    /// stores one transform in each tracked object instead.
    /// </summary>
    public Transform Xform;

    /// <summary>
    /// World XY, or the active viewport's construction plane when CPlaneMode is set; boxes are
    /// measured in this plane's coordinates.
    /// </summary>
    private Plane m_plane;

    /// <summary>
    /// The draw object starts disabled, and Apply is subscribed last, so every later property
    /// change recomputes the transform.
    /// </summary>
    public BoxEditViewModel(BoxEditDialog dialog, uint document_serial_number)
    {
      RuntimeSerialNumber = document_serial_number;

      m_draw = new BoxEditViewDraw(this) {Enabled = false};
      Dialog = dialog;
      m_allow_draw = false;
      HookEvents();

      PropertyChanged += Apply;
    }

    private string SettingsSection
    {
      get
      {
        // The section name is the plug-in id, so all keys of this panel share one section of the
        // document's string table.
        return $"{CommandsPlugIn.ThePlugIn.Id}";
      }
    }

    public void SaveSetting<T>(string key, T value)
    {
      // Values are written with string interpolation, which formats with the current culture; the
      // matching TryParse calls also parse with the current culture. Nothing is saved when the
      // document can no longer be found.
      Document?.Strings.SetString(SettingsSection, key, $"{value}");
    }

    public bool GetSetting(string key, bool defaultValue)
    {
      // Returns defaultValue when the document is gone, the key is missing or blank, or the text
      // doesn't parse; for example a stored "True" gives true, while "yes" gives defaultValue.
      var value = Document?.Strings.GetValue(SettingsSection, key);
      if (string.IsNullOrWhiteSpace(value))
        return defaultValue;
      bool result;
      return bool.TryParse(value, out result) ? result : defaultValue;
    }

    public int GetSetting(string key, int defaultValue)
    {
      var value = Document?.Strings.GetValue(SettingsSection, key);
      if (string.IsNullOrWhiteSpace(value))
        return defaultValue;
      int result;
      return int.TryParse(value, out result) ? result : defaultValue;
    }

    public double GetSetting(string key, double defaultValue)
    {
      var value = Document?.Strings.GetValue(SettingsSection, key);
      if (string.IsNullOrWhiteSpace(value))
        return defaultValue;
      double result;
      return double.TryParse(value, out result) ? result : defaultValue;
    }

    internal void HookEvents()
    {
      // Hooking twice would make every event handler run twice.
      if (m_events_hooked) return;

      RhinoDoc.NewDocument += OnNewDocument;
      RhinoDoc.EndOpenDocument += OnEndOpenDocument;
      RhinoDoc.CloseDocument += OnCloseDocument;
      Command.BeginCommand += OnBeginCommand;
      Command.EndCommand += OnEndCommand;
      RhinoDoc.SelectObjects += OnSelectObjects;
      RhinoDoc.DeselectObjects += OnDeselectObjects;
      RhinoDoc.DeselectAllObjects += OnDeselectAllObjects;
      RhinoDoc.ModifyObjectAttributes += OnModifyObjectAttributes;
      RhinoDoc.DocumentPropertiesChanged += OnDocumentPropertiesChanged;
      RhinoView.SetActive += OnSetActiveView;
      RhinoDoc.DeleteRhinoObject += OnDeleteObject;

      // Schedules a deferred update of the dialog controls with its controls disabled, so the
      // panel starts from a known state.
      CreateEventTimer(TimerType.UpdateDisableTimer);

      m_events_hooked = true;
    }

    internal void UnHookEvents()
    {
      if (!m_events_hooked) return;

      RhinoDoc.NewDocument -= OnNewDocument;
      RhinoDoc.EndOpenDocument -= OnEndOpenDocument;
      RhinoDoc.CloseDocument -= OnCloseDocument;
      Command.BeginCommand -= OnBeginCommand;
      Command.EndCommand -= OnEndCommand;
      RhinoDoc.SelectObjects -= OnSelectObjects;
      RhinoDoc.DeselectObjects -= OnDeselectObjects;
      RhinoDoc.DeselectAllObjects -= OnDeselectAllObjects;
      RhinoDoc.ModifyObjectAttributes -= OnModifyObjectAttributes;
      RhinoDoc.DocumentPropertiesChanged -= OnDocumentPropertiesChanged;
      RhinoView.SetActive -= OnSetActiveView;
      RhinoDoc.DeleteRhinoObject -= OnDeleteObject;

      // Every pending timer is stopped and disposed here, so no deferred handler fires after the
      // events are unhooked.
      for (var i = 0; i < m_timers.Length; i++)
      {
        if (null == m_timers[i])
          continue;
        m_timers[i].Stop();
        m_timers[i].Dispose();
        m_timers[i] = null;
      }

      m_events_hooked = false;
    }

    public uint RuntimeSerialNumber { get; }

    public void UpdateGumBallPlane()
    {
      Plane plane;
      // Falls back to Plane.Unset when there is no document or it reports no gumball plane, which
      // turns off the gumball pivot.
      if (Document != null && Document.GetGumballPlane(out plane))
        m_gumball_plane = plane;
      else
        m_gumball_plane = Plane.Unset;
    }

    public bool UseGumBallPivot(out Point3d pivot)
    {
      pivot = Point3d.Unset;
      // Both conditions are needed: PivotMode 1 alone isn't enough if no gumball plane was found.
      if (PivotMode == 1 && Plane.Unset != m_gumball_plane)
      {
        pivot = m_gumball_plane.Origin;
        return true;
      }
      return false;
    }

    public RhinoDoc Document
    {
      get
      {
        // Looked up on every access, so this returns null once the document is closed; callers use
        // ?. or check for null.
        var doc = RhinoDoc.FromRuntimeSerialNumber(RuntimeSerialNumber);
        return doc;
      }
    }

    /// <summary>
    /// Set-only; the flag is kept and the draw object is switched at once.
    /// </summary>
    public bool AllowDraw
    {
      set
      {
        m_allow_draw = value;
        EnableDraw(m_allow_draw);
      }
    }

    private void Apply(object sender, PropertyChangedEventArgs e)
    {
      var prop_name = e.PropertyName;
      // Matching is by substring, so SizeX, SizeY, SizeZ and also SizeIncrement select the size
      // transform, names containing Scale select the scale transform, and any other name keeps the
      // previous choice.
      if (0 <= prop_name.IndexOf("Size", StringComparison.Ordinal))
        m_do_size = true;
      else if (0 <= prop_name.IndexOf("Scale", StringComparison.Ordinal))
        m_do_size = false;
      // Property changes raised while CalculateTransform is already running don't start a nested
      // calculation.
      if (!m_in_transform_calculation)
        CalculateTransform(m_do_size);
    }

    public void EnableDraw(bool bEnable)
    {
      // The views are redrawn even when the enabled state didn't change.
      if (m_draw.Enabled != bEnable)
        m_draw.Enabled = bEnable;
      Document?.Views?.Redraw();
    }


    public double SizeX
    {
      get { return m_size[0]; }
      set { SetProperty(value, ref m_size[0], "SizeX"); }
    }

    public double SizeY
    {
      get { return m_size[1]; }
      set { SetProperty(value, ref m_size[1], "SizeY"); }
    }

    public double SizeZ
    {
      get { return m_size[2]; }
      set { SetProperty(value, ref m_size[2], "SizeZ"); }
    }

    /// <summary>
    /// Reads the old value from the document settings, saves the new one, and raises the change
    /// only when they differ; for example, setting SizeIncrement to 1.0 with nothing stored
    /// compares against the default 1.0 and raises nothing, though the value is still saved.
    /// </summary>
    void SetDoubleProperty(string property, double value, double defaultValue)
    {
      var old_val = GetSetting(property, defaultValue);
      SaveSetting(property, value);
      if (old_val != value)
        RaisePropertyChanged(property);
    }

    /// <summary>
    /// The four increment settings are stored per document with defaults of 1.0, 0.1, 1.0 and 5.0.
    /// </summary>
    public double SizeIncrement
    {
      get { return GetSetting("SizeIncrement", 1.0); }
      set { SetDoubleProperty("SizeIncrement", value, 1.0); }
    }

    public double ScaleIncrement
    {
      get { return GetSetting("ScaleIncrement", 0.1); }
      set { SetDoubleProperty("ScaleIncrement", value, 0.1); }
    }

    public double PositionIncrement
    {
      get { return GetSetting("PositionIncrement", 1.0); }
      set { SetDoubleProperty("PositionIncrement", value, 1.0); }
    }

    public double RotationIncrement
    {
      get { return GetSetting("RotationIncrement", 5.0); }
      set { SetDoubleProperty("RotationIncrement", value, 5.0); }
    }

    public double ScaleX
    {
      get { return m_scale[0]; }
      set { SetProperty(value, ref m_scale[0], "ScaleX"); }
    }

    public double ScaleY
    {
      get { return m_scale[1]; }
      set { SetProperty(value, ref m_scale[1], "ScaleY"); }
    }

    public double ScaleZ
    {
      get { return m_scale[2]; }
      set { SetProperty(value, ref m_scale[2], "ScaleZ"); }
    }

    public double PositionX
    {
      get { return m_pos[0]; }
      set { SetProperty(value, ref m_pos[0], "PositionX"); }
    }

    public double PositionY
    {
      get { return m_pos[1]; }
      set { SetProperty(value, ref m_pos[1], "PositionY"); }
    }

    public double PositionZ
    {
      get { return m_pos[2]; }
      set { SetProperty(value, ref m_pos[2], "PositionZ"); }
    }

    public double RotationX
    {
      get { return m_rot[0]; }
      set { SetProperty(value, ref m_rot[0], "RotationX"); }
    }

    public double RotationY
    {
      get { return m_rot[1]; }
      set { SetProperty(value, ref m_rot[1], "RotationY"); }
    }

    public double RotationZ
    {
      get { return m_rot[2]; }
      set { SetProperty(value, ref m_rot[2], "RotationZ"); }
    }

    int GetIntProperty(string property)
    {
      const int default_value = 0;
      // A missing or unparsable setting reads as 0.
      return GetSetting(property, default_value);
    }

    void SetIntProperty(string property, int value)
    {
      // Drawing is switched off while the setting is saved and announced, because the announcement
      // runs Apply and so CalculateTransform; the earlier draw state is then restored.
      var draw = m_allow_draw;
      AllowDraw = false;

      const int default_value = 0;
      var old_val = GetSetting(property, default_value);
      SaveSetting(property, value);
      if (old_val != value)
        RaisePropertyChanged(property);

      AllowDraw = draw;
    }

    public int PivotX
    {
      get
      {
        // The getter reloads m_pivot from the stored setting, so any value set only in m_pivot (as
        // SetPivotLocation does) is replaced on the next read.
        m_pivot[0] = GetIntProperty("PivotX");
        return m_pivot[0];
      }
      set
      {
        // m_pivot is updated before saving, so CalculateTransform, run from the raised change,
        // already sees the new pivot choice.
        m_pivot[0] = value;
        SetIntProperty("PivotX", m_pivot[0]);
      }
    }

    public int PivotY
    {
      get
      {
        m_pivot[1] = GetIntProperty("PivotY");
        return m_pivot[1];
      }
      set
      {
        m_pivot[1] = value;
        SetIntProperty("PivotY", m_pivot[1]);
      }
    }

    public int PivotZ
    {
      get
      {
        m_pivot[2] = GetIntProperty("PivotZ");
        return m_pivot[2];
      }
      set
      {
        m_pivot[2] = value;
        SetIntProperty("PivotZ", m_pivot[2]);
      }
    }

    public int UniformConstraint
    {
      get
      {
        // Like the pivot properties, the field is refreshed from the document setting on each
        // read.
        m_uniform_constraint = GetIntProperty("UniformConstraint");
        return m_uniform_constraint;
      }
      set
      {
        m_uniform_constraint = value;
        SetIntProperty("UniformConstraint", m_uniform_constraint);
      }
    }

    void SetBoolProperty(string property, bool value)
    {
      // Same pattern as SetIntProperty: drawing is off while the setting is saved and its change
      // raised, then put back to the earlier state.
      var draw = m_allow_draw;
      AllowDraw = false;
      var old_val = GetSetting(property, false);
      SaveSetting(property, value);
      if (old_val != value)
        RaisePropertyChanged(property);
      AllowDraw = draw;
    }

    bool GetBoolProperty(string property)
    {
      // A missing or unparsable setting reads as false.
      return GetSetting(property, false);
    }

    public bool ShowBbox
    {
      get { return GetBoolProperty("ShowBbox"); }
      set
      {
        // Unlike SetBoolProperty alone, this setter turns drawing back on at the end whatever its
        // state was before.
        AllowDraw = false;
        SetBoolProperty("ShowBbox", value);
        AllowDraw = true;
      }
    }

    public int PivotMode
    {
      get { return GetIntProperty("PivotMode"); }
      set
      {
        // Drawing is turned back on afterwards whatever its earlier state was, just as in
        // ShowBbox.
        AllowDraw = false;
        SetIntProperty("PivotMode", value);
        AllowDraw = true;
      }
    }

    public bool CopyObjects
    {
      get { return GetBoolProperty("CopyObjects"); }
      set { SetBoolProperty("CopyObjects", value); }
    }

    public bool SelectCopiedObjects
    {
      get { return GetBoolProperty("SelectCopiedObjects"); }
      set { SetBoolProperty("SelectCopiedObjects", value); }
    }

    public bool IsDialogValidAndOpen()
    {
      // True only when a dialog was supplied and the panel with the dialog's PanelId is currently
      // visible.
      return Dialog != null && Panels.IsPanelVisible(BoxEditDialog.PanelId);
    }

    public void OnNewDocument(object sender, DocumentEventArgs args)
    {
      // Schedules a refresh with controls disabled, but only while the panel is open.
      if( IsDialogValidAndOpen() )
        CreateEventTimer(TimerType.UpdateDisableTimer);
    }

    public void OnEndOpenDocument(object sender, DocumentEventArgs args)
    {
      if (IsDialogValidAndOpen())
        CreateEventTimer(TimerType.UpdateDisableTimer);
    }

    public void OnCloseDocument(object sender, DocumentEventArgs args)
    {
      // The tracked list is emptied whichever document closes, since no document check is made
      // here.
      m_list.Clear();
      m_sorted_count = 0;
      CreateEventTimer(TimerType.UpdateControlsTimer);
    }

    /// <summary>
    /// While true, BeginCommand doesn't schedule the disabling refresh.
    /// </summary>
    public bool OnApply { get; set; }

    public void OnBeginCommand(object sender, CommandEventArgs args)
    {
      if (OnApply)
        return;
      CreateEventTimer(TimerType.UpdateDisableTimer);
    }

    public void OnEndCommand(object sender, CommandEventArgs args)
    {
      var stack = Command.GetCommandStack();
      // The selection is scanned again only when exactly one command is on the command stack as a
      // command ends.
      if (null != stack && 1 == stack.Length)
      {
        // find selected objects in document
        CreateEventTimer(TimerType.FindSelectedTimer);
      }
    }

    private bool ObjectSelectionEventArgsAreValid(RhinoObjectSelectionEventArgs args)
    {
      // Selection events are ignored during a command and when they belong to another document.
      return !Command.InCommand() && IsValidArgsDocument(args.Document);
    }

    public void OnSelectObjects(object sender, RhinoObjectSelectionEventArgs args)
    {
      if (!ObjectSelectionEventArgsAreValid(args))
        return;

      var rh_objs = args.RhinoObjects;
      // Ids are only buffered here; AddCacheTimer adds them later, so a burst of selection events
      // is handled in a single tick.
      foreach (var rh_obj in rh_objs)
      {
        if (null != rh_obj)
          CacheObject(rh_obj.Id);
      }

      // Recreating the timer stops any pending one, so handling happens only after the events have
      // stopped for one interval.
      CreateEventTimer(TimerType.AddCacheTimer);
    }

    public void OnDeselectObjects(object sender, RhinoObjectSelectionEventArgs args)
    {
      if (!ObjectSelectionEventArgsAreValid(args))
        return;

      // Deselected ids go into the same buffer, which RemoveCachedObjects drains when
      // RemoveCacheTimer fires.
      var rh_objs = args.RhinoObjects;
      foreach (var rh_obj in rh_objs)
      {
        if (null != rh_obj)
          CacheObject(rh_obj.Id);
      }

      CreateEventTimer(TimerType.RemoveCacheTimer);
    }

    bool IsValidArgsDocument(RhinoDoc doc)
    {
      // Matches by runtime serial number, the same key this model uses to find its own document.
      return (null != doc && doc.RuntimeSerialNumber == RuntimeSerialNumber);
    }

    public void OnDeselectAllObjects(object sender, RhinoDeselectAllObjectsEventArgs args)
    {
      // DeselectAll command runs unselect command's script
      // and calls DeselectObjects for each object in document
      if (Command.InCommand() || !IsValidArgsDocument(args.Document))
        return;

      // The list is cleared at once, without going through the buffer; m_sorted_count must be
      // reset with it so SearchHelper's range stays inside the list.
      m_list.Clear();
      m_sorted_count = 0;
      CreateEventTimer(TimerType.UpdateDisableTimer);
    }

    public void OnModifyObjectAttributes(object sender, RhinoModifyObjectAttributesEventArgs args)
    {
      if (Command.InCommand() || !IsValidArgsDocument(args.Document))
        return;

      // Only objects that have just become hidden are handled; they are removed from tracking in
      // the same way as a deselection.
      if (!args.RhinoObject.IsHidden)
        return;

      CacheObject(args.RhinoObject.Id);
      CreateEventTimer(TimerType.RemoveCacheTimer);
    }

    public void OnDocumentPropertiesChanged(object sender, DocumentEventArgs args)
    {
      // Only a change to this model's document refreshes the open dialog.
      if (IsValidArgsDocument(args.Document) && IsDialogValidAndOpen() )
        Dialog.RefreshControls();
    }

    public void OnSetActiveView(object sender, ViewEventArgs args)
    {
      // Switching views outside a command refreshes the controls after the timer delay; a null
      // view or another document's view is ignored.
      if (Command.InCommand() || null == args.View || !IsValidArgsDocument(args.View.Document))
        return;

      CreateEventTimer(TimerType.UpdateControlsTimer);
    }

    public void OnDeleteObject(object sender, RhinoObjectEventArgs args)
    {
    }

    #region Cache Counter

    /// <summary>
    /// Ids waiting for AddCacheTimer or RemoveCacheTimer; the same id may appear more than once,
    /// and the buffer is emptied when it is drained.
    /// </summary>
    private readonly List<Guid> m_cache = new List<Guid>();

    private void AddCachedObjects()
    {
      // AddObject skips ids that are already tracked, so duplicates in the buffer do no harm.
      foreach (var uuid in m_cache)
        AddObject(uuid);
      m_cache.Clear();
    }

    private void RemoveCachedObjects()
    {
      foreach (var uuid in m_cache)
        RemoveObject(uuid);
      m_cache.Clear();
    }

    private void RemoveObject(Guid objectUuid)
    {
      // An id that isn't tracked is ignored.
      var obj = SearchHelper(objectUuid);
      if (null == obj) return;

      // don't actually delete, just put the obj in the location
      // that will get cleaned up the next time sort happens
      obj.Uuid = BoxEditObject.MaxUuid;
      // The pending count makes the next SearchHelper call sort first, which drops the marked
      // entries.
      m_removed_count++;
    }

    private void AddObject(RhinoObject obj)
    {
      // A null object is ignored.
      if (null != obj)
        AddObject(obj.Id);
    }

    private void AddObject(Guid objectUuid)
    {
      // Duplicate ids are rejected; new entries go to the unsorted tail past m_sorted_count.
      if (null == FindObject(objectUuid))
      {
        m_list.Add(new BoxEditObject{Uuid = objectUuid});
      }
    }

    public void FindSelectedObjects()
    {
      // Rebuilds the list from nothing rather than merging, so objects that are no longer selected
      // are dropped.
      m_list.Clear();
      m_sorted_count = 0;
      
      // Counts only selected, active, normal objects, with lights and phantoms included in the
      // enumeration.
      var settings = new ObjectEnumeratorSettings {
        SelectedObjectsFilter = true, ActiveObjects = true, 
        NormalObjects = true, IncludeLights = true, IncludePhantoms = true};

      var doc = Document;
      if (null == doc)
        return;
      var objects = new List<RhinoObject>(doc.Objects.GetObjectList(settings));
      foreach (var obj in objects)
        AddObject(obj);
    }
    #endregion

    #region ListObject Management

    /// <summary>
    /// Orders entries by Guid.CompareTo on Uuid, the order used by both Sort and BinarySearch in
    /// this region.
    /// </summary>
    private class BoxEditObjectComparer : IComparer<BoxEditObject>
    {
      #region Implementation of IComparer<in BoxEditObject>

      public int Compare(BoxEditObject a, BoxEditObject b)
      {
        // A null on either side compares as equal instead of throwing.
        if (null == a || null == b)
          return 0;
        return a.Uuid.CompareTo(b.Uuid);
      }

      #endregion
    }

    /// <summary>
    /// The number of leading entries of m_list known to be sorted; BinarySearch only looks inside
    /// this prefix.
    /// </summary>
    private int m_sorted_count;
    /// <summary>
    /// The number of entries marked with MaxUuid since the last sort.
    /// </summary>
    private int m_removed_count;
    private readonly BoxEditObjectComparer m_box_edit_object_comparer = new BoxEditObjectComparer();

    public int ListCount => m_list.Count;
    public Plane CPlane => m_plane;
    public bool CPlaneMode { get; set; }

    /// <summary>
    /// Resets Xform to identity and adds nine points at the origin to Points when there is nothing
    /// to measure.
    /// </summary>
    private void Initialize()
    {
      Xform = Transform.Identity;
      for (var i = 0; i < 9; i++)
        Points.Add(Point3d.Origin);
    }

    public int GetObjects(out List<RhinoObject> objects)
    {
      // Tracked ids whose objects can no longer be found in the document are skipped, so the count
      // can be lower than ListCount.
      objects = new List<RhinoObject>();
      var doc = Document;
      if (null == doc)
        return objects.Count;
      foreach (var obj in m_list)
      {
        if (null == obj)
          continue;
        var rh_obj = doc.Objects.Find(obj.Uuid);
        if( null != rh_obj)
          objects.Add(rh_obj);
      }
      return objects.Count;
    }

    public bool TransformObjects(bool bCopy, bool bSelectCopy)
    {
      List<RhinoObject> objects;
      // Local mode sends one transform per object; otherwise every object receives the single
      // Xform.
      if (GetLocalMode())
      {
        if (GetObjects(out objects) == 0)
          return false;
        ApplyBoxEditCommand.Instance.Objects.Clear();
        ApplyBoxEditCommand.Instance.Xforms.Clear();
        ApplyBoxEditCommand.Instance.Xform = Transform.Identity;
        ApplyBoxEditCommand.Instance.BLocal = true;
        ApplyBoxEditCommand.Instance.BCopy = bCopy;
        ApplyBoxEditCommand.Instance.BSelectCopy = bSelectCopy;

        foreach (var rh_obj in objects)
        {
          if (null == rh_obj)
            continue;
          var box_edit_obj = FindObject(rh_obj);
          if (null == box_edit_obj)
            continue;
          var xform = box_edit_obj.Xform;
          // Objects whose transform is invalid or identity are left out, so an unchanged object
          // isn't moved or copied.
          if (!xform.IsValid || xform.IsIdentity)
            continue;
          ApplyBoxEditCommand.Instance.Objects.Add(rh_obj);
          ApplyBoxEditCommand.Instance.Xforms.Add(xform);
        }

        // The command runs only if at least one object has a real transform, yet the method still
        // returns true when none does.
        if (0 < ApplyBoxEditCommand.Instance.Objects.Count)
          RhinoApp.ExecuteCommand($"_{ApplyBoxEditCommand.Instance.EnglishName}");

        // The command instance's fields are reset after the run so that its next run doesn't reuse
        // these objects or transforms.
        ApplyBoxEditCommand.Instance.Objects.Clear();
        ApplyBoxEditCommand.Instance.Xforms.Clear();
        ApplyBoxEditCommand.Instance.Xform = Transform.Identity;
        ApplyBoxEditCommand.Instance.BLocal = true;
        ApplyBoxEditCommand.Instance.BCopy = false;
        ApplyBoxEditCommand.Instance.BSelectCopy = false;
      }
      else
      {
        if (GetObjects(out objects) < 1)
          return false;
        // With no effective global transform there is nothing to apply, and false is returned.
        if (!Xform.IsValid || Xform.IsIdentity)
          return false;
        // The command instance receives the same list object, so the Clear call below also empties
        // objects; it is fetched again further down.
        ApplyBoxEditCommand.Instance.Objects = objects;
        ApplyBoxEditCommand.Instance.Xforms.Clear();
        ApplyBoxEditCommand.Instance.Xform = Xform;
        ApplyBoxEditCommand.Instance.BLocal = false;
        ApplyBoxEditCommand.Instance.BCopy = bCopy;
        ApplyBoxEditCommand.Instance.BSelectCopy = bSelectCopy;

        RhinoApp.ExecuteCommand($"_{ApplyBoxEditCommand.Instance.EnglishName}");

        ApplyBoxEditCommand.Instance.Objects.Clear();
        ApplyBoxEditCommand.Instance.Xforms.Clear();
        ApplyBoxEditCommand.Instance.Xform = Transform.Identity;
        ApplyBoxEditCommand.Instance.BLocal = true;
        ApplyBoxEditCommand.Instance.BCopy = false;
        ApplyBoxEditCommand.Instance.BSelectCopy = false;
      }

      // The list is rebuilt from the document after the command has run.
      objects.Clear();
      GetObjects(out objects);
      RhinoObject.GetRenderMeshes(objects, true, true);
      return true;
    }

    /// <summary>
    /// Counts how many of the three box edges from corner 0 are shorter than SqrtEpsilon: 0 is a
    /// proper box, 1 a flat rectangle, 2 a line, 3 a point, and -1 means fewer than eight corners.
    /// </summary>
    public static int ClassifyBox(Point3dList corners, out Point3dList rect)
    {
      // are we dealing with a degenerate box or a rect
      rect = new Point3dList(4);
      if (corners.Count < 8)
        return -1;
      var rc = 0;
      var edgeX = false;
      var edgeY = false;
      var edgeZ = false;
      if (RhinoMath.SqrtEpsilon > corners[0].DistanceTo(corners[1]))
      {
        rc++;
        edgeX = true;
      }
      if (RhinoMath.SqrtEpsilon > corners[0].DistanceTo(corners[3]))
      {
        rc++;
        edgeY = true;
      }
      if (RhinoMath.SqrtEpsilon > corners[0].DistanceTo(corners[4]))
      {
        rc++;
        edgeZ = true;
      }
      // The rectangle corners are only filled in when exactly one edge has collapsed.
      if (1 != rc)
        return rc;
      rect.Add(corners[0]);
      // With the BoundingBox.Corner order used in this class, a zero X edge leaves corners 0, 4, 7
      // and 3, the rectangle in the YZ plane; a zero Y edge gives 0, 1, 5, 4 in XZ; a zero Z edge
      // gives 0, 1, 2, 3 in XY.
      if (edgeX)
      {
        rect.Add(corners[4]);
        rect.Add(corners[7]);
        rect.Add(corners[3]);
      }
      else if (edgeY)
      {
        rect.Add(corners[1]);
        rect.Add(corners[5]);
        rect.Add(corners[4]);
      }
      else if (edgeZ)
      {
        rect.Add(corners[1]);
        rect.Add(corners[2]);
        rect.Add(corners[3]);
      }
      return rc;
    }

    private bool GetTightBoundingBox(List<RhinoObject> objects, ref BoundingBox tightBbox, bool bGrowBox, bool bUseCPlane)
    {
      if (null == objects)
        throw new ArgumentNullException("objects");
      // Fails for an empty list or when fewer render meshes come back than there are objects; if
      // GetRenderMeshes returns null, the lifted comparison is false and measuring goes on.
      if (0 == objects.Count || objects.Count > RhinoObject.GetRenderMeshes(objects, true, true)?.Length)
        return false;
      // Growing an invalid box would union with garbage, so the first measured object starts a
      // fresh box instead.
      if (bGrowBox && !tightBbox.IsValid)
        bGrowBox = false;
      if (!bGrowBox)
      {
        tightBbox.Min = Point3d.Origin;
        tightBbox.Max = Point3d.Origin;
      }
      var cplane_xform = Transform.Identity;
      if (bUseCPlane)
        cplane_xform = Transform.ChangeBasis(Plane.WorldXY, m_plane);
      foreach (var rh_obj in objects)
      {
        if (null == rh_obj)
          continue;
        if (bGrowBox)
          tightBbox.Union(rh_obj.Geometry.GetBoundingBox(cplane_xform));
        else
        {
          // The first object's box replaces the starting box; later objects are unioned into it.
          tightBbox = rh_obj.Geometry.GetBoundingBox(cplane_xform);
          bGrowBox = true;
        }
      }
      // True once at least one non-null object has been measured.
      return bGrowBox;
    }

    public bool LocalMode
    {
      get { return GetBoolProperty("LocalMode");  }
      set { SetBoolProperty("LocalMode", value); }
    }

    public bool GetLocalMode()
    {
      // Local mode needs more than one tracked object; with one object the whole-selection path
      // gives the same box.
      return LocalMode && 1 < m_list.Count;
    }

    public void ResetXform()
    {
      // Clears whichever transform the current mode uses, so the other mode's transforms are left
      // as they were.
      if (GetLocalMode())
      {
        foreach (var obj in m_list)
          obj.Xform = Transform.Identity;
      }
      else
        Xform = Transform.Identity;
    }

    public double Tolerance()
    {
      // One tenth of the model absolute tolerance, with 0.001 as the default when there is no
      // document, giving 0.0001.
      var tol = (Document?.ModelAbsoluteTolerance).GetValueOrDefault(0.001);
      return tol * 0.1;
    }

    /// <summary>
    /// With the corner order used here, index 1 measures the X edge, 3 the Y edge and 4 the Z edge.
    /// The first object's length is returned only if every other object matches it within
    /// Tolerance(); with a model tolerance of 0.01, lengths 5.0 and 5.0005 agree, while 5.0 and
    /// 5.01 give UnsetValue.
    /// </summary>
    double LocalDim(int index) // = Point Index
    {
      var obj_cnt = m_list.Count;
      if (0 == obj_cnt)
        return Rhino.RhinoMath.UnsetValue;
      var tol = Tolerance();
      var base_dim = m_list[0].Points[0].DistanceTo(m_list[0].Points[index]);

      for (var i = 1; obj_cnt > i; i++)
      {
        var d = m_list[i].Points[0].DistanceTo(m_list[i].Points[index]);
        if (Math.Abs(base_dim - d) > tol)
          // object has different dimension in this axis
          return Rhino.RhinoMath.UnsetValue;
      }
      return base_dim;
    }

    public double LocalDimX()
    {
      return LocalDim(1);
    }

    public double LocalDimY()
    {
      return LocalDim(3);
    }

    public double LocalDimZ()
    {
      return LocalDim(4);
    }

    public double GlobalDimX()
    {
      // Uses the whole-selection corners, so this is only meaningful after CalculateBoundingBox
      // has filled Points.
      return Points[0].DistanceTo(Points[1]);
    }

    public double GlobalDimY()
    {
      return Points[0].DistanceTo(Points[3]);
    }

    public double GlobalDimZ()
    {
      return Points[0].DistanceTo(Points[4]);
    }

    public Point3d GlobalPos()
    {
      var pos = Points[8]; // pivot
      if (!CPlaneMode)
        return pos;
      // Converts the world pivot back into construction plane coordinates so the panel shows
      // values relative to that plane.
      var inv_cplane_xform = Transform.ChangeBasis(Plane.WorldXY, m_plane);
      pos.Transform(inv_cplane_xform);
      return pos;
    }

    /// <summary>
    /// Each pivot coordinate shared by all tracked objects within 1e-12 is kept; a coordinate that
    /// differs anywhere becomes UnsetValue, and the loop stops once all three are unset.
    /// </summary>
    public Point3d LocalPos() // pivot
    {
      if (0 == m_list.Count)
        return Point3d.Unset;
      var inv_cplane_xform = Transform.ChangeBasis(Plane.WorldXY, m_plane);
      var pos_P = m_list[0].Points[8];
      if (CPlaneMode)
        pos_P.Transform(inv_cplane_xform);
      // The first pass compares the first object with itself and changes nothing.
      foreach (var obj in m_list)
      {
        var pos_N = obj.Points[8];
        if (CPlaneMode)
          pos_N.Transform(inv_cplane_xform);
        if (Math.Abs(pos_P.X - pos_N.X) > 1e-12)
          pos_P.X = Rhino.RhinoMath.UnsetValue;
        if (Math.Abs(pos_P.Y - pos_N.Y) > 1e-12)
          pos_P.Y = Rhino.RhinoMath.UnsetValue;
        if (Math.Abs(pos_P.Z - pos_N.Z) > 1e-12)
          pos_P.Z = Rhino.RhinoMath.UnsetValue;
        if (Rhino.RhinoMath.UnsetValue == pos_P.X
         && Rhino.RhinoMath.UnsetValue == pos_P.Y
         && Rhino.RhinoMath.UnsetValue == pos_P.Z)
          break; // position cannot be calculated any more
      }
      return pos_P;
    }

    /// <summary>
    /// Priority order: block insertion point in mode 2, then the gumball origin in mode 1 with a
    /// known plane, then per-axis choices from m_pivot. The points are in plane coordinates here,
    /// with corner 0 holding the minimums and corner 6 the maximums; for example X values 0 and 10
    /// with m_pivot[0] = 1 give a pivot X of 5.
    /// </summary>
    private Point3d CalculatePivotPoint(Point3dList points, Point blockInsertionPoint)
    {
      Point3d gumballPivot;
      if (null!= blockInsertionPoint && PivotMode == (int)EPivotMode.MdBlockInsertionPoint)
        return blockInsertionPoint.Location;
      if (UseGumBallPivot(out gumballPivot))
        return gumballPivot;
  
      var pivot = Point3d.Origin;
      if (m_pivot[0] == 0)
        pivot.X = points[0].X; // left face
      else if (m_pivot[0] == 2)
        pivot.X = points[6].X; // right face
      else
        pivot.X = (points[0].X + points[6].X) / 2.0; // middle

      if (m_pivot[1] == 0)
        pivot.Y = points[0].Y; // back face
      else if (m_pivot[1] == 2)
        pivot.Y = points[6].Y; // front face
      else
        pivot.Y = (points[0].Y + points[6].Y) / 2.0; // middle

      if (m_pivot[2] == 0)
        pivot.Z = points[0].Z; // bottom face
      else if (m_pivot[2] == 2)
        pivot.Z = points[6].Z; // top face
      else
        pivot.Z = (points[0].Z + points[6].Z) / 2.0; // middle

      return pivot;
    }

    private void SortHelper()
    {
      // Sorts only when unsorted entries or removal marks exist; marked entries then sit at the
      // end and are popped off, which depends on MaxUuid ordering after every real id.
      if (m_sorted_count < m_list.Count || m_removed_count > 0)
      {
        var max_uuid = BoxEditObject.MaxUuid;
        m_list.Sort(m_box_edit_object_comparer);
        while (m_list.Count > 0 && max_uuid == m_list[m_list.Count - 1].Uuid)
          m_list.RemoveAt(m_list.Count - 1);
        m_removed_count = 0;
        m_sorted_count = m_list.Count;
      }
    }

    private BoxEditObject SearchHelper(Guid uuid)
    {
      // Returns null for an empty list, and also when the sorted count no longer fits inside the
      // list.
      if (null == m_list || 0 == m_list.Count || m_sorted_count > m_list.Count )
        return null;

      // Unsorted tails of up to eight entries are scanned linearly instead of sorting; for example
      // 20 sorted plus 5 new entries are searched without sorting, while 9 new entries cause a
      // sort first.
      if (m_list.Count - m_sorted_count > 8 || m_removed_count > 0)
        SortHelper();

      var key = new BoxEditObject { Uuid = uuid };
      // The binary search covers only the sorted prefix; a miss leads to the linear scan of the
      // unsorted tail below.
      var index = m_list.BinarySearch(0, m_sorted_count, key, m_box_edit_object_comparer);
      if (0 <= index && m_list.Count > index)
        key = m_list[index];
      else
      {
          key = null;
          for (var i = m_sorted_count; m_list.Count > i; i++)
          {
              if (uuid == m_list[i].Uuid)
              {
                  key = m_list[i];
                  break;
              }
          }
      }
      return key;
    }

    private BoxEditObject FindObject(Guid uuid)
    {
      return SearchHelper(uuid);
    }

    internal BoxEditObject FindObject(RhinoObject rhObject)
    {
      BoxEditObject boxEditObject = null;
      // A null or invalid object gives null without a search.
      if (null != rhObject && rhObject.IsValid)
        boxEditObject = FindObject(rhObject.Id);
      return boxEditObject;
    }

    /// <summary>
    /// True only while CalculateTransform runs; Apply reads it to skip nested calculations.
    /// </summary>
    private bool m_in_transform_calculation;
    public void CalculateTransform(bool bSize)
    {
      // Drawing is off during the calculation so that no frame shows a half-updated transform.
      EnableDraw(false);
      m_in_transform_calculation = true;
      if( !GetLocalMode())
      {
        var size_xform = bSize ? Dialog.CalculateSizeTransform(Points) : Dialog.CalculateScaleTransform(Points);
        var move_xform = Dialog.CalculateMoveTransform(Points);
        var rotate_xform = Dialog.CalculateRotateTransform(Points);
        // In RhinoCommon the right-hand transform applies first, so objects are sized or scaled
        // first, then moved, then rotated.
        var xform = rotate_xform * move_xform * size_xform;
        // An invalid product leaves the previous transform in place.
        if (xform.IsValid)
          Xform = xform;
      }
      else
      {
        List<RhinoObject> objects;
        GetObjects(out objects);
        foreach (var rh_obj in objects)
        {
          if (null == rh_obj)
            continue;
          var box_edit_obj = FindObject(rh_obj);
          if (null == box_edit_obj)
            continue;
          // Each object's own corners and pivot feed the dialog's calculations, so every object
          // changes about its own box.
          var size_xform = bSize
            ? Dialog.CalculateSizeTransform(box_edit_obj.Points)
            : Dialog.CalculateScaleTransform(box_edit_obj.Points);
          var move_xform = Dialog.CalculateMoveTransform(box_edit_obj.Points);
          var rotate_xform = Dialog.CalculateRotateTransform(box_edit_obj.Points);
          var xform = rotate_xform * move_xform * size_xform;
          if (xform.IsValid)
            box_edit_obj.Xform = xform;
        }
      }
      m_in_transform_calculation = false;
      // Drawing comes back only when objects are tracked and drawing is wanted.
      if (0 < m_list.Count && m_allow_draw)
        EnableDraw(true);
    }

    private int ClampIntValue(int input, int min, int max)
    {
      // For example, 5 becomes 2 and -1 becomes 0 with a range of 0 to 2.
      if (min > input)
        input = min;
      else if (max < input)
        input = max;
      return input;
    }

    public void SetPivotLocation(int x, int y, int z)
    {
      // Only the in-memory pivot choice is changed; nothing is saved to the document settings.
      m_pivot[0] = ClampIntValue(x, 0, 2);
      m_pivot[1] = ClampIntValue(y, 0, 2);
      m_pivot[2] = ClampIntValue(z, 0, 2);
    }


    public bool CalculateBoundingBox()
    {
      EnableDraw(false);

      List<RhinoObject> objects;
      if (GetObjects(out objects) < 1)
      {
        // With nothing to measure, the points are reset and false is returned.
        Initialize();
        return false;
      }

      m_plane = Plane.WorldXY;
      if (CPlaneMode)
      {
        // Document can't be null here, because GetObjects only returns objects when the document
        // was found.
        var view = Document.Views.ActiveView;
        if (null != view)
          m_plane = view.ActiveViewport.ConstructionPlane();
      }

      if (!GetLocalMode())
      {
        var tight_bbox = new BoundingBox();
        if (!GetTightBoundingBox(objects, ref tight_bbox, false, CPlaneMode))
          return false;
        // Corner order: 0 min X/Y/Z, 1 max X, 2 max X and Y, 3 max Y, then 4 to 7 repeat that
        // pattern at max Z; 0 and 6 are opposite corners.
        Points = new Point3dList(9) {
          tight_bbox.Corner(true, true, true),
          tight_bbox.Corner(false, true, true),
          tight_bbox.Corner(false, false, true),
          tight_bbox.Corner(true, false, true),
          tight_bbox.Corner(true, true, false),
          tight_bbox.Corner(false, true, false),
          tight_bbox.Corner(false, false, false),
          tight_bbox.Corner(true, false, false)
        };

        Point blockInsertion = null;
        // The insertion point is used only when the selection is exactly one block instance,
        // converted into plane coordinates to match the corners.
        if (1 == objects.Count && Rhino.DocObjects.ObjectType.InstanceReference == objects[0].ObjectType)
        {
          var blockRef = (InstanceObject)objects[0];
          var insertion = blockRef.InsertionPoint;
          if (CPlaneMode)
            insertion.Transform(Transform.ChangeBasis(Plane.WorldXY, m_plane));
          blockInsertion = new Point(insertion);
        }

        // The pivot is computed in plane coordinates, so face-based pivots follow the construction
        // plane.
        Points.Add(CalculatePivotPoint(Points, blockInsertion));

        if (CPlaneMode)
        {
          // transform points to the global WorldXY coordinate system.
          var to_world = Transform.ChangeBasis(m_plane, Plane.WorldXY);
          // All nine points are converted back to world coordinates with the reverse change of
          // basis.
          Points.Transform(to_world);
        }
      }
      else // GetLocalMode()
      {
        foreach (var rh_obj in objects)
        {
          if (null == rh_obj)
            continue;
          var box_edit_obj = FindObject(rh_obj);
          if (null == box_edit_obj)
            continue;

          var objs = new List<RhinoObject> {rh_obj};
          var tight_bbox = new BoundingBox();

          // An object that can't be measured has its points reset and is skipped, instead of
          // stopping the whole calculation.
          if (!GetTightBoundingBox(objs, ref tight_bbox, false, CPlaneMode))
          {
            box_edit_obj.Initialize();
            continue;
          }
          box_edit_obj.Points = new Point3dList(9) {
            tight_bbox.Corner(true, true, true),
            tight_bbox.Corner(false, true, true),
            tight_bbox.Corner(false, false, true),
            tight_bbox.Corner(true, false, true),
            tight_bbox.Corner(true, true, false),
            tight_bbox.Corner(false, true, false),
            tight_bbox.Corner(false, false, false),
            tight_bbox.Corner(true, false, false)
          };

          Point blockInsertion = null;
          // In local mode each block instance uses its own insertion point, even when other
          // objects are tracked too.
          if (Rhino.DocObjects.ObjectType.InstanceReference == rh_obj.ObjectType)
          {
            var blockRef = (InstanceObject)rh_obj;
            var insertion = blockRef.InsertionPoint;
            if (CPlaneMode)
              insertion.Transform(Transform.ChangeBasis(Plane.WorldXY, m_plane));
            blockInsertion = new Point(insertion);
          }

          box_edit_obj.Points.Add(CalculatePivotPoint(box_edit_obj.Points, blockInsertion));

          if (CPlaneMode)
          {
            // transform points to the global WorldXY coordinate system.
            var to_world = Transform.ChangeBasis(m_plane, Plane.WorldXY);
            box_edit_obj.Points.Transform(to_world);
          }
        }

      }

      // Recomputes the transforms from the new points with the last size or scale choice.
      CalculateTransform(m_do_size);

      return true;
    }
    #endregion

    #region Timer
    void CacheObject(Guid objectUuid)
    {
      // No duplicate check here; the functions that drain the buffer handle repeated ids.
      m_cache.Add(objectUuid);
    }

    /// <summary>
    /// One slot per TimerType, indexed by the enum value.
    /// </summary>
    private readonly Eto.Forms.UITimer[] m_timers = new Eto.Forms.UITimer[5];

    int TimerToIndex(TimerType timer)
    {
      var index = (int)timer;
      // Values outside the slot range give -1, which CreateEventTimer treats as a no-op.
      return index < 0 || index >= m_timers.Length ? -1 : index;
    }

    public void CreateEventTimer(TimerType timer)
    {
      var index = TimerToIndex(timer);
      if (index < 0)
        return;
      // A pending timer of the same kind is stopped and replaced, so repeated requests restart the
      // delay and only the last one fires.
      if (null != m_timers[index] )
      {
        m_timers[index].Stop();
        m_timers[index] = null;
      }
      // Eto's UITimer interval is in seconds, so the work runs shortly after the request, on the
      // UI thread.
      m_timers[index] = new Eto.Forms.UITimer { Interval = 0.1 };
      m_timers[index].Elapsed += (sender, e) => { OnTimer(timer); };
      m_timers[index].Start();
    }

    void OnTimer(TimerType timer)
    {
      // Guards the array index for any value outside the five defined ones.
      if (0 > (int)timer || 4 < (int)timer)
        return;
      // The timer is stopped and its slot cleared before the work runs, so each timer fires only
      // once.
      m_timers[(int)timer].Stop();
      m_timers[(int)timer] = null;
      switch (timer)
      {
        case TimerType.AddCacheTimer:
          AddCachedObjects();
          Dialog.UpdateDialogControls(false);
          break;
        case TimerType.RemoveCacheTimer:
          RemoveCachedObjects();
          Dialog.UpdateDialogControls(false);
          break;
        case TimerType.UpdateControlsTimer:
          Dialog.UpdateDialogControls(false);
          break;
        case TimerType.FindSelectedTimer:
          // Only this case passes true to UpdateDialogControls; every other case passes false.
          Dialog.UpdateDialogControls(true);
          break;
        case TimerType.UpdateDisableTimer:
          Dialog.UpdateDialogControls(false);
          // This case also disables the dialog's controls after updating them.
          Dialog.EnableControls(false);
          break;
      }
    }

    #endregion
  }
}
