/*
 * Stores true/false values and has an Invert switch that flips every collected value after each
 * round of data collection. The switch is set from the context menu, shows as a state tag, is
 * cleared by RemoveEffects and is saved only when it is on. Users can enter values through a
 * repeating Rhino option prompt. They can also use a True/False submenu, which replaces the
 * persistent data with one value and expires the solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Types;


namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Represents a Boolean parameter.
  /// </summary>
  public class Param_Boolean : GH_PersistentParam<GH_Boolean>
  {
    /// <summary>
    /// Invert flag read by OnVolatileDataCollected; it also sets the check state of the Invert menu
    /// item.
    /// </summary>
    protected bool m_invert = false;

    /// <summary>
    /// Initializes a new instance of the Param_Boolean class.
    /// </summary>
    public Param_Boolean() :
      base(new GH_InstanceDescription("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive")) { }

    protected override GH_Boolean InstantiateT()
    {
      return new GH_Boolean();
    }

    protected override GH_Boolean PreferredCast(object data)
    {
      if (data is Boolean) return new GH_Boolean((bool)data);
      return null;
    }

    /// <summary>
    /// There is no single-value prompt, so this always reports cancel.
    /// </summary>
    protected override GH_GetterResult Prompt_Singular(ref GH_Boolean value)
    {
      return GH_GetterResult.cancel;
    }

    /// <summary>
    /// Shows one prompt per value, and counter tracks how many prompts have been shown. Enter at
    /// the first prompt cancels; Enter at any later prompt succeeds with the values gathered so
    /// far. Example: True, False, then Enter reaches Nothing with counter 3, so the result is
    /// success with two values. Any other result, such as Escape, returns cancel and leaves the
    /// partial list in value.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Boolean> value)
    {
      value = new List<GH_Boolean>();
      int counter = 0;

      while (true)
      {
        GetOption IO = new GetOption();
        IO.AcceptNothing(true);

        counter += 1;

        if (1 == counter)
        {
          IO.SetCommandPrompt("Specify first Boolean value.");
        }
        else if (2 == counter)
        {
          IO.SetCommandPrompt("Specify second Boolean value or press Enter to accept.");
        }
        else if (3 == counter)
        {
          IO.SetCommandPrompt("Specify third Boolean value or press Enter to accept.");
        }
        else if (4 == counter)
        {
          IO.SetCommandPrompt("Specify fourth Bo.... ah you get the point by now.");
        }
        else
        {
          IO.SetCommandPrompt(String.Format("Specify Boolean value #{0} or press Enter to accept.", counter));
        }

        IO.AddOption("True");
        IO.AddOption("False");

        var gr = IO.Get();
        switch (gr)
        {
          case GetResult.Option:
            // Options are matched by English name, so these strings must equal the names passed to
            // AddOption.
            switch (IO.Option().EnglishName)
            {
              case "True":
                value.Add(new GH_Boolean(true));
                break;

              case "False":
                value.Add(new GH_Boolean(false));
                break;
            }
            break;

          case GetResult.Nothing:
            if (counter == 1)
            {
              return GH_GetterResult.cancel;
            }
            else
            {
              return GH_GetterResult.success;
            }

          default:
            return GH_GetterResult.cancel;
        }
      }
    }

    public bool Invert
    {
      get
      {
        return m_invert;
      }
      set
      {
        m_invert = value;
      }
    }

    /// <summary>
    /// Adds the invert tag to the base tags only while inversion is on.
    /// </summary>
    public override GH_StateTagList StateTags
    {
      get
      {
        GH_StateTagList state = base.StateTags;

        if (m_invert) state.Add(new GH_StateTag_Invert());

        return state;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.Res_ObjectIcons.Param_Boolean_24x24;
      }
    }

    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);
      html.Title = "Boolean parameter";
      html.Description = "Represents a collection of Boolean (True/False) values. Boolean parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";

      html.ContactURI = "contact@docs.example";

      html.AddRemark("Boolean values that pass through this parameter can be inverted on the fly by checking the 'Invert' option in the parameter menu.",
        GH_HtmlFormatterPalette.Black,
        GH_HtmlFormatterPalette.White);

      html.AddRemark("Boolean parameters accept data in multiple formats. When confronted with numeric data (both integer types and floating point types) values equal to zero are converted to False, non-zero values become True. Any other data-type is converted to a textual representation and subsequently fed through the system standard Boolean Parser routine. <BR> " + 
                     Environment.NewLine + "If confronted with uncastable data, the parameter will contain an error message for each failed conversion",
        GH_HtmlFormatterPalette.Black,
        GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);

      ToolStripMenuItem item = Menu_AppendItem(menu, "Invert", Menu_InvertClick, Resources.Res_ContextMenu.Modifier_Invert_16x16, true, Invert);
      // Places the Invert item next to the existing data-modifier items named here.
      Menu_MoveItem(item, "Simplify", "Graft", "Flatten", "Reverse");
    }
    /// <summary>
    /// The undo record is taken before the toggle so the earlier state can be restored. An output's
    /// values come from its owner, so the owner is expired as well before a new solution starts.
    /// </summary>
    protected void Menu_InvertClick(object sender, EventArgs e)
    {
      RecordUndoEvent("Invert");
      Invert = !Invert;
      if (Kind == GH_ParamKind.output)
        ExpireOwner();

      this.ExpireSolution(true);
    }

    /// <summary>
    /// With exactly one persistent value, the matching item is checked; with none or several,
    /// neither item is checked.
    /// </summary>
    protected override ToolStripMenuItem Menu_CustomSingleValueItem()
    {
      var menu_item = new ToolStripMenuItem(String.Format("Set {0}", this.TypeName));

      if (PersistentDataCount == 1)
      {
        Menu_AppendItem(menu_item.DropDown, "False", Menu_SingleBooleanValueMouseClick, true, !PersistentData.DataItem(0).Value);
        Menu_AppendItem(menu_item.DropDown, "True", Menu_SingleBooleanValueMouseClick, true, PersistentData.DataItem(0).Value);
      }
      else
      {
        Menu_AppendItem(menu_item.DropDown, "False", Menu_SingleBooleanValueMouseClick, true, false);
        Menu_AppendItem(menu_item.DropDown, "True", Menu_SingleBooleanValueMouseClick, true, false);
      }

      return menu_item;
    }

    /// <summary>
    /// The clicked item's label chooses the value, so this relies on the labels set in
    /// Menu_CustomSingleValueItem. The persistent data is cleared and left holding that single
    /// value. The solution is expired even if the label matches neither case.
    /// </summary>
    protected void Menu_SingleBooleanValueMouseClick(object sender, EventArgs e)
    {
      ToolStripMenuItem menu_item = (ToolStripMenuItem)sender;

      this.RecordPersistentDataEvent("Set Boolean");

      switch (menu_item.Text)
      {
        case "False":
          this.PersistentData.Clear();
          this.PersistentData.Append(new GH_Boolean(false));
          this.OnObjectChanged(GH_ObjectEventType.PersistentData);
          break;

        case "True":
          this.PersistentData.Clear();
          this.PersistentData.Append(new GH_Boolean(true));
          this.OnObjectChanged(GH_ObjectEventType.PersistentData);
          break;
      }

      this.ExpireSolution(true);
    }
    protected override ToolStripMenuItem Menu_CustomMultiValueItem()
    {
      return Menu_CreateMultilineTextEditItem();
    }

    /// <summary>
    /// Runs only while inverted. Each non-null item is replaced by a new GH_Boolean holding the
    /// opposite value. Nulls stay in place, so branch lengths do not change.
    /// </summary>
    protected override void OnVolatileDataCollected()
    {
      if (!Invert) return;

      var branches = m_data.Branches;
      foreach (var branch in branches)
      {
        for (int i = 0; i < branch.Count; ++i)
        {
          if (branch[i] == null) continue;
          branch[i] = new GH_Boolean(!branch[i].Value);
        }
      }
    }

    public override void RemoveEffects()
    {
      base.RemoveEffects();
      m_invert = false;
    }

    /// <summary>
    /// Gets the GUID of this object.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{CB95DB89-6165-43b6-9C41-5702BC5BF137}"); }
    }

    /// <summary>
    /// The key is written only when inversion is on; a missing key reads back as false.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      bool rc = base.Write(writer);
      if (m_invert)
        writer.SetBoolean("InvertBooleans", m_invert);
      return rc;
    }

    /// <summary>
    /// m_invert is reset first, so files with neither key load as not inverted. Both keys are read
    /// and the later one wins, so "InvertBooleans" overrides "NegateStream" when both are present.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      bool rc = base.Read(reader);
      m_invert = false;
      reader.TryGetBoolean("NegateStream", ref m_invert);
      reader.TryGetBoolean("InvertBooleans", ref m_invert);
      return rc;
    }
  }
}
