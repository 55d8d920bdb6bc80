/*
 * Serialisable named transformation that can be reversed, duplicated and turned into a Rhino
 * Transform matrix.
 */
using GH_IO;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types.Transforms
{
    public interface ITransform : GH_ISerializable
    {
        string Name { get; }
        ITransform Reverse();
        Transform ToMatrix();
        string ToString();
        ITransform Duplicate();
    }
}
