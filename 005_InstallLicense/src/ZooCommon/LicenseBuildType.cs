/*
 * License build types for data contracts, spaced in steps of one hundred, with zero meaning
 * unspecified.
 */
using System.Runtime.Serialization;

namespace ZooCommon
{
    [DataContract]
    public enum LicenseBuildType
    {
        [EnumMember]
        Unspecified = 0,

        [EnumMember]
        Release = 100,

        [EnumMember]
        Evaluation = 200,

        [EnumMember]
        Beta = 300,
    }
}
