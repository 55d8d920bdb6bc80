namespace TelteRa.License
{
  public class Logging
  {
    public Logging()
    {
    }
  }
}
