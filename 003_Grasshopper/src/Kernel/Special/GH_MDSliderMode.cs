/*
 * Slider dimensionality, 2D or 3D; the leading underscores allow names that start with digits.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_MDSliderMode
	{
		_2d,
		_3d
	}
}
