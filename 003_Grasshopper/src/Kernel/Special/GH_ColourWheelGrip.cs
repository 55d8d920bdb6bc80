/*
 * Colour wheel grips; LowestIndex aliases A (1), HighestIndex aliases LumMax (16), NoGrip is 0.
 */
namespace Grasshopper.Kernel.Special
{
	public enum GH_ColourWheelGrip
	{
		NoGrip,
		LowestIndex,
		A = 1,
		Amin,
		Amax,
		B,
		Bmin,
		Bmax,
		C,
		Cmin,
		Cmax,
		D,
		Dmin,
		Dmax,
		SatMin,
		SatMax,
		LumMin,
		LumMax,
		HighestIndex = 16
	}
}
