/*
 * Colour wheel styles in bands of ten, with variants one above their base.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_ColourWheelStyle
	{
		Monochromatic = 10,
		Bichromatic = 20,
		Complementary = 21,
		Trichromatic = 30,
		Triad = 31,
		Tetrachromatic = 40,
		Tetrad = 41
	}
}
