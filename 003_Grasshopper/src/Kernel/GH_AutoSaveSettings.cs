/*
 * Autosave switches are kept as static fields, read from the shared settings store the first time
 * the class is used, with their own default per key. Each property setter ignores a value equal to
 * the current one. Otherwise it updates the field, writes the new value back to the store under
 * the same key, and raises its matching static event. AutosaveFilter combines the master switch
 * with the switch for a given trigger to decide whether that trigger should cause a save.
 */
using GH_IO;
using GH_IO.Types;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
  public sealed class GH_AutoSaveSettings
  {

    public static event EnableAutoSaveChangedEventHandler EnableAutoSaveChanged;
    public static event SaveOnDocumentUnloadChangedEventHandler SaveOnDocumentUnloadChanged;
    public static event SaveOnObjectAddedChangedEventHandler SaveOnObjectAddedChanged;
    public static event SaveOnObjectRemovedChangedEventHandler SaveOnObjectRemovedChanged;
    public static event SaveOnWireEventChangedEventHandler SaveOnWireEventChanged;
    public static event SaveOnObjectChangeChangedEventHandler SaveOnObjectChangeChanged;
    public static event SaveOnDataFlatteningChangedEventHandler SaveOnDataFlatteningChanged;
    public static event AutoSaveFileFormatChangedEventHandler AutoSaveFileFormatChanged;

    /// <summary>
    /// These initializers run once, so the fields hold whatever the store contained on first use.
    /// Enable, Unload, WireEvent, ObjGeneric and DataFlatten default to true; ObjAdd and ObjRem
    /// default to false.
    /// </summary>
    private static bool m_enable = Instances.Settings.GetValue("AutoSave:Enable", true);
    private static bool m_trigger_doc_unload = Instances.Settings.GetValue("AutoSave:Unload", true);
    private static bool m_trigger_obj_add = Instances.Settings.GetValue("AutoSave:ObjAdd", false);
    private static bool m_trigger_obj_rem = Instances.Settings.GetValue("AutoSave:ObjRem", false);
    private static bool m_trigger_wire_event = Instances.Settings.GetValue("AutoSave:WireEvent", true);
    private static bool m_trigger_obj_change = Instances.Settings.GetValue("AutoSave:ObjGeneric", true);
    private static bool m_trigger_data_flatten = Instances.Settings.GetValue("AutoSave:DataFlatten", true);

    public static bool EnableAutoSave
    {
      get
      {
        return m_enable;
      }
      set
      {
        // Returning early skips both the store write and the event, so subscribers see only real
        // transitions; setting true twice in a row fires once.
        if (m_enable == value) { return; }
        m_enable = value;
        Instances.Settings.SetValue("AutoSave:Enable", value);
        // The null test is required because raising an event with no subscribers would throw a
        // NullReferenceException; the same pattern repeats in every setter below.
        if (EnableAutoSaveChanged != null) { EnableAutoSaveChanged(); }
      }
    }
    public static bool SaveOnDocumentUnload
    {
      get
      {
        return m_trigger_doc_unload;
      }
      set
      {
        if(m_trigger_doc_unload == value) { return; }
        m_trigger_doc_unload = value;
        Instances.Settings.SetValue("AutoSave:Unload", value);
        if (SaveOnDocumentUnloadChanged != null) { SaveOnDocumentUnloadChanged(); }
      }
    }
    public static bool SaveOnObjectAdded
    {
      get
      {
        return m_trigger_obj_add;
      }
      set
      {
        if (m_trigger_obj_add == value) { return; }
        m_trigger_obj_add = value;
        Instances.Settings.SetValue("AutoSave:ObjAdd", value);
        if (SaveOnObjectAddedChanged != null) { SaveOnObjectAddedChanged(); }
      }
    }
    public static bool SaveOnObjectRemoved
    {
      get
      {
        return m_trigger_obj_rem;
      }
      set
      {
        if (m_trigger_obj_rem == value) { return; }
        m_trigger_obj_rem = value;
        Instances.Settings.SetValue("AutoSave:ObjRem", value);
        if (SaveOnObjectRemovedChanged != null) { SaveOnObjectRemovedChanged(); }
      }
    }
    public static bool SaveOnWireEvent
    {
      get
      {
        return m_trigger_wire_event;
      }
      set
      {
        if (m_trigger_wire_event == value) { return; }
        m_trigger_wire_event = value;
        Instances.Settings.SetValue("AutoSave:WireEvent", value);
        if (SaveOnWireEventChanged != null) { SaveOnWireEventChanged(); }
      }
    }
    public static bool SaveOnObjectChange
    {
      get
      {
        return m_trigger_obj_change;
      }
      set
      {
        if (m_trigger_obj_change == value) { return; }
        m_trigger_obj_change = value;
        Instances.Settings.SetValue("AutoSave:ObjGeneric", value);
        if (SaveOnObjectChangeChanged != null) { SaveOnObjectChangeChanged(); }
      }
    }
    public static bool SaveOnDataFlattening
    {
      get
      {
        return m_trigger_data_flatten;
      }
      set
      {
        if (m_trigger_data_flatten == value) { return; }
        m_trigger_data_flatten = value;
        Instances.Settings.SetValue("AutoSave:DataFlatten", value);
        if (SaveOnDataFlatteningChanged != null) { SaveOnDataFlatteningChanged(); }
      }
    }

    /// <summary>
    /// The master switch is checked first, so with EnableAutoSave false even doc_unload returns
    /// false whatever SaveOnDocumentUnload holds.
    /// </summary>
    public static bool AutosaveFilter(GH_AutoSaveTrigger trigger)
    {
      if (!m_enable) { return false; }
      switch (trigger)
      {
        case GH_AutoSaveTrigger.doc_unload:
          return SaveOnDocumentUnload;
        case GH_AutoSaveTrigger.object_added:
          return SaveOnObjectAdded;
        case GH_AutoSaveTrigger.object_removed:
          return SaveOnObjectRemoved;
        case GH_AutoSaveTrigger.object_generic:
          return SaveOnObjectChange;
        case GH_AutoSaveTrigger.wire_event:
          return SaveOnWireEvent;
        // Data matching has no switch of its own and always passes once autosave is enabled; any
        // trigger not listed below also falls to true.
        case GH_AutoSaveTrigger.data_matching_event:
          return true;
        // Data modification events are governed by the flattening switch rather than a separate
        // one.
        case GH_AutoSaveTrigger.data_modification_event:
          return SaveOnDataFlattening;
        default:
          return true;
      }
    }

    /// <summary>
    /// The handlers take no arguments, so a subscriber must read the matching property to learn the
    /// new value.
    /// </summary>
    public delegate void EnableAutoSaveChangedEventHandler();
    public delegate void SaveOnDocumentUnloadChangedEventHandler();
    public delegate void SaveOnObjectAddedChangedEventHandler();
    public delegate void SaveOnObjectRemovedChangedEventHandler();
    public delegate void SaveOnWireEventChangedEventHandler();
    public delegate void SaveOnObjectChangeChangedEventHandler();
    public delegate void SaveOnDataFlatteningChangedEventHandler();
    public delegate void AutoSaveFileFormatChangedEventHandler();
  }
}
