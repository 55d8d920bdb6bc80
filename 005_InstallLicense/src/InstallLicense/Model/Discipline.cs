/*
 * Lists the work disciplines a user can pick, each with a localized display name and a fixed
 * integer Id. GetDisciplines is a lazy iterator: names are looked up through Rhino's localization
 * only when the sequence is enumerated, and each enumeration creates new objects.
 * DbContext.Disciplines enumerates it once and caches the result.
 */
using System.Collections.Generic;
using Rhino;
using Rhino.UI;

namespace InstallLicense.Model
{
  public class Discipline
  {
    public Discipline()
    {

    }

    public string Name { get; set; }

    /// <summary>
    /// The Id identifies a discipline, not its position in the list. Entries are ordered by English
    /// name but the Ids are not: Industrial Design comes fourteenth yet has Id 1.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Yields 24 entries with distinct Ids from 1 to 25, leaving 19 unused. After translation the
    /// names keep this listing order, which may no longer be alphabetical.
    /// </summary>
    public static IEnumerable<Discipline> GetDisciplines()
    {
      // The second LocalizeString argument is the context id for the lookup. Here these ids run
      // from 74 to 97 in listing order.
      yield return new Discipline { Name = Localization.LocalizeString("Aircraft/Aerospace", 74), Id = 23 };
      yield return new Discipline { Name = Localization.LocalizeString("Architectural Design", 75), Id = 12 };
      yield return new Discipline { Name = Localization.LocalizeString("Art/Sculpture", 76), Id = 22 };
      yield return new Discipline { Name = Localization.LocalizeString("Automotive/Transportation Design", 77), Id = 21 };
      yield return new Discipline { Name = Localization.LocalizeString("CAM/Manufacturing", 78), Id = 11 };
      yield return new Discipline { Name = Localization.LocalizeString("Civil Engineering", 79), Id = 24 };
      yield return new Discipline { Name = Localization.LocalizeString("Dental", 80), Id = 25 };
      yield return new Discipline { Name = Localization.LocalizeString("Exhibit/Display Design", 81), Id = 14 };        
      yield return new Discipline { Name = Localization.LocalizeString("FEA, CFD, Analysis", 82), Id = 8 };
      yield return new Discipline { Name = Localization.LocalizeString("Footwear Design", 83), Id = 4 };
      yield return new Discipline { Name = Localization.LocalizeString("Furniture Design", 84), Id = 20 };
      yield return new Discipline { Name = Localization.LocalizeString("Games Design", 85), Id = 18 };
      yield return new Discipline { Name = Localization.LocalizeString("Graphics/Web Design", 86), Id = 17 };
      yield return new Discipline { Name = Localization.LocalizeString("Industrial Design", 87), Id = 1 };
      yield return new Discipline { Name = Localization.LocalizeString("Jewelry Design", 88), Id = 3 };
      yield return new Discipline { Name = Localization.LocalizeString("Marine Design", 89), Id = 2 };
      yield return new Discipline { Name = Localization.LocalizeString("Mechanical Design", 90), Id = 7 };
      yield return new Discipline { Name = Localization.LocalizeString("Mold Design", 91), Id = 9 };
      yield return new Discipline { Name = Localization.LocalizeString("Multimedia", 92), Id = 15 };
      yield return new Discipline { Name = Localization.LocalizeString("Rapid Prototyping", 93), Id = 5 };
      yield return new Discipline { Name = Localization.LocalizeString("Rendering/Animation", 94), Id = 16 };
      yield return new Discipline { Name = Localization.LocalizeString("Reverse Engineering", 95), Id = 6 };
      yield return new Discipline { Name = Localization.LocalizeString("Theater/Set Design", 96), Id = 13 };
      yield return new Discipline { Name = Localization.LocalizeString("Tool and Die Design", 97), Id = 10 };
    }
  }
}
