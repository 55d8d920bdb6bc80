/*
 * Shared helpers for laying out dimension text and arrows. TextWidth and TextHeight measure a
 * string once with a single size-1 Text3d, cache its box in one shared dictionary and scale the
 * cached extents by the requested size. The remaining methods compute view directions and the
 * points where a line or arc is split or extended around its label.
 */
using System.Collections.Concurrent;
using System.Linq;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;

namespace DimensionComponents
{
  public static class DimensionUtility
  {

    private class CaseSensitiveComparer : IComparer<string>
    {
      public int Compare(string x, string y)
      {
        return string.Compare(x, y, StringComparison.Ordinal);
      }
    }
    private static int _lutSize=0;
    private static SortedDictionary<string,BoundingBox> _widthLUT=new SortedDictionary<string,BoundingBox>(new CaseSensitiveComparer());
    private static Text3d _text=new Text3d("abcd", Plane.WorldXY,1.0);

    public static double TextWidth(string text, double size)
    {
      if (string.IsNullOrEmpty(text))
      {
        return 0;
      }
      BoundingBox lut;
      // Width and height share this cache, so a string measured by either method is found by the
      // other.
      if (_widthLUT.TryGetValue(text, out lut))
      {
        Vector3d diag = lut.Diagonal;
        return diag.X*size;
      }
      _text.Text = text;
      lut = _text.BoundingBox;
      _widthLUT.Add(text, lut);
      _lutSize++;
      if (_lutSize > 10000)
      {
        _lutSize = 0;
        _widthLUT.Clear();
      }
      return lut.Diagonal.X*size;
    }

    public static double TextHeight(string text, double size)
    {
      if (string.IsNullOrEmpty(text))
      {
        return 0;
      }
      BoundingBox lut;
      if (_widthLUT.TryGetValue(text, out lut))
      {
        Vector3d diag = lut.Diagonal;
        return diag.Y*size; 
      }
      _text.Text = text;
      lut = _text.BoundingBox;
      _widthLUT.Add(text, lut);
      _lutSize++;
      if (_lutSize > 10000)
      {
        _lutSize = 0;
        _widthLUT.Clear();
      }
      return lut.Diagonal.Y*size;
    }

    public static double TotalWidth(double textWidth, double textSize, int arrowCount, double arrowSize)
    {
      // Text plus a half-size margin plus the arrows; text width 3, size 1 and two arrows of 0.5
      // give 4.5.
      double width = textWidth + 0.5*textSize;
      width += arrowCount*arrowSize;
      return width;
    }

    public static Vector3d ViewVector(RhinoViewport viewport, Point3d focus)
    {
      // In parallel projection every point shares the camera direction; in perspective the vector
      // runs from the camera to the point and is not unitized.
      return viewport.IsParallelProjection ? viewport.CameraDirection : (focus - viewport.CameraLocation);
    }

    public static void Flip<T>(ref T A, ref T B)
    {
      T temp = A;
      A = B;
      B = temp;

    }

    public static Line Extend(Line line, double atStart, double atEnd)
    {
      Vector3d tan = line.UnitTangent;
      return new Line(line.From - tan*atStart, line.To + tan*atEnd);
    }

    public static double GapSize(double textSize)
    {
      return 0.25*textSize;
    }


    public static void InteriorText(Line line, double textWidth, double textSize, out Point3d p0, out Point3d p1, out Point3d p2, out Point3d p3)
    {
      double len = line.Length;
      Point3d center = line.From;
      Vector3d t = line.UnitTangent;

      // p1–p2 span the text around the midpoint and p0, p3 add half a text size outside; for
      // length 10, width 2, size 1 they sit at 3.5, 4, 6 and 6.5.
      p0 = center + t*(0.5*len - 0.5*textWidth - 0.5*textSize);
      p1 = center + t*(0.5*len - 0.5*textWidth);
      p2 = center + t*(0.5*len + 0.5*textWidth);
      p3 = center + t*(0.5*len + 0.5*textWidth + 0.5*textSize);
    }

    public static void InteriorText(Arc arc, double textWidth, double textSize, out Point3d p0, out Point3d p1, out Point3d p2, out Point3d p3)
    {
      p0 = Point3d.Unset;
      p1 = Point3d.Unset;
      p2 = Point3d.Unset;
      p3 = Point3d.Unset;
      double center = arc.AngleDomain.Mid;
      // Half the text width over the radius is the sine of half the central angle for a chord that
      // wide; clamping keeps Asin defined for text wider than the diameter. Radius 5 and width 5
      // place the points 30° either side.
      double rim11 = 0.5*textWidth/arc.Radius;
      rim11 = Math.Min(rim11, 1);
      rim11 = Math.Max(rim11, -1);

      double angle11 = Math.Asin(rim11);
      p1 = arc.PointAt(center - angle11);
      p2 = arc.PointAt(center + angle11);
      double rim02 = (0.5*textWidth + 0.5*textSize)/arc.Radius;
      rim02 = Math.Min(rim02, 1);
      rim02 = Math.Max(rim02, -1);

      double angle02 = Math.Asin(rim02);
      p0 = arc.PointAt(center - angle02);
      p3 = arc.PointAt(center + angle02);
    }

    public static void ExteriorText(Line line, double textWidth, double textSize, out Point3d p0, out Point3d p1, out Point3d p2, out Point3d p3)
    {
      double len = line.Length;
      Point3d center = line.From;
      Vector3d t = line.UnitTangent;

      // p0 and p1 reach 1.5 sizes past each end, and the text slot p2–p3 starts a quarter-size gap
      // beyond p1.
      p0 = center - t*(1.5*textSize);
      p1 = center + t*(len + 1.5*textSize);
      p2 = p1 + t*GapSize(textSize);
      p3 = p2 + t*textWidth;
    }

    public static void ExteriorText(Arc arc, double textWidth, double textSize, out Point3d p0, out Point3d p1, out Point3d p2, out Point3d p3)
    {
      p0 = Point3d.Unset;
      p1 = Point3d.Unset;
      p2 = Point3d.Unset;
      p3 = Point3d.Unset;
      Vector3d t0 = arc.TangentAt(arc.StartAngle);
      Vector3d t1 = arc.TangentAt(arc.EndAngle);
      // Unlike the line version, the text slot p2–p3 lies beyond the start, continuing backward
      // along the start tangent from p0.
      p0 = arc.StartPoint - t0*(1.5*textSize);
      p1 = arc.EndPoint + t1*(1.5*textSize);
      p2 = p0 - t0*(0.25*textSize);
      p3 = p2 - t0*textWidth;
    }
  }
}
