/*
 * Grasshopper data wrapper around Rhino MeshingParameters, with deep copying, a text summary,
 * archive read/write and a property-grid proxy. Duplicates are built by the copying constructor,
 * so edits to a copy never reach the source. Write and Read use the same eleven keys, and Read
 * starts from Rhino's default settings before filling them in. The nested proxy's setters write
 * straight into the owner's wrapped value, clamping numeric inputs to allowed ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI.Base;

using Rhino.Geometry;
using System.ComponentModel;
using Rhino;

namespace Grasshopper.Kernel.Types
{
  public class GH_MeshingParameters : GH_Goo<MeshingParameters>
  {
    #region Member variables
    #endregion
    #region Constructors and casting methods
    /// <summary>
    /// Default-constructed values start from Rhino's coarse meshing preset.
    /// </summary>
    public GH_MeshingParameters()
    {
      m_value = MeshingParameters.Coarse;
    }

    /// <summary>
    /// Builds a new MeshingParameters and copies fifteen settings one by one; any setting not
    /// listed keeps the new object's defaults. A null argument throws on the first property access.
    /// </summary>
    public GH_MeshingParameters(MeshingParameters other)
    {
      this.m_value = new MeshingParameters();
      this.m_value.ComputeCurvature = other.ComputeCurvature;
      this.m_value.GridAmplification = other.GridAmplification;
      this.m_value.GridAngle = other.GridAngle;
      this.m_value.GridAspectRatio = other.GridAspectRatio;
      this.m_value.GridMaxCount = other.GridMaxCount;
      this.m_value.GridMinCount = other.GridMinCount;
      this.m_value.JaggedSeams = other.JaggedSeams;
      this.m_value.MaximumEdgeLength = other.MaximumEdgeLength;
      this.m_value.MinimumEdgeLength = other.MinimumEdgeLength;
      this.m_value.MinimumTolerance = other.MinimumTolerance;
      this.m_value.RefineAngle = other.RefineAngle;
      this.m_value.RefineGrid = other.RefineGrid;
      this.m_value.RelativeTolerance = other.RelativeTolerance;
      this.m_value.SimplePlanes = other.SimplePlanes;
      this.m_value.Tolerance = other.Tolerance;
    }

    /// <summary>
    /// Returns the typed duplicate as IGH_Goo, so generic copies of this data are deep as well.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      return DuplicateMesherSettings();
    }
    /// <summary>
    /// Typed duplicate used by Duplicate and by the parameter's edit prompt.
    /// </summary>
    public GH_MeshingParameters DuplicateMesherSettings()
    {
      return new GH_MeshingParameters(m_value);
    }
    #endregion

    /// <summary>
    /// The proxy shares this instance, so edits made in the grid change this value directly.
    /// </summary>
    public override IGH_GooProxy EmitProxy()
    {
      return new RhMesherSettings_Proxy(this);
    }

    /// <summary>
    /// Any wrapped settings count as valid; no range checks are made here.
    /// </summary>
    public override bool IsValid
    {
      get { return true; }
    }
    public override string TypeDescription
    {
      get { return "Parameters for Nurbs->Mesh conversions"; }
    }
    public override string TypeName
    {
      get { return "MeshParameters"; }
    }




    /// <summary>
    /// Flags are joined by plus signs, then the grid counts follow: SimplePlanes and RefineGrid set
    /// with counts 16 and 400 give "Meshing Simple+Refine, (16~400)"; with no flags the name part
    /// is empty.
    /// </summary>
    public override string ToString()
    {
      List<string> options = new List<string>();

      if (this.m_value.SimplePlanes) options.Add("Simple");
      if (this.m_value.JaggedSeams) options.Add("Jagged");
      if (this.m_value.RefineGrid) options.Add("Refine");

      return string.Format("Meshing {0}, ({1}~{2})", string.Join("+", options), m_value.GridMinCount, m_value.GridMaxCount);
    }


    #region Serialization

    /// <summary>
    /// Eleven settings are stored; ComputeCurvature, GridAmplification and GridAspectRatio are not,
    /// so after Read they hold Rhino's defaults. The key "RefineAngle" holds GridAngle, and Read
    /// maps it back the same way.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetBoolean("Refine", m_value.RefineGrid);
      writer.SetBoolean("JaggedSeams", m_value.JaggedSeams);
      writer.SetBoolean("SimplePlanes", m_value.SimplePlanes);

      writer.SetInt32("GridMinCount", m_value.GridMinCount);
      writer.SetInt32("GridMaxCount", m_value.GridMaxCount);

      writer.SetDouble("Tolerance", m_value.Tolerance);
      writer.SetDouble("RefineAngle", m_value.GridAngle);
      writer.SetDouble("MinTolerance", m_value.MinimumTolerance);
      writer.SetDouble("RelativeTolerance", m_value.RelativeTolerance);
      writer.SetDouble("MinEdgeLength", m_value.MinimumEdgeLength);
      writer.SetDouble("MaxEdgeLength", m_value.MaximumEdgeLength);
      // The result is whatever the base class write returns, so a failure there fails the whole
      // write.
      return true && base.Write(writer);
    }
    /// <summary>
    /// Resetting to the default preset first means settings that are not saved come back as
    /// defaults.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      m_value = MeshingParameters.Default;
      m_value.RefineGrid = reader.GetBoolean("Refine");
      m_value.JaggedSeams = reader.GetBoolean("JaggedSeams");
      m_value.SimplePlanes = reader.GetBoolean("SimplePlanes");

      m_value.GridMinCount = reader.GetInt32("GridMinCount");
      m_value.GridMaxCount = reader.GetInt32("GridMaxCount");

      m_value.Tolerance = reader.GetDouble("Tolerance");
      m_value.GridAngle = reader.GetDouble("RefineAngle");
      m_value.MinimumTolerance = reader.GetDouble("MinTolerance");
      m_value.RelativeTolerance = reader.GetDouble("RelativeTolerance");
      m_value.MinimumEdgeLength = reader.GetDouble("MinEdgeLength");
      m_value.MaximumEdgeLength = reader.GetDouble("MaxEdgeLength");

      return true && base.Read(reader);
    }

    #endregion


    /// <summary>
    /// Property-grid view over a GH_MeshingParameters; text parsing is disabled, and every setter
    /// changes the owner's wrapped value in place.
    /// </summary>
    public class RhMesherSettings_Proxy : GH_GooProxy<GH_MeshingParameters>
    {
      public RhMesherSettings_Proxy(GH_MeshingParameters owner)
        : base(owner)
      {
      }

      public override bool IsParsable
      {
        get { return false; }
      }

      /// <summary>
      /// Boolean settings pass through to the owner without any adjustment.
      /// </summary>
      [Description("Mesh planar Brep faces with a minimum amount of mesh triangles.")]
      [DisplayName("Simple Planes")]
      [Category("Initial Grid")]
      [DefaultValue(true)]
      public bool SimplePlanes
      {
        get { return Owner.m_value.SimplePlanes; }
        set { Owner.m_value.SimplePlanes = value; }
      }

      /// <summary>
      /// Negative ratios are raised to 0; larger values pass through unchanged.
      /// </summary>
      [Description("Specifies maximum acceptable aspect ratio of quads in the initial grid.")]
      [Category("Initial Grid")]
      [DisplayName("Aspect Ratio")]
      [DefaultValue(20.0)]
      public double AspectRatio
      {
        get { return Owner.m_value.GridAspectRatio; }
        set
        {
          value = Math.Max(value, 0);
          Owner.m_value.GridAspectRatio = value;
        }
      }

      /// <summary>
      /// Minimum and maximum counts are each clamped to be non-negative on their own, so nothing
      /// here keeps the minimum at or below the maximum.
      /// </summary>
      [Description("Defines minimum initial grid size (number of quads) per Brep face.")]
      [DisplayName("Minimum Grid size")]
      [Category("Initial Grid")]
      [DefaultValue(16)]
      public int GridMinCount
      {
        get { return Owner.m_value.GridMinCount; }
        set
        {
          value = Math.Max(value, 0);
          Owner.m_value.GridMinCount = value;
        }
      }

      [Description("Defines maximum initial grid size (number of quads) per Brep face.")]
      [DisplayName("Maximum Grid size")]
      [Category("Initial Grid")]
      [DefaultValue(400)]
      public int GridMaxCount
      {
        get { return Owner.m_value.GridMaxCount; }
        set
        {
          value = Math.Max(value, 0);
          Owner.m_value.GridMaxCount = value;
        }
      }

      [Description("Refine mesh faces when they exceed tolerance accuracy.")]
      [Category("Refinement")]
      [DefaultValue(false)]
      public bool Refine
      {
        get { return Owner.m_value.RefineGrid; }
        set { Owner.m_value.RefineGrid = value; }
      }

      /// <summary>
      /// Negative deviations are raised to 0.
      /// </summary>
      [Description("Specifies maximum distance from center of edge to underlying Brep face.")]
      [Category("Refinement")]
      [DisplayName("Deviation Tolerance")]
      [DefaultValue(0.0)]
      public double Tolerance
      {
        get { return Owner.m_value.Tolerance; }
        set
        {
          value = Math.Max(value, 0);
          Owner.m_value.Tolerance = value;
        }
      }

      /// <summary>
      /// Stored in radians but shown in degrees rounded to two places, so 0.3 rad reads as 17.19.
      /// Input is clamped to 0–180, so entering 200 stores pi radians.
      /// </summary>
      [Description("Specifies maximum angle (in degrees) between surface normals evaluated at adjacent vertices.")]
      [Category("Refinement")]
      [DisplayName("Angle Tolerance")]
      [DefaultValue(0.0)]
      public double AngleTolerance
      {
        get { double a = RhinoMath.ToDegrees(Owner.m_value.GridAngle); return Math.Round(a, 2); }
        set
        {
          value = Math.Max(value, 0);
          value = Math.Min(value, 180);
          Owner.m_value.GridAngle = RhinoMath.ToRadians(value);
        }
      }

      /// <summary>
      /// Minimum and maximum edge lengths are clamped to be non-negative separately, like the grid
      /// counts.
      /// </summary>
      [Description("Specifies minimum length of edges that qualify for refinement.")]
      [Category("Refinement")]
      [DisplayName("Minimum Edge Length")]
      [DefaultValue(0.0)]
      public double MinEdgeLength
      {
        get { return Owner.m_value.MinimumEdgeLength; }
        set
        {
          value = Math.Max(value, 0);
          Owner.m_value.MinimumEdgeLength = value;
        }
      }

      [Description("Specifies maximum length of edges that is allowed without refinement.")]
      [Category("Refinement")]
      [DisplayName("Maximum Edge Length")]
      [DefaultValue(0.0)]
      public double MaxEdgeLength
      {
        get { return Owner.m_value.MaximumEdgeLength; }
        set
        {
          value = Math.Max(value, 0);
          Owner.m_value.MaximumEdgeLength = value;
        }
      }

      [Description("Make sure edges of adjacent Brep faces match without gaps or T-joints.")]
      [DisplayName("Jagged Seams")]
      [Category("Post-process")]
      [DefaultValue(false)]
      public bool JaggedSeams
      {
        get { return Owner.m_value.JaggedSeams; }
        set
        {
          Owner.m_value.JaggedSeams = value;
        }
      }
    }
  }
}
