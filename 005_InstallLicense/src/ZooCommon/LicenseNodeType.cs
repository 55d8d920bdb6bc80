/*
 * A data-contract choice between a standalone node and a network node.
 */
using System.Runtime.Serialization;

namespace ZooCommon
{
    [DataContract]
    public enum LicenseNodeType
    {
        [EnumMember]
        Standalone = 0,

        [EnumMember]
        Network = 1,
    }
}
