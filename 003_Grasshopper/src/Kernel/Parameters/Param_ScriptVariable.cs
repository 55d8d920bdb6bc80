using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Rhino.DocObjects;

using GH_IO.Serialization;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
  /// <summary>
  /// Defines the Grasshopper Script parameter.
  /// </summary>
  [CLSCompliant(false)]
  public class Param_ScriptVariable : Param_GenericObject
  {
    #region fields
    IGH_TypeHint m_hint;
    bool m_showHints = false;
    List<IGH_TypeHint> m_hints;
    bool m_allow_trees = false;
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the Param_ScriptVariable class.
    /// </summary>
    public Param_ScriptVariable()
      : base()
    {
      Name = "Variable";
      NickName = "var";
      Description = "Contains a collection of script-friendly data";
      Category = "Maths";
      SubCategory = "Script";
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets or sets whether type hints should be shown. Type hints are only shown for input parameters.
    /// </summary>
    public bool ShowHints
    {
      get { return m_showHints; }
      set { m_showHints = value; }
    }
    /// <summary>
    /// Gets or sets the conversion type hint for this Script parameter.
    /// </summary>
    public IGH_TypeHint TypeHint
    {
      get { return m_hint; }
      set { m_hint = value; }
    }
    /// <summary>
    /// Gets the collection of type hints available for this Script parameter.
    /// </summary>
    public List<IGH_TypeHint> Hints
    {
      get { return m_hints; }
      set { m_hints = value; }
    }
    #endregion

    #region methods
    /// <summary>
    /// Manipulates the data after it has been collected.
    /// </summary>
    protected override void OnVolatileDataCollected()
    {
      // Without a type hint the collected data is left exactly as it came in; conversion only runs
      // once a hint has been chosen.
      if(m_hint == null) return;
      // Each branch list is edited in place, so a failed item becomes a null entry in the tree and
      // the branch count and item indices stay the same.
      foreach (List<IGH_Goo> list in m_data.Branches)
      {
        if (list == null) continue;

        for (int i = 0; i < list.Count; i++)
        {
          if (list[i] == null) continue;

          object target = null;
          // Guid hints cast the goo wrapper itself rather than its ScriptVariable, and on success
          // the item is replaced with a GH_Guid built from the cast result.
          if (m_hint.TypeName.Equals("Guid", StringComparison.OrdinalIgnoreCase))
          {
            if (!m_hint.Cast(list[i], out target))
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Type conversion failed from {0} to {1}", list[i].TypeName, m_hint.TypeName));
              list[i] = null;
            }
            else
              list[i] = new Types.GH_Guid((Guid)target);
          }
          else
            if (!m_hint.Cast(list[i].ScriptVariable(), out target))
            {
              // Each failed item adds its own error message, so a branch with many bad items
              // produces many messages.
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Type conversion failed from {0} to {1}", list[i].TypeName, m_hint.TypeName));
              list[i] = null;
            }
        }
      }
    }
    /// <summary>
    /// Gets or sets a value indicating whether or not this parameter allows 
    /// direct tree access or whether it uses the old ListAccess only.
    /// </summary>
    public bool AllowTreeAccess
    {
      get { return m_allow_trees; }
      set { m_allow_trees = value; }
    }
    /// <summary>
    /// If a type hint is set, the type hint will be displayed on the instance
    /// description as a primary text paragraph.
    /// </summary>
    public override string InstanceDescription
    {
      get
      {
        if(TypeHint == null) return base.InstanceDescription;
        else return "{Type hint: " + TypeHint.TypeName + "}" + Environment.NewLine + base.InstanceDescription;
      }
    }
    #endregion

    #region use_behaviour
    /// <summary>
    /// Provides the HTML help for this parameter.
    /// </summary>
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Script parameter";
      html.Description = "Represents a collection of Script variables. This parameter type is used in Script components in order to convert and simplify input data. All data in Grasshopper is stored in special classes that make it harder to use the data directly. This parameter type converts a number of Grasshopper types into the corresponding primitive type: (integers, floating point numbers, strings, On3dPoints, OnCircles etc.). <BR><BR> Esoteric types are not converted and will be exposed without translation. Use the utility methods of the scripting language to gain more information regarding input data.";
      html.ContactURI = "support@vendor.example";
      html.AddRemark("By default, all data that flows through a Script parameter is stored as a Variant (System.Object in DotNET), however some languages allow you to specify a type hint which will cause data to be stored as a non-generic type. Only override the type hint when you are certain the hint is valid. For example, it is not allowed to add a [Color] hint when the input data is of type Brep.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }
    #endregion
    #region Icon/Guid
    /// <summary>
    /// Gets the bmp icon for this param.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Param_Script_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{84FA917C-1ED8-4db3-8BE1-7BDC4A6495A2}"); }
    }
    /// <summary>
    /// Gets the exposure level for this param
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
    #endregion

    #region parameter menu handling
    /// <summary>
    /// Appends the access and type hint items to the menu.
    /// </summary>
    /// <param name="menu"></param>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);
      // Output parameters get no access or hint items, only what the base menu adds.
      if (Kind == GH_ParamKind.output) return;

      // With tree access allowed there are three exclusive access items; without it a single
      // "List" toggle flips between item and list access.
      if (m_allow_trees)
      {
        Menu_AppendItem(menu, "Item Access", Menu_ItemAccessClicked, Resources.Res_ContextMenu.Access_Item_16x16, true, Access == GH_ParamAccess.item);
        Menu_AppendItem(menu, "List Access", Menu_ListAccessClicked, Resources.Res_ContextMenu.Access_List_16x16, true, Access == GH_ParamAccess.list);
        Menu_AppendItem(menu, "Tree Access", Menu_TreeAccessClicked, Resources.Res_ContextMenu.Access_Tree_16x16, true, Access == GH_ParamAccess.tree);
      }
      else
        Menu_AppendItem(menu, "List", Menu_ListClicked, true, Access == GH_ParamAccess.list);

      Menu_AppendHintItems(menu);
    }
    void Menu_AppendHintItems(ToolStripDropDown menu)
    {
      // When hints are hidden or there are none, a disabled "Type hint" item is still added so the
      // menu layout stays the same.
      if ( m_showHints == false || m_hints == null || m_hints.Count == 0)
      {
        Menu_AppendItem(menu, "Type hint", null, false);
        return;
      }

      ToolStripMenuItem main = Menu_AppendItem(menu, "Type hint");
      foreach (IGH_TypeHint hint in m_hints)
      {
        // Null entries and entries with an empty type name are skipped, while separator hints
        // become menu separators.
        if (hint == null) continue;

        if (hint is GH_HintSeparator)
        {
          Menu_AppendSeparator(main.DropDown);
          continue;
        }
        if (string.IsNullOrEmpty(hint.TypeName)) continue;

        bool active = false;
        // The active hint is matched by HintID, not by reference, so an equal hint instance from
        // another source still shows as checked.
        if (m_hint != null) active = hint.HintID == m_hint.HintID;

        ToolStripMenuItem item = Menu_AppendItem(main.DropDown, hint.TypeName, this.Menu_HintClicked, true, active);
        // The hint goes into the item's Tag so Menu_HintClicked can read it back.
        item.Tag = hint;
      }
    }
    void Menu_ListClicked(object sender, EventArgs e)
    {
      switch (this.Access)
      {
        case GH_ParamAccess.item:
          this.Access = GH_ParamAccess.list;
          break;
        case GH_ParamAccess.list:
          this.Access = GH_ParamAccess.item;
          break;
        // Any access other than item or list (for example tree) is reported and then reset to item
        // access.
        default:
          Tracing.Assert(new Guid("{CD55F9F7-73D8-4707-9286-9BD475931A00}"), string.Format("Script Variable Parameter has an invalid Access flag: {0}", Access));
          this.Access = GH_ParamAccess.item;
          break;
      }

      // Access changes are raised as DataMapping events before the solution is expired, so
      // listeners see the new access before recomputing.
      OnObjectChanged(GH_ObjectEventType.DataMapping);
      ExpireSolution(true);
    }
    void Menu_ItemAccessClicked(object sender, EventArgs e)
    {
      if (Access == GH_ParamAccess.item) return;

      this.Access = GH_ParamAccess.item;
      OnObjectChanged(GH_ObjectEventType.DataMapping);
      ExpireSolution(true);
    }
    void Menu_ListAccessClicked(object sender, EventArgs e)
    {
      if (Access == GH_ParamAccess.list) return;

      this.Access = GH_ParamAccess.list;
      OnObjectChanged(GH_ObjectEventType.DataMapping);
      ExpireSolution(true);
    }
    void Menu_TreeAccessClicked(object sender, EventArgs e)
    {
      if (Access == GH_ParamAccess.tree) return;

      this.Access = GH_ParamAccess.tree;
      OnObjectChanged(GH_ObjectEventType.DataMapping);
      ExpireSolution(true);
    }
    void Menu_HintClicked(object sender, EventArgs e)
    {
      ToolStripMenuItem item = (ToolStripMenuItem)sender;
      // Picking the hint that is already active does nothing and does not start a new solution.
      if (object.ReferenceEquals(m_hint, item.Tag)) return;

      this.TypeHint = (IGH_TypeHint)item.Tag;
      OnObjectChanged("hint_changed", this.TypeHint);
      ExpireSolution(true);
    }
    #endregion

    #region I/O
    /// <summary>
    /// Writes additional information about this parameter.
    /// </summary>
    /// <param name="writer">Writer to serialize to.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      bool rc = base.Write(writer);
      // Only the hint's ID is stored; with no hint the "TypeHintID" key is left out, and Read then
      // ends up with a null hint.
      if (m_hint != null)
      {
        writer.SetGuid("TypeHintID", m_hint.HintID);
      }

      writer.SetBoolean("ShowTypeHints", m_showHints);
      writer.SetBoolean("AllowTreeAccess", m_allow_trees);
      // Access is written as its integer enum value under a separate key, and Read casts it back
      // the same way.
      writer.SetInt32("ScriptParamAccess", (int)Access);
      return rc;
    }
    /// <summary>
    /// Reads additional information about this parameter.
    /// </summary>
    /// <param name="reader">Reader to deserialize from.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      bool rc = base.Read(reader);
      // The hint is cleared first so a file that has no hint key leaves the parameter without a
      // hint.
      this.m_hint = null;

      if (reader.ItemExists("TypeHint")) // Backwards compatibility.
      {
        string type_hint_name = reader.GetString("TypeHint");
        this.m_hint = GH_TypeHintServer.FindHintByName(type_hint_name);
      }
      // This check runs after the name-based lookup, so when a file has both keys the ID lookup
      // decides the hint, even if it returns null.
      if (reader.ItemExists("TypeHintID"))
      {
        Guid type_hint_id = reader.GetGuid("TypeHintID");
        this.m_hint = GH_TypeHintServer.FindHintByID(type_hint_id);
      }

      // Flags are reset before TryGetBoolean so that a missing key gives false rather than keeping
      // the current value.
      m_showHints = false;
      reader.TryGetBoolean("ShowTypeHints", ref m_showHints);
      m_allow_trees = false;
      reader.TryGetBoolean("AllowTreeAccess", ref m_allow_trees);

      // A stored access value that cannot be applied is ignored, and the access the parameter
      // already has is kept.
      if (reader.ItemExists("ScriptParamAccess"))
        try { Access = (GH_ParamAccess)reader.GetInt32("ScriptParamAccess"); }
        catch (Exception) { }

      return rc;
    }
    #endregion
  }
}
