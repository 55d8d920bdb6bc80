/*
 * Keeps a list of named IGES export option sets, one of which is marked current. Entries are
 * addressed by list position: AddOption stamps each new entry's Index and SortIndex with its
 * position, DeleteOption only sets a Deleted flag so positions don't shift, and FindOption keeps
 * names unique among live entries. ReadFromSettings rebuilds the list from numbered
 * PersistentSettings slots or, when none are stored, from the built-in presets of
 * CreateDefaultOptionList; WriteToSettings stores it back under the same keys. Setting OptionIndex
 * clamps the index and calls SetOptionInLib on the chosen entry, so the current choice can only be
 * set once the list has entries.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Runtime;
using Rhino.UI;

namespace export_IGES
{
  /// <summary>
  /// Extends List&lt;IgesOptions&gt; directly, so every List member (Add, Remove, Clear, the
  /// indexer) is public next to the checked methods here. The rules on names, deletion and the
  /// current index hold only when changes go through AddOption, ModifyOption and DeleteOption.
  /// </summary>
  public class IgesOptionTable : List<IgesOptions>
  {
    /// <summary>
    /// Position of the current option; starts at 0 and is changed only by the OptionIndex setter,
    /// which keeps it inside 0..Count-1 as the table stands at the time of setting.
    /// </summary>
    private int m_n_current = 0;

    public IgesOptionTable()
    {
    }

    /// <summary>
    /// Private alias for Count that the range checks below use.
    /// </summary>
    int OptionCount()
    {
      return Count;
    }
    /// <summary>
    /// Returns entry 0, the one AddOption protects as the default, or null on an empty table; the
    /// entry is returned even when it is marked Deleted.
    /// </summary>
    public IgesOptions DefaultOption()
    {
      if(0 < OptionCount())
        return this[0];
      return null;
    }
    /// <summary>
    /// Never throws for a bad index: on a non-empty table an index below 0 or at or past Count
    /// falls back to entry 0, so with five entries OptionAt(7) and OptionAt(-1) both give entry 0.
    /// Only an empty table yields null. Deleted entries are returned like any other.
    /// </summary>
    public IgesOptions OptionAt(int idx)
    {
      if (0 < OptionCount())
      {
        if (0 > idx || OptionCount() <= idx)
          return this[0];
        return this[idx];
      }
      return null;
    }
    /// <summary>
    /// Index of the current option. The setter both stores the index and passes the chosen entry
    /// through SetOptionInLib, so every assignment has that side effect, even one that repeats the
    /// current value.
    /// </summary>
    public int OptionIndex
    {
      get { return m_n_current; }
      set
      {
        // Out-of-range values fall back to 0 instead of failing: with 5 entries, 9 or -2 select
        // entry 0 and 3 selects entry 3. The table must hold at least one entry, since OptionAt
        // returns null on an empty table and the next statement calls a method on its result.
        if (0 > value || OptionCount() <= value)
          m_n_current = 0;
        else
          m_n_current = value;
        // Runs after clamping, so the entry handed on is the one m_n_current now names; its
        // Deleted flag is not looked at.
        OptionAt(m_n_current).SetOptionInLib();
      }
    }
    /// <summary>
    /// Unlike OptionAt this does not fall back to entry 0: it returns null on an empty table or
    /// when m_n_current no longer fits, which can happen when inherited List members shrink the
    /// table after OptionIndex was set.
    /// </summary>
    public IgesOptions CurrentOption()
    {
      if (0 < OptionCount())
      {
        if (0 > m_n_current || OptionCount() <= m_n_current)
          return null;
        return this[m_n_current];
      }
      return null;
    }
    /// <summary>
    /// Linear search that returns the position of the first entry whose Name equals optionName, or
    /// -1. The comparison is the ordinal, case-sensitive string ==, so "iges 143" does not find
    /// "IGES 143".
    /// </summary>
    public int FindOption(string optionName, bool includeDeleted)
    {
      // Null or empty names never match anything, which keeps blank names out of the duplicate
      // checks in AddOption and ModifyOption.
      if ( String.IsNullOrEmpty(optionName) )
        return -1;
      int count = OptionCount();
      for (int i = 0; i < count; i++)
      {
        // With includeDeleted false, deleted entries are skipped, so a name held only by a deleted
        // entry counts as free to ModifyOption.
        if (this[i].Deleted && !includeDeleted)
          continue;
        // The first match wins: when a live entry was appended under the name of an earlier
        // deleted one, a search that includes deleted entries returns the older, deleted position.
        if (optionName == this[i].Name)
          return i;
      }
      return -1;
    }
    /// <summary>
    /// Builds the first free placeholder name of the form "&lt;localized Unnamed&gt;-n", counting n
    /// up from 0. With the English text and entries named Unnamed-0 and Unnamed-1 it yields
    /// Unnamed-2; if only Unnamed-1 exists it yields Unnamed-0. The table holds at most Count
    /// distinct names, so at most Count+1 candidates are tried before one is free.
    /// </summary>
    public void Unnamed(out string str)
    {
      int id = 0;
      while (true)
      {
        var id_str =
          string.Format("{0}-{1}", Localization.LocalizeString("Unnamed", 20), id);
        // Deleted entries are searched too, so a placeholder never repeats a name still held by a
        // deleted entry.
        if (FindOption(id_str, true) < 0)
        {
          str = id_str;
          return;
        }
        id++;
      }
    }
    /// <summary>
    /// Loads the table from PersistentSettings. A stored count of 0, which is also the result when
    /// the key is absent, builds the built-in presets; otherwise each numbered slot is read into a
    /// fresh IgesOptions and appended quietly through AddOption. Afterwards OptionIndex is set from
    /// "CurrentIndex", which clamps the value and calls SetOptionInLib. Nothing clears the table
    /// first, so entries land after any it already holds. Returns false only for null settings.
    /// </summary>
    public bool ReadFromSettings(PersistentSettings settings)
    {
      if (null == settings)
        return false;
      // Read list
      var count = settings.GetInteger("IgesFlavors.Count", 0);
      // The preset path is taken only for exactly 0; a negative stored count goes to the else
      // branch, where the loop runs no times.
      if (count == 0)
        CreateDefaultOptionList();
      else
      {
        for (var i = 0; i < count; i++)
        {
          // For i = 2 the key is "IgesFlavors.2"; IgesOptions reads its own values under that
          // prefix, and WriteToSettings builds the same key from the same list position.
          var strKey = string.Format("IgesFlavors.{0}", i);
          var opt = new IgesOptions();
          // A slot whose read reports failure is skipped without a message.
          var bRead = opt.ReadFromSettings(settings, strKey);
          // AddOption quietly drops an entry whose name is already taken or equals entry 0's, so
          // the loaded table can be shorter than count and later slots move to lower positions. It
          // also overwrites each entry's stored Index and SortIndex with its new position, so a
          // slot read from "IgesFlavors.5" may end up at position 4.
          if (bRead)
            AddOption(opt, true);
        }
      }
      // Read current option index
      OptionIndex = settings.GetInteger("CurrentIndex", 0);
      // Reports success whether or not any slot could be read.
      return true;
    }
    /// <summary>
    /// Stores the table under the keys ReadFromSettings reads. The written count is the full Count,
    /// but entries named IgesOptions.LocalizedDefaultName() get no slot, and deleted entries are
    /// written like live ones because Deleted is not checked here. Returns false only for null
    /// settings.
    /// </summary>
    public bool WriteToSettings(PersistentSettings settings)
    {
      if (null == settings)
        return false;
      // Write list
      settings.SetInteger("IgesFlavors.Count", Count);
      // With an empty table only the count of 0 is stored, and the "CurrentIndex" key is not
      // written by this call.
      if (Count <= 0)
        return true;
      for (var i = 0; i < Count; i++)
      {
        // Slot numbers follow list position, not a running count: if entry 1 is skipped, entries 0
        // and 2 still go to "IgesFlavors.0" and "IgesFlavors.2", and "IgesFlavors.1" is not
        // written by this call.
        if (IgesOptions.LocalizedDefaultName() == this[i].Name)
          continue;
        var strKey = string.Format("IgesFlavors.{0}", i);
        this[i].WriteToSettings(settings, strKey);
      }
      // Write current option index
      settings.SetInteger("CurrentIndex", OptionIndex);
      // The current index is written only when at least one entry exists, after all slots, as the
      // raw OptionIndex value.
      return true;
    }

    /// <summary>
    /// Appends option and returns its new position, or -1 when it is refused. A name matching entry
    /// 0 is always refused, even after entry 0 was deleted; a name matching any other live entry is
    /// refused; a name matching only a deleted entry is accepted and appended beside it. The object
    /// itself goes into the table, and its Name, Index and SortIndex are overwritten. With bQuiet
    /// false each refusal also shows a warning dialog.
    /// </summary>
    public int AddOption(IgesOptions option, bool bQuiet)
    {
      if (null == option)
        return -1;
      string testName = option.Name;
      // An empty name is not an error here, unlike in ModifyOption: the first nameless option
      // added becomes Unnamed-0 with the English text.
      if (testName.Length == 0)
        Unnamed(out testName);
      // Check for a valid name
      int index = FindOption(testName, true);
      // Because deleted entries are searched too, entry 0's name stays blocked after entry 0 is
      // deleted, and a deleted match reaches the Deleted test below instead of being missed.
      if (index >= 0)
      {
        // Once the presets exist, adding an option named "IGES 143" (English text) finds position
        // 0 and is refused here.
        if (index == 0) // This is the Default Option
        {
          if (false == bQuiet)
            Dialogs.ShowMessage(
              Localization.LocalizeString(
                "Add IGES option error.\nCan't use default option name.", 2), 
              Localization.LocalizeString("IgesOptionsTable", 3),
              ShowMessageButton.OK, ShowMessageIcon.Warning);
          return -1;
        }
        // A deleted match falls through, so the table then holds two entries with that name:
        // FindOption(name, true) returns the old deleted one and FindOption(name, false) the new
        // one.
        if (false == OptionAt(index).Deleted)
        {
          if (false == bQuiet)
            Dialogs.ShowMessage(
              Localization.LocalizeString(
                "Add IGES option error.\nName already in use.", 4),
              Localization.LocalizeString("IgesOptionsTable", 5),
              ShowMessageButton.OK, ShowMessageIcon.Warning);
          return -1;
        }
      }
      // Add option
      var n = option;
      // Written back so that a placeholder from Unnamed becomes the stored name.
      n.Name = testName;
      // Count is read before Add, so it equals the position Add places the entry at: with 12
      // entries the new one gets Index and SortIndex 12 and sits at this[12].
      int append = Count;
      n.Index = append;
      n.SortIndex = append;
      Add(n);
      return n.Index;
    }
    /// <summary>
    /// Replaces the entry at index with option after checking that the index is in range, the entry
    /// there is not deleted, the new name is not blank and no other live entry uses it. Returns
    /// true on success; each refusal returns false and, unless bQuiet, shows a warning. The
    /// incoming object is stored as it is: its Index, SortIndex and Deleted are not set here, and
    /// SetOptionInLib is not called even when index is the current option.
    /// </summary>
    public bool ModifyOption(IgesOptions option, int index, bool bQuiet)
    {
      if (0 > index || OptionCount() <= index)
      {
        if (false == bQuiet)
          Dialogs.ShowMessage(
            Localization.LocalizeString(
              "Modify option error, invalid index.", 6),
            Localization.LocalizeString("IgesOptionsTable", 7),
            ShowMessageButton.OK, ShowMessageIcon.Warning);
        return false;
      }
      // A deleted entry can't be modified; since DeleteOption has no reverse here, a deleted
      // position stays unmodifiable through this method.
      if (OptionAt(index).Deleted)
      {
        if (false == bQuiet)
          Dialogs.ShowMessage(
            Localization.LocalizeString(
              "Modify option error, deleted option.", 8),
            Localization.LocalizeString("IgesOptionsTable", 9),
            ShowMessageButton.OK, ShowMessageIcon.Warning);
        return false;
      }
      // A blank name is refused instead of getting an Unnamed placeholder as AddOption gives it.
      if (option.Name.Length == 0)
      {
        if (false == bQuiet)
          Dialogs.ShowMessage(
            Localization.LocalizeString(
              "Name can't be blank.", 10),
            Localization.LocalizeString("IgesOptionsTable", 11),
            ShowMessageButton.OK, ShowMessageIcon.Warning);
        return false;
      }
      // Deleted entries are ignored, so a name held only by a deleted entry may be taken. There is
      // no separate test for entry 0's name as in AddOption; that name is blocked here only while
      // entry 0 is live.
      int test = FindOption(option.Name, false);
      // Renaming entry 4 to "X" while entry 7 holds "X" gives test 7 and is refused; keeping entry
      // 4's own name gives test 4 and passes.
      if (test != -1 && test != index) // ignore match with current
      {
        if (false == bQuiet)
          Dialogs.ShowMessage(
            Localization.LocalizeString(
              "Name already in use.", 12),
            Localization.LocalizeString("IgesOptionsTable", 13),
            ShowMessageButton.OK, ShowMessageIcon.Warning);
        return false;
      }
      // Modify option
      this[index] = option;
      return true;
    }
    /// <summary>
    /// Marks the entry at index as deleted without removing it, so the positions of later entries,
    /// OptionIndex and stored Index values keep pointing at the same entries. Returns false for an
    /// out-of-range index or for the current option, and true when the entry is deleted afterwards,
    /// including when it already was.
    /// </summary>
    public bool DeleteOption(int index, bool bQuiet)
    {
      if (0 > index || OptionCount() <= index)
      {
        if (false == bQuiet)
          Dialogs.ShowMessage(
            Localization.LocalizeString(
              "Delete option error, invalid index.", 14),
            Localization.LocalizeString("IgesOptionsTable", 15),
            ShowMessageButton.OK, ShowMessageIcon.Warning);
        return false;
      }
      // An entry that is already deleted reports success without a message, so a repeated call
      // returns true again.
      if (OptionAt(index).Deleted)
        return true;
      // The current option can't be deleted; another one has to be made current through
      // OptionIndex first. Entry 0 may be deleted when it is not current.
      if (index == OptionIndex)
      {
        if (false == bQuiet)
          Dialogs.ShowMessage(
            Localization.LocalizeString(
              "Can't delete current option.", 16),
            Localization.LocalizeString("IgesOptionsTable", 17),
            ShowMessageButton.OK, ShowMessageIcon.Warning);
        return false;
      }
      // The entry stays in the list: OptionAt, DefaultOption and FindOption with includeDeleted
      // true still return it, ModifyOption refuses it, and AddOption accepts a new entry under its
      // name.
      OptionAt(index).Deleted = true;
      return true;
    }
    /// <summary>
    /// Fills the table with the built-in presets, each built on a fresh IgesOptions, given a
    /// localized name and a set of export properties, then appended quietly through AddOption.
    /// Order matters: the first block becomes entry 0, whose name AddOption reserves, and each
    /// later block takes the next position. A property a block does not assign keeps the
    /// IgesOptions constructor's value; two blocks assign only a name. A preset whose localized
    /// name matched an earlier one would be dropped without a message.
    /// </summary>
    private void CreateDefaultOptionList()
    {
      // Default options
      IgesOptions opt;
      // IGES 143 Flavor
      {
        // Added first, so this preset lands at position 0. Its values are the baseline the later
        // blocks are described against: Igv52, Lf line ends, no degree caps, no curve or surface
        // simplifying or rational fitting, clamped end knots on curves and surfaces, Srf143
        // surfaces, separate points, polysurfaces and solids, no meshes and no splitting. The
        // label, Bezier-knot, trimming and other properties it does not assign keep the
        // constructor's values.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("IGES 143", 1);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        // Quiet, like every AddOption call in this method, and its return value is not checked, so
        // a refused preset leaves only a shorter list behind.
        AddOption(opt, true);
      }
      // IGES 144 Flavor
      {
        // Same values as the block above except SurfaceType Srf144. Several later blocks are this
        // one with Crlf line ends or one or two flags changed.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("IGES 144", 48);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // 3D Studio Max v 3.0 Flavor
      {
        // The baseline with Crlf line ends and unclamped end knots on both curves and surfaces;
        // surfaces stay Srf143.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("3DS MAX 3.0", 97);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // 3D Studio Max v 5.0 Flavor
      {
        // Lf and Srf144, with composite curves joined into single B-splines and curves simplified,
        // while end knots on curves and surfaces are left unclamped. The next block and one
        // further down repeat these values exactly.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("3DS MAX 5.0", 98);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Alias V8.x Flavor
      {
        // Every value matches the block above; only the name differs.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Alias V8.x", 99);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Ashlar Vellum
      {
        // Crlf line ends, with the curve degree capped at Md3 while surface degree stays uncapped.
        // Curves get simplifying, rational fitting and clamping; surfaces are simplified and
        // clamped but not fitted, on Srf143.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Ashlar Vellum", 100);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.Md3;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // AUTOFORM surfaces Flavor
      {
        // The values of the IGES 144 block with Crlf line ends instead of Lf; several later blocks
        // share exactly this combination.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("AUTOFORM", 101);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Autoship
      {
        // The Crlf variant of the IGES 144 block with CompositeCurvesAsSingleBsplines turned on;
        // the block three further down repeats these values.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Autoship", 102);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Breault Research's ASAP Flavor
      {
        // Writes Igv53 instead of Igv52 and groups polysurfaces and solids as PsrfUnorderedGroup
        // and SldUnorderedGroup rather than writing them separately. Curves and surfaces are
        // simplified, not fitted, and left with unclamped end knots on Srf144 with Crlf line ends.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Breault Research's ASAP", 103);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv53;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        // First block to assign the curve label, Bezier-knot and dependent-flag properties and
        // their surface counterparts; here parent labels and forced Bezier knots are on for both,
        // and only FlagDependentSurfacesAs03 is set, not its curve counterpart.
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = true;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfUnorderedGroup;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldUnorderedGroup;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = true;
        opt.FlagDependentSurfacesAs03 = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // CADCEUS
      {
        // Crlf and Srf143 with composite joining, simplifying, rational fitting and clamping all
        // on for curves; surfaces get rational fitting and clamping but no simplifying, and parent
        // labels are on for both.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("CADCEUS", 104);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // CamSoft
      {
        // Same values as the block three above: the IGES 144 settings with Crlf and composite
        // curves joined into single B-splines.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("CamSoft", 105);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // CATIA surfaces
      {
        // First block to set HideDependentObjects to true and to assign ForceTrimmedSurfaces and
        // CatiaVersion. With Lf and Srf143 it simplifies and clamps curves and surfaces, uses
        // parent labels on both and forces trimmed surfaces.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("CATIA surfaces", 106);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = true;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;
        opt.ForceTrimmedSurfaces = true;
        // This block and the next are the only ones giving CatiaVersion a non-zero value; the
        // other blocks that assign it use 0.
        opt.CatiaVersion = 4;

        AddOption(opt, true);
      }
      // CATIA solids
      {
        // The surfaces block above with three changes: FlagDependentSurfacesAs03,
        // SplitClosedSurfaces and SplitBiPolarSurfaces are all on. The surfaces-and-solids pairing
        // recurs below, and in each later pair the solids block turns on both split flags.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("CATIA solids", 107);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = true;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = true;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;
        opt.CatiaVersion = 4;

        AddOption(opt, true);
      }
      // Cosmos/M
      {
        // The IGES 144 values with Crlf line ends, the same combination as the AUTOFORM-style
        // block further up and several blocks below.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Cosmos/M", 108);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Delcam
      {
        // Identical settings to the block above.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Delcam", 109);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Edgecam
      {
        // First block to assign DoublesUseE, here false. Otherwise the baseline with Crlf line
        // ends and parent labels on curves and surfaces; SplitClosedSurfaces and
        // SplitBiPolarSurfaces are not assigned, so they keep the constructor's values.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Edgecam", 110);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;

        AddOption(opt, true);
      }
      // EZ-CAM
      {
        // The IGES 144 values with Crlf line ends, the same combination as the two blocks just
        // before the previous one.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("EZ-CAM", 111);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // FastShip
      {
        // The only preset here that sets DoublesUseE to true. Otherwise Crlf and Srf143 with
        // nothing simplified or fitted, end knots left unclamped on curves and surfaces, and
        // parent labels on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("FastShip", 112);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = true;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // FastSURF
      {
        // Crlf and Srf144 with every curve and surface option off, end-knot clamping included; a
        // later block repeats these values.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("FastSURF", 113);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Inventor 5
      {
        // Assigns every property that any block in this method assigns, including
        // NoZerosInTSection, ForceTrimmedSurfaces, CatiaVersion and CatiaTolsize. The values are
        // Crlf and Srf143 with nothing simplified, fitted or clamped, parent labels on and
        // trimming not forced.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Inventor 5", 114);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.NoZerosInTSection = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;
        opt.ForceTrimmedSurfaces = false;
        opt.CatiaVersion = 0;
        opt.CatiaTolsize = 100000.0;

        AddOption(opt, true);
      }
      // IronCAD
      {
        // Second block with Igv53 and the first to write solids as SldManifoldBRep. Curves get
        // composite joining, simplifying, rational fitting and clamping; surfaces on Srf143 are
        // simplified and clamped but not fitted.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("IronCAD", 115);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv53;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldManifoldBRep;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Integrity Ware
      {
        // The baseline with Crlf line ends and composite curves joined into single B-splines; a
        // later block repeats these values.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Integrity Ware", 116);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // LUSAS
      {
        // The baseline with Crlf line ends except SurfaceType Srf128, the first block to use that
        // surface type.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("LUSAS", 117);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf128;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Mastercam X
      {
        // Only the name is assigned, so every export setting of this preset is whatever the
        // IgesOptions constructor produces.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Mastercam X", 118);

        AddOption(opt, true);
      }
      // Mastercam
      {
        // The IGES 144 values with Crlf line ends plus simplifying of curves and surfaces. Several
        // later blocks reuse this combination, some adding ForceTrimmedSurfaces or the split
        // flags.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Mastercam", 119);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Maxsurf
      {
        // Like the name-only block two above, this preset takes all its settings from the
        // IgesOptions constructor.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Maxsurf", 120);

        AddOption(opt, true);
      }
      // Alias Maya
      {
        // Same values as the two Lf blocks near the top that join composite curves, simplify
        // curves and leave end knots unclamped.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Maya", 121);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // ME30 surfaces
      {
        // The simplifying Srf144 combination of the block three above, but with Lf line ends and
        // ForceTrimmedSurfaces on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("ME30 surfaces", 122);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // ME30 solids
      {
        // The surfaces block above with SplitClosedSurfaces and SplitBiPolarSurfaces on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("ME30 solids", 123);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // Mechanical Desktop surfaces
      {
        // Crlf and Srf143 with curves and surfaces simplified and clamped, and solids written as
        // SldManifoldBRep.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Mechanical Desktop surfaces", 124);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldManifoldBRep;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Mechanical Desktop solids
      {
        // The block above with both split flags and ForceTrimmedSurfaces turned on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Mechanical Desktop solids", 125);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldManifoldBRep;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // Microstation
      {
        // Same values as the block between the two name-only presets above.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Microstation", 126);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Multisurf 3.1
      {
        // Crlf line ends with composite curves joined and SurfaceType Srf128, the second and last
        // block with that surface type.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Multisurf 3.1", 127);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf128;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Multisurf 5
      {
        // Matches the fully assigned block further up for every property both assign; this one
        // leaves CatiaVersion and CatiaTolsize to the constructor.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Multisurf 5", 128);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.NoZerosInTSection = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;
        opt.ForceTrimmedSurfaces = false;

        AddOption(opt, true);
      }
      // NASA GridTool
      {
        // The only block that sets PointType to PoSets and NoZerosInTSection to true. Otherwise
        // Crlf and Srf144 with nothing simplified, fitted or clamped, and parent labels on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("NASA GridTool", 129);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.NoZerosInTSection = true;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSets;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Okino NuGraf/PolyTrans
      {
        // The only block with a MeshType other than MeshNone. Polysurfaces and solids are written
        // as unordered groups, and the remaining settings are the IGES 144 values with Crlf line
        // ends.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Okino NuGraf/PolyTrans", 130);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfUnorderedGroup;
        opt.MeshType = IgesOptions.Meshes.Mesh10613;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldUnorderedGroup;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // OptiCAD
      {
        // Same values as an earlier Crlf Srf143 block that joins composite curves and otherwise
        // keeps the baseline.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("OptiCAD", 131);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Pro/E Windows surfaces
      {
        // Caps both curve and surface degree at Md3 and writes solids as Sld184; curves and
        // surfaces get simplifying, rational fitting and clamping on Srf143 with Crlf line ends.
        // The next three blocks vary this one only in line ends and in the split and trimming
        // flags.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Pro/E Windows surfaces", 132);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.Md3;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.Md3;
        opt.SolidType = IgesOptions.Solids.Sld184;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Pro/E UNIX surfaces
      {
        // The block above with Lf line ends instead of Crlf.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Pro/E UNIX surfaces", 133);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.Md3;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.Md3;
        opt.SolidType = IgesOptions.Solids.Sld184;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Pro/E Windows solids
      {
        // The Crlf surfaces block two above plus both split flags and ForceTrimmedSurfaces.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Pro/E Windows solids", 134);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.Md3;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.Md3;
        opt.SolidType = IgesOptions.Solids.Sld184;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // Pro/E UNIX solids
      {
        // The block above with Lf line ends.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Pro/E UNIX solids", 135);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.Md3;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.Md3;
        opt.SolidType = IgesOptions.Solids.Sld184;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // SDRC's I-DEAS surfaces
      {
        // Lf, Srf143 and SldManifoldBRep with nothing simplified or fitted and end knots left
        // unclamped on curves and surfaces.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("SDRC's I-DEAS surfaces", 136);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldManifoldBRep;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // SDRC's I-DEAS solids
      {
        // The block above with both split flags and ForceTrimmedSurfaces on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("SDRC's I-DEAS solids", 137);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldManifoldBRep;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // Softimage
      {
        // The IGES 144 values with Crlf line ends again, matching the earlier blocks of that kind.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Softimage", 138);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Solid Concept
      {
        // The only block that caps degree at Md5, for curves and surfaces alike. It joins
        // composite curves, turns on rational fitting and clamping for curves and surfaces and
        // forces Bezier knots on both, but simplifies neither; like the other fully assigned
        // blocks it sets every property this method uses.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Solid Concept", 139);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.NoZerosInTSection = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.Md5;
        opt.CompositeCurvesAsSingleBsplines = true;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = true;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.Md5;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = true;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;
        opt.ForceTrimmedSurfaces = false;
        opt.CatiaVersion = 0;
        opt.CatiaTolsize = 100000.0;

        AddOption(opt, true);
      }
      // Solid Edge surfaces
      {
        // The Crlf simplifying Srf144 combination with ForceTrimmedSurfaces explicitly off.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Solid Edge surfaces", 140);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;
        opt.ForceTrimmedSurfaces = false;

        AddOption(opt, true);
      }
      // Solid Edge solids
      {
        // The block above with both split flags and ForceTrimmedSurfaces on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Solid Edge solids", 141);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // SolidDesigner 6
      {
        // Crlf and Srf143 with nothing simplified, fitted or clamped and parent labels on;
        // NoZerosInTSection and ForceTrimmedSurfaces are left to the constructor.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("SolidDesigner 6", 142);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // SolidDesigner 7
      {
        // Differs from the block above only in writing solids as SldUnorderedGroup.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("SolidDesigner 7", 143);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf143;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldUnorderedGroup;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // SolidWorks surfaces
      {
        // The IGES 144 values with Crlf line ends plus SplitBiPolarSurfaces on, the only block
        // that turns on one split flag without the other.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("SolidWorks surfaces", 144);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = true;

        AddOption(opt, true);
      }
      // SolidWorks solids
      {
        // The block above with SplitClosedSurfaces also on and ForceTrimmedSurfaces added.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("SolidWorks solids", 145);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // Surfacer 9.0
      {
        // Every value matches the IGES 144 block; only the name differs.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Surfacer 9.0", 146);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // HyperFORM OPEN MIND
      {
        // Crlf and Srf144. Curves get simplifying, rational fitting, clamping and forced Bezier
        // knots; surfaces get rational fitting and clamping but no simplifying; both split flags
        // and ForceTrimmedSurfaces are on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("HyperFORM OPEN MIND", 147);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.NoZerosInTSection = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = true;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;
        opt.CatiaVersion = 0;
        opt.CatiaTolsize = 100000.0;

        AddOption(opt, true);
      }
      // Tebis Windows
      {
        // Same as the block above except ForceBezierKnotsOnCurves is off.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Tebis Windows", 148);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.NoZerosInTSection = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;
        opt.CatiaVersion = 0;
        opt.CatiaTolsize = 100000.0;

        AddOption(opt, true);
      }
      // Tebis UNIX
      {
        // The block above with Lf line ends.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Tebis UNIX", 149);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.NoZerosInTSection = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;
        opt.CatiaVersion = 0;
        opt.CatiaTolsize = 100000.0;

        AddOption(opt, true);
      }
      // TekSoft
      {
        // The IGES 144 values with Crlf line ends, the same combination as the other plain Crlf
        // Srf144 blocks.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("TekSoft", 150);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Unigraphics surfaces
      {
        // The simplifying Srf144 combination with ForceTrimmedSurfaces off and Lf line ends, i.e.
        // the earlier Crlf surfaces block of that kind with other line ends.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Unigraphics surfaces", 151);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;
        opt.ForceTrimmedSurfaces = false;

        AddOption(opt, true);
      }
      // Unigraphics solids
      {
        // The block above with both split flags and ForceTrimmedSurfaces on; its values equal
        // those of the earlier Lf solids block built on the same combination.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Unigraphics solids", 152);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = true;
        opt.SplitBiPolarSurfaces = true;
        opt.ForceTrimmedSurfaces = true;

        AddOption(opt, true);
      }
      // SUM 3D
      {
        // Same values as the earlier Crlf Srf144 block with every curve and surface option off,
        // clamping included.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("SUM 3D", 153);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = false;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // SURFCAM
      {
        // Same values as the block between the two name-only presets.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("SURFCAM", 154);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Crlf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = false;
        opt.ClampCurveEndKnots = true;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.MdNoLimit;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = true;
        opt.FitRationalSurfaces = false;
        opt.ClampSurfaceEndKnots = true;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        AddOption(opt, true);
      }
      // Yamaha ESPRi
      {
        // Last preset added: Lf and Srf144 with curve and surface degree capped at Md3, curves
        // simplified, fitted and clamped, surfaces fitted and clamped but not simplified, and
        // parent labels on.
        opt = new IgesOptions();
        opt.Name = Localization.LocalizeString("Yamaha ESPRi", 155);
        opt.IgesVersion = IgesOptions.IgeswVersion.Igv52;
        opt.EolType = IgesOptions.Eol.Lf;

        // Individual item ---------------------
        opt.Scale = 1.0;  // Default = 1, Displayed = Scale
        opt.HideDependentObjects = false;  // Default = false
        opt.DoublesUseE = false;  // Default = false
        opt.PointType = IgesOptions.PointObjects.PoSeparate;
        opt.CurveMaxDegree = IgesOptions.MaxDegree.Md3;
        opt.CompositeCurvesAsSingleBsplines = false;
        opt.SimplifyCurves = true;
        opt.FitRationalCurves = true;
        opt.ClampCurveEndKnots = true;
        opt.UseParentLabelOnCurves = true;
        opt.ForceBezierKnotsOnCurves = false;
        opt.FlagDependentCurvesAs03 = false;
        opt.SurfaceType = IgesOptions.Surfaces.Srf144;
        opt.PolySurfaceType = IgesOptions.PolySurfaces.PsrfSeparate;
        opt.MeshType = IgesOptions.Meshes.MeshNone;
        opt.MaxSurfaceDegree = IgesOptions.MaxDegree.Md3;
        opt.SolidType = IgesOptions.Solids.SldSeparate;
        opt.SimplifySurfaces = false;
        opt.FitRationalSurfaces = true;
        opt.ClampSurfaceEndKnots = true;
        opt.UseParentLabelOnSurfaces = true;
        opt.ForceBezierKnotsOnSurfaces = false;
        opt.FlagDependentSurfacesAs03 = false;
        opt.SplitClosedSurfaces = false;
        opt.SplitBiPolarSurfaces = false;

        // After this call the table is complete; on the ReadFromSettings path OptionIndex is set
        // next, and a missing "CurrentIndex" key selects entry 0.
        AddOption(opt, true);
      }
    }
  }
}
