using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;

using RhinoCustom = Rhino.Input.Custom;

namespace Grasshopper.Getters
{
  /// <summary>
  /// Provides static means to prompt the user for Rectangles.
  /// </summary>
  public static class GH_RectangleGetter
  {
    #region static getters
    /// <summary>
    /// Prompt user for a Rectangle.
    /// </summary>
    /// <returns></returns>
    public static GH_Rectangle GetRectangle()
    {
      Point3d[] pts = null;
      // The host returns the corner points of the rectangle; anything but success gives null.
      if (RhinoGet.GetRectangle(out pts) == Result.Success)
      {
        // The rectangle is rebuilt from the picked polyline so its plane and size follow the
        // picked corners.
        Rectangle3d rc = Rectangle3d.CreateFromPolyline(pts);
        return new GH_Rectangle(rc);
      }
      return null;
    }

    /// <summary>
    /// Prompt user for Rectangles until user presses ESC or an error occurs.
    /// </summary>
    /// <returns></returns>
    public static List<GH_Rectangle> GetRectangles()
    {
      var previewUtil = new GH_PreviewUtil(true);
      List<GH_Rectangle> obj_vec = new List<GH_Rectangle>();
      try
      {
        while (true)
        {
          Point3d[] pts = null;
          // Repeats until the prompt fails or is cancelled; every accepted rectangle is kept and
          // previewed.
          if (RhinoGet.GetRectangle(out pts) == Result.Success)
          {
            Rectangle3d rc = Rectangle3d.CreateFromPolyline(pts);

            obj_vec.Add(new GH_Rectangle(rc));

            // The preview takes curves, so the rectangle is turned into a NURBS outline just for
            // display.
            previewUtil.AddCurve(rc.ToNurbsCurve());
            previewUtil.Redraw();
          }
          else
          {
            // No rectangles picked gives null instead of an empty list.
            if (obj_vec.Count == 0) return null;
            return obj_vec;
          }
        }
      }
      catch
      {
        // Don't throw Exception
      }
      finally
      {
        // Always runs, even on the early returns, so preview geometry never outlives the prompt.
        previewUtil.Dispose();
        previewUtil = null;
      }
      return null;
    }
    #endregion
  }
}
