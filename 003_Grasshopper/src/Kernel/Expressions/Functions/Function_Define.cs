/*
 * Implements the Define function, which builds a complex number, a vector or a plane from two or
 * three arguments. Run picks a builder from the argument count and types. It tests the point and
 * plane patterns before the plain numeric ones, and a three-argument call that matches none of
 * them ends in a signature exception.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Expressions.Functions
{
  class Function_Define : GH_ParserFunction
  {
    public Function_Define() : base("Define", "{a,b[,c]}", "Create a new vector, plane or complex construct")
    {
    }

    public override GH_Variant Run(List<GH_Variant> args)
    {
      Test_ParamCount(args, 2, 3);

      switch(args.Count)
      {
        case 2:
          if (args[0].Type == GH_VariantType.point && args[1].Type == GH_VariantType.point)
            return Define_Plane_ON(args);
          
          if (args[0].Type == GH_VariantType.plane && args[1].Type == GH_VariantType.point)
            return Define_Plane_PO(args);
         
          if (args[0].IsNumeric && args[1].IsNumeric)
            return Define_Complex(args);
          return null;

        case 3:
          if (args[0].Type == GH_VariantType.point && args[1].Type == GH_VariantType.point && args[2].Type == GH_VariantType.point)
            return Define_Plane_OXY(args);
         
          if (args[0].IsNumeric && args[1].IsNumeric && args[2].IsNumeric)
            return Define_Vector(args);
          break;
      }

      throw new GH_SignatureException(args, this.FriendlyName);
    }

    GH_Variant Define_Complex(List<GH_Variant> args)
    {
      // Both parts are read through the double view, so int arguments are accepted too.
      double real = args[0]._Double;
      double imginary = args[1]._Double;

      return new GH_Variant(new Complex(real, imginary));
    }
    GH_Variant Define_Vector(List<GH_Variant> args)
    {
      double x = args[0]._Double;
      double y = args[1]._Double;
      double z = args[2]._Double;

      // Vectors are carried as Point3d values in GH_Variant, so {x, y, z} yields a point.
      return new GH_Variant(new Rhino.Geometry.Point3d(x, y, z));
    }
    GH_Variant Define_Plane_PO(List<GH_Variant> args)
    {
      Rhino.Geometry.Plane pl = args[0]._Plane;
      Rhino.Geometry.Point3d pt = args[1]._Point;

      // Plane is a struct, so pl is a local copy; moving its origin keeps the input plane's axes.
      pl.Origin = pt;
      return new GH_Variant(pl);
    }

    GH_Variant Define_Plane_ON(List<GH_Variant> args)
    {
      Rhino.Geometry.Point3d o = args[0]._Point;
      Rhino.Geometry.Point3d n = args[1]._Point;
      // The second point is read as a vector from the world origin and used as the plane normal.
      Rhino.Geometry.Vector3d u = new Rhino.Geometry.Vector3d(n.X, n.Y, n.Z);

      return new GH_Variant(new Rhino.Geometry.Plane(o, u));
    }
    GH_Variant Define_Plane_OXY(List<GH_Variant> args)
    {
      Rhino.Geometry.Point3d o = args[0]._Point;
      Rhino.Geometry.Point3d x = args[1]._Point;
      Rhino.Geometry.Point3d y = args[2]._Point;

      // The second and third points become direction vectors, not points on the plane, so {o,
      // (1,0,0), (0,1,0)} gives a plane at o parallel to world XY, wherever o is.
      Rhino.Geometry.Vector3d u = new Rhino.Geometry.Vector3d(x.X, x.Y, x.Z);
      Rhino.Geometry.Vector3d v = new Rhino.Geometry.Vector3d(y.X, y.Y, y.Z);

      return new GH_Variant(new Rhino.Geometry.Plane(o, u, v));
    }
  }
}
