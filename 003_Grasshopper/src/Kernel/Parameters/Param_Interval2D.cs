/*
 * Stores two-dimensional numeric domains, each a UVInterval made of a U interval and a V interval.
 * Values come from four numeric Rhino prompts, repeated for plural input. They can also come from
 * a picker control in the context menu, which replaces the persistent data with one domain. Only
 * UVInterval objects convert directly in PreferredCast.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Grasshopper.Getters;
using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;


namespace Grasshopper.Kernel.Parameters {
  /// <summary>
  /// Interval2D persistent parameter.
  /// </summary>
  public class Param_Interval2D : GH_PersistentParam<GH_Interval2D> {
    /// <summary>
    /// Initializes a new instance of the Param_Interval2D class.
    /// </summary>
    public Param_Interval2D()
      : base(new GH_InstanceDescription("Domain²", "Domain²", "Contains a collection of 2D number domains", "Params", "Primitive")) {
    }

    protected override GH_Interval2D InstantiateT() {
      return new GH_Interval2D();
    }

    protected override GH_Interval2D PreferredCast(object data) {
      if (data is UVInterval) {
        return new GH_Interval2D((UVInterval) data);
      }

      return null;
    }

    /// <summary>
    /// GetNumber is told not to accept an empty entry, and only Result.Success counts as an answer.
    /// The value passed in is the default offered to the user.
    /// </summary>
    private bool Prompt_Number(string prompt, ref double value) {
      return RhinoGet.GetNumber(prompt, false, ref value) == Result.Success;
    }

    /// <summary>
    /// Defaults come from the incoming value, or 0 to 1 in both directions when it is null.
    /// Cancelling any of the four prompts discards the earlier answers. Example: entering 0, 10, 2,
    /// 5 gives U = [0,10] and V = [2,5]. The numbers are used in the order given, without
    /// reordering.
    /// </summary>
    protected override GH_GetterResult Prompt_Singular(ref GH_Interval2D value) {
      double v0 = 0;
      double v1 = 0;
      double v2 = 0;
      double v3 = 0;

      if (value != null) {
        v0 = value.Value.U.Min;
        v1 = value.Value.U.Max;
        v2 = value.Value.V.Min;
        v3 = value.Value.V.Max;
      } else {
        v0 = 0.0;
        v1 = 1.0;
        v2 = 0.0;
        v3 = 1.0;
      }

      if (!Prompt_Number("Start of numeric domain in U direction", ref v0)) {
        return GH_GetterResult.cancel;
      }

      if (!Prompt_Number("End of numeric domain in U direction", ref v1)) {
        return GH_GetterResult.cancel;
      }

      if (!Prompt_Number("Start of numeric domain in V direction", ref v2)) {
        return GH_GetterResult.cancel;
      }

      if (!Prompt_Number("End of numeric domain in V direction", ref v3)) {
        return GH_GetterResult.cancel;
      }

      value = new GH_Interval2D(new UVInterval(new Interval(v0, v1), new Interval(v2, v3)));
      return GH_GetterResult.success;
    }

    /// <summary>
    /// Each round starts with a null interval, so every domain is prompted from the 0-to-1
    /// defaults. Successes are collected, and a cancel returns cancel.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Interval2D> value) {
      value = new List<GH_Interval2D>();

      while (true) {
        GH_Interval2D interval = null;
        switch (Prompt_Singular(ref interval)) {
          case GH_GetterResult.success:
            value.Add(interval);
            break;

          case GH_GetterResult.accept:
            return GH_GetterResult.success;

          case GH_GetterResult.cancel:
            return GH_GetterResult.cancel;
        }
      }
    }

    /// <summary>
    /// The picker shows the single persistent domain when exactly one exists and it is non-null.
    /// Otherwise it shows the unit square, 0 to 1 by 0 to 1.
    /// </summary>
    protected override ToolStripMenuItem Menu_CustomSingleValueItem() {
      var menu_item = new ToolStripMenuItem("Domain");
      var picker = new GH_Interval2DPicker();

      var value = new UVInterval(new Interval(0, 1), new Interval(0, 1));
      if (1 == PersistentDataCount) {
        var temp = PersistentData.FirstItem(false);
        if (temp != null) {
          value = temp.Value;
        }
      }

      picker.Interval = value;
      picker.BackColor = SystemColors.Window;
      picker.IntervalChanged += IntervalPicker_IntervalChanged;

      Menu_AppendCustomItem(menu_item.DropDown, picker, null, true, 200, true);
      return menu_item;
    }

    /// <summary>
    /// Each picker change replaces all persistent data with the one picked domain and starts a new
    /// solution.
    /// </summary>
    private void IntervalPicker_IntervalChanged(GH_Interval2DPicker sender, UVInterval @int) {
      PersistentData.Clear();
      PersistentData.Append(new GH_Interval2D(@int));
      ExpireSolution(true);
    }
    public override GH_Exposure Exposure {
      get { return GH_Exposure.secondary | GH_Exposure.dropdown; }
    }
    protected override System.Drawing.Bitmap Icon {
      get {
        return Resources.Res_ObjectIcons.Param_2DInterval_24x24;
      }
    }

    /// <summary>
    /// Gets the type name of the contents of this param.
    /// </summary>
    public override string TypeName {
      get { return "Domain²"; }
    }

    protected internal override string HtmlHelp_Source() {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);
      html.Title = "Domain² parameter";
      html.Description = "Contains a collection of two-dimensional domains. 2D Domains are typically used to represent surface fragments. A two-dimensional domain consists of two one-dimensional domains.";

      html.ContactURI = "contact@docs.example";

      html.AddRemark("2D Domains can instantiate themselves from 1D Domains. The 1D Domains is copied into both the U and the V component.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("2D Domains can instantiate themselves from all surface types. In these cases the surface domain is duplicated", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    /// <summary>
    /// Gets the GUID of this object.
    /// </summary>
    public override Guid ComponentGuid {
      get { return new Guid("{90744326-EB53-4a0e-B7EF-4B45F5473D6E}"); }
    }
  }
}
