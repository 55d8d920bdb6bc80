/*
 * Collects arcs from the user through Rhino's interactive arc prompt and wraps each one as a
 * GH_Arc. GetArc asks once and returns null unless the prompt succeeds. GetArcs keeps asking,
 * drawing each accepted arc as a NURBS curve in a temporary preview, and stops at the first prompt
 * that does not succeed.
 */
using System;
using System.Collections.Generic;

namespace Grasshopper.Getters
{
  public static class GH_ArcGetter
  {
    /// <summary>Runs an interactive arc picker and returns a <see cref="Kernel.Types.GH_Arc"/> object.</summary>
    public static Kernel.Types.GH_Arc GetArc()
    {
      Rhino.Geometry.Arc arc; arc = new Rhino.Geometry.Arc();
      if (Rhino.Input.RhinoGet.GetArc(out arc) == Rhino.Commands.Result.Success)
        return new Kernel.Types.GH_Arc(arc);
      else
        return null;
    }

    /// <summary>
    /// Gets several <see cref="Kernel.Types.GH_Arc"/> objects from Rhino.
    /// </summary>
    public static List<Kernel.Types.GH_Arc> GetArcs()
    {
      Kernel.GH_PreviewUtil util = new Kernel.GH_PreviewUtil(true);
      List<Kernel.Types.GH_Arc> gh_arcs = new List<Kernel.Types.GH_Arc>();
      try
      {
        while (true)
        {
          Rhino.Geometry.Arc rhino_arc; rhino_arc = new Rhino.Geometry.Arc();
          Rhino.Commands.Result res = Rhino.Input.RhinoGet.GetArc(out rhino_arc);
          if (res == Rhino.Commands.Result.Success)
          {
            gh_arcs.Add(new Kernel.Types.GH_Arc(rhino_arc));
            util.AddCurve(rhino_arc.ToNurbsCurve());
            util.Redraw();
          }
          else
          {
            // Ending without any arc yields null rather than an empty list, and any exception also
            // yields null. The finally block disposes the preview on every exit path.
            if (gh_arcs.Count == 0)
              return null;
            else
              return gh_arcs;
          }
        }
      }
      catch (Exception)
      {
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
