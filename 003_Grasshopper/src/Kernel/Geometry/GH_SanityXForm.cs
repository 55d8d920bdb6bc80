/*
 * Moves geometry near the origin and to a moderate size before it is processed, then puts it back.
 * CreateSanityXForms derives a translation and a uniform scale about the origin from a bounding
 * box, and stores each one with its inverse. The MakeSane overloads apply the translation and then
 * the scale. The MakeInsane overloads undo them in reverse order. An instance must be set up with
 * a box before use, and steps that were not needed are skipped.
 */
using System;
using System.Linq;

using Rhino.Geometry;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Geometry;

namespace Grasshopper.Kernel.Geometry
{
  public class GH_SanityXForm
  {
    // PRIVATE MEMBERS
    private Vector3d m_translateToSane = Vector3d.Unset;
    private Vector3d m_translateBack = Vector3d.Unset;
    private Transform m_scaleToSane = Transform.Unset;
    private Transform m_scaleBack = Transform.Unset;

    // CONSTRUCTION

    public GH_SanityXForm()
    {
      
    }

    public bool CreateSanityXForms(BoundingBox box)
    {
      m_translateToSane = Vector3d.Unset;
      m_translateBack = Vector3d.Unset;
      // Only a box center more than 10000 units from the origin is moved. m_translateToSane shifts
      // that center onto the origin, and m_translateBack shifts it back.
      if (new Point3d().DistanceTo(box.Center) > 10000.0)
      {
        m_translateToSane = new Vector3d(box.Center);
        m_translateBack = new Vector3d(box.Center);
        m_translateToSane.Reverse();
      }
      m_scaleToSane = Transform.Unset;
      m_scaleBack = Transform.Unset;
      // num is the length of the box diagonal. Sizes outside 0.01 to 10000 are scaled so that the
      // diagonal becomes 100. For example, a diagonal of 50000 gives a scale of 0.002 and a scale
      // back of 500.
      double num = new Point3d(box.Max).DistanceTo(box.Min);
      if (num < 0.01 || num > 10000.0 )
      {
        double scale = (100.0 / num);
        double scaleBack = (num / 100.0);
        m_scaleToSane = Transform.Scale(Point3d.Origin, scale);
        m_scaleBack = Transform.Scale(Point3d.Origin, scaleBack);
      }
      // Returns true when at least one of the two steps is set. When it returns false, every Make
      // method leaves its input untouched.
      return (m_translateToSane.IsValid || m_scaleToSane.IsValid);
    }

    public void MakeSane(GeometryBase geometry)
    {
      if (m_translateToSane.IsValid)
        geometry.Translate(m_translateToSane);
      if (m_scaleToSane.IsValid)
        geometry.Transform(m_scaleToSane);
    }

    /// <summary>
    /// Scaling back comes first because MakeSane scaled after translating, so this reverse order
    /// restores the original position.
    /// </summary>
    public void MakeInsane(GeometryBase geometry)
    {
      if (m_scaleBack.IsValid)
        geometry.Transform(m_scaleBack);
      if (m_translateBack.IsValid)
        geometry.Translate(m_translateBack);
    }

    /// <summary>
    /// The goo's Transform returns a geometry, so the result is assigned back through the
    /// reference.
    /// </summary>
    public void MakeSane(ref Types.IGH_GeometricGoo geometry)
    {
      if (m_translateToSane.IsValid)
        geometry = geometry.Transform(Transform.Translation(m_translateToSane));
      if (m_scaleToSane.IsValid)
        geometry = geometry.Transform(m_scaleToSane);
    }

    public void MakeInsane(ref Types.IGH_GeometricGoo geometry)
    {
      if (m_scaleBack.IsValid)
        geometry = geometry.Transform(m_scaleBack);
      if (m_translateBack.IsValid)
        geometry = geometry.Transform(Transform.Translation(m_translateBack));
    }

    /// <summary>
    /// Point3d and Plane are structs, so they are passed by ref and changed in place.
    /// </summary>
    public void MakeSane(ref Point3d geometry)
    {
      if (m_translateToSane.IsValid)
        geometry.Transform(Transform.Translation(m_translateToSane));
      if (m_scaleToSane.IsValid)
        geometry.Transform(m_scaleToSane);
    }

    public void MakeInsane(ref Point3d geometry)
    {
      if (m_scaleBack.IsValid)
        geometry.Transform(m_scaleBack);
      if (m_translateBack.IsValid)
        geometry.Transform(Transform.Translation(m_translateBack));
    }

    public void MakeSane(ref Rhino.Geometry.Plane geometry)
    {
      if (m_translateToSane.IsValid)
        geometry.Translate(m_translateToSane);
      if (m_scaleToSane.IsValid)
        geometry.Transform(m_scaleToSane);
    }

    public void MakeInsane(ref Rhino.Geometry.Plane geometry)
    {
      if (m_scaleBack.IsValid)
        geometry.Transform(m_scaleBack);
      if (m_translateBack.IsValid)
        geometry.Translate(m_translateBack);
    }
  }

}
