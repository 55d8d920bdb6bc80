/*
 * Differential solver choices: none, Euler, or Runge-Kutta of order 2 to 4.
 */
namespace Grasshopper.Kernel.Types
{
	public enum GH_DifferentialSolver
	{
		None,
		Euler,
		RungeKutta2,
		RungeKutta3,
		RungeKutta4
	}
}
