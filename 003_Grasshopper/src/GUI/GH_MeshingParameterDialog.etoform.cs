/*
 * Event argument type that carries one Rhino MeshingParameters instance to handlers, stored as
 * given and exposed read-only.
 */
using System;
using System.Linq.Expressions;

using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Eto.Forms;
using Eto.Drawing;
using Grasshopper.GUI;

#pragma warning disable 1591

namespace Grasshopper.GUI
{
  public class GH_MeshingParametersEventArgs : EventArgs
  {
    private Rhino.Geometry.MeshingParameters m_params;

    /// <summary>
    /// Keeps the reference it receives without copying it; a null argument is stored and returned
    /// as null.
    /// </summary>
    public GH_MeshingParametersEventArgs(Rhino.Geometry.MeshingParameters parameters)
    {
      this.m_params = parameters;
    }

    public Rhino.Geometry.MeshingParameters MeshingParameters
    {
      get { return this.m_params; }
    }
  }
}
