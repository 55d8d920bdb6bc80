using System;
using System.Runtime.Serialization;

namespace ZooCommon
{
  /// <summary>
  /// Names the product a licence is for: its id and build type. One licence file per product id.
  /// </summary>
  [DataContract]
  public class ZooLicenseHeader : IExtensibleDataObject
  {
    public ZooLicenseHeader()
    {
      Initialize();
    }

    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember] public Guid ProductId { get; set; }
    [DataMember] public LicenseBuildType ProductBuildType { get; set; }

    public void Initialize()
    {
      ProductId = Guid.Empty;
      ProductBuildType = LicenseBuildType.Unspecified;
    }

    public bool IsValid()
    {
      return ProductId != Guid.Empty && Enum.IsDefined(typeof(LicenseBuildType), ProductBuildType);
    }

    /// <summary>
    /// The name of the product's licence file, without folder and extension.
    /// </summary>
    public string ClientFileName()
    {
      return ProductId.ToString("D").ToUpperInvariant();
    }

    public override bool Equals(object obj)
    {
      var src = obj as ZooLicenseHeader;
      return null != src && ProductId == src.ProductId && ProductBuildType == src.ProductBuildType;
    }

    public override int GetHashCode()
    {
      return ProductId.GetHashCode() ^ ProductBuildType.GetHashCode();
    }
  }
}
