/*
 * Holds the lookup lists the installer model works with: products, countries, states, professions,
 * disciplines and external products. Each property builds its list from the matching type's static
 * generator the first time it is read, then keeps it, so later reads share the same objects.
 */
using System.Collections.Generic;
using System.Linq;

namespace InstallLicense.Model
{
  public class DbContext
  {
    List<Product> products;
    List<Country> countries;
    List<State> states;
    List<Profession> professions;
    List<Discipline> disciplines;
    List<ExternalProduct> externalProducts;

    public DbContext()
    {
      
    }
    
    public System.Collections.Generic.IEnumerable<Product> Products
    {
      // The ?? assignment runs the generator only while the field is still null. ToList fixes the
      // sequence, so the localization lookups run once per context instance instead of on every
      // enumeration.
      get { return products ?? (products = Product.GetProducts().ToList()); }
    }
    
    public System.Collections.Generic.IEnumerable<Country> Countries
    {
      get { return countries ?? (countries = Country.GetCountries().ToList()); }
    }
    
    public System.Collections.Generic.IEnumerable<State> States
    {
      get { return states ?? (states = State.GetStates().ToList()); }
    }
    
    public System.Collections.Generic.IEnumerable<Profession> Professions
    {
      get { return professions ?? (professions = Profession.GetProfessions().ToList()); }
    }
    
    public System.Collections.Generic.IEnumerable<Discipline> Disciplines
    {
      get { return disciplines ?? (disciplines = Discipline.GetDisciplines().ToList()); }
    }
    
    public System.Collections.Generic.IEnumerable<ExternalProduct> ExternalProducts
    {
      get { return externalProducts ?? (externalProducts = ExternalProduct.GetExternalProducts().ToList()); }
    }

  }
}
