using System;
using System.Runtime.Serialization;

namespace ZooCommon
{
  /// <summary>
  /// Where a network licence is: available on the server, loaned out or checked out.
  /// </summary>
  [DataContract]
  public class ZooLicenseStatus : IExtensibleDataObject
  {
    public ZooLicenseStatus()
    {
      Initialize();
    }

    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember] public LicenseStateType StateType { get; set; }

    public void Initialize()
    {
      StateType = LicenseStateType.Available;
    }

    public bool IsValid()
    {
      return Enum.IsDefined(typeof(LicenseStateType), StateType);
    }

    public override bool Equals(object obj)
    {
      var src = obj as ZooLicenseStatus;
      return null != src && StateType == src.StateType;
    }

    public override int GetHashCode()
    {
      return StateType.GetHashCode();
    }
  }
}
