/*
 * Document object that ties solver settings to one fitness source and a list of gene sources, all
 * recorded only as Guids. Output and Inputs expose these links for other code to fill in, and
 * IsInput checks membership. DisplayEditor opens an editor form bound to this object. Write and
 * Read round-trip the Guids and the solver settings, which are stored as UTF-8 bytes of their
 * serialised string.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Rhino.Geometry;
using Rhino.Runtime;
using Rhino.Display;
using Rhino.Render;
using Rhino.Geometry.Collections;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;

namespace GalapagosComponents
{
  public class GalapagosObject : GH_DocumentObject
  {
    Galapagos.Solvers.GP_SolverSettings m_settings;

    /// <summary>
    /// Guid of the fitness source; it is Guid.Empty after Read when nothing is stored.
    /// </summary>
    Guid m_out;
    /// <summary>
    /// Gene source Guids in order. Inputs returns this same list, so callers edit it in place, and
    /// duplicates are not prevented.
    /// </summary>
    List<Guid> m_in = new List<Guid>();

    public GalapagosObject()
      : base("Galapagos", "Galapagos", "Interface with Galapagos evolutionary solver", "Params", "Util")
    {
      // This flag is static, so setting it affects the solver GUI as a whole, not just this
      // object.
      Galapagos.GUI.GP_GUI.UseBogusDataInGUI = false;
      m_settings = Galapagos.Solvers.GP_SolverSettings.Default;
    }

    public override void CreateAttributes()
    {
      m_attributes = new GalapagosObjectAttributes(this);
    }

    #region properties


    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.senary;
      }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{E6DD2904-14BC-455b-8376-948BF2E3A7BC}");
      }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return GalapagosComponents.Resources.Galapagos_24x24;
      }
    }

    public Galapagos.Solvers.GP_SolverSettings Settings
    {
      get
      {
        return m_settings;
      }
      set
      {
        m_settings = value;
      }
    }

    public Guid Output
    {
      get
      {
        return m_out;
      }
      set
      {
        m_out = value;
      }
    }

    public bool IsInput(Guid id)
    {
      return this.Inputs.Contains(id);
    }
    public List<Guid> Inputs
    {
      get
      {
        return m_in;
      }
    }
    #endregion

    /// <summary>
    /// Shows the form without blocking, owned by the document editor window, so this method returns
    /// immediately.
    /// </summary>
    public void DisplayEditor()
    {
      GalapagosEditor form = new GalapagosEditor();
      form.SetOwner(this);
      GH_EtoUtil.CenterFormOnCursor(form, true);

      form.Owner = Instances.EtoDocumentEditor;
      form.Show();
    }

    #region serialisation
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      GH_IO.Serialization.GH_IWriter chunk = writer.CreateChunk("GalapagosData");

      chunk.SetGuid("fitness", this.m_out);

      chunk.SetInt32("gene_count", this.m_in.Count);
      for (int i = 0; i < this.m_in.Count; i++)
        chunk.SetGuid("gene", i, m_in[i]);

      // Settings are saved only when present and when they serialise to a non-empty string;
      // otherwise Read uses the defaults.
      if (this.Settings != null)
      {
        var state = Settings.Serialize();
        if (!string.IsNullOrEmpty(state))
        {
          UTF8Encoding encoding = new UTF8Encoding();
          var result = encoding.GetBytes(state);
          chunk.SetByteArray("solver_settings", result);
        }
      }

      return base.Write(writer);
    }

    /// <summary>
    /// Links are cleared first, so a missing chunk leaves an empty fitness Guid and no genes, while
    /// the current settings are left unchanged.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      this.m_out = Guid.Empty;
      this.m_in.Clear();

      GH_IO.Serialization.GH_IReader chunk = reader.FindChunk("GalapagosData");
      if (chunk != null)
      {
        this.m_out = chunk.GetGuid("fitness");

        int count = 0;
        count = chunk.GetInt32("gene_count");
        for (int i = 0; i < count; i++)
          this.m_in.Add(chunk.GetGuid("gene", i));

        m_settings = Galapagos.Solvers.GP_SolverSettings.Default;
        if (chunk.ItemExists("solver_settings"))
        {
          var bytes = chunk.GetByteArray("solver_settings");
          UTF8Encoding encoding = new UTF8Encoding();
          var state = encoding.GetString(bytes);

          if (!string.IsNullOrEmpty(state))
            m_settings.Deserialize(state);

          // If the restored settings hold no coupling entries, the default ones are copied in.
          if (m_settings.GA_Coupling.Count() == 0)
            m_settings.GA_Coupling.AddRange(Galapagos.Solvers.GP_SolverSettings.Default.GA_Coupling);
        }
      }

      return base.Read(reader);
    }
    #endregion
  }
}
