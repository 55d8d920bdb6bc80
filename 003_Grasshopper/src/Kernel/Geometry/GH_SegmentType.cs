/*
 * Internal int-backed segment kinds; None is zero and the default.
 */
namespace Grasshopper.Kernel.Geometry
{
    internal enum GH_SegmentType : int
    {
        None = 0,
        Line = 1,
        Arc = 2,
        Spline = 3
    }
}
