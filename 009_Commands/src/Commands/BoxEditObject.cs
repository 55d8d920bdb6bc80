/*
 * Holds editing state for a box: an identity transform, an identifier set to the all-ones GUID,
 * and nine points at the origin.
 */
using System;
using Rhino.Collections;
using Rhino.Geometry;
#pragma warning disable 1591

namespace Commands.Commands
{
  class BoxEditObject
  {
    public BoxEditObject()
    {
      Uuid = System.Guid.Empty;
      Points = new Point3dList(9);
      Initialize();
    }

    public Guid Uuid { get; set; }
    public Transform Xform { get; set; }
    public Point3dList Points { get; set; }

    public static Guid MaxUuid => new Guid("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF");

    public void Initialize()
    {
      Xform = Transform.Identity;
      // Replaces the empty GUID set first in the constructor, so a new object ends with MaxUuid.
      Uuid = MaxUuid;
      for (var i = 0; i < 9; i++)
        Points.Add(new Point3d(0, 0, 0));
    }
  }
}
#pragma warning restore 1591
