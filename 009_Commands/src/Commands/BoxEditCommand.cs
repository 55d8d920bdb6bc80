/*
 * Opens, closes or toggles the BoxEdit panel, and applies transforms to a set of document objects.
 * BoxEditCommand registers the panel when it is constructed. When run, it either opens the panel
 * or asks on the command line. ApplyBoxEditCommand is a hidden command that reads its public
 * fields, which must hold the objects and transforms before it runs. Its RunCommand moves or
 * copies the objects by one shared transform or by one transform each, can leave the copies
 * selected, and then resets the fields.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

using Eto;
using Eto.Drawing;
using Eto.Forms;

using Commands.ViewModels;

namespace Commands.Commands
{
  public class BoxEditCommand : Rhino.Commands.Command
  {
    /// <summary>
    /// Registering here ties the BoxEditDialog panel type to this plug-in, a localized title and an
    /// icon when the command object is created; Instance keeps a reference to that object.
    /// </summary>
    public BoxEditCommand()
    {
      Instance = this;
      var file = CommandsPlugIn.GetIcon("BoxEdit.ico");
      Panels.RegisterPanel(PlugIn, typeof(BoxEditDialog), Localization.LocalizeString("BoxEdit", 403), file);
    }

    ///<summary>The only instance of the BoxEditCommand command.</summary>
    public static BoxEditCommand Instance { get; private set; }

    public override string EnglishName { get { return LOC.COMMANDNAME("BoxEdit"); } }

    /// <summary>
    /// Prompts with a Visible list whose default is Yes (index 0) when the panel is shown and No
    /// (index 1) otherwise; Yes and No only act when they change the current state, and any result
    /// other than picking an option returns Cancel.
    /// </summary>
    Result RunCommandLine(bool bVisible)
    {
      var gets = new List<LocalizeStringPair>() {
        Localization.LocalizeCommandOptionValue("Yes", 209),
        Localization.LocalizeCommandOptionValue("No", 210),
        Localization.LocalizeCommandOptionValue("Toggle", 211)
      };

      int i = bVisible? 0 : 1;
      GetOption go = new GetOption();
      go.SetCommandPrompt(Localization.LocalizeString("Choose BoxEdit option", 873));
      go.AddOptionList(Localization.LocalizeCommandOptionName("Visible", 181), gets, i);
      Rhino.Input.GetResult res = go.Get();

      if (res == GetResult.Option)
      {
        CommandLineOption opt = go.Option();
        if (opt == null) return Result.Failure;
        i = opt.CurrentListOptionIndex;
        if (i == 0)
        {
          if (!bVisible) Panels.OpenPanel(BoxEditDialog.PanelId);
        }
        else if (i == 1)
        {
          if (bVisible) Panels.ClosePanel(BoxEditDialog.PanelId);
        }
        else
        {
          // Toggle (index 2) flips the state: with the panel visible it closes, with it hidden it
          // opens.
          if (bVisible)
            Panels.ClosePanel(BoxEditDialog.PanelId);
          else
            Panels.OpenPanel(BoxEditDialog.PanelId);
        }
      }
      else
        return Result.Cancel;

      return Result.Success;
    }
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Visibility is read once and passed on, so RunCommandLine decides against the state at the
      // start of the command.
      bool bVisible = Panels.IsPanelVisible(BoxEditDialog.PanelId);

      // run from toolbar button.
      if (mode != RunMode.Interactive)
        return RunCommandLine(bVisible); // command line switch

      // Interactive runs just open the panel; the option prompt is only used for non-interactive
      // runs.
      Panels.OpenPanel(BoxEditDialog.PanelId);

      return Result.Success;
    }
  }

  /// <summary>
  /// Hidden keeps the command out of normal command lists, and DoNotRepeat keeps it from being
  /// rerun as the repeated last command.
  /// </summary>
  [CommandStyle(Rhino.Commands.Style.Hidden | Rhino.Commands.Style.DoNotRepeat)]
  public class ApplyBoxEditCommand : TransformCommand
  {
    public static ApplyBoxEditCommand Instance { get; private set; }

    /// <summary>
    /// In local mode Xforms must be parallel to Objects, so Xforms[i] applies to Objects[i]; Xform
    /// is the single transform used when BLocal is false.
    /// </summary>
    public List<Rhino.DocObjects.RhinoObject> Objects = null;
    public List<Transform> Xforms = null;
    public Transform Xform = Transform.Identity;
    /// <summary>
    /// BLocal picks per-object transforms, BCopy transforms copies instead of the originals, and
    /// BSelectCopy (only together with BCopy) selects the new copies in place of the originals.
    /// </summary>
    public bool BLocal = true;
    public bool BCopy = false;
    public bool BSelectCopy = false;

    /// <summary>
    /// Sets the same values as the field initializers; the lists start with room for 16 entries and
    /// grow as needed.
    /// </summary>
    public ApplyBoxEditCommand()
    {
      Instance = this;

      Objects = new List<Rhino.DocObjects.RhinoObject>(16);
      Xforms = new List<Transform>(16);
      Xform = Transform.Identity;
      BLocal = true;
      BCopy = false;
      BSelectCopy = false;
    }

    public override string EnglishName { get { return LOC.COMMANDNAME("ApplyBoxEdit"); } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // next runtime serial number is ONLY used when copying
      uint nextruntimeserialnumber = 0;
      if (BCopy && BSelectCopy)
        nextruntimeserialnumber = RhinoObject.NextRuntimeSerialNumber;

      // actually apply BoxEdit result
      int count = Objects.Count;
      if (BLocal)
      {
        // A count mismatch returns Nothing before anything is moved, and like the other early
        // return it leaves every field as it was.
        if (count != Xforms.Count)
          return Result.Nothing;

        for (int i = 0; i < count; i++)
        {
          // Invalid or identity transforms are skipped per object, so an object with nothing to do
          // is neither moved nor copied.
          if (!Xforms[i].IsValid || Xforms[i].IsIdentity)
            continue;

          // Each object gets its own list so it can be transformed by its own matrix, with BCopy
          // deciding whether a copy is transformed.
          var xforms = new Rhino.Collections.TransformObjectList();
          xforms.Add(Objects[i]);
          TransformObjects(xforms, Xforms[i], BCopy, true);
        }
      }
      else
      {
        // Global mode needs at least one object and a valid, non-identity transform; otherwise
        // nothing changes.
        if (count == 0 || !Xform.IsValid || Xform.IsIdentity)
          return Result.Nothing;

        var xforms = new Rhino.Collections.TransformObjectList();
        for (int i = 0; i < count; i++)
          xforms.Add(Objects[i]);
        TransformObjects(xforms, Xform, BCopy, true);
      }

      if (BCopy && BSelectCopy)
      {
        // unselect selected objects only when copy mode is on and selection mode
        for (int i=0; count>i; ++i)
        {
          if (Objects[i] != null)
            Objects[i].Select(false);
        }

        // select copied objects
        for (uint sn=nextruntimeserialnumber; RhinoObject.NextRuntimeSerialNumber>sn; ++sn)
        {
          // Example: if the next serial number was 500 before and is 503 now, serials 500, 501 and
          // 502 are looked up and selected when found and selectable.
          var obj = doc.Objects.Find(sn);
          if (obj != null && obj.IsSelectable(true, false, false, false))
            obj.Select(true);
        }
      }

      // Resetting after a successful run means the next run starts from empty lists, the identity
      // transform and the default flags.
      Objects.Clear();
      Xforms.Clear();
      Xform = Transform.Identity;
      BLocal = true;
      BCopy = false;
      BSelectCopy = false;

      return Result.Success;
    }
  }
}
