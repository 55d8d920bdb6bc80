/*
 * Cuts a shape with a list of closed cutters and keeps only the parts outside them. SolveInstance
 * first drops null and open cutters, then runs one pass per cutter. In each pass, every current
 * piece is split by the cutter, pieces that IsInside places within it are discarded, and the rest
 * carry on to the next pass.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
  public class Component_BooleanTrim : GH_Component
  {
    public Component_BooleanTrim()
      : base("Trim Solid", "Trim", "Cut holes into a shape with a set of solid cutters.", "Intersect", "Shape")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBrepParameter("Shape", "S", "Shape to trim", GH_ParamAccess.item);
      pManager.AddBrepParameter("Cutters", "T", "Trimming shapes", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBrepParameter("Result", "R", "Shape with holes", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {      
      Brep shape = null;
      var cutters = new List<Brep>();

      if (!DA.GetData(0, ref shape))
        return;

      if (!DA.GetDataList(1, cutters))
        return;

      //clean up nulls and remove open breps
      for (int i = cutters.Count - 1; i >= 0; i--)
      {
        // The loop walks backwards so RemoveAt does not shift entries still to be visited. An
        // error message is added for each open cutter that is removed.
        if (cutters[i] == null)
          cutters.RemoveAt(i);
        else if (cutters[i].IsSolid == false)
        {
          cutters.RemoveAt(i);
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "It is only possible to trim with closed Breps");
        }
      }

      var SolidTolerance = GH_Component.DocumentTolerance();

      var shapeSet = new List<Brep>();
      shapeSet.Add(shape);
      foreach (var cutter in cutters)
      {
        if (cutter == null) { continue; }
        var newShapeSet = new List<Brep>();
        foreach (var curShape in shapeSet)
        {          
          // A piece the cutter does not split is kept whole, even if it lies entirely inside the
          // cutter.
          var pieces = curShape.Split(cutter, SolidTolerance);
          if (pieces == null || pieces.Length == 0)
          {
            newShapeSet.Add(curShape);
          } 
          else
          {
            foreach (var brep in pieces)
            {
              if (!IsInside(brep, cutter, SolidTolerance))
              {
                newShapeSet.Add(brep);
              }
            }
          }
        }
        shapeSet = newShapeSet;
      }
      DA.SetDataList(0, shapeSet);
    }

    /// <summary>
    /// A piece counts as inside only when every one of its vertices is inside the container or
    /// within tolerance of its surface, since strictlyIn is false. A piece with no vertices counts
    /// as inside.
    /// </summary>
    private bool IsInside(Brep shape, Brep container, double tolerance)
    {
      foreach (var curVert in shape.DuplicateVertices())
      {
        if (!container.IsPointInside(curVert, tolerance, false))
        {
          return false;
        }
      }
      return true;
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{F0B70E8E-7337-4ce4-A7BB-317FC971F918}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.BooleanTrim_24x24; }
    }
  }
}
