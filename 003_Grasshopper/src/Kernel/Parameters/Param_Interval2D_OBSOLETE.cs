/*
 * Holds 2D domains as a plain GH_Param, with no persistent data, prompts or conversion overrides.
 * Its description, help text and icon match Param_Interval2D. Its exposure is hidden and its
 * ComponentGuid differs from Param_Interval2D's, so the two register as separate object types.
 */
using System;
using System.Linq;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Types;


namespace Grasshopper.Kernel.Parameters {
  /// <summary>
  /// Interval2D nested list parameter.
  /// </summary>
  public class Param_Interval2D_OBSOLETE : GH_Param<GH_Interval2D> {
    /// <summary>
    /// Initializes a new instance of the Param_Interval2D_OBSOLETE class.
    /// </summary>
    public Param_Interval2D_OBSOLETE()
      : base(new GH_InstanceDescription("Domain²", "Domain²", "Contains a collection of 2D number domains. " +
                                                              "This parameter is obsolete, it has been replaced " +
                                                              "with a parameter that can store persistent data.", "Params", "Primitive")) {
    }

    /// <summary>
    /// Gets the Exposure of this parameter.
    /// </summary>
    public override GH_Exposure Exposure {
      // Hidden exposure keeps this parameter out of the visible toolbar sections.
      get { return GH_Exposure.hidden; }
    }
    protected override System.Drawing.Bitmap Icon {
      get {
        return Resources.Res_ObjectIcons.Param_2DInterval_24x24;
      }
    }

    /// <summary>
    /// Built fresh on each call; the remarks describe conversions that are performed outside this
    /// class.
    /// </summary>
    protected internal override string HtmlHelp_Source() {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Domain² parameter";
      html.Description = "Represents a collection of two-dimensional domains. 2D Domains are typically used to represent surface UV domains. A 2D domain consists of two 1D domains.";

      html.ContactURI = "contact@docs.example";

      html.AddRemark("2D Domains can instantiate themselves from 1D domains. The 1D domain is copied into both the U and the V component.", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("2D Domains can instantiate themselves from all surface types. In these cases the surface domain is duplicated", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);
      html.AddRemark("If confronted with uncastable data, the parameter will contain an error message for each failed conversion", GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }

    /// <summary>
    /// Gets the GUID of this object.
    /// </summary>
    public override Guid ComponentGuid {
      // Differs from Param_Interval2D's GUID, so objects of the two classes are told apart by this
      // value.
      get { return new Guid("{FA36C19D-B108-440c-B33D-A0A4642B45CC}"); }
    }
                          
  }
}
