/*
 * Prompts the user to pick one or several surface objects and wraps each as a Grasshopper surface.
 * In reference mode the wrapper gets the object's id; in copy mode it gets the geometry returned
 * by Brep(). A static m_reference flag shared by both getters holds the mode; the Mode option
 * flips it and prompts again, and the choice persists to later calls. Cancel or any other non-pick
 * result returns null.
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
  /// Provides static means to prompt the user for Surfaces.
  /// </summary>
  public static class GH_SurfaceGetter
  {
    #region members
    /// <summary>
    /// Reference/copy switch shared by GetSurface and GetSurfaces, starting true and kept between
    /// calls.
    /// </summary>
    private static bool m_reference = true;
    #endregion

    #region static getters
    /// <summary>
    /// Prompt user for a Surface.
    /// </summary>
    /// <returns></returns>
    public static GH_Surface GetSurface()
    {
	    // Loops only after a Mode click, building a new getter so the prompt and option label
	    // follow the flag.
	    while (true)
      {
        GetObject go = new GetObject();
        if (m_reference)
        {
          go.SetCommandPrompt("Surface to reference");
          go.AddOption("Mode", "Reference");
        }
        else
        {
          go.SetCommandPrompt("Surface to copy");
          go.AddOption("Mode", "Copy");
        }
        // Only surface objects can be picked, unlike the brep getter, which also accepts breps.
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Surface;
        switch (go.Get())
        {
          case GetResult.Option:
            // The mode toggle re-prompts instead of returning.
            m_reference = !m_reference;
            continue;

          case GetResult.Object:
            if (m_reference)
            {
              // Wraps the picked object's id rather than its geometry.
              return new GH_Surface(go.Object(0).ObjectId);
            }
            else
            {
              // Copy mode wraps the geometry from Brep(), not a Surface.
              return new GH_Surface(go.Object(0).Brep());
            }
          default:
            return null;
        }
      }
    }

    /// <summary>
    /// Prompt user to select a number of surfaces.
    /// </summary>
    /// <returns></returns>
    public static List<GH_Surface> GetSurfaces()
    {
	    while (true)
      {
        GetObject go = new GetObject();
        if (m_reference)
        {
          go.SetCommandPrompt("Surfaces to reference");
          go.AddOption("Mode", "Reference");
        }
        else
        {
          go.SetCommandPrompt("Surfaces to copy");
          go.AddOption("Mode", "Copy");
        }
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Surface;
        // Requires at least one surface and sets no upper limit, since 0 means unlimited.
        switch (go.GetMultiple(1, 0))
        {
          case GetResult.Option:
            m_reference = !m_reference;
            continue;

          case GetResult.Object:
            // One wrapper per pick, in the order reported, all using the mode active when the
            // selection was made.
            List<GH_Surface> ghSrfs = new List<GH_Surface>();
            for (int i = 0; i < go.ObjectCount; i++)
            {
              if (m_reference)
              {
                ghSrfs.Add(new GH_Surface(go.Object(i).ObjectId));
              }
              else
              {
                ghSrfs.Add(new GH_Surface(go.Object(i).Brep()));
              }
            }
            return ghSrfs;
          default:
            return null;
        }
      }
    }
    #endregion
  }
}
