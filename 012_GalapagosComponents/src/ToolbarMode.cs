/*
 * Lists toolbar modes: None, plus Active and Inactive states for GA and SA.
 */
using Galapagos;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.GUI;

namespace GalapagosComponents
{
	public enum ToolbarMode { None, GA_Active, GA_Inactive, SA_Active, SA_Inactive };
}
