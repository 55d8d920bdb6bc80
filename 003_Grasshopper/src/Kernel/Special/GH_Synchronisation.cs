/*
 * Synchronisation states, from Unset through UpToDate and OutOfDate.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_Synchronisation
	{
		Unset,
		NotReferenced,
		MissingReference,
		UpToDate,
		OutOfDate
	}
}
