using System;
using System.Collections.Generic;
using System.Globalization;

using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// The second half of GH_Convert: identifier conversions and the secondary (lenient) conversions
  /// of dates, identifiers and the geometric value types. Secondary conversions accept related
  /// types and text in the forms GH_Format writes.
  /// </summary>
  public sealed partial class GH_Convert
  {
    #region identifiers
    /// <summary>
    /// Guid and GH_Guid give their value.
    /// </summary>
    public static bool ToGUID_Primary(object data, ref Guid destination)
    {
      if (data == null)
        return false;

      if (data is Guid)
      {
        destination = (Guid)data;
        return true;
      }

      if (data is GH_Guid)
      {
        destination = ((GH_Guid)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Text that holds a Guid (with or without braces) is parsed.
    /// </summary>
    public static bool ToGUID_Secondary(object data, ref Guid destination)
    {
      string s = null;
      if (!ToString_Primary(data, ref s) || s == null)
        return false;

      Guid id;
      if (!Guid.TryParse(s.Trim(), out id))
        return false;
      destination = id;
      return true;
    }
    #endregion

    #region dates
    /// <summary>
    /// Text is parsed as a date (constants such as "today", the Grasshopper format, then .NET formats).
    /// </summary>
    public static bool ToDate_Secondary(object data, ref DateTime destination)
    {
      string s = null;
      if (!ToString_Primary(data, ref s))
        return false;
      return StringToDate(s, ref destination);
    }
    /// <summary>
    /// Recognises "now", "today", "tomorrow" and "yesterday" (in any case). The days are pure dates.
    /// </summary>
    private static bool ParseGrasshopperDateConstants(string text, ref DateTime date)
    {
      switch (text.Trim().ToUpperInvariant())
      {
        case "NOW":
          date = DateTime.Now;
          return true;
        case "TODAY":
          date = CreatePureDate(DateTime.Today);
          return true;
        case "TOMORROW":
          date = CreatePureDate(DateTime.Today.AddDays(1.0));
          return true;
        case "YESTERDAY":
          date = CreatePureDate(DateTime.Today.AddDays(-1.0));
          return true;
      }
      return false;
    }
    #endregion

    #region value types
    /// <summary>
    /// The numbers in a text, separated by commas, semicolons or white space and optionally wrapped
    /// in braces, e.g. "{1, 2, 3}".
    /// </summary>
    private static bool ParseNumbers(string text, List<double> numbers)
    {
      if (string.IsNullOrWhiteSpace(text))
        return false;

      string[] parts = text.Trim().Trim('{', '}', '(', ')', '[', ']').Split(new[] { ',', ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
      foreach (string part in parts)
      {
        // Plain numbers only: the secondary number conversion of a text comes back here through
        // the vector conversion, so calling it would never end.
        double d = 0.0;
        if (!double.TryParse(part, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
          return false;
        numbers.Add(d);
      }
      return numbers.Count > 0;
    }
    /// <summary>
    /// Text in the form "a To b" (as GH_Format writes it).
    /// </summary>
    private static bool ParseInterval(string text, ref Interval rc)
    {
      if (string.IsNullOrWhiteSpace(text))
        return false;

      string[] parts = text.Trim().Trim('{', '}').Split(new[] { " To ", " to ", " TO " }, StringSplitOptions.None);
      if (parts.Length != 2)
        return false;

      double t0 = 0.0, t1 = 0.0;
      if (!ToDouble_Secondary(parts[0].Trim(), ref t0)) return false;
      if (!ToDouble_Secondary(parts[1].Trim(), ref t1)) return false;
      rc = new Interval(t0, t1);
      return true;
    }

    /// <summary>
    /// A number n gives the domain 0 To n; text "a To b" is parsed.
    /// </summary>
    public static bool ToInterval_Secondary(object data, ref Interval rc)
    {
      if (data == null)
        return false;

      string s = null;
      if (ToString_Primary(data, ref s) && ParseInterval(s, ref rc))
        return true;

      double d = 0.0;
      if (ToDouble_Secondary(data, ref d))
      {
        rc = new Interval(0.0, d);
        return true;
      }
      return false;
    }
    /// <summary>
    /// A one-dimensional domain (or anything that converts to one) is used for both directions;
    /// text "u:{a To b} v:{c To d}" is parsed.
    /// </summary>
    public static bool ToUVInterval_Secondary(object data, ref UVInterval rc)
    {
      if (data == null)
        return false;

      string s = null;
      if (ToString_Primary(data, ref s))
      {
        int iu = s.IndexOf("u:", StringComparison.OrdinalIgnoreCase);
        int iv = s.IndexOf("v:", StringComparison.OrdinalIgnoreCase);
        if (iu >= 0 && iv > iu)
        {
          Interval u = Interval.Unset, v = Interval.Unset;
          if (ParseInterval(s.Substring(iu + 2, iv - iu - 2), ref u) && ParseInterval(s.Substring(iv + 2), ref v))
          {
            rc = new UVInterval(u, v);
            return true;
          }
        }
      }

      Interval domain = Interval.Unset;
      if (ToInterval_Primary(data, ref domain) || ToInterval_Secondary(data, ref domain))
      {
        rc = new UVInterval(domain, domain);
        return true;
      }
      return false;
    }

    /// <summary>
    /// A host point object gives its location, a vector the point at its tip, a plane its origin;
    /// text with two or three numbers is parsed (z is 0 for two).
    /// </summary>
    public static bool ToPoint3d_Secondary(object data, ref Point3d rc)
    {
      if (data == null)
        return false;

      if (data is Rhino.Geometry.Point)
      {
        rc = ((Rhino.Geometry.Point)data).Location;
        return true;
      }

      Vector3d vec = Vector3d.Unset;
      if (ToVector3d_Primary(data, ref vec))
      {
        rc = new Point3d(vec);
        return true;
      }

      Plane plane = Plane.Unset;
      if (ToPlane_Primary(data, ref plane))
      {
        rc = plane.Origin;
        return true;
      }

      string s = null;
      List<double> numbers = new List<double>();
      if (ToString_Primary(data, ref s) && ParseNumbers(s, numbers))
      {
        if (numbers.Count == 2) { rc = new Point3d(numbers[0], numbers[1], 0.0); return true; }
        if (numbers.Count == 3) { rc = new Point3d(numbers[0], numbers[1], numbers[2]); return true; }
      }
      return false;
    }
    /// <summary>
    /// A point gives the vector from the origin, a plane its normal; text with two or three numbers
    /// is parsed.
    /// </summary>
    public static bool ToVector3d_Secondary(object data, ref Vector3d rc)
    {
      if (data == null)
        return false;

      Point3d pt = Point3d.Unset;
      if (ToPoint3d_Primary(data, ref pt))
      {
        rc = new Vector3d(pt);
        return true;
      }

      Plane plane = Plane.Unset;
      if (ToPlane_Primary(data, ref plane))
      {
        rc = plane.ZAxis;
        return true;
      }

      string s = null;
      List<double> numbers = new List<double>();
      if (ToString_Primary(data, ref s) && ParseNumbers(s, numbers))
      {
        if (numbers.Count == 2) { rc = new Vector3d(numbers[0], numbers[1], 0.0); return true; }
        if (numbers.Count == 3) { rc = new Vector3d(numbers[0], numbers[1], numbers[2]); return true; }
      }
      return false;
    }
    /// <summary>
    /// A point gives the world XY plane moved to it; a vector the plane through the origin with it
    /// as normal; circles, arcs and rectangles their own plane.
    /// </summary>
    public static bool ToPlane_Secondary(object data, ref Plane rc)
    {
      if (data == null)
        return false;

      Circle circle = Circle.Unset;
      if (ToCircle_Primary(data, ref circle))
      {
        rc = circle.Plane;
        return true;
      }

      Arc arc = Arc.Unset;
      if (ToArc_Primary(data, ref arc))
      {
        rc = arc.Plane;
        return true;
      }

      Rectangle3d rec = Rectangle3d.Unset;
      if (ToRectangle3d_Primary(data, ref rec))
      {
        rc = rec.Plane;
        return true;
      }

      Point3d pt = Point3d.Unset;
      if (ToPoint3d_Primary(data, ref pt) || ToPoint3d_Secondary(data, ref pt))
      {
        Plane plane = Plane.WorldXY;
        plane.Origin = pt;
        rc = plane;
        return true;
      }

      Vector3d vec = Vector3d.Unset;
      if (ToVector3d_Primary(data, ref vec) && !vec.IsZero)
      {
        rc = new Plane(Point3d.Origin, vec);
        return true;
      }
      return false;
    }
    /// <summary>
    /// A straight curve gives the line between its ends; a vector the line from the origin to its tip.
    /// </summary>
    public static bool ToLine_Secondary(object data, ref Line rc)
    {
      if (data == null)
        return false;

      if (data is GH_Curve)
        data = ((GH_Curve)data).Value;
      if (data is LineCurve)
      {
        rc = ((LineCurve)data).Line;
        return true;
      }

      Vector3d vec = Vector3d.Unset;
      if (ToVector3d_Primary(data, ref vec))
      {
        rc = new Line(Point3d.Origin, new Point3d(vec));
        return true;
      }
      return false;
    }
    /// <summary>
    /// A two-dimensional domain gives the rectangle it spans on the world XY plane.
    /// </summary>
    public static bool ToRectangle3d_Secondary(object data, ref Rectangle3d rc)
    {
      if (data == null)
        return false;

      UVInterval uv = new UVInterval();
      if (ToUVInterval_Primary(data, ref uv))
      {
        rc = new Rectangle3d(Plane.WorldXY, uv.U, uv.V);
        return true;
      }
      return false;
    }
    /// <summary>
    /// A number gives the circle with that radius around the world origin; a closed arc its circle.
    /// </summary>
    public static bool ToCircle_Secondary(object data, ref Circle rc)
    {
      if (data == null)
        return false;

      Arc arc = Arc.Unset;
      if (ToArc_Primary(data, ref arc) && arc.IsCircle)
      {
        rc = new Circle(arc.Plane, arc.Radius);
        return true;
      }

      double d = 0.0;
      if (ToDouble_Secondary(data, ref d) && d > 0.0)
      {
        rc = new Circle(Plane.WorldXY, d);
        return true;
      }
      return false;
    }
    /// <summary>
    /// A circle gives the full arc along it.
    /// </summary>
    public static bool ToArc_Secondary(object data, ref Arc rc)
    {
      if (data == null)
        return false;

      Circle circle = Circle.Unset;
      if (ToCircle_Primary(data, ref circle) || ToCircle_Secondary(data, ref circle))
      {
        rc = new Arc(circle, new Interval(0.0, 2.0 * Math.PI));
        return true;
      }
      return false;
    }
    #endregion
  }
}
