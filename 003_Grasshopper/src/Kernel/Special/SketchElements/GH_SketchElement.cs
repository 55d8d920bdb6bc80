/*
 * Provides an abstract base for sketch elements. Derived types supply the path, name, description,
 * icon and serialization. The base derives the bounding box from the path and answers the
 * instance-description members with fixed values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using GH_IO;
using GH_IO.Serialization;
using Rhino.Collections;

namespace Grasshopper.Kernel.Special.SketchElements
{
  public abstract class GH_SketchElement : IGH_SketchElement, IGH_InstanceDescription, GH_ISerializable
  {
    public abstract GraphicsPath GraphicsPath { get; }
    public abstract string Name { get; set; }
    public abstract string Description { get; set; }
    public abstract System.Drawing.Image Icon_24x24 { get; }

    public abstract bool Write(GH_IWriter writer);
    public abstract bool Read(GH_IReader reader);

    protected GH_SketchElement()
    {
    }

    #region ISketchElement Members
    /// <summary>
    /// Empty when a derived type returns no path; otherwise the bounds of that path.
    /// </summary>
    public virtual RectangleF BoundingBox
    {
      get
      {
        GraphicsPath pth = this.GraphicsPath;
        if (pth == null) return RectangleF.Empty;
        return pth.GetBounds();
      }
    }
    /// <summary>
    /// Picking returns false for both points and boxes unless a derived type overrides it, so a
    /// plain element is never picked.
    /// </summary>
    public virtual bool IsPickPoint(PointF pt)
    {
      return false;
    }
    public virtual bool IsPickPoint(RectangleF box, GH_PickBox bCrossingBox)
    {
      return false;
    }
    #endregion

    #region IGH_InstanceDescription Members
    /// <summary>
    /// NickName is an alias for Name. Category and SubCategory always read Sketch and Elements and
    /// ignore assignment, while HasCategory and HasSubCategory report false.
    /// </summary>
    public string NickName { get { return Name; } set { Name = value; } }
    public string InstanceDescription { get { return Description; } }
    public string Category { get { return "Sketch"; } set { } }
    public string SubCategory { get { return "Elements"; } set { } }
    public bool HasCategory { get { return false; } }
    public bool HasSubCategory { get { return false; } }
    /// <summary>
    /// Keywords is null rather than empty, and every element reports Guid.Empty while both
    /// NewInstanceGuid overloads do nothing, so elements cannot be told apart by guid.
    /// </summary>
    public IEnumerable<string> Keywords { get { return null; } }
    public Guid InstanceGuid { get { return Guid.Empty; } }
    public void NewInstanceGuid() { }
    public void NewInstanceGuid(Guid UUID) { }
    #endregion


  }
}
