using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;

using GH_IO.Serialization;
using Rhino.Geometry;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.GUI.Canvas;

using Grasshopper.GUI;
using GH_IO.Types;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Represents a multidimensional slider.
  /// </summary>
  public class GH_MultiDimensionalSlider : GH_Param<Grasshopper.Kernel.Types.GH_Point>, IGH_StateAwareObject
  {
    #region members

    private GH_MDSliderMode m_mode;
    /// <summary>
    /// Value is stored in unit space, each coordinate meant to lie in 0 to 1; the intervals map it
    /// to output values.
    /// </summary>
    private Point3d m_value = new Point3d(0.5, 0.5, 0.5);

    private Interval m_x = new Interval(0, 1);
    private Interval m_y = new Interval(0, 1);
    private Interval m_z = new Interval(0, 1);

    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_MultiDimensionalSlider class.
    /// </summary>
    public GH_MultiDimensionalSlider()
      : base(new GH_InstanceDescription("MD Slider", "MD Slider", "A multidimensional slider", "Params", "Input"))
    {
    }

    #endregion 

    public override void CreateAttributes()
    {
      m_attributes = new GH_MultiDimensionalSliderAttributes(this);
    }

    #region properties

    /// <summary>
    /// Gets and sets the slider mode.
    /// </summary>
    public GH_MDSliderMode SliderMode
    {
      get { return m_mode; }
      set { m_mode = value; }
    }

    /// <summary>
    /// Gets and sets the slider value.
    /// </summary>
    public Point3d Value
    {
      get { return m_value; }
      set { m_value = value; }
    }

    /// <summary>
    /// Gets the X domain
    /// </summary>
    public Interval XInterval
    {
      get { return m_x; }
      set { m_x = value; }
    }

    /// <summary>
    /// Gets the Y domain
    /// </summary>
    public Interval YInterval
    {
      get { return m_y; }
      set { m_y = value; }
    }

    /// <summary>
    /// Gets the Z domain
    /// </summary>
    public Interval ZInterval
    {
      get { return m_z; }
      set { m_z = value; }
    }

    /// <summary>
    /// Gets the X (interval substituted) value.
    /// </summary>
    public double X
    {
      // With XInterval 10 to 20 and a stored X of 0.3, this returns 13.
      get { return m_x.ParameterAt(m_value.X); }
    }

    /// <summary>
    /// Gets the Y (interval substituted) value.
    /// </summary>
    public double Y
    {
      get { return m_y.ParameterAt(m_value.Y); }
    }

    /// <summary>
    /// Gets the Z (interval substituted) value.
    /// </summary>
    public double Z
    {
      get { return m_z.ParameterAt(m_value.Z); }
    }
    #endregion

    public override GH_ParamKind Kind
    {
      get { return GH_ParamKind.floating; }
    }

    public void DisplaySliderSettings()
    {
      GH_MDSliderDialog dlg = new GH_MDSliderDialog();
      GH_EtoUtil.CenterFormOnCursor(dlg, true);
      dlg.LoadSettings(this);

      var owner = Instances.EtoDocumentEditor;
      if (dlg.ShowModal(owner))
      {
        // Autosave and undo are recorded before the settings are applied, so undo restores the
        // previous settings.
        this.TriggerAutoSave();
        this.RecordUndoEvent("Slider Settings");

        dlg.SaveSettings(this);
        this.ExpireSolution(true);
      }
    }

    #region input/output methods

    protected override void CollectVolatileData_Custom()
    {
      m_data.Clear();

      // In 2D mode Z is always output as 0, whatever the stored Z or Z interval.
      if (SliderMode == GH_MDSliderMode._2d)
        m_data.Append(new GH_Point(new Point3d(X, Y, 0)), new GH_Path(0));
      else
        m_data.Append(new GH_Point(new Point3d(X, Y, Z)), new GH_Path(0));
    }

    #endregion

    #region user interface methods

    /// <summary>
    /// Gets the exposure of the component on Canvas, and thus its visibility on the
    /// UI as a whole. Sliders are shown as secondary objects, but also have a dropdown
    /// section for fiddling with the Slider settings.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary | GH_Exposure.dropdown;
      }
    }

    /// <summary>
    /// Gets an icon representation of the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.Res_ObjectIcons.Obj_MDSlider_24x24;
      }
    }

    /// <summary>
    /// Gets the GUID of this slider component.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{318DACD7-9073-4ede-B043-A0C132EB77E0}"); }
    }

    #endregion

    private bool WriteData(GH_IWriter writer)
    {
      writer.SetPoint3D("slider_value", new GH_Point3D(m_value.X, m_value.Y, m_value.Z));

      writer.SetInterval1D("x_domain", new GH_Interval1D(m_x.Min, m_x.Max));
      writer.SetInterval1D("y_domain", new GH_Interval1D(m_y.Min, m_y.Max));
      writer.SetInterval1D("z_domain", new GH_Interval1D(m_z.Min, m_z.Max));

      writer.SetInt32("SliderMode", (int)m_mode);

      return true;
    }
    private bool ReadData(GH_IReader reader)
    {
      var pt = reader.GetPoint3D("slider_value");
      m_value = new Point3d(pt.x, pt.y, pt.z);

      GH_Interval1D d_ivl;

      d_ivl = reader.GetInterval1D("x_domain");
      m_x = new Interval(d_ivl.a, d_ivl.b);

      d_ivl = reader.GetInterval1D("y_domain");
      m_y = new Interval(d_ivl.a, d_ivl.b);

      d_ivl = reader.GetInterval1D("z_domain");
      m_z = new Interval(d_ivl.a, d_ivl.b);

      // A missing SliderMode leaves the default 0; an unknown stored number matches neither case,
      // so the current mode is kept.
      int i_mode = 0;
      reader.TryGetInt32("SliderMode", ref i_mode);
      GH_MDSliderMode md_mode = (GH_MDSliderMode)i_mode;

      switch (md_mode)
      {
        case GH_MDSliderMode._2d:
          m_mode = GH_MDSliderMode._2d;
          break;

        case GH_MDSliderMode._3d:
          m_mode = GH_MDSliderMode._3d;
          break;
      }

      return true;
    }

    #region parameter IO
    /// <summary>
    /// Write this parameter to an archive.
    /// </summary>
    /// <param name="writer"></param>
    public override bool Write(GH_IWriter writer)
    {
      this.WriteData(writer);
      return base.Write(writer);
    }

    public override bool Read(GH_IReader reader)
    {
      // Slider data is read before the base data, the same order in which Write stores it.
      this.ReadData(reader);
      return base.Read(reader);
    }
    #endregion

    #region state aware object
    /// <summary>
    /// Serialise this object's state to a string.
    /// </summary>
    /// <returns></returns>
    public string SaveState()
    {
      GH_LooseChunk chunk = new GH_LooseChunk("MDSlider");
      WriteData(chunk);
      return chunk.Serialize_Xml();
    }

    /// <summary>
    /// Deserialise this object's state from a string. The string is usually produced
    /// by the SaveState function.
    /// </summary>
    /// <param name="state">State to deserialize.</param>
    public void LoadState(string state)
    {
      try
      {
        GH_LooseChunk chunk = new GH_LooseChunk("MDSlider");
        chunk.Deserialize_Xml(state);
        ReadData(chunk);
      }
      catch (Exception)
      {
        return;
      }
    }
    #endregion
  }
}
