/*
 * Represents a partial transform that leaves geometry unchanged; GH_Transform.GetInverse inserts
 * it when a partial cannot produce its own reverse. It has no state, so its serialization writes
 * and reads nothing and its reverse is another Identity.
 */
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types.Transforms
{
  /// <summary>
  /// Represents an identity transformation.
  /// </summary>
  public class Identity : ITransform, GH_IO.GH_ISerializable
  {
    #region constructors

    public Identity()
    {
    }

    #endregion

    #region serialization

    #region IGH_ISerializable Members

    public bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      return true;
    }

    public bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      return true;
    }

    #endregion

    #endregion overrides

    #region methods

    public ITransform Duplicate()
    {
      return new Identity();
    }

    public string Name
    {
      get { return "Identity"; }
    }

    public override string ToString()
    {
      return "Identity";
    }

    public ITransform Reverse()
    {
      return new Identity();
    }

    public Transform ToMatrix()
    {
      return Transform.Identity;
    }
    #endregion
  }
}
