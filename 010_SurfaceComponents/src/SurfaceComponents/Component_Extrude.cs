using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  /// <summary> Extrude curves or surfaces along a vector. </summary>
  public class Component_Extrude : GH_Component
  {
    /// <summary> Create a new instance of the component</summary>
    public Component_Extrude() : base("Extrude", "Extr", "Extrude curves and surfaces along a vector.", "Surface", "Freeform") { }

    /// <summary>
    /// Register all input parameters.
    /// This component needs a base geometry to extrude and an extrusion direction.
    /// The base geometry can either be a curve or a surface.
    /// The extrusion direction is a vector that defines the magnitude and the direction of the extrusion.
    /// </summary>
    /// <param name="pManager"></param>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Base", "B", "Profile curve or surface", GH_ParamAccess.item);
      pManager.AddVectorParameter("Direction", "D", "Extrusion direction", GH_ParamAccess.item);
    }
    
    /// <summary>
    /// Register all output parameters.
    /// Only one output is needed: The extrusion result.  
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Extrusion", "E", "Extrusion result", GH_ParamAccess.item);
    }

    /// <summary>
    /// Tries curve, then brep with primary conversion, and then both again with secondary
    /// conversion. Strict matches win over looser casts.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Declare a variable for the input base geometry.
      IGH_GeometricGoo geom = null;
      // Declare a variable for the input extrusion direction.
      Vector3d dir = Vector3d.Unset;

      // If the input value could not be retrieved, there is no input data so we quit.
      if (!DA.GetData(0, ref geom)) return;
      // If the input value could not be retrieved or is not valid, we quit.
      if (!DA.GetData(1, ref dir)) return;
      // An unset or invalid direction vector ends the solve with no message.
      if (!dir.IsValid) return;

      // Declare a variable of type Curve.
      Curve crv = null;
      // Declare a variable of type Brep.
      Brep brp = null;

      crv = null;
      // Try to convert the input to a curve first.
      if (GH_Convert.ToCurve_Primary(geom, ref crv))
      {
        Surface s = Surface.CreateExtrusion(crv, dir);
        if (s == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve could not be extruded");
          return;
        }

        brp = s.ToBrep();
        brp.Faces.SplitKinkyFaces();
        DA.SetData(0, brp);
        return;
      }

      
      // Otherwise try to convert the input to a brep.
      brp = null;
      if (GH_Convert.ToBrep_Primary(geom, ref brp))
      {
        brp = ExtrudeBrep(brp, dir);
        if (brp == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep could not be extruded.");
          return;
        }
        DA.SetData(0, brp);
        return;
      }

      // This time, we do the same, but try even harder to convert the input curve.
      crv = null;
      if (GH_Convert.ToCurve_Secondary(geom, ref crv))
      {
        Surface s = Surface.CreateExtrusion(crv, dir);
        if (s == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"{geom.TypeName} could not be extruded.");
          return;
        }

        brp = s.ToBrep();
        brp.Faces.SplitKinkyFaces();
        DA.SetData(0, brp);
        return;
      }


      // Same as before, but with the input brep.
      brp = null;
      if (GH_Convert.ToBrep_Secondary(geom, ref brp))
      {
        brp = ExtrudeBrep(brp, dir);
        if (brp == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"{geom.TypeName} could not be extruded.");
          return;
        }
        DA.SetData(0, brp);
        return;
      }
      
      // We can only end up here if the input is neither a curve, nor a brep.
      AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Cannot extrude {geom.TypeName} geometry.");
    }

    /// <summary> Extrudes the naked edges of a brep along a vector and joins them with the brep and its moved copy. </summary>
    public static Brep ExtrudeBrep(Rhino.Geometry.Brep brp, Vector3d dir)
    {
      // A zero direction returns the input brep unchanged and adds no side walls.
      if (dir.IsZero)
        return brp;

      List<Curve> boundary = new List<Curve>();
      
      // Edges with exactly one trim are naked edges; only these get side walls.
      for (int j = 0; j <= Enumerable.Count(brp.Edges) - 1; j++)
      {
        if (brp.Edges[j].TrimCount == 1)
        {
          boundary.Add(brp.Edges[j].DuplicateCurve());
        }
      }
      
      // A closed brep has no naked edges and comes back unchanged, with no moved copy added.
      if (boundary.Count == 0)
        return brp;

      List<Brep> srfs = new List<Brep>();
      srfs.Add(brp);
      for (int i = 0; i <= boundary.Count - 1; i++)
      {
        Surface s = Surface.CreateExtrusion(boundary[i], dir);
        if (s == null)
        {
          // A naked edge that cannot be extruded is skipped, which leaves a gap in the joined
          // result.
          continue;
        }
        srfs.Add(s.ToBrep());
      }

      // The moved copy caps the far end of the extrusion: the base, the side walls and the top are
      // joined together.
      Brep top = brp.DuplicateBrep();
      top.Translate(dir);
      srfs.Add(top);

      // Only the first joined brep is returned, so any pieces that fail to join are dropped.
      Brep[] b = Brep.JoinBreps(srfs, 0.0001);
      if (b == null)
        return brp;

      return b[0];
    }

    /// <summary> Extrudes the naked edges of a brep to a point and joins them with the brep. </summary>
    public static Brep ExtrudeBrep(Rhino.Geometry.Brep brp, Point3d tip)
    {
      // Like the vector version, but the sides meet at the tip, so no moved copy is needed.
      List<Curve> boundary = new List<Curve>();
      
      for (int j = 0; j <= Enumerable.Count(brp.Edges) - 1; j++)
      {
        if (brp.Edges[j].TrimCount == 1)
        {
          boundary.Add(brp.Edges[j].DuplicateCurve());
        }
      }

      // A closed brep comes back unchanged.
      if (boundary.Count == 0)
      {
        return brp; 
      }

      List<Brep> srfs = new List<Brep>();
      srfs.Add(brp);
      for (int i = 0; i <= boundary.Count - 1; i++)
      {
        Surface s = Surface.CreateExtrusionToPoint(boundary[i], tip);
        if (s == null)
        {
          continue;
        }
        srfs.Add(s.ToBrep());
      }

      Brep[] b = Brep.JoinBreps(srfs, 0.0001);
      if (b == null)
        return brp;

      return b[0];
    }

    /// <summary> Exposure determines where in the panel a component icon will appear. </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }

    /// <summary> Gets the unique ID for this component. Do not change this ID after release. </summary>
    public override Guid ComponentGuid => new Guid("{962034E9-CC27-4394-AFC4-5C16E3447CF9}");

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.ExtrudeStraight_24x24;
      }
    }
  }
}
