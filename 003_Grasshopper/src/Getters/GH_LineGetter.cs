using System;
using System.Collections.Generic;

namespace Grasshopper.Getters
{
  /// <summary>Tools for getting Rhino lines from the user and converting them to GH lines.</summary>
  public static class GH_LineGetter
  {
    /// <summary>
    /// Runs an interactive line picker and returns a GH_Line object.
    /// </summary>
    public static Kernel.Types.GH_Line GetLine()
    {
      Rhino.Geometry.Line L; 
      L = new Rhino.Geometry.Line();
      // Returns null on any result other than Success, so a cancel and a failure look the same to
      // the caller.
      if (Rhino.Input.RhinoGet.GetLine(out L) == Rhino.Commands.Result.Success)
        return new Kernel.Types.GH_Line(L);
      else
        return null;
    }

    /// <summary>
    /// Gets several <see cref="Kernel.Types.GH_Line"/> objects from Rhino
    /// </summary>
    public static List<Kernel.Types.GH_Line> GetLines()
    {
      Kernel.GH_PreviewUtil util = new Kernel.GH_PreviewUtil(true);
      List<Kernel.Types.GH_Line> lines = new List<Kernel.Types.GH_Line>();
      try
      {
        // Keeps asking for lines until a pick does not succeed; each finished line is added to the
        // preview at once.
        while (true)
        {
          Rhino.Geometry.Line rhino_line; rhino_line = new Rhino.Geometry.Line();
          Rhino.Commands.Result res = Rhino.Input.RhinoGet.GetLine(out rhino_line);
          if (res == Rhino.Commands.Result.Success)
          {
            lines.Add(new Kernel.Types.GH_Line(rhino_line));
            util.AddLine(rhino_line);
            util.Redraw();
          }
          else
          {
            // An empty session returns null rather than an empty list, so callers must check for
            // null.
            if (lines.Count == 0)
              return null;
            else
              return lines;
          }
        }
      }
      catch (Exception)
      {
        // Any exception discards the lines collected so far; finally still disposes the preview.
        return null;
      }
      finally
      {
        util.Dispose();
        util = null;
      }
    }
  }
}
