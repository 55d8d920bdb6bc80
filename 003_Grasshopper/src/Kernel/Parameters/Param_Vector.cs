/*
 * Stores 3D vectors and derives from the expression-capable parameter base, which uses the variant
 * conversions here. An optional Unitize switch scales every collected vector to length one after
 * the base class finishes collecting data. The switch is toggled from the context menu and shows
 * as a state tag. It is cleared by RemoveEffects, saved only when it is on, and reset before
 * reading a file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Rhino.Geometry;
using Grasshopper.Getters;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Types;


namespace Grasshopper.Kernel.Parameters {

  /// <summary>
  /// Represents a Vector parameter.
  /// </summary>
  public class Param_Vector : GH_ExpressionParam<GH_Vector> {
    /// <summary>
    /// Unitize flag, read in OnVolatileDataCollected after the base processing.
    /// </summary>
    bool m_unitize;

    /// <summary>
    /// Initializes a new instance of the Param_Vector class.
    /// </summary>
    public Param_Vector()
      : base("Vector", "Vec", "Contains a collection of three-dimensional vectors", "Params", "Geometry") {}

    protected override GH_Vector InstantiateT() {
      return new GH_Vector();
    }

    protected override GH_Vector PreferredCast(object data) {
      return data is Vector3d ? new GH_Vector((Vector3d) data) : null;
    }

    protected override GH_GetterResult Prompt_Singular(ref GH_Vector value) {
      value = GH_VectorGetter.GetVector();
      return value == null ? GH_GetterResult.cancel : GH_GetterResult.success;
    }

    protected override GH_GetterResult Prompt_Plural(ref List<GH_Vector> value) {
      value = GH_VectorGetter.GetVectors();
      return (value == null || 0 == value.Count) ? GH_GetterResult.cancel : GH_GetterResult.success;
    }

    /// <summary>
    /// Null items map to an empty variant instead of null.
    /// </summary>
    protected override GH_Variant ConvertT2Var(GH_Vector T) {
      return (null == T) ? new GH_Variant() : new GH_Variant(T.Value);
    }

    /// <summary>
    /// Only a variant of type point becomes a vector, read through _Vector. Null and every other
    /// type give null.
    /// </summary>
    protected override GH_Vector ConvertVar2T(GH_Variant var) {
      if (var == null) {
        return null;
      }

      if (var.Type == GH_VariantType.point) {
        return new GH_Vector(var._Vector);
      }

      return null;
    }

    /// <summary>
    /// Gets or sets the unitization status.
    /// Use of this method is thread sensitive.
    /// </summary>
    public bool Unitize {
      get { return m_unitize; }
      set { m_unitize = value; }
    }

    /// <summary>
    /// Base is called first, so unitizing acts on the data as the base leaves it. Vector3d is a
    /// struct, so a copy is unitized and wrapped in a new GH_Vector. Example: (3, 4, 0) becomes
    /// (0.6, 0.8, 0). The bool result of Unitize is ignored, so a vector that cannot be unitized,
    /// such as a zero vector, is stored as Unitize left it. Null items are kept in place.
    /// </summary>
    protected override void OnVolatileDataCollected() {
      base.OnVolatileDataCollected();

      if (!m_unitize) {
        return;
      }

      foreach (List<GH_Vector> branch in m_data.Branches) {
        for (int i = 0; i <= branch.Count - 1; i++) {
          if (branch[i] == null) {
            continue;
          }

          Vector3d vector = branch[i].Value;
          vector.Unitize();
          branch[i] = new GH_Vector(vector);
        }
      }
    }

    public override GH_StateTagList StateTags {
      get {
        GH_StateTagList state = base.StateTags;

        if (Unitize) {
          state.Add(new GH_StateTag_Unitize());
        }

        return state;
      }
    }

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu) {
      base.AppendAdditionalMenuItems(menu);

      ToolStripItem item = Menu_AppendItem(menu, "Unitize", Menu_UnitizeClicked, Resources.Res_ContextMenu.Modifier_Normalise_16x16, true, Unitize);
      item.ToolTipText = "Unitize all vectors in this parameter";
      Menu_MoveItem(item, "Simplify", "Graft", "Flatten", "Reverse");
    }

    /// <summary>
    /// The undo record is taken before the flip. For an output, the owner produces the data, so it
    /// is expired as well; then a new solution runs.
    /// </summary>
    private void Menu_UnitizeClicked(object sender, EventArgs e) {
      RecordUndoEvent("Unitize");
      Unitize = !Unitize;

      if (Kind == GH_ParamKind.output) {
        ExpireOwner();
      }

      ExpireSolution(true);
    }

    public override void RemoveEffects() {
      base.RemoveEffects();

      m_unitize = false;
    }
    public override GH_Exposure Exposure {
      get { return GH_Exposure.primary; }
    }

    public override string TypeName {
      get { return "Vector"; }
    }
    protected override System.Drawing.Bitmap Icon {
      get {
        return Resources.Res_ObjectIcons.Param_Vector_24x24;
      }
    }

    protected internal override string HtmlHelp_Source() {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Vector parameter";
      html.Description = "Represents a collection of 3D Vectors. Vectors are interchangeable with Points, but for purposes of clarity they have their own parameter type. <BR> <BR> " + 
                         Environment.NewLine + "Vector parameters are capable of storing persistent data. You can set the persistent records through the parameter menu.";

      html.ContactURI = "contact@docs.example";

      html.AddRemark("Vector values that pass through this parameter can be post-processed by an expression by setting a custom expression string in the parameter menu. Note that expressions can result in invalid vectors (an expression can return numeric data for example). <BR> " +
                     Environment.NewLine + 
                     "If the result of an expression is not a valid vector, the corresponding data entry will be set to Null, but it will not be removed from the data set in order to avoid list mismaching down the line.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark("Since vectors represent relative coordinates (unlike Points, which are absolute), they cannot be previewed in the viewports.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("Vectors can instantiate themselves from a number of different data types. Points, Vectors, Colours and Planes are all interchangeable.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    /// <summary>
    /// Gets the GUID of this object.
    /// </summary>
    public override Guid ComponentGuid {
      get { return new Guid("{16EF3E75-E315-4899-B531-D3166B42DAC9}"); }
    }

    /// <summary>
    /// The flag is written before base.Write, and only when it is on.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
      if (Unitize) {
        writer.SetBoolean("Unitize", true);
      }
      return base.Write(writer);
    }

    /// <summary>
    /// The flag is reset first, so a file without the key loads with unitizing off. It is read
    /// before base.Read.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader) {
      Unitize = false;
      reader.TryGetBoolean("Unitize", ref m_unitize);
      return base.Read(reader);
    }
  }
}
