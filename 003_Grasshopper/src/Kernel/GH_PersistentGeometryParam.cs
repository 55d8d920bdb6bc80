using System;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Describes an "almost" abstract class capable of serving as the basis for every
  /// geometry parameter that supports persistent values.
  /// </summary>
  public abstract class GH_PersistentGeometryParam<T> : GH_PersistentParam<T>
    where T : class, IGH_GeometricGoo
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the GH_Param class.
    /// </summary>
    protected GH_PersistentGeometryParam(GH_InstanceDescription nTag)
      : base(nTag)
    {
    }
    /// <summary>
    /// Initializes a new instance of the GH_Param class. This also sets the parameter access.
    /// </summary>
    [Obsolete("This constructor is Obsolete and will be removed in future versions of Grasshopper.")]
    protected GH_PersistentGeometryParam(GH_InstanceDescription nTag, bool bIsListParam)
      : base(nTag)
    {
      Access = Grasshopper.Utility.TernaryIf(bIsListParam, GH_ParamAccess.list, GH_ParamAccess.item);
    }
    #endregion

    /// <summary>
    /// With wired sources the reference IDs come from upstream, so only stored values are
    /// registered when the input has no sources.
    /// </summary>
    public override void RegisterRemoteIDs(GH_GuidTable table)
    {
      if (SourceCount > 0)
        RegisterRemoteIDsUtil(table);
      else
      {
        foreach (T value in PersistentData)
        {
          // Stored values may contain nulls, which have no reference to register.
          if (value == null) continue;

          if (value.IsReferencedGeometry)
            table.Add(value.ReferenceID, this);
        }
      }
    }

    /// <summary>
    /// Invoked after new data has been collected and values have stabilized. The current
    /// data set may be modified in this method. Remember to clear runtime messages if
    /// you override this method.
    /// </summary>
    protected override void OnVolatileDataCollected()
    {
      // Stored values are only copied into the collected data when there are no sources, so
      // reference loading is skipped otherwise.
      if (SourceCount == 0)
      { 
        //Post Process Volatile Collection. Pull all Referenced Data from the Document.
        foreach (var branch in m_data.Branches)
        {
          for (int i = 0; i < branch.Count; i++)
          {
            T goo = branch[i];
            if (goo == null) continue;

            if (goo.IsReferencedGeometry)
            { 
              //This call may refresh the object stored in the branch.
              if (!goo.LoadGeometry())
              {
                // The missing item becomes null in place instead of being removed, so the indices
                // and branch lengths of the rest stay as they were.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("A referenced {0} could not be found in the Rhino document.", TypeName));
                branch[i] = default(T);
              }
            }
          }
        }
      }//End if (sourceCount == 0)

      // The base runs after reloading, so it sees the refreshed objects and the nulls left for
      // missing ones.
      base.OnVolatileDataCollected();
    }
    protected void EraseGeometryCaches()
    {
      // Nothing is stored, so there are no caches to clear.
      if (PersistentDataCount == 0) return;

      foreach(var value in PersistentData)
      {
        if (value == null) continue;
          value.ClearCaches();
      }//End foreach (var value)
    }
    public override void ClearData()
    {
      base.ClearData();
      // Base data is cleared first, then the caches on the stored values are dropped. The stored
      // values themselves are kept.
      EraseGeometryCaches();
    }
  }
}
