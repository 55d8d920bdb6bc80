using System;
using System.Runtime.Serialization;

namespace ZooCommon
{
  /// <summary>
  /// What a licence holds: the product's licence string, serial number, title, organization,
  /// number of instances and expiration date (UTC; null when it does not expire).
  /// </summary>
  [DataContract]
  public class ZooLicenseData : IExtensibleDataObject
  {
    public ZooLicenseData()
    {
      Initialize();
    }

    /// <summary>
    /// Keeps members this class does not declare, so reading and rewriting newer data does not drop
    /// them.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember] public string ProductLicense { get; set; }
    [DataMember] public string SerialNumber { get; set; }
    [DataMember] public string LicenseTitle { get; set; }
    [DataMember] public string Organization { get; set; }
    [DataMember] public int LicenseCount { get; set; }
    [DataMember] public DateTime? ExpirationDate { get; set; }

    public void Initialize()
    {
      ProductLicense = string.Empty;
      SerialNumber = string.Empty;
      LicenseTitle = string.Empty;
      Organization = string.Empty;
      LicenseCount = 1;
      ExpirationDate = null;
    }

    /// <summary>
    /// Only the licence string and the instance count are checked; serial number, title and
    /// expiration are not.
    /// </summary>
    public bool IsValid()
    {
      return !string.IsNullOrEmpty(ProductLicense) && LicenseCount > 0;
    }

    public override bool Equals(object obj)
    {
      var src = obj as ZooLicenseData;
      return null != src
        && string.Equals(ProductLicense, src.ProductLicense, StringComparison.Ordinal)
        && string.Equals(SerialNumber, src.SerialNumber, StringComparison.Ordinal)
        && string.Equals(LicenseTitle, src.LicenseTitle, StringComparison.Ordinal)
        && string.Equals(Organization, src.Organization, StringComparison.Ordinal)
        && LicenseCount == src.LicenseCount
        && ExpirationDate == src.ExpirationDate;
    }

    /// <summary>
    /// Built from two fields that Equals also compares, so equal licences always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      return (ProductLicense ?? string.Empty).GetHashCode() ^ LicenseCount;
    }
  }
}
