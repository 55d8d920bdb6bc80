/*
 * Builds a twisted box that spans two surfaces. Its four lower corners are evaluated at the
 * corners of a UV domain on surface A, and its four upper corners at the corners of a domain on
 * surface B. SolveInstance reads the four inputs by index and stops without output when any is
 * missing or either domain is invalid. It reports an error when a corner cannot be evaluated. Both
 * surfaces are sampled in the same corner order, so lower corner k and upper corner k+4 face each
 * other, and the box leaves through the Parameter_TwistedBox output.
 */
namespace SquishyXMorphs
{
  public class Component_Create2SurfaceBox : global::Grasshopper.Kernel.GH_Component
  {
    public Component_Create2SurfaceBox()
      : base(
      "Blend Box", // name
      "BlendBox",// NickName
      "Create a twisted box between two surfaces.", // Description
      "Transform", "Morph")
    { }

    /// <summary>
    /// SolveInstance reads these inputs by position 0 to 3, so their order here must match the
    /// GetData indices.
    /// </summary>
    protected override void RegisterInputParams(global::Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface A", "Sa", "First surface", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddInterval2DParameter("Domain A", "Da", "Domain on first surface", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddSurfaceParameter("Surface B", "Sb", "Second surface", global::Grasshopper.Kernel.GH_ParamAccess.item);
      pManager.AddInterval2DParameter("Domain B", "Db", "Domain on second surface", global::Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(global::Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
      // A Parameter_TwistedBox output is used so the GH_TwistedBox built in SolveInstance can be
      // set on output 0.
      Parameter_TwistedBox p = new Parameter_TwistedBox();
      pManager.AddParameter(p, "Twisted Box", "B", "Resulting blend box", global::Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
    {
      global::Rhino.Geometry.Surface surfaceA = null;
      // Domains start as unset intervals; when GetData fails the method returns before they are
      // read.
      global::Grasshopper.Kernel.Types.UVInterval domainA = new global::Grasshopper.Kernel.Types.UVInterval(global::Rhino.Geometry.Interval.Unset, global::Rhino.Geometry.Interval.Unset);
      global::Rhino.Geometry.Surface surfaceB = null;
      global::Grasshopper.Kernel.Types.UVInterval domainB = new global::Grasshopper.Kernel.Types.UVInterval(global::Rhino.Geometry.Interval.Unset, global::Rhino.Geometry.Interval.Unset);

      if (!DA.GetData(0, ref surfaceA)) { return; }
      if (!DA.GetData(1, ref domainA)) { return; }
      if (!DA.GetData(2, ref surfaceB)) { return; }
      if (!DA.GetData(3, ref domainB)) { return; }

      if (!domainA.IsValid) { return; }
      if (!domainB.IsValid) { return; }

      // Corners run around the domain as (U0,V0), (U1,V0), (U1,V1), (U0,V1); for U [0,1] and V
      // [0,2] that is (0,0), (1,0), (1,2), (0,2).
      global::Rhino.Geometry.Point3d p0 = surfaceA.PointAt(domainA.U.T0, domainA.V.T0);
      global::Rhino.Geometry.Point3d p1 = surfaceA.PointAt(domainA.U.T1, domainA.V.T0);
      global::Rhino.Geometry.Point3d p2 = surfaceA.PointAt(domainA.U.T1, domainA.V.T1);
      global::Rhino.Geometry.Point3d p3 = surfaceA.PointAt(domainA.U.T0, domainA.V.T1);

      if (!p0.IsValid || !p1.IsValid || !p2.IsValid || !p3.IsValid)
      {
        this.AddRuntimeMessage(global::Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Not all domain corners could be evaluated");
        return;
      }

      // Surface B uses the same corner order as A, so q0 to q3 lie opposite p0 to p3 in turn;
      // permuting these lines changes how the box twists.
      global::Rhino.Geometry.Point3d q0 = surfaceB.PointAt(domainB.U.T0, domainB.V.T0);
      global::Rhino.Geometry.Point3d q1 = surfaceB.PointAt(domainB.U.T1, domainB.V.T0);
      global::Rhino.Geometry.Point3d q2 = surfaceB.PointAt(domainB.U.T1, domainB.V.T1);
      global::Rhino.Geometry.Point3d q3 = surfaceB.PointAt(domainB.U.T0, domainB.V.T1);

      if (!q0.IsValid || !q1.IsValid || !q2.IsValid || !q3.IsValid)
      {
        this.AddRuntimeMessage(global::Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Not all domain corners could be evaluated");
        return;
      }

      global::Grasshopper.Kernel.Types.GH_TwistedBox box = new global::Grasshopper.Kernel.Types.GH_TwistedBox();
      // Indices 0 to 3 take the face on surface A and 4 to 7 the face on surface B, with corner
      // k+4 matched to corner k.
      box.Corner(0, p0);
      box.Corner(1, p1);
      box.Corner(2, p2);
      box.Corner(3, p3);

      box.Corner(4, q0);
      box.Corner(5, q1);
      box.Corner(6, q2);
      box.Corner(7, q3);

      DA.SetData(0, box);
    }

    public override global::Grasshopper.Kernel.GH_Exposure Exposure
    {
      get { return global::Grasshopper.Kernel.GH_Exposure.primary; }
    }

    public override global::System.Guid ComponentGuid
    {
      // Fixed ID by which saved definitions find this component; changing it makes them lose it.
      get { return new global::System.Guid("{6283FB37-E273-4eb2-8D2A-E347881E3928}"); }
    }

    protected override global::System.Drawing.Bitmap Icon
    {
      get
      {
        return global::XformComponents.Properties.Resources.BlendBox_24x24;
      }
    }
  }
}
