/*
 * Represents one license as a data contract made of an owner, a node type, a header, data and a
 * status, and stores it in or loads it from license files. Write tries the shared data folder
 * first and falls back to the per-user folder, choosing an encrypted or clear file by node type,
 * then removes stale copies after a success. Read looks in the user folder first and then the
 * shared one. Encryption and file formats are handled by ZooLicenseHelper, and paths come from
 * ZooClientSettings.LicensePath using the header.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace ZooCommon
{
  /// <summary>
  /// IExtensibleDataObject lets DataContractSerializer keep unknown members in ExtensionData, so
  /// they survive a read and write round trip.
  /// </summary>
  [DataContract]
  public class ZooLicense : IExtensibleDataObject
  {
    public ZooLicense()
    {
      Owner = string.Empty;
      NodeType = LicenseNodeType.Standalone;
      Header = new ZooLicenseHeader();
      Data = new ZooLicenseData();
      Status = new ZooLicenseStatus();
      Initialize();
    }
    /// <summary>
    /// Copies from src only when it is valid; otherwise the new instance keeps the freshly
    /// constructed defaults.
    /// </summary>
    public ZooLicense(ZooLicense src)
    {
      Owner = string.Empty;
      NodeType = LicenseNodeType.Standalone;
      Header = new ZooLicenseHeader();
      Data = new ZooLicenseData();
      Status = new ZooLicenseStatus();
      Create(src);
    }

    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember] public string Owner { get; set; }
    [DataMember] public LicenseNodeType NodeType { get; set; }
    [DataMember] public ZooLicenseHeader Header { get; set; }
    [DataMember] public ZooLicenseData Data { get; set; }
    [DataMember] public ZooLicenseStatus Status { get; set; }

    /// <summary>
    /// Copies references, not clones, so the header, data and status objects are shared with src. A
    /// null or invalid src leaves this instance unchanged and returns false.
    /// </summary>
    public bool Create(ZooLicense src)
    {
      if (null != src && src.IsValid())
      {
        Owner = src.Owner;
        NodeType = src.NodeType;
        Header = src.Header;
        Data = src.Data;
        Status = src.Status;
        return true;
      }
      return false;
    }

    public void Initialize()
    {
      Owner = string.Empty;
      NodeType = LicenseNodeType.Standalone;
      Header.Initialize();
      Data.Initialize();
      Status.Initialize();
    }

    /// <summary>
    /// Requires a non-empty owner, a defined node type and a valid header. Data and status are
    /// checked only for non-network licenses, and any exception, such as a null Header, gives
    /// false.
    /// </summary>
    public bool IsValid()
    {
      bool is_valid = false;
      try
      {
        is_valid = !string.IsNullOrEmpty(Owner);
        if (is_valid)
          is_valid = Enum.IsDefined(typeof(LicenseNodeType), NodeType);
        if (is_valid)
          is_valid = Header.IsValid();
        if (is_valid && LicenseNodeType.Network != NodeType)
        {
          is_valid = Data.IsValid();
          if (is_valid)
            is_valid = Status.IsValid();
        }
      }
      catch
      {
        is_valid = false;
      }
      return is_valid;
    }

    public static bool IsNotValid(ZooLicense src)
    {
      if (null != src && src.IsValid())
        return false;
      return true;
    }

    public static bool IsValid(ZooLicense src)
    {
      if (null != src && src.IsValid())
        return true;
      return false;
    }

    public override bool Equals(object obj)
    {
      bool bEquals = null != obj;
      if (bEquals)
      {
        ZooLicense src = obj as ZooLicense;
        bEquals = null != src;
        if (bEquals)
        {
          bEquals = Owner.Equals(src.Owner, StringComparison.OrdinalIgnoreCase);
          if (bEquals)
            bEquals = NodeType.Equals(src.NodeType);
          if (bEquals)
            bEquals = Header.Equals(src.Header);
          if (bEquals)
            bEquals = Data.Equals(src.Data);
          if (bEquals)
            bEquals = Status.Equals(src.Status);
        }
      }
      return bEquals;
    }

    /// <summary>
    /// Only the header and license count feed the hash, so licenses that differ just in other
    /// fields collide.
    /// </summary>
    public override int GetHashCode()
    {
      int w = Header.GetHashCode();
      int cnt = Data.LicenseCount.GetHashCode();
      return w ^ cnt;
    }

    public override string ToString()
    {
      return Data.LicenseTitle;
    }

    public bool IsStandalone()
    {
      if (LicenseNodeType.Standalone == NodeType)
        return true;
      return false;
    }

    /// <summary>
    /// True only for a network license whose status is Available; loaned-out and checked-out ones
    /// are reported by the two methods below.
    /// </summary>
    public bool IsNetwork()
    {
      if (LicenseNodeType.Network == NodeType && LicenseStateType.Available == Status.StateType)
        return true;
      return false;
    }

    public bool IsNetworkLoanedOut()
    {
      if (LicenseNodeType.Network == NodeType && LicenseStateType.LoanedOut == Status.StateType)
        return true;
      return false;
    }

    public bool IsNetworkCheckedOut()
    {
      if (LicenseNodeType.Network == NodeType && LicenseStateType.CheckedOut == Status.StateType)
        return true;
      return false;
    }



    /// <summary>
    /// Standalone licenses are written encrypted and Available network licenses in clear. A
    /// checked-out network license is never written to the shared folder, only to the user folder
    /// under the chk extension. An invalid license is logged and rejected first.
    /// </summary>
    public virtual bool Write()
    {
      if (!IsValid())
      {
        Log.Message("License.Write: error: license is not valid");
        return false;
      }

      // attempt to write license to the all users data folder
      bool bSuccess = false;
      bool bUser = false;
      string path = ZooClientSettings.LicensePath(Header, bUser, false);
      if (IsStandalone())
      {
        Log.Message("License.Write: writing standalone file");
        bSuccess = ZooLicenseHelper.WriteEncryptedFile(this, path, bUser);
      }
      else if (IsNetwork())
      {
        Log.Message("License.Write: writing network license file");
        bSuccess = ZooLicenseHelper.WriteClearFile(this, path);
      }

      if (bSuccess)
      {
        Log.Message("License.Write: license file successfully written");
        Log.Message("ZooLicense.Write() saved license to {0}", path);
        // attempt to delete any license saved in the user data folder
        bUser = true;
        // Read checks the user folder first, so a leftover per-user copy would hide the one just
        // written to the shared folder; it is deleted.
        path = ZooClientSettings.LicensePath(Header, bUser, true);
        if (FileExists(path))
        {
          Delete(path);
          Log.Message("ZooLicense.Write() deleted {0}", path);
        }
        return true;
      }

      // attempt to write license to the user data folder
      bUser = true;
      // This time the user folder is created, with elevation if needed.
      path = ZooClientSettings.LicensePath(Header, bUser, true);

      // write standalone or network license files in the user data folder
      if (IsStandalone())
      {
        bSuccess = ZooLicenseHelper.WriteEncryptedFile(this, path, bUser);
      }
      else if (IsNetwork())
      {
        bSuccess = ZooLicenseHelper.WriteClearFile(this, path);
      }
      else if (IsNetworkCheckedOut())
      {
        // Replace the .lic extension in path with the checkout extension.
        path = Path.ChangeExtension(path, ZooClientSettings.LicenseCheckoutExtension());
        bSuccess = ZooLicenseHelper.WriteEncryptedFile(this, path, bUser);
      }

      if (bSuccess)
        Log.Message("ZooLicense.Write() saved license to {0}", path);
      else
        Log.Message("ZooLicense.Write() failed to save license");

      // if we successfully wrote a standalone or network license file 
      // then we should delete the checkout file from a prior checkout
      if (bSuccess)
      {
        // A checked-out license skips this step, because path already names the checkout file just
        // written.
        if (IsStandalone() || IsNetwork())
        {
          path = ZooClientSettings.LicensePath(Header, bUser, true);
          path = Path.ChangeExtension(path, ZooClientSettings.LicenseCheckoutExtension());
          if (FileExists(path))
          {
            Delete(path);
          }
        }
      }

      return bSuccess;
    }

    /// <summary>
    /// On success the fields are replaced, through Create, by references from the license read from
    /// the file, which must also be valid.
    /// </summary>
    public virtual bool Read()
    {
      ZooLicense lic = null;

      // attempt to read saved client license
      // look in User data folder first    
      string filename = ZooClientSettings.LicensePath(Header, true, false);
      lic = ReadFile(filename, true);

      // if standalone license file does not exist in user data folder then 
      // attempt to read saved client license from program data folder
      if (null == lic)
      {
        filename = ZooClientSettings.LicensePath(Header, false, false);
        lic = ReadFile(filename, false);
      }

      if (null == lic)
        return false;
      return Create(lic);
    }

    /// <summary>
    /// The encrypted format is tried first. A clear file is accepted only when it holds an
    /// Available network license, so a clear file that claims to be standalone is rejected.
    /// </summary>
    public static ZooLicense ReadFile(string filename, bool bUser)
    {
      ZooLicense lic = null;

      // attempt to read standalone protected license file
      lic = ZooLicenseHelper.ReadEncryptedFile(filename, bUser);
      if (null != lic)
        return lic;

      // attempt to read network license file
      lic = ZooLicenseHelper.ReadClearFile(filename);
      if (null != lic && lic.IsNetwork())
        return lic;

      return null;
    }

    /// <summary>
    /// True only when the file existed and is gone afterwards; a missing file or a failed delete
    /// gives false.
    /// </summary>
    public static bool Delete(string filename)
    {
      bool bSuccess = false;
      try
      {
        if (File.Exists(filename))
        {
          File.Delete(filename);
          bSuccess = !File.Exists(filename);
        }
      }
      catch
      {
        bSuccess = false;
      }
      return bSuccess;
    }

    public static bool FileExists(string filename) => File.Exists(filename);
  }
}
