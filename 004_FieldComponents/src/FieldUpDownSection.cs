/*
 * A section display that colours each mesh vertex by how far the field points out of the section
 * plane, blending from a negative colour for forces opposite the plane normal to a positive colour
 * for forces along it. It adds two colour inputs after the base section inputs and reads the
 * section rectangle back in PopulateMesh. Force directions are moved from the section plane into
 * world XY, so their Z component measures perpendicularity.
 */
using System;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Gradient;

namespace FieldComponents
{
  public class FieldUpDownSection : AbstractFieldSection
  {
    public FieldUpDownSection()
      : base("Perpendicular Display", "FPerp", "Display the perpendicularity of a field through a section")
    { }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.FieldPerpendicularSection_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{BF106E4C-68F4-476f-B05B-9C15FB50E078}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // PopulateMesh reads the colours back by index 3 and 4, so they must stay registered after
      // the base inputs.
      base.RegisterInputParams(pManager);

      pManager.AddColourParameter("Positive Colour", "C+", "Colour for positive (straight up) forces", GH_ParamAccess.item, System.Drawing.Color.White);
      pManager.AddColourParameter("Negative Colour", "C-", "Colour for negative (straight down) forces", GH_ParamAccess.item, System.Drawing.Color.Black);
    }

    protected override void PopulateMesh(GH_Field field, Mesh mesh, IGH_DataAccess DA)
    {
      Rectangle3d rect = Rectangle3d.Unset;
      if (!DA.GetData(1, ref rect))
        return;
      System.Drawing.Color cPositive = System.Drawing.Color.White;
      System.Drawing.Color cNegative = System.Drawing.Color.Black;
      if (!DA.GetData(3, ref cPositive))
        return;
      if (!DA.GetData(4, ref cNegative))
        return;

      // PlaneToPlane maps the section plane onto world XY, so after transforming a unit force its
      // Z equals its component along the section normal, within [-1, 1].
      Transform trans = Transform.PlaneToPlane(rect.Plane, Plane.WorldXY);

      // With grips at -1 and 1, a force lying in the plane (Z = 0) gets the halfway blend of the
      // two colours.
      GH_Gradient gradient = new GH_Gradient();
      gradient.AddGrip(-1.0, cNegative);
      gradient.AddGrip(1.0, cPositive);

      for (int i = 0; i < mesh.Vertices.Count; ++i)
      {
        Point3f v = mesh.Vertices[i];
        Vector3d force = field.TensorAt(v);
        if (!force.IsValid)
        {
          // Invalid and zero forces use ColourAt(0.0), so they look the same as forces lying flat
          // in the section.
          mesh.VertexColors[i] = gradient.ColourAt(0.0);
          continue;
        }

        if (!force.Unitize())
        {
          mesh.VertexColors[i] = gradient.ColourAt(0.0);
          continue;
        }

        // Get the perpendicularity
        force.Transform(trans);
        mesh.VertexColors[i] = gradient.ColourAt(force.Z);
      }
    }
  }
}
