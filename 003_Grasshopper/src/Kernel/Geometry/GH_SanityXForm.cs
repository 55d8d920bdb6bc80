using System;
using System.Linq;

using Rhino.Geometry;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Geometry;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Brings geometry near the origin and into a moderate size range, then back again. MakeSane
  /// translates and then scales, and each MakeInsane undoes the scale first and then the
  /// translation.
  /// </summary>
  public class GH_SanityXForm
  {
    // PRIVATE MEMBERS
    private Vector3d m_trans_0 = Vector3d.Unset;
    private Vector3d m_trans_1 = Vector3d.Unset;
    private Transform m_scale_0 = Transform.Unset;
    private Transform m_scale_1 = Transform.Unset;

    // CONSTRUCTION

    public GH_SanityXForm()
    {
      
    }

    public bool CreateSanityXForms(BoundingBox box)
    {
      m_trans_0 = Vector3d.Unset;
      m_trans_1 = Vector3d.Unset;
      // Only a box center more than 10000 units from the origin is moved. m_trans_0 shifts that
      // center onto the origin, and m_trans_1 shifts it back.
      if (new Point3d().DistanceTo(box.Center) > 10000.0)
      {
        m_trans_0 = new Vector3d(box.Center);
        m_trans_1 = new Vector3d(box.Center);
        m_trans_0.Reverse();
      }
      m_scale_0 = Transform.Unset;
      m_scale_1 = Transform.Unset;
      double num = new Point3d(box.Max).DistanceTo(box.Min);
      // A box diagonal outside 0.01 to 10000 is scaled about the origin to a diagonal of 100. For
      // example, a diagonal of 50000 gives 0.002 going in and 500 coming back.
      if (num < 0.01 || num > 10000.0 )
      {
        double scale = (100.0 / num);
        double scale1 = (num / 100.0);
        m_scale_0 = Transform.Scale(Point3d.Origin, scale);
        m_scale_1 = Transform.Scale(Point3d.Origin, scale1);
      }
      // True when at least one transform is needed; false means MakeSane and MakeInsane leave
      // geometry unchanged.
      return (m_trans_0.IsValid || m_scale_0.IsValid);
    }

    public void MakeSane(GeometryBase geometry)
    {
      if (m_trans_0.IsValid)
        geometry.Translate(m_trans_0);
      if (m_scale_0.IsValid)
        geometry.Transform(m_scale_0);
    }

    public void MakeInsane(GeometryBase geometry)
    {
      // The scale was applied about the origin after translating, so it has to be undone before
      // translating back.
      if (m_scale_1.IsValid)
        geometry.Transform(m_scale_1);
      if (m_trans_1.IsValid)
        geometry.Translate(m_trans_1);
    }

    public void MakeSane(ref Types.IGH_GeometricGoo geometry)
    {
      if (m_trans_0.IsValid)
        geometry = geometry.Transform(Transform.Translation(m_trans_0));
      if (m_scale_0.IsValid)
        geometry = geometry.Transform(m_scale_0);
    }

    public void MakeInsane(ref Types.IGH_GeometricGoo geometry)
    {
      if (m_scale_1.IsValid)
        geometry = geometry.Transform(m_scale_1);
      if (m_trans_1.IsValid)
        geometry = geometry.Transform(Transform.Translation(m_trans_1));
    }

    public void MakeSane(ref Point3d geometry)
    {
      if (m_trans_0.IsValid)
        geometry.Transform(Transform.Translation(m_trans_0));
      if (m_scale_0.IsValid)
        geometry.Transform(m_scale_0);
    }

    public void MakeInsane(ref Point3d geometry)
    {
      if (m_scale_1.IsValid)
        geometry.Transform(m_scale_1);
      if (m_trans_1.IsValid)
        geometry.Transform(Transform.Translation(m_trans_1));
    }

    public void MakeSane(ref Rhino.Geometry.Plane geometry)
    {
      if (m_trans_0.IsValid)
        geometry.Translate(m_trans_0);
      if (m_scale_0.IsValid)
        geometry.Transform(m_scale_0);
    }

    public void MakeInsane(ref Rhino.Geometry.Plane geometry)
    {
      if (m_scale_1.IsValid)
        geometry.Transform(m_scale_1);
      if (m_trans_1.IsValid)
        geometry.Translate(m_trans_1);
    }
  }

}
