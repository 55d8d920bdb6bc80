/*
 * Holds seven free-text author fields and round-trips them through a GH_IO archive under keys of
 * the same names. The settable properties serve callers of the class, while IGH_Author is
 * implemented explicitly through the Readonly-suffixed properties, so interface callers can only
 * read.
 */
using System.ComponentModel;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Author details. Write calls .Length on every field, so the fields must not be null; the
  /// parameterless constructor, Clear and a null copy source give empty strings.
  /// </summary>
  public class GH_Author : GH_IO.GH_ISerializable, IGH_Author
  {
    public GH_Author() { Clear(); }
    /// <summary>
    /// Fields are assigned exactly as the source returns them, so a null field on the source stays
    /// null here.
    /// </summary>
    public GH_Author(IGH_Author other)
    {
      if (other == null)
      {
        Clear();
      }
      else
      {
        Name = other.Name;
        EMail = other.Email;
        Phone = other.Phone;
        Company = other.Company;
        Address = other.Address;
        Website = other.Website;
        Copyright = other.Copyright;
      }
    }

    /// <summary>
    /// EditorBrowsable(Never) hides these pass-through getters from IntelliSense. Each explicit
    /// IGH_Author member beside them routes through one of them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string AddressReadonly => Address;
    string IGH_Author.Address => AddressReadonly;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string CompanyReadonly => Company;
    string IGH_Author.Company => CompanyReadonly;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string CopyrightReadonly => Copyright;
    string IGH_Author.Copyright => CopyrightReadonly;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string EMailReadonly => EMail;
    string IGH_Author.Email => EMailReadonly;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string NameReadonly => Name;
    string IGH_Author.Name => NameReadonly;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string PhoneReadonly => Phone;
    string IGH_Author.Phone => PhoneReadonly;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string WebsiteReadonly => Website;
    string IGH_Author.Website => WebsiteReadonly;

    public string Name
    {
      get;
      set;
    }

    public string EMail
    {
      get;
      set;
    }

    public string Phone
    {
      get;
      set;
    }

    public string Company
    {
      get;
      set;
    }

    public string Address
    {
      get;
      set;
    }

    public string Website
    {
      get;
      set;
    }

    public string Copyright
    {
      get;
      set;
    }

    /// <summary>
    /// True only when all seven fields are null or empty. Unlike Write, it tolerates null fields.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(EMail) && string.IsNullOrEmpty(Phone)
          && string.IsNullOrEmpty(Company) && string.IsNullOrEmpty(Address) && string.IsNullOrEmpty(Website)
          && string.IsNullOrEmpty(Copyright))
        {
          return true;
        }

        return false;
      }
    }

    public void Clear()
    {
      Name = string.Empty;
      Company = string.Empty;
      Copyright = string.Empty;
      Address = string.Empty;
      Website = string.Empty;
      EMail = string.Empty;
      Phone = string.Empty;
    }

    /// <summary>
    /// Only non-empty fields become items, so an empty author writes nothing and Read then restores
    /// all seven as empty strings.
    /// </summary>
    public bool Write(GH_IWriter writer)
    {
      if (Name.Length > 0)
        writer.SetString("Name", Name);
      if (EMail.Length > 0)
        writer.SetString("EMail", EMail);
      if (Phone.Length > 0)
        writer.SetString("Phone", Phone);
      if (Company.Length > 0)
        writer.SetString("Company", Company);
      if (Address.Length > 0)
        writer.SetString("Address", Address);
      if (Website.Length > 0)
        writer.SetString("Website", Website);
      if (Copyright.Length > 0)
        writer.SetString("Copyright", Copyright);

      return true;
    }

    /// <summary>
    /// Clearing first means any key absent from the archive yields an empty string instead of a
    /// value left over from before the read.
    /// </summary>
    public bool Read(GH_IReader reader)
    {
      Clear();

      // The keys match those used in Write, including the capitalised "EMail".
      if (reader.ItemExists("Name"))
        Name = reader.GetString("Name");
      if (reader.ItemExists("EMail"))
        EMail = reader.GetString("EMail");
      if (reader.ItemExists("Phone"))
        Phone = reader.GetString("Phone");
      if (reader.ItemExists("Company"))
        Company = reader.GetString("Company");
      if (reader.ItemExists("Address"))
        Address = reader.GetString("Address");
      if (reader.ItemExists("Website"))
        Website = reader.GetString("Website");
      if (reader.ItemExists("Copyright"))
        Copyright = reader.GetString("Copyright");

      return true;
    }

  }
}
