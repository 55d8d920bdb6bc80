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
  /// Provides static means to prompt the user for Circles.
  /// </summary>
  public static class GH_CircleGetter
  {
    #region static getters
    /// <summary>
    /// Prompt user for a Circle.
    /// </summary>
    /// <returns></returns>
    public static GH_Circle GetCircle()
    {
      Circle c = new Circle();
      // Any result other than success, including a cancelled prompt, yields null rather than an
      // empty circle.
      if (RhinoGet.GetCircle(out c) == Result.Success)
      {
        return new GH_Circle(c);
      }
      return null;
    }

    /// <summary>
    /// Prompt user for Circles until user presses ESC or an error occurs.
    /// </summary>
    /// <returns></returns>
    public static List<GH_Circle> GetCircles()
    {
      var previewUtil = new GH_PreviewUtil(true);
      List<GH_Circle> obj_vec = new List<GH_Circle>();
      try
      {
        while (true)
        {
          Circle c = new Circle();
          // Each pass prompts afresh; the first non-success ends the loop, so cancelling is the
          // normal way to finish.
          if (RhinoGet.GetCircle(out c) == Result.Success)
          {
            obj_vec.Add(new GH_Circle(c));

            // The preview holds curves, so each circle is drawn as its NURBS form while the list
            // keeps the exact circle.
            previewUtil.AddCurve(c.ToNurbsCurve());
            previewUtil.Redraw();
          }
          else
          {
            // An empty session returns null, not an empty list, so callers test for null only.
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
        // Runs on every exit path, including the returns inside the loop, so the preview is always
        // removed.
        previewUtil.Dispose();
        previewUtil = null;
      }
      return null;
    }
    #endregion
  }
}
