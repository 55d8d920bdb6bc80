/*
 * Callback passing an interval wrapper and its Interval value.
 */
using Rhino.Geometry; 

namespace Grasshopper.Kernel.Utility
{
	public delegate void GH_IntervalWrapperDelegate(GH_Interval_Wrapper sender, Interval interval);
}
