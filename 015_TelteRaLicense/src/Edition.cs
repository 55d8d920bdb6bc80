namespace TelteRa.License
{
  /// <summary>
  /// The edition of a key; a key stores it in 5 bits, so every value stays below 32.
  /// </summary>
  public enum Edition
  {
    Undefined = 0,
    Commercial = 1,
    CommercialIgnoreOS = 2,
    Corporate = 3,
    CorporateNeverLocked = 4,
    Educational = 5,
    Eval = 6,
    Lab = 7,
    LabWithZoo = 8,
    NFR = 9,
    NFRLab = 10,
    Beta = 11,
    BetaLab = 12,
    Preview = 13,
    RolandDGA = 14,
    Count = 15,
  }
}
