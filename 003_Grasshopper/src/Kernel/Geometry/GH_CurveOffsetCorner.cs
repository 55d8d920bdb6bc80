/*
 * Corner treatments for curve offsets: chamfer, sharp or fillet.
 */
namespace Grasshopper.Kernel.Geometry
{
	public enum GH_CurveOffsetCorner
	{
		Chamfer,
		Sharp,
		Fillet
	}
}
