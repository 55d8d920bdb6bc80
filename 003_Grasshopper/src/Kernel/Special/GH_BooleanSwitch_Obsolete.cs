/*
 * Provides a hidden, floating Boolean parameter whose single output comes from its own stored flag
 * rather than from inputs. The flag is changed by the context menu, by a double-click in its
 * attributes, by Read and by LoadState. The menu and double-click paths record an undo event,
 * expire the layout and expire the solution. CollectVolatileData_Custom then replaces the output
 * with one new GH_Boolean carrying the current value.
 */
using System;

using Grasshopper.Resources;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using System.Drawing;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI;
using System.Windows.Forms;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Special
{
  public class GH_BooleanSwitch_Obsolete : GH_Param<GH_Boolean>, IGH_StateAwareObject
  {
    /// <summary>
    /// Backing store for SwitchValue; it starts false. Output data gets a fresh GH_Boolean built
    /// from this value, not this instance.
    /// </summary>
    private GH_Boolean m_switch = new GH_Boolean(false);

    #region constructor / destructor
    public GH_BooleanSwitch_Obsolete()
      : base(new GH_InstanceDescription("Boolean Toggle", "Toggle", "Boolean (true/false) toggle", "Params", "Input"))
    {
    }
    #endregion

    #region construction
    public override void CreateAttributes()
    {
      m_attributes = new GH_BooleanSwitchAttributesObsolete(this);
    }

    /// <summary>
    /// Clearing before appending keeps the output at exactly one item per solution.
    /// </summary>
    protected override void CollectVolatileData_Custom()
    {
      m_data.Clear();
      m_data.Append(new GH_Boolean(SwitchValue));
    }
    #endregion

    #region properties
    public override GH_ParamKind Kind
    {
      get { return GH_ParamKind.floating; }
    }
    public override GH_ParamData DataType
    {
      get { return GH_ParamData.local; }
    }
    public bool SwitchValue
    {
      get { return m_switch.Value; }
      set
      {
        m_switch.Value = value;
      }
    }
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);
      html.Title = "Boolean switch";
      html.Description = "A switch is a special interface object that allows for " +
                         "quick setting of individual Boolean values. You can toggle a Switch through " +
                         "the Menu, or by double-clicking it. Note that switches only have " +
                         "output grips. <BR> <BR>" + Environment.NewLine + "Switches appear automatically in the Grasshopper Panel.";
      html.ContactURI = "contact@vendor.example";
      return html.HtmlFormat();
    }
    public override bool IconCapableUI { get { return false; } }
    #endregion

    #region ui methods
    /// <summary>
    /// Adds True and False items below a separator; the last argument marks the item that matches
    /// the current value.
    /// </summary>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      GH_DocumentObject.Menu_AppendSeparator(menu);
      GH_DocumentObject.Menu_AppendItem(menu, "True", Menu_TrueClicked, true, SwitchValue);
      GH_DocumentObject.Menu_AppendItem(menu, "False", Menu_FalseClicked, true, !SwitchValue);
    }
    protected void Menu_TrueClicked(Object sender, EventArgs e)
    {
      // Already true means no change, so no undo record is made and no re-solve is triggered.
      if (SwitchValue) return;

      RecordUndoEvent("Switch Toggle");
      SwitchValue = true;
      this.Attributes.ExpireLayout();
      ExpireSolution(true);
    }
    protected void Menu_FalseClicked(Object sender, EventArgs e)
    {
      // Same early exit as Menu_TrueClicked, mirrored for false.
      if (!SwitchValue) return;

      RecordUndoEvent("Switch Toggle");
      SwitchValue = false;
      this.Attributes.ExpireLayout();
      ExpireSolution(true);
    }
    #endregion

    #region component identifiers
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
    protected override Bitmap Icon
    {
      get { return Res_ObjectIcons.Obj_BooleanToggle_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{AD483F40-DC72-40dc-844D-C9E462C7D19F}"); }
    }
    #endregion

    #region input/output
    /// <summary>
    /// The value is written under "SwitchValue" before the base data; Read reads the same key back
    /// before calling the base reader.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetBoolean("SwitchValue", SwitchValue);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      SwitchValue = reader.GetBoolean("SwitchValue");
      return base.Read(reader);
    }

    /// <summary>
    /// Produces "True" or "False", which LoadState accepts.
    /// </summary>
    public string SaveState()
    {
      if (m_switch.Value)
        return "True";

      return "False";
    }

    public void LoadState(string state)
    {
      // The match with "TRUE" ignores case, so "true" and "True" give true, while "False", empty
      // text or any other text gives false. A null state throws, because Equals is called on it.
      if (state.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
        m_switch.Value = true;
      else
        m_switch.Value = false;


      // Unlike the UI paths, no undo event is recorded, the layout is not expired, and
      // ExpireSolution is passed false.
      ExpireSolution(false);
    }
    #endregion
  }
}
