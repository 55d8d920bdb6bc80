/*
 * Point reference kinds; curve variants run 10 to 12, the surface parameter is 20.
 */
namespace Grasshopper.Kernel.Types
{
    public enum GH_PointRefType
    {
        coordinate = 1,
        point_object = 2,
        curve_ratio = 10,
        curve_dist_start,
        curve_dist_end,
        srf_param = 20
    }
}
