/*
 * Builds a twisted box standing on a patch of a surface. The four lower corners are evaluated at
 * the corners of a UV domain on the first face of the input Brep. Each upper corner is the lower
 * one moved along the face normal at the same parameters, scaled by the height. The solve stops
 * without output on a missing input, an invalid domain or a non-finite height, and reports an
 * error when any corner point or normal is invalid.
 */
namespace SquishyXMorphs
{
  public class Component_CreateSurfaceBox : global::Grasshopper.Kernel.GH_Component
  {
    public Component_CreateSurfaceBox()
      : base(
      "Surface Box", // name
      "SBox",        // NickName
      "Create a twisted box on a surface patch.", // Description
      "Transform", "Morph")
    { }

    protected override void RegisterInputParams(global::Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddInterval2DParameter("Domain", "D", "Surface domain", global::Grasshopper.Kernel.GH_ParamAccess.item);
      // Height defaults to 1.0, so the box still builds when nothing is connected to H.
      pManager.AddNumberParameter("Height", "H", "Height of surface box", global::Grasshopper.Kernel.GH_ParamAccess.item, 1.0);
    }

    protected override void RegisterOutputParams(global::Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      Parameter_TwistedBox p = new Parameter_TwistedBox();
      pManager.AddParameter(p, "Twisted Box", "B", "Resulting surface box", global::Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
    {
      // The surface input is taken as a Brep and all evaluation uses its first face, Faces[0].
      global::Rhino.Geometry.Brep surface = null;
      global::Grasshopper.Kernel.Types.UVInterval domain = new global::Grasshopper.Kernel.Types.UVInterval(global::Rhino.Geometry.Interval.Unset, global::Rhino.Geometry.Interval.Unset);
      // Starts as NaN; IsValidDouble below rejects NaN and other non-finite values.
      double height = double.NaN;

      if (!DA.GetData(0, ref surface)) { return; }
      if (!DA.GetData(1, ref domain)) { return; }
      if (!DA.GetData(2, ref height)) { return; }

      if (!domain.IsValid) { return; }
      if (!global::Rhino.RhinoMath.IsValidDouble(height)) { return; }

      global::Rhino.Geometry.Point3d p0 = surface.Faces[0].PointAt(domain.U.T0, domain.V.T0);
      global::Rhino.Geometry.Point3d p1 = surface.Faces[0].PointAt(domain.U.T1, domain.V.T0);
      global::Rhino.Geometry.Point3d p2 = surface.Faces[0].PointAt(domain.U.T1, domain.V.T1);
      global::Rhino.Geometry.Point3d p3 = surface.Faces[0].PointAt(domain.U.T0, domain.V.T1);

      if (!p0.IsValid || !p1.IsValid || !p2.IsValid || !p3.IsValid)
      {
        this.AddRuntimeMessage(global::Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Not all domain corners could be evaluated");
        return;
      }

      // Normals are taken at the same four parameters as the corners, so each upper corner sits
      // over its own lower corner even on a curved surface.
      global::Rhino.Geometry.Vector3d n0 = surface.Faces[0].NormalAt(domain.U.T0, domain.V.T0);
      global::Rhino.Geometry.Vector3d n1 = surface.Faces[0].NormalAt(domain.U.T1, domain.V.T0);
      global::Rhino.Geometry.Vector3d n2 = surface.Faces[0].NormalAt(domain.U.T1, domain.V.T1);
      global::Rhino.Geometry.Vector3d n3 = surface.Faces[0].NormalAt(domain.U.T0, domain.V.T1);
      if (!n0.IsValid || !n1.IsValid || !n2.IsValid || !n3.IsValid)
      {
        this.AddRuntimeMessage(global::Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Not all domain normals could be evaluated");
        return;
      }

      // The offset is the normal times height: a negative height puts the box on the other side of
      // the surface, and zero collapses the top onto the bottom.
      n0 *= height;
      n1 *= height;
      n2 *= height;
      n3 *= height;

      global::Grasshopper.Kernel.Types.GH_TwistedBox box = new global::Grasshopper.Kernel.Types.GH_TwistedBox();
      box.Corner(0, p0);
      box.Corner(1, p1);
      box.Corner(2, p2);
      box.Corner(3, p3);

      // Upper corner k+4 is lower corner k plus its scaled normal.
      box.Corner(4, p0 + n0);
      box.Corner(5, p1 + n1);
      box.Corner(6, p2 + n2);
      box.Corner(7, p3 + n3);

      DA.SetData(0, box);
    }

    public override global::Grasshopper.Kernel.GH_Exposure Exposure
    {
      get { return global::Grasshopper.Kernel.GH_Exposure.primary; }
    }

    public override global::System.Guid ComponentGuid
    {
      get { return new global::System.Guid("{4F65C681-9331-4818-9D54-6290CAE686C3}"); }
    }

    protected override global::System.Drawing.Bitmap Icon
    {
      get
      {
        return global::XformComponents.Properties.Resources.SurfaceBox_24x24;
      }
    }
  }
}
