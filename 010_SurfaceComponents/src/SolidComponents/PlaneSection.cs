/*
 * Declares a three-member enum; Valid, listed first, has value 0 and is the default.
 */
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SolidComponents
{
    public enum PlaneSection
    {
        Valid,
        TooLow,
        TooHigh
    }

}
