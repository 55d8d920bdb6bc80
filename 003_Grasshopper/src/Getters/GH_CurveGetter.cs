/*
 * Prompts the user to pick one or several curves or brep edges and wraps each pick as a
 * Grasshopper curve. In reference mode a picked edge is stored as its owning object's id plus the
 * edge index, and a plain curve object as its id alone; in copy mode the geometry from Curve() is
 * wrapped instead. Both getters share the static m_reference flag, so toggling Mode in one call
 * persists to later calls of either. Cancel or any other non-object result returns null.
 */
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
  /// Provides static means to prompt the user for Curves.
  /// </summary>
  public static class GH_CurveGetter
  {
    #region members
    /// <summary>
    /// Shared reference/copy switch for GetCurve and GetCurves, starting in reference mode and kept
    /// between calls.
    /// </summary>
    private static bool m_reference = true;
    #endregion

    #region static getters
    /// <summary>
    /// Prompt user for a Curve.
    /// </summary>
    /// <returns></returns>
    public static GH_Curve GetCurve()
    {
	    // Loops only when the Mode option flips the flag, rebuilding the getter so its prompt and
	    // option label follow the new mode.
	    while (true)
      {
        GetObject go = new GetObject();
        if (m_reference)
        {
          go.SetCommandPrompt("Curve or Edge to reference");
          go.AddOption("Mode", "Reference");
        }
        else
        {
          go.SetCommandPrompt("Curve or Edge to copy");
          go.AddOption("Mode", "Copy");
        }
        // EdgeFilter lets edges of breps be picked alongside standalone curve objects.
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve | ObjectType.EdgeFilter;
        switch (go.Get())
        {
          case GetResult.Option:
            m_reference = !m_reference;
            continue;

          case GetResult.Object:
            if (m_reference)
            {
              // Edge() is non-null only when the pick was a brep edge; an edge has no id of its
              // own, so the owning object id and the edge index are both needed to find it again.
              var edge = go.Object(0).Edge();
              if (edge != null)
              {
                return new GH_Curve(go.Object(0).ObjectId, edge.EdgeIndex);
              }
              // A standalone curve object is identified by its id alone.
              return new GH_Curve(go.Object(0).ObjectId);
            }
            else
            {
              // Copy mode wraps whatever Curve() returns for the pick, with no separate edge
              // handling.
              return new GH_Curve(go.Object(0).Curve());
            }
          default:
            return null;
        }
      }
    }

    /// <summary>
    /// Prompt user to select curves.
    /// </summary>
    /// <returns></returns>
    public static List<GH_Curve> GetCurves()
    {
	    while (true)
      {
        GetObject go = new GetObject();
        if (m_reference)
        {
          go.SetCommandPrompt("Curve or Edge to reference");
          go.AddOption("Mode", "Reference");
        }
        else
        {
          go.SetCommandPrompt("Curve or Edge to copy");
          go.AddOption("Mode", "Copy");
        }
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve | ObjectType.EdgeFilter;
        // Minimum of one pick and no maximum, since 0 means unlimited.
        switch (go.GetMultiple(1, 0))
        {
          case GetResult.Option:
            m_reference = !m_reference;
            continue;

          case GetResult.Object:
            List<GH_Curve> ghCrvs = new List<GH_Curve>();
            for (int i = 0; i < go.ObjectCount; i++)
            {
              if (m_reference)
              {
                // The edge check is made per pick, so one selection can mix edge references and
                // curve object references.
                var edge = go.Object(i).Edge();
                if (edge != null)
                {
                  ghCrvs.Add(new GH_Curve(go.Object(i).ObjectId, edge.EdgeIndex));
                }
                else
                {
                  ghCrvs.Add(new GH_Curve(go.Object(i).ObjectId));
                }
              }
              else
              {
                ghCrvs.Add(new GH_Curve(go.Object(i).Curve()));
              }
            }
            return ghCrvs;
          default:
            return null;
        }
      }
    }
    #endregion
  }
}
