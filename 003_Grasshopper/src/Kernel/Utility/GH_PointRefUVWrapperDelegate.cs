/*
 * Callback passing a UV point-reference wrapper and its reference data.
 */
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Utility
{
	public delegate void GH_PointRefUVWrapperDelegate(GH_PointRefUV_Wrapper sender, GH_PointRefData @ref);
}
