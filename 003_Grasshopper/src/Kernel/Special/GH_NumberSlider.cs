using System;
using System.Globalization;
using System.Windows.Forms;

using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Number slider: a floating parameter whose single output value is set by dragging a slider
  /// between a lower and an upper limit. An optional expression (in x) transforms the output.
  /// </summary>
  public class GH_NumberSlider : GH_Param<GH_Number>, IGH_StateAwareObject, IGH_InitCodeAware
  {
    #region Fields
    private readonly GH_SliderBase m_slider;
    private decimal m_currentValue;
    private string m_expression = string.Empty;
    #endregion

    #region Constructors
    /// <summary>
    /// Instantiate a new GH_NumberSlider, 0 to 1 with three decimals and the value 0.25.
    /// </summary>
    public GH_NumberSlider()
      : base(new GH_InstanceDescription("Number Slider", string.Empty, "Numeric slider for single values", "Params", "Input"))
    {
      m_slider = new GH_SliderBase();
      m_slider.RaiseEvents = false;
      m_slider.Minimum = 0.0M;
      m_slider.Maximum = 1.0M;
      m_slider.DecimalPlaces = 3;
      m_slider.Type = GH_SliderAccuracy.Float;
      m_slider.Value = 0.25M;
      m_slider.RaiseEvents = true;
      m_currentValue = m_slider.Value;
      m_slider.ValueChanged += InternalSliderValueChanged;
    }
    #endregion

    /// <summary>
    /// The ID of the number slider object type.
    /// </summary>
    public static Guid SliderGuid
    {
      get { return new Guid("{5E0B22AB-F3AA-4cc2-8329-7E548BB9A58B}"); }
    }
    public override Guid ComponentGuid
    {
      get { return SliderGuid; }
    }

    public override void CreateAttributes()
    {
      m_attributes = new GH_NumberSliderAttributes(this);
    }

    #region Properties
    /// <summary>
    /// Gets the slider control associated with this object.
    /// </summary>
    public GH_SliderBase Slider
    {
      get { return m_slider; }
    }
    public override GH_ParamKind Kind
    {
      get { return GH_ParamKind.floating; }
    }
    public override GH_ParamData DataType
    {
      get { return GH_ParamData.local; }
    }
    public override string TypeName
    {
      get { return "Number"; }
    }

    /// <summary>
    /// Gets or sets the expression (in x, the slider value) that transforms the output.
    /// An empty expression outputs the slider value itself.
    /// </summary>
    public string Expression
    {
      get { return m_expression; }
      set { m_expression = value ?? string.Empty; }
    }
    /// <summary>
    /// Gets whether an expression is set.
    /// </summary>
    public bool IsExpression
    {
      get { return !string.IsNullOrWhiteSpace(m_expression); }
    }

    /// <summary>
    /// An empty nickname falls back to the recipients' name, but only when every recipient shares
    /// one name, compared without regard to case. If there are no recipients or the names differ,
    /// the result is an empty string.
    /// </summary>
    public string ImpliedNickName
    {
      get
      {
        if (NickName.Length > 0) return NickName;
        if (Recipients.Count == 0) return string.Empty;

        string foundName = Recipients[0].Name;
        for (int i = 1; i < Recipients.Count; i++)
        {
          if (!Recipients[i].Name.Equals(foundName, StringComparison.OrdinalIgnoreCase))
            return string.Empty;
        }
        return foundName;
      }
    }

    /// <summary>
    /// The value difference between two neighbouring positions of the slider: one for integers,
    /// two for even and odd values, 10^-DecimalPlaces for floats.
    /// </summary>
    private decimal TickSize
    {
      get
      {
        switch (m_slider.Type)
        {
          case GH_SliderAccuracy.Integer: return 1.0M;
          case GH_SliderAccuracy.Even:
          case GH_SliderAccuracy.Odd: return 2.0M;
          default:
            decimal step = 1.0M;
            for (int i = 0; i < m_slider.DecimalPlaces; i++) step /= 10.0M;
            return step;
        }
      }
    }
    /// <summary>
    /// Gets the number of steps between the lower and the upper limit.
    /// </summary>
    public int TickCount
    {
      get { return Convert.ToInt32(Math.Floor((m_slider.Maximum - m_slider.Minimum) / TickSize)); }
    }
    /// <summary>
    /// Gets or sets the slider value as a step index, 0 at the lower limit and TickCount at the upper.
    /// </summary>
    public int TickValue
    {
      get { return Convert.ToInt32(Math.Round((m_slider.Value - m_slider.Minimum) / TickSize)); }
      set
      {
        int tick = Math.Max(0, Math.Min(TickCount, value));
        m_slider.Value = m_slider.Minimum + tick * TickSize;
      }
    }
    #endregion

    #region Events
    void InternalSliderValueChanged(object sender, GH_SliderEventArgs e)
    {
      // Only update when the new value is different
      if (m_currentValue == e.Value)
        return;

      m_currentValue = e.Value;
      ExpireSolution(true);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Takes over the slider value as the current value, after it was set with events off.
    /// </summary>
    public void ResetCurrentValue()
    {
      m_currentValue = m_slider.Value;
    }
    /// <summary>
    /// Sets the slider value if it lies within the limits, recording an undo event.
    /// Returns false and changes nothing for a value outside the limits.
    /// </summary>
    public bool TrySetSliderValue(decimal value)
    {
      if (value < m_slider.Minimum || value > m_slider.Maximum)
        return false;

      RecordUndoEvent("Slider Value");
      m_slider.Value = value;
      return true;
    }
    /// <summary>
    /// Shows the slider settings dialog.
    /// </summary>
    public void PopupEditor()
    {
      GH_NumberSliderPopup dlg = new GH_NumberSliderPopup();
      GH_EtoUtil.CenterFormOnCursor(dlg, true);
      dlg.Setup(this);

      if (dlg.ShowModal(Instances.EtoDocumentEditor))
      {
        Attributes.ExpireLayout();
        ExpireSolution(true);
      }
    }

    /// <summary>
    /// Recognises slider notation in text: lower&lt;value&lt;upper, or lower&lt;upper (value left null).
    /// Each part must evaluate to a number. Returns false for any other text.
    /// </summary>
    public static bool HarvestRange(string text, ref string lower, ref string value, ref string upper)
    {
      if (string.IsNullOrWhiteSpace(text)) return false;
      string[] parts = text.Split('<');
      if (parts.Length < 2 || parts.Length > 3) return false;

      foreach (string part in parts)
      {
        if (string.IsNullOrWhiteSpace(part)) return false;
        GH_Variant variant = GH_Convert.ParseExpression(part.Trim(), true);
        if (variant == null || !variant.IsNumeric) return false;
      }

      lower = parts[0].Trim();
      if (parts.Length == 3)
      {
        value = parts[1].Trim();
        upper = parts[2].Trim();
      }
      else
      {
        value = null;
        upper = parts[1].Trim();
      }
      return true;
    }
    /// <summary>
    /// Sets up the slider from text: slider notation (see HarvestRange) sets the limits and value,
    /// a single number sets the value and widens the limits to include it.
    /// </summary>
    public void SetInitCode(string code)
    {
      try
      {
        string lower = null, value = null, upper = null;
        m_slider.RaiseEvents = false;
        if (HarvestRange(code, ref lower, ref value, ref upper))
        {
          decimal min = Convert.ToDecimal(GH_Convert.ParseExpression(lower, true)._Double);
          decimal max = Convert.ToDecimal(GH_Convert.ParseExpression(upper, true)._Double);
          decimal val = value == null ? min : Convert.ToDecimal(GH_Convert.ParseExpression(value, true)._Double);
          m_slider.DecimalPlaces = Math.Max(Decimals(lower), Math.Max(Decimals(upper), Decimals(value)));
          m_slider.Minimum = Math.Min(min, max);
          m_slider.Maximum = Math.Max(min, max);
          m_slider.Value = val;
        }
        else
        {
          GH_Variant variant = GH_Convert.ParseExpression(code, true);
          if (variant != null && variant.IsNumeric)
          {
            decimal val = Convert.ToDecimal(variant._Double);
            if (val < m_slider.Minimum) m_slider.Minimum = val;
            if (val > m_slider.Maximum) m_slider.Maximum = val;
            m_slider.Value = val;
          }
        }
        m_slider.FixDomain();
        m_slider.FixValue();
      }
      catch (Exception)
      {
      }
      finally
      {
        m_slider.RaiseEvents = true;
      }

      m_currentValue = m_slider.Value;
    }
    /// <summary>
    /// The number of digits after the decimal point in a number written as text.
    /// </summary>
    private static int Decimals(string text)
    {
      if (string.IsNullOrEmpty(text)) return 0;
      int dot = text.IndexOf('.');
      if (dot < 0) return 0;
      int count = 0;
      for (int i = dot + 1; i < text.Length && char.IsDigit(text[i]); i++) count++;
      return count;
    }

    /// <summary>
    /// The output always holds exactly one number: the slider value, passed through the expression
    /// when there is one.
    /// </summary>
    protected override void CollectVolatileData_Custom()
    {
      m_data.Clear();
      double value = (double)m_slider.Value;

      if (IsExpression)
      {
        try
        {
          GH_ExpressionParser parser = new GH_ExpressionParser(false);
          parser.CacheSymbols(m_expression);
          parser.AddVariable("x", m_slider.Value);
          GH_Variant result = parser.Evaluate();
          if (result == null || !result.IsNumeric)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Slider expression did not evaluate to a number");
            return;
          }
          value = result._Double;
        }
        catch (Exception ex)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Slider expression failed: " + ex.Message);
          return;
        }
      }

      m_data.Append(new GH_Number(value));
    }
    #endregion

    #region UI
    public override bool IconCapableUI
    {
      get { return false; }
    }
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_NumberSlider_24x24; }
    }
    public override string InstanceDescription
    {
      get { return m_slider.Value.ToString(CultureInfo.InvariantCulture); }
    }
    #endregion

    #region I/O
    private void WriteSlider(GH_IWriter chunk)
    {
      chunk.SetDecimal("Min", m_slider.Minimum);
      chunk.SetDecimal("Max", m_slider.Maximum);
      chunk.SetDecimal("Value", m_slider.Value);
      chunk.SetInt32("Digits", m_slider.DecimalPlaces);
      chunk.SetInt32("Interval", (int)m_slider.Type);
      chunk.SetInt32("GripDisplay", (int)m_slider.GripDisplay);
      if (IsExpression)
        chunk.SetString("Expression", m_expression);
    }
    private void ReadSlider(GH_IReader chunk)
    {
      m_slider.RaiseEvents = false;
      m_slider.Minimum = chunk.GetDecimal("Min");
      m_slider.Maximum = chunk.GetDecimal("Max");
      m_slider.DecimalPlaces = chunk.GetInt32("Digits");
      m_slider.Type = (GH_SliderAccuracy)chunk.GetInt32("Interval");
      int grip = (int)m_slider.GripDisplay;
      if (chunk.TryGetInt32("GripDisplay", ref grip))
        m_slider.GripDisplay = (GH_SliderGripDisplay)grip;
      m_slider.Value = chunk.GetDecimal("Value");
      m_slider.RaiseEvents = true;

      m_expression = string.Empty;
      if (chunk.ItemExists("Expression"))
        m_expression = chunk.GetString("Expression");

      // This keeps the reloaded value from counting as a change the next time an event fires.
      m_currentValue = m_slider.Value;
    }

    public override bool Write(GH_IWriter writer)
    {
      WriteSlider(writer.CreateChunk("Slider"));
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      if (!base.Read(reader))
        return false;

      GH_IReader chunk = reader.FindChunk("Slider");
      if (chunk == null)
      {
        reader.AddMessage("Slider property chunk is missing, archive is corrupt.", GH_IO.Serialization.GH_Message_Type.error);
        return false;
      }
      ReadSlider(chunk);
      return true;
    }
    #endregion

    #region IGH_StateAwareObject Members
    public string SaveState()
    {
      GH_LooseChunk chunk = new GH_LooseChunk("slider");
      WriteSlider(chunk);
      return chunk.Serialize_Xml();
    }
    public void LoadState(string state)
    {
      try
      {
        GH_LooseChunk chunk = new GH_LooseChunk("slider");
        chunk.Deserialize_Xml(state);
        ReadSlider(chunk);
      }
      catch (Exception)
      {
        return;
      }
      ExpireSolution(false);
    }
    #endregion
  }
}
