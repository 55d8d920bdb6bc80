/*
 * A section display that colours each vertex of the section mesh by the direction of the field
 * tensor there, mapping the unit vector's X, Y and Z components to red, green and blue. Mesh
 * building and the shared inputs come from AbstractFieldSection; this class supplies only the
 * colouring in PopulateMesh.
 */
using System;
using System.Linq;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace FieldComponents
{
  public class FieldDirectionSection : AbstractFieldSection
  {
    public FieldDirectionSection()
      : base("Direction Display", "FDir", "Display the force directions of a field section")
    { }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.FieldDirectionSection_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{5BA20FAB-6D71-48ea-A98F-CB034DB6BBDC}"); }
    }

    protected override void PopulateMesh(GH_Field field, Mesh mesh, IGH_DataAccess DA)
    {
      for (int i = 0; i < mesh.Vertices.Count; ++i)
      {
        Point3f v = mesh.Vertices[i];
        Vector3d force = field.TensorAt(v);
        if (!force.IsValid)
        {
          mesh.VertexColors[i] = System.Drawing.Color.Black;
          continue;
        }

        // Unitize fails on a zero vector, so points with no force get the same black as invalid
        // ones.
        if (!force.Unitize())
        {
          mesh.VertexColors[i] = System.Drawing.Color.Black;
          continue;
        }

        // Transform to colour space and display
        double rd = (force.X + 1.0) * 127.0;
        double gd = (force.Y + 1.0) * 127.0;
        double bd = (force.Z + 1.0) * 127.0;
        // A component in [-1, 1] lands in [0, 254]; e.g. a force along +X gives (254, 127, 127).
        // The clamp keeps rounding error inside the colour range.
        int ri = Math.Min(Math.Max((int)rd, 0), 255);
        int gi = Math.Min(Math.Max((int)gd, 0), 255);
        int bi = Math.Min(Math.Max((int)bd, 0), 255);
        mesh.VertexColors[i] = System.Drawing.Color.FromArgb(ri, gi, bi);
      }
    }
  }
}
