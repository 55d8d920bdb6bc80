using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

using Grasshopper.Resources;

using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Provides the Grasshopper component that represents a ColourPicker.
  /// </summary>
  public class GH_ColourPickerObject : GH_Param<GH_Colour>
  {
    #region Fields

    // Designated colour.
    private Color m_colour = Color.HotPink;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="GH_ColourPickerObject"/> class.
    /// </summary>
    public GH_ColourPickerObject()
      : base(new GH_InstanceDescription("Colour Picker", "Colour", "Provides a colour picker object", "Params", "Input"))
    {
    }
    #endregion

    #region Object overrides
    /// <summary>
    /// Creates the attributes associated with this object.
    /// </summary>
    public override void CreateAttributes()
    {
      // Each call replaces the attributes, and with them the embedded picker and its colour-space
      // state.
      m_attributes = new GH_ColourPickerAttributes(this);
    }

    /// <summary>
    /// Gets a bitmap representing the exposure of this parameter.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_ColourPicker_24x24; }
    }

    /// <summary>
    /// The exposure of this object defines where on the Canvas it should show.
    /// </summary>
    public override GH_Exposure Exposure
    {
      // The object is listed in the tertiary section of its panel, inside a dropdown.
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }

    /// <summary>
    /// Gets the Guid of this Grasshopper object instance.
    /// </summary>
    public override Guid ComponentGuid
    {
      // This Guid identifies the object type in saved documents, so changing it stops existing
      // files from matching this type.
      get { return new Guid("{339C0EE1-CF11-444f-8E10-65C9150EA755}"); }
    }

    /// <summary>
    /// Gets or sets the value for this colour picker.
    /// </summary>
    public Color Colour
    {
      get { return m_colour; }
      // No solution expiry happens here. Callers that need downstream objects updated must expire
      // the solution themselves.
      set { m_colour = value; }
    }

    /// <summary>
    /// Initialise volatile data.
    /// </summary>
    protected override void CollectVolatileData_Custom()
    {
      // The data is rebuilt on every solve as exactly one colour at path {0}, discarding anything
      // collected before.
      m_data.Clear();
      m_data.Append(new GH_Colour(m_colour), new GH_Path(0));
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The colour is written before the base data. Read looks it up by key, so the order within
      // the chunk does not matter.
      writer.SetDrawingColor("PickedColour", this.Colour);
      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Files without the key keep the current colour, which is HotPink for a new instance.
      if (reader.ItemExists("PickedColour"))
      {
        this.Colour = reader.GetDrawingColor("PickedColour");
      }
      return base.Read(reader);
    }
    #endregion
  }
}
