/*
 * Supplies a fixed list of states, provinces and territories, each an English name with a
 * two-letter code. Unlike the other lookup lists here, these names are not passed through
 * localization. GetStates is a lazy iterator that builds new objects on every enumeration, and
 * DbContext.States caches one materialized copy.
 */
using System.Collections.Generic;
using Rhino.UI;

namespace InstallLicense.Model
{
  public class State
  {
    public State()
    {
    }

    public string Name { get; set; }
    /// <summary>
    /// Code is the only short key, since State has no Id; all 67 listed codes are distinct.
    /// </summary>
    public string Code{ get; set; }

    /// <summary>
    /// Entries are sorted by Name alone, so regions from different countries are interleaved rather
    /// than grouped; for example, Alberta sits between Alaska and Arizona.
    /// </summary>
    public static IEnumerable<State> GetStates()
    {
      // The list opens on a real entry, not on a placeholder like the one at the top of
      // Profession.GetProfessions.
      yield return new State { Name = "Alabama", Code = "AL" };
      yield return new State { Name = "Alaska", Code = "AK" };
      yield return new State { Name = "Alberta", Code = "AB" };
      yield return new State { Name = "Arizona", Code = "AZ" };
      yield return new State { Name = "Arkansas", Code = "AR" };
      yield return new State { Name = "British Columbia", Code = "BC" };
      yield return new State { Name = "California", Code = "CA" };
      yield return new State { Name = "Colorado", Code = "CO" };
      yield return new State { Name = "Connecticut", Code = "CT" };
      yield return new State { Name = "Delaware", Code = "DE" };
      // Districts and territories are also placed by name: District of Columbia here, with Guam
      // and Puerto Rico further down.
      yield return new State { Name = "District of Columbia", Code = "DC" };
      yield return new State { Name = "Florida", Code = "FL" };
      yield return new State { Name = "Georgia", Code = "GA" };
      yield return new State { Name = "Guam", Code = "GU" };
      yield return new State { Name = "Hawaii", Code = "HI" };
      yield return new State { Name = "Idaho", Code = "ID" };
      yield return new State { Name = "Illinois", Code = "IL" };
      yield return new State { Name = "Indiana", Code = "IN" };
      yield return new State { Name = "Iowa", Code = "IA" };
      yield return new State { Name = "Kansas", Code = "KS" };
      yield return new State { Name = "Kentucky", Code = "KY" };
      // Labrador and Newfoundland are separate entries with their own codes: LB here and NF
      // further down.
      yield return new State { Name = "Labrador", Code = "LB" };
      yield return new State { Name = "Louisiana", Code = "LA" };
      yield return new State { Name = "Maine", Code = "ME" };
      yield return new State { Name = "Manitoba", Code = "MB" };
      yield return new State { Name = "Maryland", Code = "MD" };
      yield return new State { Name = "Massachusetts", Code = "MA" };
      yield return new State { Name = "Michigan", Code = "MI" };
      yield return new State { Name = "Minnesota", Code = "MN" };
      yield return new State { Name = "Mississippi", Code = "MS" };
      yield return new State { Name = "Missouri", Code = "MO" };
      yield return new State { Name = "Montana", Code = "MT" };
      yield return new State { Name = "Nebraska", Code = "NE" };
      yield return new State { Name = "Nevada", Code = "NV" };
      yield return new State { Name = "New Brunswick", Code = "NB" };
      yield return new State { Name = "New Hampshire", Code = "NH" };
      yield return new State { Name = "New Jersey", Code = "NJ" };
      yield return new State { Name = "New Mexico", Code = "NM" };
      yield return new State { Name = "New York", Code = "NY" };
      // New York comes before Newfoundland because the space after New sorts before the letter f.
      // A new entry must follow the same ordering to keep the list sorted.
      yield return new State { Name = "Newfoundland", Code = "NF" };
      yield return new State { Name = "North Carolina", Code = "NC" };
      yield return new State { Name = "North Dakota", Code = "ND" };
      yield return new State { Name = "Northwest Territories", Code = "NT" };
      yield return new State { Name = "Nova Scotia", Code = "NS" };
      yield return new State { Name = "Ohio", Code = "OH" };
      yield return new State { Name = "Oklahoma", Code = "OK" };
      yield return new State { Name = "Ontario", Code = "ON" };
      yield return new State { Name = "Oregon", Code = "OR" };
      yield return new State { Name = "Pennsylvania", Code = "PA" };
      yield return new State { Name = "Prince Edward Island", Code = "PE" };
      yield return new State { Name = "Puerto Rico", Code = "PR" };
      yield return new State { Name = "Quebec", Code = "QC" };
      yield return new State { Name = "Rhode Island", Code = "RI" };
      yield return new State { Name = "Saskatchewan", Code = "SK" };
      yield return new State { Name = "South Carolina", Code = "SC" };
      yield return new State { Name = "South Dakota", Code = "SD" };
      yield return new State { Name = "Tennessee", Code = "TN" };
      yield return new State { Name = "Texas", Code = "TX" };
      yield return new State { Name = "Utah", Code = "UT" };
      yield return new State { Name = "Vermont", Code = "VT" };
      // Virgin Islands comes before Virginia for the same reason: the space sorts before the
      // letter i.
      yield return new State { Name = "Virgin Islands", Code = "VI" };
      yield return new State { Name = "Virginia", Code = "VA" };
      yield return new State { Name = "Washington", Code = "WA" };
      yield return new State { Name = "West Virginia", Code = "WV" };
      yield return new State { Name = "Wisconsin", Code = "WI" };
      yield return new State { Name = "Wyoming", Code = "WY" };
      // This is the last entry; the iterator ends here, so one enumeration yields exactly 67
      // states.
      yield return new State { Name = "Yukon Territory", Code = "YT" };
    }
  }
}
