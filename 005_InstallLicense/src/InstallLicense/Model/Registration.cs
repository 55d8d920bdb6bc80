/*
 * Holds the registration details entered during license validation and loads and saves them in the
 * registry through Util. It also combines them with a ValidateData into a URL-encoded request
 * body. The constructor calls Load, so a new instance starts with the last stored values. Save
 * writes the fields back, and GetPostData reads the current values without touching the registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eto.Drawing;
using Rhino;
using Rhino.PlugIns;
using System.Reflection;

namespace InstallLicense.Model
{
  public class Registration
  {
    public Registration()
    {
      Load();
    }

    #region properties

    public string Name { get; set; }

    public string PhoneticName { get; set; }

    public string Organization { get; set; }

    public string Address1 { get; set; }

    public string Address2 { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Zip2 { get; set; }

    public string Zip { get; set; }

    public int CountryId { get; set; }

    public string Phone { get; set; }

    public string Fax { get; set; }

    /// <summary>
    /// Both id lists sit behind getter-only properties, so the same list instance is kept for the
    /// object's lifetime. SetDiscipline and SetProduct add each id at most once.
    /// </summary>
    List<int> disciplineIds = new List<int>();
    public List<int> DisciplineIds { get { return disciplineIds; } }

    public int ProfessionId { get; set; }

    List<int> productIds = new List<int>();
    public List<int> ProductIds { get { return productIds; } }

    public string EmailAddress { get; set; }

    public string ConfirmEmailAddress { get; set; }

    public string UpgradeCDKey { get; set; }
    #endregion


    /// <summary>
    /// Country and profession are assigned only when the stored text parses as an integer; a
    /// missing or bad value leaves the current number, which is 0 on a new instance. Stored ids go
    /// through SetProduct and SetDiscipline, so "3,3,5" adds 3 and 5 once each. They are added to
    /// the existing lists without clearing them first.
    /// </summary>
    public void Load()
    {
      Name = Util.GetRegistryString("name");
      EmailAddress = Util.GetRegistryString("email");
      Organization = Util.GetRegistryString("company");
      Address1 = Util.GetRegistryString("address1");
      Address2 = Util.GetRegistryString("address2");
      City = Util.GetRegistryString("city");
      Zip = Util.GetRegistryString("zip");
      Zip2 = Util.GetRegistryString("zip2");
      State = Util.GetRegistryString("state");
      Phone = Util.GetRegistryString("phone");
      Fax = Util.GetRegistryString("fax");

      string countryId = Util.GetRegistryString("country");
      int iCountry = 0;
      if (int.TryParse(countryId, out iCountry))
      {
        CountryId = iCountry;
      }

      foreach (var id in GetRegistryIntArray("products"))
      {
        SetProduct(id, true);
      }

      foreach (var id in GetRegistryIntArray("disciplines"))
      {
        SetDiscipline(id, true);
      }

      string professionId = Util.GetRegistryString("profession");
      int iProfession = 0;
      if (int.TryParse(professionId, out iProfession))
      {
        ProfessionId = iProfession;
      }
    }

    /// <summary>
    /// Splits the stored text on commas and keeps each part that int.TryParse accepts, which
    /// tolerates surrounding spaces: "4, x, 7" gives 4 and 7. Null, empty or blank text returns an
    /// empty list.
    /// </summary>
    private IEnumerable<int> GetRegistryIntArray(string name)
    {
      var result = new List<int>();
      var str = Util.GetRegistryString(name);
      if (!string.IsNullOrWhiteSpace(str))
      {
        try
        {
          var parts = str.Split(',');
          foreach (var p in parts)
          {
            int i;
            if (int.TryParse(p, out i))
            {
              result.Add(i);
            }
          }
        }
        catch { }
      }
      return result;
    }    



    /// <summary>
    /// Email is written only when it is not blank, so clearing the field keeps the address stored
    /// earlier; every other field is written as it stands. The id lists are joined with commas, the
    /// form GetRegistryIntArray reads back. PhoneticName, ConfirmEmailAddress and UpgradeCDKey are
    /// neither saved nor loaded here.
    /// </summary>
    public void Save()
    {
      Util.SetRegistryString("name", Name);
      if (!string.IsNullOrWhiteSpace(EmailAddress))
        Util.SetRegistryString("email", EmailAddress);
      Util.SetRegistryString("company", Organization);
      Util.SetRegistryString("address1", Address1);
      Util.SetRegistryString("address2", Address2);
      Util.SetRegistryString("city", City);
      Util.SetRegistryString("zip", Zip);
      Util.SetRegistryString("zip2", Zip2);
      Util.SetRegistryString("state", State);
      Util.SetRegistryString("phone", Phone);
      Util.SetRegistryString("fax", Fax);
      Util.SetRegistryString("country", string.Format("{0}", CountryId));
      Util.SetRegistryString("products", string.Join(",", ProductIds));
      Util.SetRegistryString("disciplines", string.Join(",", DisciplineIds));
      Util.SetRegistryString("profession", ProfessionId.ToString());
    }

    public void SetDiscipline(int id, bool val)
    {
      var exists = DisciplineIds.Contains(id);
      if (val && !exists)
      {
        DisciplineIds.Add(id);
      }
      else if (!val && exists)
      {
        DisciplineIds.Remove(id);
      }
    }

    public void SetProduct(int id, bool val)
    {
      var exists = ProductIds.Contains(id);
      if (val && !exists)
      {
        ProductIds.Add(id);
      }
      else if (!val && exists)
      {
        ProductIds.Remove(id);
      }
    }

    /// <summary>
    /// Collects the fields under fixed form keys, then joins them as key=value pairs separated by
    /// &amp;, escaping each value with Uri.EscapeDataString. Any null or empty value is left out
    /// entirely, including a null CdKey.
    /// </summary>
    public string GetPostData(ValidateData validateData)
    {
      var dict = new Dictionary<string, string>();
      var sb = new StringBuilder();
      dict.Add("cdkey", validateData.CdKey);
      dict.Add("email", EmailAddress);
      try
      {
        // Only a BadKeyException is caught. An upgrade key that fails to parse just drops
        // upgrade_from_sn, while any other exception still propagates.
        var key = new TelteRa.License.Key(UpgradeCDKey);
        dict.Add("upgrade_from_sn", key.SerialNumber);
      }
      catch (TelteRa.License.BadKeyException)
      { }
      if (validateData.CalledFromZoo)
        dict.Add("called_from_zoo", "1");
      dict.Add("locale", Rhino.ApplicationSettings.AppearanceSettings.LanguageIdentifier.ToString());
      dict.Add("name", Name);
      dict.Add("name_pronounce", PhoneticName);
      dict.Add("organization", Organization);
      dict.Add("address1", Address1);
      dict.Add("address2", Address2);
      dict.Add("city", City);
      dict.Add("state", State);
      // When Zip2 is present it is appended after a hyphen, so Zip 12345 with Zip2 6789 sends
      // zip=12345-6789. Otherwise Zip is sent alone.
      if (!string.IsNullOrWhiteSpace(Zip2))
      {
        dict.Add("zip", Zip + "-" + Zip2);
      }
      else
      {
        dict.Add("zip", Zip);
      }
      // Invariant culture writes the number as plain digits regardless of the user's culture.
      dict.Add("country", CountryId.ToString(System.Globalization.CultureInfo.InvariantCulture));
      dict.Add("phone", Phone);
      dict.Add("fax", Fax);
      dict.Add("p", string.Join(",", DisciplineIds));
      dict.Add("profession", ProfessionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
      dict.Add("s", string.Join(",", ProductIds));

      dict.Add("client_version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

      foreach (string key in dict.Keys)
      {
        string value = dict[key];
        if (!string.IsNullOrEmpty(value))
        {
          if (sb.Length > 0)
            sb.Append("&");
          sb.Append(key).Append("=").Append(Uri.EscapeDataString(value));
        }
      }
      return sb.ToString();
    }
  }
}
