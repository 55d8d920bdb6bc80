/*
 * Declares a two-member enum; by declaration order, a has value 0 and b has 1.
 */
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SurfaceComponents
{
    public enum LoftEnds
    {
        a,
        b
    }
}
