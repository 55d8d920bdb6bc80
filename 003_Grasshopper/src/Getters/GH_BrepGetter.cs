/*
 * Prompts the user in the Rhino viewport to pick one or several surface or brep objects and wraps
 * each pick as a Grasshopper brep. In reference mode the brep holds the picked object's id; in
 * copy mode it holds the geometry returned by Brep(). Both getters read and flip the same static
 * m_reference flag, so a mode chosen in one call carries over to later calls of either method. Any
 * result other than an option click or a pick gives null.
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
  /// Provides static means to prompt the user for Breps.
  /// </summary>
  public static class GH_BrepGetter
  {
    #region members
    /// <summary>
    /// Shared by GetBrep and GetBreps and kept between calls; true wraps objects by id, false wraps
    /// their geometry, and the first prompt always starts in reference mode.
    /// </summary>
    private static bool m_reference = true;
    #endregion

    #region static getters
    /// <summary>
    /// Prompt user for a Brep.
    /// </summary>
    /// <returns></returns>
    public static GH_Brep GetBrep()
    {
	    // The loop repeats only after the Mode option is clicked; a fresh GetObject is built each
	    // pass so the prompt text and option label match the flipped flag.
	    while (true)
      {
        GetObject go = new GetObject();
        if (m_reference)
        {
          go.SetCommandPrompt("Brep to reference");
          go.AddOption("Mode", "Reference");
        }
        else
        {
          go.SetCommandPrompt("Brep to copy");
          go.AddOption("Mode", "Copy");
        }
        // Plain surfaces are accepted as well as breps, and copy mode still asks Brep() for the
        // geometry.
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Surface | ObjectType.Brep;
        switch (go.Get())
        {
          // Clicking Mode flips the shared flag and prompts again instead of returning.
          case GetResult.Option:
            m_reference = !m_reference;
            continue;

          case GetResult.Object:
            if (m_reference)
            {
              // Keeps the document object's id rather than a copy of its geometry.
              return new GH_Brep(go.Object(0).ObjectId);
            }
            else
            {
              return new GH_Brep(go.Object(0).Brep());
            }
          // Cancel, nothing picked or any other get result ends the prompt with null.
          default:
            return null;
        }
      }
    }

    /// <summary>
    /// Prompt user to select a number of Breps.
    /// </summary>
    /// <returns></returns>
    public static List<GH_Brep> GetBreps()
    {
	    while (true)
      {
        GetObject go = new GetObject();
        if (m_reference)
        {
          go.SetCommandPrompt("Breps to reference");
          go.AddOption("Mode", "Reference");
        }
        else
        {
          go.SetCommandPrompt("Breps to copy");
          go.AddOption("Mode", "Copy");
        }
        go.GeometryFilter = Rhino.DocObjects.ObjectType.Surface | ObjectType.Brep;
        // At least one object is required; the maximum of 0 puts no upper limit on the count.
        switch (go.GetMultiple(1, 0))
        {
          case GetResult.Option:
            m_reference = !m_reference;
            continue;

          case GetResult.Object:
            // One wrapper per picked object, in the order the getter reports them, all using the
            // mode in force when the selection was made.
            List<GH_Brep> ghBreps = new List<GH_Brep>();
            for (int i = 0; i < go.ObjectCount; i++)
            {
              if (m_reference)
              {
                ghBreps.Add(new GH_Brep(go.Object(i).ObjectId));
              }
              else
              {
                ghBreps.Add(new GH_Brep(go.Object(i).Brep()));
              }
            }
            return ghBreps;
          default:
            return null;
        }
      }
    }
    #endregion
  }
}
