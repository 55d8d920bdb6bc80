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
  /// Provides static means to prompt the user for Boxes.
  /// </summary>
  public static class GH_BoxGetter
  {
    #region static getters
    /// <summary>
    /// Prompt user for a Box.
    /// </summary>
    /// <returns></returns>
    public static GH_Box GetBox()
    {
      Box b = new Box();
      // Any result other than success, cancel included, gives null.
      if (RhinoGet.GetBox(out b) == Result.Success)
      {
        return new GH_Box(b);
      }
      return null;
    }

    /// <summary>
    /// Prompt user for Boxes until user presses ESC or an error occurs.
    /// </summary>
    /// <returns></returns>
    public static List<GH_Box> GetBoxes()
    {
      var previewUtil = new GH_PreviewUtil(true);
      List<GH_Box> obj_vec = new List<GH_Box>();
      try
      {
        while (true)
        {
          Box b = new Box();
          // One box per pass; the first non-success result ends the session.
          if (RhinoGet.GetBox(out b) == Result.Success)
          {
            obj_vec.Add(new GH_Box(b));

            // Boxes are previewed directly, with no curve conversion.
            previewUtil.AddBox(b);
            previewUtil.Redraw();
          }
          else
          {
            // An empty session returns null rather than an empty list.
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
        // Runs on every exit, including returns from inside the loop, so the preview is released.
        previewUtil.Dispose();
        previewUtil = null;
      }
      return null;
    }
    #endregion
  }
}
