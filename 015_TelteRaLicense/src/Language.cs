namespace TelteRa.License
{
  /// <summary>
  /// The language of a key; a key stores it in 5 bits, so every value stays below 32.
  /// </summary>
  public enum Language
  {
    Undefined = 0,
    English = 1,
    French = 2,
    Spanish = 3,
    German = 4,
    Italian = 5,
    Japanese = 6,
    ChineseTraditional = 7,
    ChineseSimplified = 8,
    Korean = 9,
    Czech = 10,
    European = 11,
    Asian = 12,
    Neutral = 13,
    Count = 14,
  }
}
