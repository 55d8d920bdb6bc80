/*
 * Declares a three-member enum; None, listed first, has value 0 and is the default.
 */
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SurfaceComponents
{
    public enum LoftSimplify
    {
        None,
        Rebuild,
        Refit,
    }

}
