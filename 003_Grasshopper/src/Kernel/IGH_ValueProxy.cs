using System;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Defines a basic Value Proxy interface.
    /// </summary>
    public interface IGH_ValueProxy
    {
        #region properties

        /// <summary> Gets the type of instance this IGH_ValueProxy represents. </summary>
        Type ProxyType { get; }

        /// <summary> Gets the name for this IGH_ValueProxy. </summary>
        string ProxyName { get; }

        /// <summary> Gets the actual value encapsulated by this IGH_ValueProxy. </summary>
        object ProxyValue { get; }

        /// <summary> Gets or sets the user representation. </summary>
        string UserString { get; set; }

        /// <summary> Determines if user strings are parsable. </summary>
        bool IsParsable { get; }

        /// <summary> Gets the state describing whether this IGH_ValueProxy is valid or not. </summary>
        bool IsValid { get; }
        #endregion

        #region methods

        /// <summary> Creates a string representation of this ValueProxy. </summary>
        string ToString();

        /// <summary> Parses a string into this value proxy. </summary>
        /// <param name="in">String to parse.</param>
        bool FromString(string @in);

        /// <summary>
        /// Receives a user provided string, mutates it and returns the written result.
        ///
        /// If successful, the new string should be interpretable by FromString().
        /// </summary>
        string MutateString(string @in);

        /// <summary> Creates an exact duplicate of this proxy. </summary>
        IGH_ValueProxy Duplicate();

        #endregion
    }
}
