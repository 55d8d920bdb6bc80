using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;

using GH_IO;
using GH_IO.Serialization;

using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;

namespace Grasshopper.GUI
{
  /// <summary>
  /// GH_CustomButtonRunCode can be plugged into GH_CustomButton instances in order to
  /// customize evaluation behaviour (the code that runs when the button is actually pressed).
  /// </summary>
  public abstract class GH_CustomButtonRunCode
  {
    protected GH_CustomButtonRunCode() { }
  }

  /// <summary>
  /// GH_CustomButtonRequireFilter objects can be plugged into GH_CustomButton instances
  /// in order to customize the enabling/disabling of the button.
  /// This will determine when the button appears grayed out and can not be clicked.
  /// </summary>
  public abstract class GH_CustomButtonRequireFilter
  {
    protected GH_CustomButtonRequireFilter() { }
  }

  /// <summary>
  /// Describes a user-defined button with its run and requirement settings.
  /// </summary>
  public class GH_CustomButton : GH_ISerializable
  {
    #region Fields
    private string m_name;
    private string m_description;
    private Bitmap m_icon;
    private string m_runCode;
    private string m_requireCode;
    private bool m_useRequireCode;
    private bool m_requireDocument;
    private bool m_requireObjects;
    private bool m_requireSelection;
    private GH_CustomButtonRunCode m_runCodeInstance = null;
    private GH_CustomButtonRequireFilter m_requireCodeInstance = null;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the name of the button.
    /// </summary>
    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    /// <summary>
    /// Gets or sets the description of the button.
    /// </summary>
    public string Description
    {
      get { return m_description; }
      set { m_description = value; }
    }

    /// <summary>
    /// Gets or sets the button icon. The default value is taken from Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24.
    /// </summary>
    public Bitmap Icon
    {
      // A null icon shows the stock unknown-object image, but Write stores an icon only if one was
      // set.
      get { return m_icon != null ? m_icon : Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24; }
      set { m_icon = value; }
    }

    /// <summary>
    /// Gets or sets the Run code.
    /// </summary>
    public string RunCode
    {
      get { return m_runCode; }
      set
      {
        // Assigning an equal text keeps the cached instance; any change drops it so it is built
        // again from the new code.
        if (string.Compare(m_runCode, value) == 0)
          return;

        m_runCode = value;

        m_runCodeInstance = null;
      }
    }
    /// <summary>
    /// Gets or sets the buttons requirement code.
    /// </summary>
    public string RequireCode
    {
      get { return m_requireCode; }
      set
      {
        if (string.Compare(m_requireCode, value) == 0)
          return;

        m_requireCode = value;
        // Any change to the requirement text invalidates the cached filter the same way.
        m_requireCodeInstance = null;
      }
    }

    /// <summary>
    /// Gets or sets whether or not to use the RequireCode property.
    /// </summary>
    public bool UseCustomRequirementCode
    {
      get { return m_useRequireCode; }
      set { m_useRequireCode = value; }
    }

    /// <summary>
    /// Gets or sets whether the button requires a valid document context to be clickable.
    /// </summary>
    public bool RequireDocument
    {
      get { return m_requireDocument; }
      set { m_requireDocument = value; }
    }

    /// <summary>
    /// Gets or sets whether the button requires objects to be present in the Document context.
    /// </summary>
    public bool RequireObjects
    {
      get { return m_requireObjects; }
      set { m_requireObjects = value; }
    }

    /// <summary>
    /// Gets or sets whether the button requires Selected objects to be present in the Document context.
    /// </summary>
    public bool RequireSelection
    {
      get { return m_requireSelection; }
      set { m_requireSelection = value; }
    }

    /// <summary>Gets the run code instance of the button.</summary>
    public GH_CustomButtonRunCode RunCodeInstance
    {
      get
      {
        if (m_runCodeInstance == null && m_runCode != null)
        {
        }

        return m_runCodeInstance;
      }
    }

    /// <summary>Gets the require code instance of the button.</summary>
    public GH_CustomButtonRequireFilter RequireCodeInstance
    {
      get
      {
        if (m_requireCodeInstance == null && m_requireCode != null)
        {
        }

        return m_requireCodeInstance;
      }
    }
    #endregion

    #region IO methods
    public bool Write(GH_IWriter writer)
    {
      writer.SetString("Name", Name);
      writer.SetString("Description", Description);
      writer.SetString("RunCode", RunCode);
      writer.SetString("RequireCode", RequireCode);
      writer.SetBoolean("UseRequireCode", UseCustomRequirementCode);

      writer.SetBoolean("RequireDocument", RequireDocument);
      writer.SetBoolean("RequireObjects", RequireObjects);
      writer.SetBoolean("RequireSelection", RequireSelection);

      if (m_icon != null)
        writer.SetDrawingBitmap("Icon", this.Icon);

      return true;
    }
    /// <summary>
    /// Properties are set through their setters, so reading changed code also clears cached
    /// instances; no stored icon resets it to the default.
    /// </summary>
    public bool Read(GH_IReader reader)
    {
      Name = reader.GetString("Name");
      Description = reader.GetString("Description");
      RunCode = reader.GetString("RunCode");
      RequireCode = reader.GetString("RequireCode");
      UseCustomRequirementCode = reader.GetBoolean("UseRequireCode");

      RequireDocument = reader.GetBoolean("RequireDocument");
      RequireObjects = reader.GetBoolean("RequireObjects");
      RequireSelection = reader.GetBoolean("RequireSelection");

      if (reader.ItemExists("Icon"))
        this.Icon = reader.GetDrawingBitmap("Icon");
      else
        this.Icon = null;

      return true;
    }
    #endregion
  }
}
