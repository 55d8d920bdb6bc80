/*
 * Prompts the user to pick one or several mesh objects and wraps each as a Grasshopper mesh,
 * either by the object's id in reference mode or by the geometry from Mesh() in copy mode. A
 * static m_reference flag shared by both getters holds the mode; clicking the Mode option flips it
 * and prompts again, and the new mode stays for later calls. Cancel or any result other than a
 * pick returns null.
 */
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;

using RhinoCustom = Rhino.Input.Custom;

namespace Grasshopper.Getters
{
  /// <summary>
  /// Provides static means to prompt the user for Meshes.
  /// </summary>
  public static class GH_MeshGetter
  {
    #region members
    /// <summary>
    /// Reference/copy switch shared by GetMesh and GetMeshes, true at start and kept between calls.
    /// </summary>
    private static bool m_reference = true;
    #endregion

    #region static getters
    /// <summary>
    /// Prompt user for a Mesh.
    /// </summary>
    /// <returns></returns>
    public static GH_Mesh GetMesh()
    {
	    // Repeats only after the Mode option is clicked; each pass builds a new GetObject so the
	    // prompt and option label match the flag.
	    while (true)
      {
        GetObject go = new GetObject();
        if (m_reference)
        {
          go.SetCommandPrompt("Mesh to reference");
          go.AddOption("Mode", "Reference");
        }
        else
        {
          go.SetCommandPrompt("Mesh to copy");
          go.AddOption("Mode", "Copy");
        }
        // Only mesh objects can be picked.
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Mesh;
        switch (go.Get())
        {
          // Flipping the mode re-prompts rather than returning.
          case GetResult.Option:
            m_reference = !m_reference;
            continue;

          case GetResult.Object:
            if (m_reference)
            {
              // Wraps the document object's id instead of its geometry.
              return new GH_Mesh(go.Object(0).ObjectId);
            }
            else
            {
              return new GH_Mesh(go.Object(0).Mesh());
            }
          default:
            // Cancel or any other get result yields null.
            return null;
        }
      }
    }

    /// <summary>
    /// Prompt user to select a number of Meshes.
    /// </summary>
    /// <returns></returns>
    public static List<GH_Mesh> GetMeshes()
    {
	    while (true)
      {
        GetObject go = new GetObject();
        if (m_reference)
        {
          go.SetCommandPrompt("Meshes to reference");
          go.AddOption("Mode", "Reference");
        }
        else
        {
          go.SetCommandPrompt("Meshes to copy");
          go.AddOption("Mode", "Copy");
        }
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Mesh;
        // At least one mesh is required and no upper limit is set.
        switch (go.GetMultiple(1, 0))
        {
          case GetResult.Option:
            m_reference = !m_reference;
            continue;

          case GetResult.Object:
            // Each pick is wrapped in selection order with the mode that was active when the
            // selection was made.
            List<GH_Mesh> ghMeshes = new List<GH_Mesh>();
            for (int i = 0; i < go.ObjectCount; i++)
            {
              if (m_reference)
              {
                ghMeshes.Add(new GH_Mesh(go.Object(i).ObjectId));
              }
              else
              {
                ghMeshes.Add(new GH_Mesh(go.Object(i).Mesh()));
              }
            }
            return ghMeshes;
          default:
            return null;
        }
      }
    }
    #endregion
  }
}
