/*
 * Display modes of a value list: check list, drop-down, sequence or cycle.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_ValueListMode
	{
		CheckList = 0,
		DropDown = 1,
		Sequence = 2,
		Cycle = 3
	}
}
