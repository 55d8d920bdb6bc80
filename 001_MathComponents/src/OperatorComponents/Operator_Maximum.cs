/*
 * Returns the greater of two items by supplying the per-type comparisons that
 * AbstractGenericOperator overrides. Integers and numbers compare by value, vectors by length and
 * colours by brightness.
 */
namespace MathComponents.OperatorComponents
{
	using System;
	using System.Drawing;
	using Grasshopper.Kernel;
	using Grasshopper.Kernel.Types;
	using Rhino.Geometry;
	using MathComponents.ColourComponents;

	/// <summary>
	/// Determines the greater of two objects
	/// </summary>
	public class Operator_Maximum : AbstractGenericOperator
	{
		public Operator_Maximum()
			: base("Maximum",
			"Max",
			"Return the greater of two items.",
			"Maths", "Util")
		{

		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.Maximum_24x24;
			}
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{0D1E2027-F153-460d-84C0-F9AF431B08CB}"); }
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.secondary | GH_Exposure.obscure; }
		}

		/// <summary>
		/// register input params
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("A", "A", "First item for comparison", GH_ParamAccess.item);
			pManager.AddGenericParameter("B", "B", "Second item for comparison", GH_ParamAccess.item);
		}

		/// <summary>
		/// register output params
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Result", "R", "The greater of A and B", GH_ParamAccess.item);
		}

		protected override object IntInt(int A, int B)
		{
			return Math.Max(A, B);
		}

		protected override object NumNum(double A, double B)
		{
			return Math.Max(A, B);
		}

		/// <summary>
		/// Ties go to B, since A wins only when strictly longer: (3,4,0) against (0,0,5), both
		/// length 5, returns B.
		/// </summary>
		protected override object VecVec(Vector3d A, Vector3d B)
		{
			return (A.Length > B.Length) ? A : B;
		}

		/// <summary>
		/// GetBrightness is the HSL lightness of System.Drawing.Color and ignores alpha; equal
		/// brightness returns B.
		/// </summary>
		protected override object ColCol(Color A, Color B)
		{
			return (A.GetBrightness() > B.GetBrightness()) ? A : B;
		}
	}
}
