/*
 * Holds one distance and one angle as public double fields.
 */
namespace Commands.Commands
{
    public class DistAnglePair
    {
        public double Dist;
        public double Angle;
    }
}
