/*
 * Cluster file kinds: none, Gh, Ghx, GhCluster or unknown.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_ClusterFileType
	{
		None,
		Gh,
		Ghx,
		GhCluster,
		Unknown
	}
}
