using GH_IO;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Provides a basic CAAD promitive data-type interface.
    /// </summary>
    public interface IGH_Goo : GH_ISerializable
    {
        /// <summary> Creates an exact duplicate of this Goo instance. </summary>
        IGH_Goo Duplicate();

        /// <summary> Gets an interpretable string representation of this primitive. </summary>
        string ToString();

        /// <summary>
        /// IsValidWhyNot gives the reason when IsValid is false.
        /// </summary>
        bool IsValid { get; }
        string IsValidWhyNot { get; }

        /// <summary>
        /// Type name shown to users, with its description below.
        /// </summary>
        string TypeName { get; }

        string TypeDescription { get; }

        /// <summary>
        /// Editing proxy for this value, used for user-string round trips.
        /// </summary>
        IGH_GooProxy EmitProxy();

        /// <summary>
        /// Both casts return false when the conversion is not supported; target is then not valid.
        /// </summary>
        bool CastFrom(object source);

        bool CastTo<T>(out T target);

        /// <summary>
        /// Value passed to scripts in place of the goo wrapper.
        /// </summary>
        object ScriptVariable();
    }

    /// <summary>
    /// Editable wrapper around a goo; FromString should accept what MutateString returns.
    /// </summary>
    public interface IGH_GooProxy
    {
        IGH_Goo ProxyOwner { get; }

        bool Valid { get; }

        string UserString { get; set; }

        bool IsParsable { get; }

        string FormatInstance();

        bool FromString(string @in);

        string MutateString(string @in);

        void Construct();
    }
}
