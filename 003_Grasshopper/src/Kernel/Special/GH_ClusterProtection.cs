/*
 * Cluster protection state; Unprotected is zero and the default.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_ClusterProtection
	{
		Unprotected = 0,
		Protected = 1
	}
}
