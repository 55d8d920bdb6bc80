/*
 * Wraps a Rhino MeshFace, a struct of four vertex indices, as a Grasshopper value that can be
 * checked for validity, copied, cast, shown and stored. The nested proxy exposes the indices and
 * the face kind to a property grid, and each setter writes a changed copy back to the owner. Write
 * and Read store the same four integer keys, so a stored face comes back with identical indices.
 */
using System;
using System.ComponentModel;
using GH_IO.Serialization;
using Rhino.Geometry;
 
namespace Grasshopper.Kernel.Types
{
  public class GH_MeshFace : GH_Goo<MeshFace>
  {
    public class GH_MeshFaceProxy : GH_GooProxy<GH_MeshFace>
    {
      [Description("Index of first corner"), Category("Indices"), RefreshProperties(RefreshProperties.All)]
      public int A {
        get {
          return this.Owner.Value.A;
        }
        set {
          // Negative indices are clamped, so a value of -3 becomes 0 while any positive value
          // passes unchanged.
          value = Math.Max(value, 0);
          // Value yields a copy of the struct, so the copy is edited and then assigned back;
          // changing the copy alone would leave the owner untouched.
          MeshFace face = this.Owner.Value;
          face.A = value;
          this.Owner.Value = face;
        }
      }
 
      [Description("Index of second corner"), Category("Indices"), RefreshProperties(RefreshProperties.All)]
      public int B {
        get {
          return this.Owner.Value.B;
        }
        set {
          value = Math.Max(value, 0);
          MeshFace face = this.Owner.Value;
          face.B = value;
          this.Owner.Value = face;
        }
      }
 
      [Description("Index of third corner"), Category("Indices"), RefreshProperties(RefreshProperties.All)]
      public int C {
        get {
          return this.Owner.Value.C;
        }
        set {
          value = Math.Max(value, 0);
          MeshFace face = this.Owner.Value;
          face.C = value;
          this.Owner.Value = face;
        }
      }
 
      [Description("Index of fourth corner"), Category("Indices"), RefreshProperties(RefreshProperties.All)]
      public int D {
        get {
          return this.Owner.Value.D;
        }
        set {
          value = Math.Max(value, 0);
          MeshFace face = this.Owner.Value;
          face.D = value;
          this.Owner.Value = face;
        }
      }
 
      [Description("Index of fourth corner"), Category("Topology"), RefreshProperties(RefreshProperties.All)]
      public string Kind {
        get {
          string result;
          // Validity is checked before shape, so an invalid face reports Degenerate even when its
          // third and fourth indices match.
          if ((this.Owner.IsValid == false)) {
            result = "Degenerate";
            return result;
          }
          // Any valid face that is not a triangle is reported as a quad; no other kind is
          // distinguished.
          if (this.Owner.Value.IsTriangle) {
            result = "Triangle";
            return result;
          }
          result = "Quad";
          return result;
        }
      }
 
      public GH_MeshFaceProxy(GH_MeshFace nValue)
        : base(nValue) {
      }
    }
 
    public override bool IsValid {
      get {
        return this.m_value.IsValid();
      }
    }
 
    public override string IsValidWhyNot {
      get {
        return GH_Format.FormatMeshFaceValidity(this.m_value, "MeshFace");
      }
    }
 
    public override string TypeDescription {
      get {
        return "Polygonal mesh face (triangle or quadrangle)";
      }
    }
 
    public override string TypeName {
      get {
        return "Meshface";
      }
    }
 
    public GH_MeshFace() {
    }
 
    public GH_MeshFace(int nA, int nB, int nC)
      : base(new MeshFace(nA, nB, nC)) {
    }
 
    public GH_MeshFace(int nA, int nB, int nC, int nD)
      : base(new MeshFace(nA, nB, nC, nD)) {
    }
 
    public GH_MeshFace(MeshFace other)
      : base(other) {
    }
 
    /// <summary>
    /// Since MeshFace is a struct, reading Value copies it, so the new instance shares no state
    /// with the source.
    /// </summary>
    public GH_MeshFace(GH_MeshFace other)
      : base(other.Value) {
    }
 
    public override IGH_Goo Duplicate() {
      return this.DuplicateMeshFace();
    }
 
    public GH_MeshFace DuplicateMeshFace() {
      return new GH_MeshFace(this);
    }
 
    public override IGH_GooProxy EmitProxy() {
      return new GH_MeshFace.GH_MeshFaceProxy(this);
    }
 
    public override string ToString() {
      return GH_Format.FormatMeshFace(this);
    }
 
    public override bool CastFrom(object source) {
      GH_MeshFace target = this;
      // This instance is handed in by reference, so the conversion can fill it directly.
      return GH_Convert.ToGHMeshFace(source, GH_Conversion.Both, ref target);
    }
 
    public override bool CastTo<T>(out T target) {
      bool result;
      // Casting succeeds only when T can hold the wrapped type, such as the face type itself or
      // object; the detour through object lets the generic cast compile.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_meshface)) {
        target = (T)((object)this.m_value);
        result = true;
      }
      else {
        target = default(T);
        result = false;
      }
      return result;
    }
 
    public override bool Write(GH_IWriter writer) {
      // All four indices are written even for a triangle, so Read can always expect keys A through
      // D.
      writer.SetInt32("A", this.m_value.A);
      writer.SetInt32("B", this.m_value.B);
      writer.SetInt32("C", this.m_value.C);
      writer.SetInt32("D", this.m_value.D);
      return true;
    }
 
    public override bool Read(GH_IReader reader) {
      // Fields are assigned in place on the stored struct, which replaces all four indices with
      // the stored ones.
      this.m_value.A = reader.GetInt32("A");
      this.m_value.B = reader.GetInt32("B");
      this.m_value.C = reader.GetInt32("C");
      this.m_value.D = reader.GetInt32("D");
      return true;
    }
  }
}
