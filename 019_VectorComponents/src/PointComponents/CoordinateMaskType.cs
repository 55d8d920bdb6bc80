/*
 * Wraps a CoordinateMask value as Grasshopper data so masks can flow between components, be
 * converted from numbers or text, and be stored in files. CastFrom accepts the mask itself, an
 * integer, or a string whose letters x, y and z give the axes and their order. CastTo hands the
 * value back as the mask or as an int. Write saves the value's integer under one key. Read also
 * accepts an older key that uses a different numbering.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.PointComponents
{
  public class CoordinateMaskType : GH_Goo<CoordinateMask>
  {

    #region constructors
    public CoordinateMaskType()
    {
    }
    public CoordinateMaskType(CoordinateMask value)
    {
      Value = value;
    }
    /// <summary>
    /// Copy constructor used by Duplicate.
    /// </summary>
    public CoordinateMaskType(CoordinateMaskType other)
    {
      m_value = other.m_value;
    }
    public override IGH_Goo Duplicate()
    {
      return new CoordinateMaskType(this);
    }
    #endregion
    #region info
    /// <summary>
    /// Any value other than Unset counts as valid. The text path in CastFrom relies on this for its
    /// return value.
    /// </summary>
    public override bool IsValid
    {
      get { return m_value != CoordinateMask.Unset; }
    }

    public override string TypeDescription
    {
      get { return "A mask for point coordinates"; }
    }

    public override string TypeName
    {
      get { return "Coordinate Mask"; }
    }

    public override string ToString()
    {
      return m_value.ToString();
    }
    #endregion
    #region casting
    public override bool CastTo<Q>(out Q target)
    {
      if (typeof(Q).IsAssignableFrom(typeof(CoordinateMask)))
      {
        object val = m_value;
        target = (Q)val;
        return true;
      }
      // Also serves requests for int, giving the mask's numeric value.
      if(typeof(Q).IsAssignableFrom(typeof(int)))
      {
        object val = m_value;
        target = (Q)val;
        return true;
      }
      target = default(Q);
      return false;
    }

    public override bool CastFrom(object source)
    {
      if (source == null) return false;
      if(source is CoordinateMask)
      {
        m_value = (CoordinateMask)source;
        return true;
      }

      // A source that converts to an integer takes this path first. The letter parsing below runs
      // only for sources that do not.
      int val = 4;
      if(GH_Convert.ToInt32(source, ref val, GH_Conversion.Both))
      {
        try
        {
          m_value = (CoordinateMask)val;
          return true;
        }
        catch (Exception)
        {
        }
      }

      string s = null;
      if (GH_Convert.ToString_Primary(source, ref s))
      {
        // Cleared first, so a rejected string leaves the value Unset.
        m_value = CoordinateMask.Unset;
        int x = -1, y = -1, z = -1;
        // Records the position of each axis letter, ignoring case and any other characters. A
        // second occurrence of the same letter rejects the whole string. Example: "z, x" sets z =
        // 0 and x = 3.
        for(int i = 0; i < s.Length; i++)
        {
          if(s[i] == 'x' || s[i] == 'X')
          {
            //already seen X...
            if (x >= 0) return false;
            x = i;
          }
          else if(s[i] == 'y' || s[i] == 'Y')
          {
            if (y >= 0) return false;
            y = i;
          }
          else if(s[i] == 'z' || s[i] == 'Z')
          {
            if (z >= 0) return false;
            z = i;
          }
          else { }
        }
        // Missing letters are left out, and the remaining axes keep their order in the text. So
        // "z, x" gives ZX, and "Y X Z" gives YXZ.
        if(x < 0)
        {
          if(y < 0)
          {
            if (z < 0)
            {
              m_value = CoordinateMask.Unset;
            }
            else
            {
              m_value = CoordinateMask.Z;
            }
          }
          else
          {
            if(z < 0)
            {
              m_value = CoordinateMask.Y;
            }
            else
            {
              if(y < z)
              {
                m_value = CoordinateMask.YZ;
              }
              else
              {
                m_value = CoordinateMask.ZY;
              }
            }
          }
        }
        else
        {
          if(y < 0)
          {
            if(z < 0)
            {
              m_value = CoordinateMask.X;
            }
            else
            {
              if(x < z)
              {
                m_value = CoordinateMask.XZ;
              }
              else
              {
                m_value = CoordinateMask.ZX;
              }
            }
          }
          else
          {
            if(z < 0)
            {
              if(x < y)
              {
                m_value = CoordinateMask.XY;
              }
              else
              {
                m_value = CoordinateMask.YX;
              }
            }
            else
            {
              if(x < y && y < z)
              {
                m_value = CoordinateMask.XYZ;
              }
              else if(x < z && z < y)
              {
                m_value = CoordinateMask.XZY;
              }
              else if(y < x && x < z)
              {
                m_value = CoordinateMask.YXZ;
              }
              else if(y < z && z < x)
              {
                m_value = CoordinateMask.YZX;
              }
              else if(z < x && x < y)
              {
                m_value = CoordinateMask.ZXY;
              }
              else if(z < y && y < x)
              {
                m_value = CoordinateMask.ZYX;
              }
            }
          }
        }

        // A string with none of the three letters leaves the value Unset and so returns false.
        return IsValid;
      }

      return false;
    }
    #endregion
    #region (de)serialization
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Written as the mask's integer under CMask; Read casts it straight back.
      writer.SetInt32("CMask", (int)m_value);
      return true;
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // The legacy Mask key is checked first, so it wins if both keys are present.
      if (reader.ItemExists("Mask"))
      {
        //backwards compatability
        int val = 0;
        // Legacy numbers map 1, 2 and 4 to X, Y and Z, and their sums 3, 5, 6 and 7 to XY, XZ, YZ
        // and XYZ. Any unlisted number leaves m_value unchanged.
        reader.TryGetInt32("Mask", ref val);
        //old hidden values
        switch (val)
        {
          case 0:
            m_value = CoordinateMask.Unset;
            break;
          case 1:
            m_value = CoordinateMask.X;
            break;
          case 2:
            m_value = CoordinateMask.Y;
            break;
          case 4:
            m_value = CoordinateMask.Z;
            break;
          case 3:
            m_value = CoordinateMask.XY;
            break;
          case 5:
            m_value = CoordinateMask.XZ;
            break;
          case 6:
            m_value = CoordinateMask.YZ;
            break;
          case 7:
            m_value = CoordinateMask.XYZ;
            break;
        }
      }
      else if(reader.ItemExists("CMask"))
      {
        int val = 0;
        reader.TryGetInt32("CMask", ref val);
        m_value = (CoordinateMask)val;
      }

      // Returns true even when neither key is found, leaving the current value in place.
      return true;
    }
    #endregion
  }

}
