/*
 * The three license states, available, loaned out and checked out, for use in data contracts.
 */
using System.Runtime.Serialization;

namespace ZooCommon
{
    /// <summary>
    /// Under data contract serialization, only enum values marked with EnumMember can be sent.
    /// </summary>
    [DataContract]
    public enum LicenseStateType
    {
        [EnumMember]
        Available = 0,

        [EnumMember]
        LoanedOut = 1,

        [EnumMember]
        CheckedOut = 2,
    }
}
