/*
 * Loads 20x20 flag images embedded in the assembly as manifest resources, one static property per
 * image. Each getter prefixes its file name with Grasshopper.Images.CultureFlags. and decodes a
 * new Bitmap from the resource stream. Nothing is cached, so every read allocates a fresh image
 * that the caller owns.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

namespace Grasshopper.Resources
{
  internal static class Res_CultureFlags
  {
    /// <summary>
    /// GetManifestResourceStream returns null when no resource has this exact, case-sensitive name,
    /// and constructing the Bitmap then throws, so a getter whose string matches no embedded file
    /// fails only when it is read. The stream is left open here; GDI+ needs it for the bitmap's
    /// lifetime.
    /// </summary>
    private static Bitmap Resource(string name)
    {
      name = string.Format("Grasshopper.Images.CultureFlags.{0}", name);
      var stream = typeof(Res_CultureFlags).Assembly.GetManifestResourceStream(name);
      return new Bitmap(stream);
    }

    /// <summary>
    /// Reads Grasshopper.Images.CultureFlags.Afganistan_20x20.png; only the string passed to
    /// Resource decides the file, not the property name.
    /// </summary>
    public static Bitmap Afganistan_20x20
    {
      get { return Resource("Afganistan_20x20.png"); }
    }

    /// <summary>
    /// The single-line form behaves exactly like the block form above; it reads Albanian_20x20.png.
    /// </summary>
    public static Bitmap Albanian_20x20 { get { return Resource("Albanian_20x20.png"); } }

    public static Bitmap Algeria_20x20
    {
      get { return Resource("Algeria_20x20.png"); }
    }

    /// <summary>
    /// If Alsace_20x20.png were missing or renamed, the error would show up here when read, not
    /// when the class is first used.
    /// </summary>
    public static Bitmap Alsace_20x20
    {
      get { return Resource("Alsace_20x20.png"); }
    }

    public static Bitmap Argentina_20x20
    {
      get { return Resource("Argentina_20x20.png"); }
    }

    public static Bitmap Armenia_20x20
    {
      get { return Resource("Armenia_20x20.png"); }
    }

    /// <summary>
    /// Every read decodes the PNG again, so keep the result rather than reading this property
    /// repeatedly inside a paint handler.
    /// </summary>
    public static Bitmap Australia_20x20
    {
      get { return Resource("Australia_20x20.png"); }
    }

    public static Bitmap Austria_20x20
    {
      get { return Resource("Austria_20x20.png"); }
    }

    public static Bitmap Azerbaijan_20x20
    {
      get { return Resource("Azerbaijan_20x20.png"); }
    }

    /// <summary>
    /// Becomes the full name Grasshopper.Images.CultureFlags.Bahrain_20x20.png before the lookup.
    /// </summary>
    public static Bitmap Bahrain_20x20
    {
      get { return Resource("Bahrain_20x20.png"); }
    }

    public static Bitmap Bangladesh_20x20
    {
      get { return Resource("Bangladesh_20x20.png"); }
    }

    public static Bitmap Bashkir_20x20
    {
      get { return Resource("Bashkir_20x20.png"); }
    }

    public static Bitmap Basque_20x20
    {
      get { return Resource("Basque_20x20.png"); }
    }

    public static Bitmap Belarus_20x20
    {
      get { return Resource("Belarus_20x20.png"); }
    }

    /// <summary>
    /// Callers should dispose the returned Bitmap when done, since each read creates one and this
    /// class keeps no reference to it.
    /// </summary>
    public static Bitmap Belgium_20x20
    {
      get { return Resource("Belgium_20x20.png"); }
    }

    public static Bitmap Belize_20x20
    {
      get { return Resource("Belize_20x20.png"); }
    }

    public static Bitmap Bolivia_20x20
    {
      get { return Resource("Bolivia_20x20.png"); }
    }

    public static Bitmap Bosnia_20x20
    {
      get { return Resource("Bosnia_20x20.png"); }
    }

    /// <summary>
    /// Each getter is independent; reading Brazil does not load or cache any other flag.
    /// </summary>
    public static Bitmap Brazil_20x20
    {
      get { return Resource("Brazil_20x20.png"); }
    }

    public static Bitmap Breton_20x20
    {
      get { return Resource("Breton_20x20.png"); }
    }

    public static Bitmap Brunei_20x20
    {
      get { return Resource("Brunei_20x20.png"); }
    }

    public static Bitmap Bulgaria_20x20
    {
      get { return Resource("Bulgaria_20x20.png"); }
    }

    public static Bitmap Cambodia_20x20
    {
      get { return Resource("Cambodia_20x20.png"); }
    }

    /// <summary>
    /// Resolves through the format string in Resource to
    /// Grasshopper.Images.CultureFlags.Canada_20x20.png.
    /// </summary>
    public static Bitmap Canada_20x20
    {
      get { return Resource("Canada_20x20.png"); }
    }

    public static Bitmap Catalonia_20x20
    {
      get { return Resource("Catalonia_20x20.png"); }
    }

    public static Bitmap Chile_20x20
    {
      get { return Resource("Chile_20x20.png"); }
    }

    public static Bitmap China_20x20
    {
      get { return Resource("China_20x20.png"); }
    }

    public static Bitmap Colombia_20x20
    {
      get { return Resource("Colombia_20x20.png"); }
    }

    /// <summary>
    /// The 20x20 in Corsica_20x20.png is only part of the file name; Resource does not resize, so
    /// the bitmap has whatever size the embedded file has.
    /// </summary>
    public static Bitmap Corsica_20x20
    {
      get { return Resource("Corsica_20x20.png"); }
    }

    /// <summary>
    /// The lower-case first letter is part of the resource name. Lookup is case-sensitive, so
    /// writing CostaRica in the string fails unless the embedded file is renamed to match.
    /// </summary>
    public static Bitmap costaRica_20x20
    {
      get { return Resource("costaRica_20x20.png"); }
    }

    public static Bitmap Croatia_20x20
    {
      get { return Resource("Croatia_20x20.png"); }
    }

    public static Bitmap Czech_20x20
    {
      get { return Resource("Czech_20x20.png"); }
    }

    public static Bitmap Denmark_20x20
    {
      get { return Resource("Denmark_20x20.png"); }
    }

    /// <summary>
    /// Compound names such as DominicanRepublic have no separator in the string and must match the
    /// embedded file name written that way.
    /// </summary>
    public static Bitmap DominicanRepublic_20x20
    {
      get { return Resource("DominicanRepublic_20x20.png"); }
    }

    public static Bitmap Ecuador_20x20
    {
      get { return Resource("Ecuador_20x20.png"); }
    }

    public static Bitmap Egypt_20x20
    {
      get { return Resource("Egypt_20x20.png"); }
    }

    public static Bitmap ElSalvador_20x20
    {
      get { return Resource("ElSalvador_20x20.png"); }
    }

    public static Bitmap Estonia_20x20
    {
      get { return Resource("Estonia_20x20.png"); }
    }

    public static Bitmap Ethiopia_20x20
    {
      get { return Resource("Ethiopia_20x20.png"); }
    }

    /// <summary>
    /// Reads FaroeIslands_20x20.png; the result is a new object on each access, never shared
    /// between callers.
    /// </summary>
    public static Bitmap FaroeIslands_20x20
    {
      get { return Resource("FaroeIslands_20x20.png"); }
    }

    public static Bitmap Finland_20x20
    {
      get { return Resource("Finland_20x20.png"); }
    }

    /// <summary>
    /// Finsk and Finland load separate files, so the two properties can return different images.
    /// </summary>
    public static Bitmap Finsk_20x20
    {
      get { return Resource("Finsk_20x20.png"); }
    }

    public static Bitmap France_20x20
    {
      get { return Resource("France_20x20.png"); }
    }

    public static Bitmap Fryslan_20x20
    {
      get { return Resource("Fryslan_20x20.png"); }
    }

    /// <summary>
    /// Galicean_20x20.png is looked up as written here; renaming only the property keeps it
    /// working, while changing only the string breaks the lookup.
    /// </summary>
    public static Bitmap Galicean_20x20
    {
      get { return Resource("Galicean_20x20.png"); }
    }

    public static Bitmap Georgia_20x20
    {
      get { return Resource("Georgia_20x20.png"); }
    }

    /// <summary>
    /// Two reads return two distinct Bitmap objects, so comparing results by reference never finds
    /// them equal.
    /// </summary>
    public static Bitmap Germany_20x20
    {
      get { return Resource("Germany_20x20.png"); }
    }

    public static Bitmap Greece_20x20
    {
      get { return Resource("Greece_20x20.png"); }
    }

    public static Bitmap Greenland_20x20
    {
      get { return Resource("Greenland_20x20.png"); }
    }

    public static Bitmap Guatemala_20x20
    {
      get { return Resource("Guatemala_20x20.png"); }
    }

    public static Bitmap Honduras_20x20
    {
      get { return Resource("Honduras_20x20.png"); }
    }

    /// <summary>
    /// The returned bitmap belongs to the caller alone, so drawing on it or disposing it affects no
    /// other reader.
    /// </summary>
    public static Bitmap HongKong_20x20
    {
      get { return Resource("HongKong_20x20.png"); }
    }

    public static Bitmap Hungary_20x20
    {
      get { return Resource("Hungary_20x20.png"); }
    }

    public static Bitmap Iceland_20x20
    {
      get { return Resource("Iceland_20x20.png"); }
    }

    public static Bitmap Igbo_20x20
    {
      get { return Resource("Igbo_20x20.png"); }
    }

    public static Bitmap India_20x20
    {
      get { return Resource("India_20x20.png"); }
    }

    public static Bitmap Indonesia_20x20
    {
      get { return Resource("Indonesia_20x20.png"); }
    }

    /// <summary>
    /// Inuktitut_20x20.png resolves to Grasshopper.Images.CultureFlags.Inuktitut_20x20.png.
    /// </summary>
    public static Bitmap Inuktitut_20x20
    {
      get { return Resource("Inuktitut_20x20.png"); }
    }

    public static Bitmap Iran_20x20
    {
      get { return Resource("Iran_20x20.png"); }
    }

    public static Bitmap Iraq_20x20
    {
      get { return Resource("Iraq_20x20.png"); }
    }

    public static Bitmap Ireland_20x20
    {
      get { return Resource("Ireland_20x20.png"); }
    }

    /// <summary>
    /// IrishGaelic and Ireland read different files and are not aliases of each other.
    /// </summary>
    public static Bitmap IrishGaelic_20x20
    {
      get { return Resource("IrishGaelic_20x20.png"); }
    }

    public static Bitmap Israel_20x20
    {
      get { return Resource("Israel_20x20.png"); }
    }

    public static Bitmap Italy_20x20
    {
      get { return Resource("Italy_20x20.png"); }
    }

    public static Bitmap Jamaica_20x20
    {
      get { return Resource("Jamaica_20x20.png"); }
    }

    /// <summary>
    /// Decoding goes through System.Drawing, so this getter, like the others, needs GDI+ support on
    /// the running platform.
    /// </summary>
    public static Bitmap Japan_20x20
    {
      get { return Resource("Japan_20x20.png"); }
    }

    public static Bitmap Jordan_20x20
    {
      get { return Resource("Jordan_20x20.png"); }
    }

    public static Bitmap Kazakhstan_20x20
    {
      get { return Resource("Kazakhstan_20x20.png"); }
    }

    public static Bitmap Kenya_20x20
    {
      get { return Resource("Kenya_20x20.png"); }
    }

    /// <summary>
    /// Reads Korea_20x20.png; no argument selects a variant, and there is one file per property.
    /// </summary>
    public static Bitmap Korea_20x20
    {
      get { return Resource("Korea_20x20.png"); }
    }

    public static Bitmap Kuwait_20x20
    {
      get { return Resource("Kuwait_20x20.png"); }
    }

    public static Bitmap Kyrgyzstan_20x20
    {
      get { return Resource("Kyrgyzstan_20x20.png"); }
    }

    public static Bitmap Latvia_20x20
    {
      get { return Resource("Latvia_20x20.png"); }
    }

    public static Bitmap Lebanon_20x20
    {
      get { return Resource("Lebanon_20x20.png"); }
    }

    public static Bitmap Libya_20x20
    {
      get { return Resource("Libya_20x20.png"); }
    }

    /// <summary>
    /// The string holds Lichtenstein as written; when renaming, keep the string and the embedded
    /// file name in step.
    /// </summary>
    public static Bitmap Lichtenstein_20x20
    {
      get { return Resource("Lichtenstein_20x20.png"); }
    }

    public static Bitmap Lithuania_20x20
    {
      get { return Resource("Lithuania_20x20.png"); }
    }

    /// <summary>
    /// From here many getters are written on one line; the layout does not change their behaviour.
    /// </summary>
    public static Bitmap Luxembourg_20x20 { get { return Resource("Luxembourg_20x20.png"); } }

    public static Bitmap Macao_20x20 { get {return Resource("Macao_20x20.png");} }

    public static Bitmap Macedonia_20x20 { get {return Resource("Macedonia_20x20.png");} }

    public static Bitmap Malaysia_20x20 { get { return Resource("Malaysia_20x20.png"); } }

    public static Bitmap Maldives_20x20 { get { return Resource("Maldives_20x20.png"); } }

    public static Bitmap Malta_20x20 { get { return Resource("Malta_20x20.png"); } }

    public static Bitmap Maori_20x20 { get { return Resource("Maori_20x20.png"); } }

    public static Bitmap Mapudungun_20x20 { get {return Resource("Mapudungun_20x20.png");} }

    /// <summary>
    /// Marocco_20x20.png is looked up exactly as spelled here.
    /// </summary>
    public static Bitmap Marocco_20x20
    {
      get { return Resource("Marocco_20x20.png");}
    }

    public static Bitmap Mexico_20x20
    {
      get { return Resource("Mexico_20x20.png");}
    }

    public static Bitmap Monaco_20x20 { get { return Resource("Monaco_20x20.png");} }

    public static Bitmap Mongolia_20x20 { get { return Resource("Mongolia_20x20.png"); } }

    public static Bitmap MonteNegro_20x20 { get { return Resource("MonteNegro_20x20.png");} }

    public static Bitmap Nepal_20x20 { get {return Resource("Nepal_20x20.png");} }

    /// <summary>
    /// Resolves to Grasshopper.Images.CultureFlags.Netherlands_20x20.png.
    /// </summary>
    public static Bitmap Netherlands_20x20 { get {return Resource("Netherlands_20x20.png");} }

    public static Bitmap NewZealand_20x20 { get { return Resource("NewZealand_20x20.png");} }

    public static Bitmap Nicaragua_20x20 { get { return Resource("Nicaragua_20x20.png");} }

    public static Bitmap Nigeria_20x20 { get { return Resource("Nigeria_20x20.png");} }

    public static Bitmap Norway_20x20 { get {return Resource("Norway_20x20.png");} }

    public static Bitmap Oman_20x20 { get { return Resource("Oman_20x20.png");} }

    /// <summary>
    /// Reads Pakistan_20x20.png; an exception here means the embedded name differs from this string
    /// in spelling or case.
    /// </summary>
    public static Bitmap Pakistan_20x20
    {
      get { return Resource("Pakistan_20x20.png");}
    }

    public static Bitmap Panama_20x20
    {
      get { return Resource("Panama_20x20.png");}
    }

    public static Bitmap Paraguay_20x20
    {
      get { return Resource("Paraguay_20x20.png");}
    }

    public static Bitmap Peru_20x20 { get {return Resource("Peru_20x20.png");} }

    public static Bitmap Philippines_20x20
    {
      get { return Resource("Philippines_20x20.png");}
    }

    public static Bitmap Poland_20x20 { get { return Resource("Poland_20x20.png");} }

    public static Bitmap Portugal_20x20 { get {return Resource("Portugal_20x20.png");} }

    public static Bitmap PuertoRico_20x20 { get { return Resource("PuertoRico_20x20.png");} }

    public static Bitmap Qatar_20x20 { get { return Resource("Qatar_20x20.png");} }

    public static Bitmap Romania_20x20
    {
      get { return Resource("Romania_20x20.png");}
    }

    /// <summary>
    /// Reading this inside a loop over many cultures creates one Bitmap per pass; hoist the read
    /// when the same flag is needed repeatedly.
    /// </summary>
    public static Bitmap Russia_20x20
    {
      get { return Resource("Russia_20x20.png");}
    }

    public static Bitmap Rwanda_20x20
    {
      get { return Resource("Rwanda_20x20.png");}
    }

    /// <summary>
    /// Sami_20x20.png is read as written; the name is used only as a file key.
    /// </summary>
    public static Bitmap Sami_20x20 { get {return Resource("Sami_20x20.png");} }

    public static Bitmap SaudiArabia_20x20
    {
      get { return Resource("SaudiArabia_20x20.png");}
    }

    public static Bitmap Scotland_20x20
    {
      get { return Resource("Scotland_20x20.png");}
    }

    public static Bitmap Senegal_20x20
    {
      get { return Resource("Senegal_20x20.png");}
    }

    public static Bitmap Serbia_20x20
    {
      get { return Resource("Serbia_20x20.png");}
    }

    /// <summary>
    /// Sesotho and Setswana read separate files even though their names share a prefix.
    /// </summary>
    public static Bitmap Sesotho_20x20 { get {return Resource("Sesotho_20x20.png");} }

    public static Bitmap Setswana_20x20
    {
      get { return Resource("Setswana_20x20.png");}
    }

    public static Bitmap Singapore_20x20
    {
      get { return Resource("Singapore_20x20.png");}
    }

    public static Bitmap Slovakia_20x20
    {
      get { return Resource("Slovakia_20x20.png");}
    }

    public static Bitmap Slovenia_20x20
    {
      get { return Resource("Slovenia_20x20.png");}
    }

    /// <summary>
    /// Resolves to Grasshopper.Images.CultureFlags.Sorbia_20x20.png.
    /// </summary>
    public static Bitmap Sorbia_20x20 { get {return Resource("Sorbia_20x20.png");} }

    public static Bitmap SouthAfrica_20x20
    {
      get { return Resource("SouthAfrica_20x20.png");}
    }

    public static Bitmap Spain_20x20 { get { return Resource("Spain_20x20.png");} }

    public static Bitmap SriLanka_20x20 { get { return Resource("SriLanka_20x20.png"); } }

    public static Bitmap Sweden_20x20
    {
      get { return Resource("Sweden_20x20.png");}
    }

    /// <summary>
    /// Reads Switzerland_20x20.png; because nothing is cached, replacing the embedded file changes
    /// what later reads return without any code change.
    /// </summary>
    public static Bitmap Switzerland_20x20
    {
      get { return Resource("Switzerland_20x20.png");}
    }

    public static Bitmap Syria_20x20 { get { return Resource("Syria_20x20.png");} }

    public static Bitmap Taiwan_20x20
    {
      get { return Resource("Taiwan_20x20.png");}
    }

    public static Bitmap Tajikistan_20x20
    {
      get { return Resource("Tajikistan_20x20.png");}
    }

    public static Bitmap Tamazight_20x20 { get { return Resource("Tamazight_20x20.png"); } }

    /// <summary>
    /// Reads Tatar_20x20.png, another independent decode with no shared state.
    /// </summary>
    public static Bitmap Tatar_20x20 { get {return Resource("Tatar_20x20.png");} }

    public static Bitmap Thailand_20x20
    {
      get { return Resource("Thailand_20x20.png");}
    }

    public static Bitmap Tibet_20x20 { get {return Resource("Tibet_20x20.png");} }

    public static Bitmap Trinidad_20x20 { get { return Resource("Trinidad_20x20.png"); } }

    public static Bitmap Tunisia_20x20
    {
      get { return Resource("Tunisia_20x20.png");}
    }

    public static Bitmap Turkey_20x20 { get { return Resource("Turkey_20x20.png");} }

    public static Bitmap Turkmenistan_20x20
    {
      get { return Resource("Turkmenistan_20x20.png");}
    }

    /// <summary>
    /// UK and the following USA use upper-case names, and the lookup needs that exact case.
    /// </summary>
    public static Bitmap UK_20x20 { get { return Resource("UK_20x20.png");} }

    public static Bitmap USA_20x20 { get {return Resource("USA_20x20.png");} }

    public static Bitmap Ukraine_20x20 { get {return Resource("Ukraine_20x20.png");} }

    public static Bitmap UnitedArabEmirates_20x20
    {
      get { return Resource("UnitedArabEmirates_20x20.png");}
    }

    public static Bitmap Uruguay_20x20 { get {return Resource("Uruguay_20x20.png");} }

    public static Bitmap Uyghur_20x20 { get {return Resource("Uyghur_20x20.png");} }

    public static Bitmap Uzbekistan_20x20
    {
      get { return Resource("Uzbekistan_20x20.png");}
    }

    public static Bitmap Venezuela_20x20 { get {return Resource("Venezuela_20x20.png");} }

    public static Bitmap Vietnam_20x20 { get {return Resource("Vietnam_20x20.png");} }

    /// <summary>
    /// Wallon_20x20.png is looked up exactly as spelled.
    /// </summary>
    public static Bitmap Wallon_20x20 { get {return Resource("Wallon_20x20.png");} }

    public static Bitmap Welsh_20x20 { get {return Resource("Welsh_20x20.png");} }

    public static Bitmap Yemen_20x20 { get { return Resource("Yemen_20x20.png");} }

    /// <summary>
    /// To add a flag, embed a PNG whose manifest name is the Grasshopper.Images.CultureFlags.
    /// prefix plus the file name, and add a getter that passes that file name.
    /// </summary>
    public static Bitmap Zimbabwe_20x20 { get { return Resource("Zimbabwe_20x20.png"); } }
  }
}
