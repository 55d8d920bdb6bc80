using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Expressions;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a set a utility functions for upgrading components and parameters.
  /// </summary>
  public class GH_UpgradeUtil
  {
    #region Params

    /// <summary>
    /// Grafts all sources onto a recipient.
    /// </summary>
    /// <param name="from">Old source parameter</param>
    /// <param name="to">New source parameter</param>
    /// <returns>Number of replaced connections</returns>
    public static int MigrateSources(IGH_Param from, IGH_Param to)
    {
      // Any existing wiring on the recipient is dropped first, so afterwards it carries exactly
      // the old parameter's sources and nothing else.
      to.RemoveAllSources();

      // Iterate over a snapshot, because the sources of "from" are cleared at the end and must not
      // change while the loop runs.
      List<IGH_Param> sources = new List<IGH_Param>(from.Sources);
      foreach (IGH_Param source in sources)
      {
        to.Sources.Add(source);
        // Each source's recipient entry for "from" is overwritten in place so the wire keeps its
        // position in the source's recipient list; when "from" is not listed there, "to" is
        // appended instead.
        int idx = source.Recipients.IndexOf(from);
        if (idx < 0)
          source.Recipients.Add(to);
        else
          source.Recipients[idx] = to;
      }

      // Only the source side of "from" is cleared here; the recipient entries were already
      // redirected to "to" in the loop above.
      from.RemoveAllSources();
      // The count is that of the snapshot, so zero when "from" had no sources.
      return sources.Count;
    }

    /// <summary>
    /// Grafts all recipients from a source.
    /// </summary>
    /// <param name="from">Old recipient parameter</param>
    /// <param name="to">New recipient parameter</param>
    /// <returns></returns>
    public static int MigrateRecipients(IGH_Param from, IGH_Param to)
    {
      // Walk backwards because RemoveSource on a recipient may take it out of to.Recipients, which
      // would skip entries if iterated forwards.
      for (int i = to.Recipients.Count - 1; i >= 0; i -= 1)
        to.Recipients[i].RemoveSource(to);

      // Snapshot the recipients, since ReplaceSource can alter from.Recipients while the loop
      // runs.
      List<IGH_Param> recipients = new List<IGH_Param>(from.Recipients);
      foreach (IGH_Param recipient in recipients)
        recipient.ReplaceSource(from, to);

      return recipients.Count;
    }

    #endregion

    #region components

    /// <summary>
    /// Migrates the input parameters of one component to be identical to those of another component.
    /// </summary>
    /// <param name="source">Source component</param>
    /// <param name="target">Target component</param>
    /// <returns>
    /// True if the components' input parameters were successfully migrated. False on error.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// If either <paramref name="source"/> or <paramref name="target"/> is null.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// If <paramref name="source"/> and <paramref name="target"/> don't have the same number of input parameters.
    /// </exception>
    public static bool MigrateInputParameters(IGH_Component source, IGH_Component target)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      if (target == null)
        throw new ArgumentNullException("target");
      if (source.Params.Input.Count != target.Params.Input.Count)
        throw new ArgumentException("source and target must have same number of input params.");

      // Builds the identity mapping 0..n-1, so each source input goes to the same slot on the
      // target; with 3 inputs both index arrays are {0, 1, 2}.
      var index = new int[source.Params.Input.Count];
      for (int i = 0; i <= index.Length - 1; i++)
        index[i] = i;

      return MigrateInputParameters(source, target, index, index);
    }
    /// <summary>
    /// Migrates input parameters of a source component to a target component,
    /// using the supplied indices to determine which parameters from the source
    /// will replace the parameters in the target.
    /// </summary>
    /// <param name="source">Source component.</param>
    /// <param name="target">Target component.</param>
    /// <param name="index0">List of parameter indices from the source.</param>
    /// <param name="index1">List of parameter indices in the target to be replaced with source parameters.</param>
    /// <returns>
    /// True if the step succeeded, false otherwise.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// If <paramref name="source"/>, <paramref name="target"/>, <paramref name="index0"/>, or <paramref name="index1"/> is null.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// If <paramref name="index0"/> and <paramref name="index1"/> don't have the same number of elements.
    /// </exception>
    public static bool MigrateInputParameters(IGH_Component source, IGH_Component target, int[] index0, int[] index1)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      if (target == null)
        throw new ArgumentNullException("target");
      if (index0 == null)
        throw new ArgumentNullException("index0");
      if (index1 == null)
        throw new ArgumentNullException("index1");
      if (index0.Length != index1.Length)
        throw new ArgumentException("index0 and index1 must have the same size");

      // These lists record the indices already used, so a repeated index in either array is
      // rejected instead of moving or disposing a parameter twice.
      var usedSources = new List<int>(index0.Length);
      var usedTargets = new List<int>(index1.Length);

      // Copies are taken before any unregistering, so the indices keep referring to the original
      // slot order even as both components' Input lists shrink and grow.
      var src_params = new List<IGH_Param>(source.Params.Input);
      var dst_params = new List<IGH_Param>(target.Params.Input);

      for (int i = 0; i <= index0.Length - 1; i++)
      {
        int j = index0[i];
        int k = index1[i];

        if (j < 0) throw new IndexOutOfRangeException("index0 contains indices that are too small");
        if (k < 0) throw new IndexOutOfRangeException("index1 contains indices that are too small");
        if (j >= src_params.Count) throw new IndexOutOfRangeException("index0 contains indices that are too large");
        if (k >= dst_params.Count) throw new IndexOutOfRangeException("index1 contains indices that are too large");

        // Checks run one pair at a time, so the pairs before a duplicate or out-of-range index are
        // already migrated when the exception is thrown.
        if (usedSources.Contains(j)) throw new ArgumentException("You can only use any source index once");
        if (usedTargets.Contains(k)) throw new ArgumentException("You can only use any target index once");

        usedSources.Add(j);
        usedTargets.Add(k);

        var src = src_params[j];
        var dst = dst_params[k];

        // The source parameter is detached without being disposed, because it is reused on the
        // target; the target parameter it replaces is disposed.
        source.Params.UnregisterInputParameter(src, false);
        target.Params.UnregisterInputParameter(dst, true);
        // Registering at k puts the moved parameter back into the slot the disposed one occupied.
        target.Params.RegisterInputParam(src, k);
      }

      // Every failure throws, so the return value is always true.
      return true;
    }
    /// <summary>
    /// Migrates the output parameters of one component to be identical to those of another component.
    /// </summary>
    /// <param name="source">Source component</param>
    /// <param name="target">Target component</param>
    /// <returns>
    /// True if the components' output parameters were successfully migrated. False on error.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// If either <paramref name="source"/> or <paramref name="target"/> is null.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// If <paramref name="source"/> and <paramref name="target"/> don't have the same number of output parameters.
    /// </exception>
    public static bool MigrateOutputParameters(IGH_Component source, IGH_Component target)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      if (target == null)
        throw new ArgumentNullException("target");
      if (source.Params.Output.Count != target.Params.Output.Count)
        throw new ArgumentException("source and target must have same number of output params.");

      // Identity mapping as for inputs: with 2 outputs both index arrays are {0, 1}.
      var index = new int[source.Params.Output.Count];
      for (int i = 0; i <= index.Length - 1; i++)
        index[i] = i;

      return MigrateOutputParameters(source, target, index, index);
    }
    /// <summary>
    /// Migrates output parameters of a source component to a target component,
    /// using the supplied indices to determine which parameters from the source
    /// will replace the parameters in the target.
    /// </summary>
    /// <param name="source">Source component.</param>
    /// <param name="target">Target component.</param>
    /// <param name="index0">List of parameter indices from the source.</param>
    /// <param name="index1">List of parameter indices in the target to be replaced with source parameters.</param>
    /// <returns>
    /// True if the step succeeded, false otherwise.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// If <paramref name="source"/>, <paramref name="target"/>, <paramref name="index0"/>, or <paramref name="index1"/> is null.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// If <paramref name="index0"/> and <paramref name="index1"/> don't have the same number of elements.
    /// </exception>
    public static bool MigrateOutputParameters(IGH_Component source, IGH_Component target, int[] index0, int[] index1)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      if (target == null)
        throw new ArgumentNullException("target");
      if (index0 == null)
        throw new ArgumentNullException("index0");
      if (index1 == null)
        throw new ArgumentNullException("index1");
      if (index0.Length != index1.Length)
        throw new ArgumentException("index0 and index1 must have the same size");

      // Used indices are tracked so no output is moved or disposed twice.
      var usedSources = new List<int>(index0.Length);
      var usedTargets = new List<int>(index1.Length);

      // Snapshots keep the indices tied to the original slot order while parameters are moved.
      var src_params = new List<IGH_Param>(source.Params.Output);
      var dst_params = new List<IGH_Param>(target.Params.Output);

      for (int i = 0; i <= index0.Length - 1; i++)
      {
        int j = index0[i];
        int k = index1[i];

        if (j < 0) throw new IndexOutOfRangeException("index0 contains indices that are too small");
        if (k < 0) throw new IndexOutOfRangeException("index1 contains indices that are too small");
        if (j >= src_params.Count) throw new IndexOutOfRangeException("index0 contains indices that are too large");
        if (k >= dst_params.Count) throw new IndexOutOfRangeException("index1 contains indices that are too large");

        // Pairs processed before a failing index stay migrated; earlier moves are not rolled back.
        if (usedSources.Contains(j)) throw new ArgumentException("You can only use any source index once");
        if (usedTargets.Contains(k)) throw new ArgumentException("You can only use any target index once");

        usedSources.Add(j);
        usedTargets.Add(k);

        var src = src_params[j];
        var dst = dst_params[k];

        // Detach without disposing, since this parameter lives on in the target; the replaced
        // target parameter is disposed.
        source.Params.UnregisterOutputParameter(src, false);
        target.Params.UnregisterOutputParameter(dst, true);
        // Inserted at k so the output keeps the slot of the one it replaced.
        target.Params.RegisterOutputParam(src, k);
      }

      // Failures throw, so this is always true.
      return true;
    }


    /// <summary>
    /// Replaces input parameters of a target component with those of a source component.
    /// </summary>
    /// <param name="source">Source component</param>
    /// <param name="target">Target component</param>
    public static void ReplaceInputParameters(IGH_Component source, IGH_Component target)
    {
      // Unregister and dispose of target parameters
      int targetCount = target.Params.Input.Count;
      // Index 0 is always removed because each unregister shifts the rest down; the count is read
      // before the loop for the same reason.
      for (int i = 0; i <= targetCount - 1; i++)
        target.Params.UnregisterInputParameter(target.Params.Input[0], true);

      // Register source parameters to target
      int sourceCount = source.Params.Input.Count;
      // The source list also shrinks as each parameter is detached, so index 0 is taken each pass;
      // parameters arrive on the target in their original order.
      for (int i = 0; i <= sourceCount - 1; i++)
      {
        var param = source.Params.Input[0];
        // Not disposed, because the same instance is appended to the target right after.
        source.Params.UnregisterInputParameter(param, false);
        target.Params.RegisterInputParam(param);
      }
    }
    /// <summary>
    /// Replaces output parameters of a target component with those of a source component.
    /// </summary>
    /// <param name="source">Source component</param>
    /// <param name="target">Target component</param>
    public static void ReplaceOutputParameters(IGH_Component source, IGH_Component target)
    {
      // Unregister and dispose of target parameters
      int targetCount = target.Params.Output.Count;
      // Always take element 0 while the list shrinks; the count is fixed beforehand.
      for (int i = 0; i <= targetCount - 1; i++)
        target.Params.UnregisterOutputParameter(target.Params.Output[0], true);

      // Register source parameters to target
      int sourceCount = source.Params.Output.Count;
      // Detached one at a time from the front and appended, so the output order is kept.
      for (int i = 0; i <= sourceCount - 1; i++)
      {
        var param = source.Params.Output[0];
        source.Params.UnregisterOutputParameter(param, false);
        target.Params.RegisterOutputParam(param);
      }
    }

    /// <summary>
    /// Replace a component with another.
    /// </summary>
    /// <param name="oldComponent">Old component</param>
    /// <param name="newComponentGuid">Guid of new component</param>
    /// <returns>New instance of component on success.</returns>
    public static IGH_Component SwapComponents(IGH_Component oldComponent, Guid newComponentGuid)
    {
      return SwapComponents(oldComponent, newComponentGuid, true);
    }
    /// <summary>
    /// Replace a component with another.
    /// </summary>
    /// <param name="oldComponent">Old component</param>
    /// <param name="newComponentGuid">Guid of new component</param>
    /// <param name="migrateParameters">Set to true to migrate input and output parameters</param>
    /// <returns>New instance of component on success.</returns>
    public static IGH_Component SwapComponents(IGH_Component oldComponent, Guid newComponentGuid, bool migrateParameters)
    {
      var newobj = Instances.ComponentServer.EmitObject(newComponentGuid);
      if (newobj == null) return null;
      // A Guid for a plain parameter or another non-component object yields null instead of
      // throwing.
      if (!(newobj is IGH_Component)) return null;
      var newComponent = (IGH_Component)newobj;

      bool rc = SwapComponents(oldComponent, newComponent, migrateParameters);

      // In practice rc is always true, since the overload called throws on every error.
      return rc ? newComponent : null;
    }
    /// <summary>
    /// Replace a component with another.
    /// </summary>
    /// <param name="oldComponent">Old component</param>
    /// <param name="newComponent">New component</param>
    /// <returns>True on success, False on error.</returns>
    public static bool SwapComponents(IGH_Component oldComponent, IGH_Component newComponent)
    {
      return SwapComponents(oldComponent, newComponent, true);
    }
    /// <summary>
    /// Replace a component with another.
    /// </summary>
    /// <param name="oldComponent">Old component</param>
    /// <param name="newComponent">New component</param>
    /// <param name="migrateParameters">Set to true to migrate input and output parameters</param>
    /// <returns>True on success, False on error.</returns>
    public static bool SwapComponents(IGH_Component oldComponent, IGH_Component newComponent, bool migrateParameters)
    {
      if (oldComponent == null)
        throw new ArgumentNullException("oldComponent");
      if (newComponent == null)
        throw new ArgumentNullException("newComponent");

      // The old component must already be in a document, and the new one must not be, because the
      // new one is inserted at the old one's position.
      var ghdef = oldComponent.OnPingDocument();
      if (ghdef == null)
        throw new InvalidOperationException("oldComponent must be part of a GH_Document already");
      if (newComponent.OnPingDocument() != null)
        throw new InvalidOperationException("newComponent may not be part of a GH_Document yet");

      int index = ghdef.Objects.IndexOf(oldComponent);
      // This throws ArgumentNullException even though no argument is null.
      if (index < 0)
        throw new ArgumentNullException("oldComponent must be part of a GH_Document already");

      newComponent.NickName = oldComponent.NickName;

      if (migrateParameters)
      {
        // Parameters are moved with their wires still attached, so connections to the rest of the
        // document carry over to the new component.
        ReplaceInputParameters(oldComponent, newComponent);
        ReplaceOutputParameters(oldComponent, newComponent);

        // Variable-parameter components get the chance to adjust the parameters they have just
        // received.
        if (newComponent is IGH_VariableParameterComponent)
          (newComponent as IGH_VariableParameterComponent).VariableParameterMaintenance();
      }

      // Attributes are created after the parameters are in place, and Pivot is copied so the new
      // component sits where the old one was.
      newComponent.CreateAttributes();
      newComponent.Attributes.Pivot = oldComponent.Attributes.Pivot;
      newComponent.Attributes.ExpireLayout();

      // Cached attribute and object tables are dropped before the object list changes.
      ghdef.DestroyAttributeCache();
      ghdef.DestroyObjectTable();

      // Inserting at the old index keeps the new component in the old one's place in the object
      // order.
      ghdef.RemoveObject(oldComponent, false);
      ghdef.AddObject(newComponent, false, index);

      return true;
    }
    #endregion
  }

}
