using System.Runtime.Serialization;

namespace ZooCommon
{
  /// <summary>
  /// The user, machine and process that asks the network-licence server for a licence.
  /// </summary>
  [DataContract]
  public class ZooLicenseUser : IExtensibleDataObject
  {
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember] public string UserName { get; set; }
    [DataMember] public string HostName { get; set; }
    [DataMember] public int ProcessId { get; set; }
  }
}
