// Plain stand-in of the host's API type Rhino.Geometry.MeshingParameters, written from the callers.
using System;

namespace Rhino.Geometry;

/// <summary>Settings for meshing (only carried here: meshing itself needs the host's kernel).</summary>
public class MeshingParameters : IDisposable
{
  public MeshingParameters() { }

  public static MeshingParameters Default { get { return new MeshingParameters(); } }
  public static MeshingParameters Minimal { get { return new MeshingParameters { JaggedSeams = true, GridMinCount = 16, RefineGrid = false, SimplePlanes = true }; } }
  public static MeshingParameters Coarse { get { return new MeshingParameters { GridAmplification = 0.0, GridMinCount = 16, RefineAngle = 20.0 * Math.PI / 180.0, SimplePlanes = true }; } }
  public static MeshingParameters Smooth { get { return new MeshingParameters { GridAspectRatio = 0.0, GridMinCount = 16, Tolerance = 0.01, RefineAngle = 20.0 * Math.PI / 180.0 }; } }

  public static MeshingParameters DocumentCurrentSetting(RhinoDoc doc)
  {
    // This stub ignores the document and returns default settings, whereas RhinoCommon returns the
    // document's current mesh settings.
    return new MeshingParameters();
  }

  public bool JaggedSeams { get; set; }
  public bool RefineGrid { get; set; } = true;
  public bool SimplePlanes { get; set; }
  public bool ComputeCurvature { get; set; }
  public int GridMinCount { get; set; }
  public int GridMaxCount { get; set; }
  public double GridAngle { get; set; } = 20.0 * Math.PI / 180.0;
  public double GridAspectRatio { get; set; } = 6.0;
  public double GridAmplification { get; set; } = 1.0;
  public double Tolerance { get; set; }
  public double MinimumTolerance { get; set; }
  public double RelativeTolerance { get; set; }
  public double MinimumEdgeLength { get; set; } = 0.0001;
  public double MaximumEdgeLength { get; set; }
  public double RefineAngle { get; set; }

  public void Dispose() { }
}
