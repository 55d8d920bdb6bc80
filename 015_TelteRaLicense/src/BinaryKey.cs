using System;
using System.Collections.Generic;

namespace TelteRa.License
{
  public class LicenseField
  {
    public LicenseField(FieldName name, int start, int length)
    {
      Name = name;
      StartBit = start;
      Length = length;
    }
    public FieldName Name { get; set; }
    public int StartBit { get; set; }
    public int Length { get; set; }
  }

  class BinaryKey
  {
    const int MAX_DATA_BITS = 100;
    bool[] m_bits = new bool[MAX_DATA_BITS];
    List<LicenseField> m_fields = new List<LicenseField>();
    
    public BinaryKey(int implementationVersion)
    {
      Reset();
      SetupFields(implementationVersion);
    }
    
    public void SetImplementationVersion(int implementationVersion)
    {
      SetupFields(implementationVersion);
    }
    
    private void SetupFields(int implementationVersion)
    {
      int index = 0;
      m_fields.Clear();

      index = AddField(FieldName.ImplementationVersion, index, 3);
      index = AddField(FieldName.Product, index, 4);
      index = AddField(FieldName.Version, index, 8);
      index = AddField(FieldName.RequiresValidation, index, 1);
      index = AddField(FieldName.Locked, index, 1);
      index = AddField(FieldName.Upgrade, index, 1);
      index = AddField(FieldName.Edition, index, 5);
      index = AddField(FieldName.Language, index, 5);
      index = AddField(FieldName.ExpirationMethod, index, 3);
      index = AddField(FieldName.ExpirationCounter, index, 9);
      index = AddField(FieldName.SequenceNumber, index, 20);
      index = AddField(FieldName.Fingerprint, index, 16);
      index = AddField(FieldName.VendorId, index, 4);
      index = AddField(FieldName.LicenseCount, index, 4);

      if (implementationVersion <= 5)
        index = AddField(FieldName.Reserved, index, 12);
      else
      {
        index = AddField(FieldName.ExpirationCounterDays, index, 5);
        index = AddField(FieldName.Reserved, index, 7);
      }

      index = AddField(FieldName.Checksum, index, 4);
    }
    int AddField(FieldName name, int start, int length)
    {
      m_fields.Add(new LicenseField(name, start, length));
      return start + length;
    }



    public void Reset()
    {
      for (int i = 0; i < MAX_DATA_BITS; i++)
      {
        m_bits[i] = false;
      }
    }

    public void Set(FieldName fieldName, bool value)
    {
      Set(fieldName, value ? 1 : 0);
    }
    public void Set(FieldName fieldName, int value)
    {
      foreach(var field in m_fields)
      {
        if( field.Name == fieldName )
        {
          Set(field.StartBit, field.Length, value);
          return;
        }
      }
      throw new IndexOutOfRangeException();
    }
    public bool GetBool(FieldName fieldName)
    {
      return (Get(fieldName)) == 1 ? true : false;
    }

    public int Get(FieldName fieldName)
    {
      foreach (var field in m_fields)
      {
        if (field.Name == fieldName)
        {
          return GetInt(field.StartBit, field.Length);
        }
      }
      throw new IndexOutOfRangeException();
    }
    public void Set(int start, int count, int value)
    {
      if (start < 0)
        throw new IndexOutOfRangeException();
      if (count < 1)
        throw new IndexOutOfRangeException();
      if (value < 0)
        throw new IndexOutOfRangeException();
      if (start > MAX_DATA_BITS)
        throw new IndexOutOfRangeException();
      if (start + count > MAX_DATA_BITS)
        throw new IndexOutOfRangeException();

      int k = 0;                      // k calculates the position in our data
      int shift = 0;
      for (int i = 0; i < count; i++)
      {
        shift = count - i - 1;
        k = start + i;
        int c = (value >> shift) & 1;
        m_bits[k] = (c == 1) ? true : false;
      }

    }
    public int GetInt(int start, int count)
    {
      int v = 0;                      // the number we are getting
      if (start > MAX_DATA_BITS || start + count > MAX_DATA_BITS)
        throw new IndexOutOfRangeException();

      int count_pos = 0;              // calculates shift
      int v_pos = 0;                  // position in our number;
      int k = 0;                      // k calculates the position in our data
      for (count_pos = 0; count_pos < count; count_pos++)
      {
        v_pos = (count - count_pos - 1);
        k = start + count_pos;
        int i = (m_bits[k] ? 1 : 0);
        int c = i << v_pos;

        v = v | c;
      }
      return v;
    }


    public ushort CalculateChecksum(int implementationVersion)
    {
      byte[] checksum_data = new byte[95];
      int k;
      for (k = 0; k < 95; k++)
      {
        checksum_data[k] = (m_bits[k] ? (byte)1 : (byte)0);
      }

      ushort crc = CRC.CRC16(0, checksum_data);
      if (implementationVersion >= 5)
        crc++;


      crc = (ushort)(crc % 15);
      // NOTE WELL -- THIS FUNCTION DOES NOT SET THE CHECKSUM -- IT RETURNS THE CHECKSUM
      return crc;
    }

    private void BitSwap(int a, int b)
    {
      if (a > MAX_DATA_BITS || b > MAX_DATA_BITS)
        return;

      bool c = m_bits[b];
      m_bits[b] = m_bits[a];
      m_bits[a] = c;
    }

    public void Scramble()
    {
      BitSwap(4, 12);
      BitSwap(5, 50);
      BitSwap(6, 71);
      BitSwap(7, 42);
      BitSwap(8, 45);
      BitSwap(9, 85);
      BitSwap(10, 86);
      BitSwap(11, 73);
      BitSwap(13, 24);
      BitSwap(14, 39);
      BitSwap(15, 36);
      BitSwap(16, 21);
      BitSwap(17, 80);
      BitSwap(18, 52);
      BitSwap(19, 44);
      BitSwap(20, 67);
      BitSwap(22, 53);
      BitSwap(23, 83);
      BitSwap(25, 29);
      BitSwap(26, 48);
      BitSwap(27, 58);
      BitSwap(28, 82);
      BitSwap(30, 51);
      BitSwap(31, 62);
      BitSwap(32, 77);
      BitSwap(33, 61);
      BitSwap(35, 78);
      BitSwap(37, 87);
      BitSwap(38, 95);
      BitSwap(40, 72);
      BitSwap(41, 59);
      BitSwap(43, 70);
      BitSwap(46, 56);
      BitSwap(49, 65);
      BitSwap(54, 81);
      BitSwap(57, 94);
      BitSwap(60, 3);
      BitSwap(63, 74);
      BitSwap(64, 93);
      BitSwap(66, 69);
      BitSwap(68, 91);
      BitSwap(75, 79);
      BitSwap(76, 90);
      BitSwap(88, 92);
      BitSwap(34, 47);
      BitSwap(55, 84);
    }
  }
}
