using System;

using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Represents an argument list for parameter server events.
  /// </summary>
  public class GH_ParamServerEventArgs : EventArgs
  {
    private GH_ComponentParamServer m_owner;
    private IGH_Param m_param;
    private GH_ParameterSide m_side;
    private int m_index;
    private GH_ObjectChangedEventArgs m_original;

    /// <summary>
    /// Side and index are resolved once here, so they reflect the server's state when the event was
    /// raised.
    /// </summary>
    internal GH_ParamServerEventArgs(GH_ComponentParamServer owner, IGH_Param param, GH_ObjectChangedEventArgs original)
    {
      m_owner = owner;
      m_param = param;
      m_original = original;

      // Any parameter not registered as an input is treated as an output. Its index is then looked
      // up in the output list by InstanceGuid.
      if (owner.IsInputParam(param))
      {
        m_side = GH_ParameterSide.Input;
        m_index = owner.IndexOfInputParam(param.InstanceGuid);
      }
      else
      {
        m_side = GH_ParameterSide.Output;
        m_index = owner.IndexOfOutputParam(param.InstanceGuid);
      }
    }

    /// <summary>
    /// Get the parameter server.
    /// </summary>
    public GH_ComponentParamServer Server { get { return m_owner; } }
    /// <summary>
    /// Get the parameter that was affected.
    /// </summary>
    public IGH_Param Parameter { get { return m_param; } }
    /// <summary>
    /// Get the side of the server where the parameter is registered.
    /// </summary>
    public GH_ParameterSide ParameterSide { get { return m_side; } }
    /// <summary>
    /// Get the index of the parameter that was affected.
    /// </summary>
    public int ParameterIndex { get { return m_index; } }
    /// <summary>
    /// Get the original event arguments that are cast onto this class.
    /// </summary>
    public GH_ObjectChangedEventArgs OriginalArguments { get { return m_original; } }
  }
}
