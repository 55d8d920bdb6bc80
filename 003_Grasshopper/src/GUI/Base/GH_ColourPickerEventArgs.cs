using System;
using System.Drawing;

namespace Grasshopper.GUI.Base
{
  /// <summary>
  /// Provides a more rich event argument for colour picker events.
  /// </summary>
  public class GH_ColourPickerEventArgs : EventArgs
  {
    private GH_ColourPickerBase m_picker;
    private Color m_value;
    private Color m_original;
    private bool m_intermediate;

    /// <summary>
    /// Instances are created only within this assembly; consumers only read them.
    /// </summary>
    internal GH_ColourPickerEventArgs(GH_ColourPickerBase picker, Color value, Color original, bool intermediate)
    {
      m_picker = picker;
      m_value = value;
      m_original = original;
      m_intermediate = intermediate;
    }

    /// <summary>
    /// Gets a reference to the picker that raised this event.
    /// </summary>
    public GH_ColourPickerBase ColourPicker
    {
      get { return m_picker; }
    }

    /// <summary>
    /// Gets the new colour, this also equals ((GH_ColourPickerBase)sender).PickColour.
    /// </summary>
    public Color Colour
    {
      get { return m_value; }
    }

    /// <summary>
    /// Gets the original colour before this event took place.
    /// </summary>
    public Color Original
    {
      get { return m_original; }
    }

    /// <summary>
    /// Gets whether the colour is intermediate in nature
    /// (that is, the user is still tracking the final colour).
    /// </summary>
    public bool Intermediate
    {
      get { return m_intermediate; }
    }

  }
}
