/*
 * Prompts once for one or several points, curves, surfaces, breps or meshes and turns each pick
 * into Grasshopper geometry through GH_Convert.ObjRefToGeometry. Unlike the other getters there is
 * no reference/copy option; how each pick is wrapped is left entirely to the converter. Any
 * unsuccessful prompt returns null.
 */
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.DocObjects;

using RhinoCustom = Rhino.Input.Custom;

namespace Grasshopper.Getters
{
  /// <summary>
  /// Provides static means to prompt the user for geometric types.
  /// </summary>
  public static class GH_GeometryGetter
  {
    #region static getters
    /// <summary>
    /// Prompt user for a Geometry element.
    /// </summary>
    /// <returns></returns>
    public static IGH_GeometricGoo GetGeometry()
    {
      ObjRef objRef = null;
      // The same five object types are allowed in both getters.
      ObjectType filter = ObjectType.Point | ObjectType.Curve | ObjectType.Surface | ObjectType.Brep | ObjectType.Mesh;
      // The false argument means finishing with nothing picked is not accepted as success.
      if (RhinoGet.GetOneObject("Objects to reference", false, filter, out objRef) == Result.Success)
      {
        return GH_Convert.ObjRefToGeometry(objRef);
      }
      return null;
    }

    /// <summary>
    /// Prompt user for a series of geometry elements.
    /// </summary>
    /// <returns></returns>
    public static List<IGH_GeometricGoo> GetGeometries()
    {
      ObjRef[] objRefs = null;
      ObjectType filter = ObjectType.Point | ObjectType.Curve | ObjectType.Surface | ObjectType.Brep | ObjectType.Mesh;
      if (RhinoGet.GetMultipleObjects("Objects to reference", false, filter, out objRefs) == Result.Success)
      {
        // Even on success a null or empty array is turned into null rather than an empty list.
        if (objRefs == null) return null;
        if (objRefs.Length == 0) return null;

        List<IGH_GeometricGoo> objects = new List<IGH_GeometricGoo>();
        foreach (var objRef in objRefs)
        {
          var obj = GH_Convert.ObjRefToGeometry(objRef);
          // Picks the converter cannot turn into geometry are dropped, so the list may be shorter
          // than the selection and can even be empty.
          if (obj != null)
          {
            objects.Add(obj);
          }
        }
        return objects;
      }
      return null;
    }
    #endregion
  }
}
