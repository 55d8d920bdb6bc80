using System.Text;

namespace TelteRa.License
{
  /// <summary>
  /// Cyclic redundancy checks: CRC-16 (CCITT polynomial 0x1021) and CRC-32 (polynomial 0x04C11DB7,
  /// reflected). Strings are taken as their ASCII bytes.
  /// </summary>
  public static class CRC
  {
    public static ushort CRC16(string data)
    {
      return CRC16(0, Encoding.ASCII.GetBytes(data ?? string.Empty));
    }

    public static ushort CRC16(ushort seed, byte[] data)
    {
      int crc = seed;
      foreach (byte b in data)
      {
        crc ^= b << 8;
        for (int i = 0; i < 8; i++)
          crc = (crc & 0x8000) != 0 ? (crc << 1) ^ 0x1021 : crc << 1;
        crc &= 0xFFFF;
      }
      return (ushort)crc;
    }

    public static uint CRC32(string data)
    {
      uint crc = 0xFFFFFFFF;
      foreach (byte b in Encoding.ASCII.GetBytes(data ?? string.Empty))
      {
        crc ^= b;
        for (int i = 0; i < 8; i++)
          crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
      }
      return ~crc;
    }
  }
}
