/*
 * Declares a tree graphic class with only an empty parameterless constructor.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel.Data;

namespace Grasshopper.GUI
{
	public class GH_DataTreeGraphic
	{
		public GH_DataTreeGraphic()
		{
		}
	}
}
