using sysio = System.IO;
using sys = System;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Implements a specialized component parameter server.
  /// </summary>
  public partial class GH_ComponentParamServer : GH_ISerializable, IEnumerable<IGH_Param>
  {
    #region private members
    private IGH_Component m_owner;
    private List<IGH_Param> m_in = new List<IGH_Param>();
    private List<IGH_Param> m_out = new List<IGH_Param>();
    #endregion
    #region constructor
    internal GH_ComponentParamServer(IGH_Component comp_owner) {
      m_owner = comp_owner;
      if (m_owner == null) {
        Tracing.Assert(new Guid("{F912D5AC-B6DA-48c2-A07B-ACA7A68B1D1E}"), "Cannot constuct a GH_ComponentParamServer with a null reference");
      }
    }

    /// <summary>
    /// Returns a reference to the owning Component.
    /// </summary>
    public IGH_Component Owner
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_owner; }
    }
    #endregion
    #region IGH_ParamServer Members
    /// <summary>
    /// Declares a delegate type that is invoked when a parameter nickname has
    /// been changed.
    /// </summary>
    /// <param name="sender">Parameter server that emits this event</param>
    /// <param name="e">Argument list that describes this event</param>
    public delegate void ParameterNickNameChangedEventHandler(object sender, GH_ParamServerEventArgs e);

    /// <summary>
    /// Declares a delegate type that is invoked when a parameter sources collection
    /// has been changed.
    /// </summary>
    /// <param name="sender">Parameter server that emits this event</param>
    /// <param name="e">Argument list that describes this event</param>
    public delegate void ParameterSourcesChangedEventHandler(object sender, GH_ParamServerEventArgs e);

    /// <summary>
    /// Declares a delegate type that is invoked on all parameter changed events.
    /// </summary>
    /// <param name="sender">Parameter server that emits this event</param>
    /// <param name="e">Argument list that describes this event</param>
    public delegate void ParameterChangedEventHandler(object sender, GH_ParamServerEventArgs e);

    /// <summary>
    /// Event fires when a parameter NickName is changed
    /// </summary>
    public event ParameterNickNameChangedEventHandler ParameterNickNameChanged;

    /// <summary>
    /// Event fires when a parameter's Sources list is changed
    /// </summary>
    public event ParameterSourcesChangedEventHandler ParameterSourcesChanged;

    /// <summary>
    /// Event fires when any kind of change is made to a parameter
    /// </summary>
    public event ParameterChangedEventHandler ParameterChanged;

    /// <summary>
    /// Each change is raised as the generic event. Nickname acceptance and source changes are also
    /// raised as their specific events first. The sender is cast to IGH_Param, so a sender of any
    /// other type throws.
    /// </summary>
    private void LocalParameterChanged(IGH_DocumentObject sender, GH_ObjectChangedEventArgs e) {
      if (e.Type == GH_ObjectEventType.NickNameAccepted && ParameterNickNameChanged != null) {
        GH_ParamServerEventArgs args1 = new GH_ParamServerEventArgs(
          this,
          (IGH_Param)sender,
          e
        );
        

        // Throw local event
        if (ParameterNickNameChanged != null) ParameterNickNameChanged(this, args1);
      }

      if (e.Type == GH_ObjectEventType.Sources && ParameterSourcesChanged != null) {
        GH_ParamServerEventArgs args2 = new GH_ParamServerEventArgs(
          this,
          (IGH_Param)sender,
          e
        );


        // Throw Sources event
        if (ParameterSourcesChanged != null) ParameterSourcesChanged(this, args2);
      }

      if (ParameterChanged != null) {
        GH_ParamServerEventArgs args3 = new GH_ParamServerEventArgs(
          this,
          (IGH_Param)sender,
          e
        );


        // Throw generic event
        if (ParameterChanged != null) ParameterChanged(this, args3);
      }

    }


    /// <summary>
    /// Provides quick n dirty access to the collection of input parameters. You should not modify this
    /// collection directly without also updating the relevant parameter attributes collection.
    /// </summary>
    public List<IGH_Param> Input
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_in; }
    }


    /// <summary>
    /// Provides quick n dirty access to the collection of output parameters. You should not modify this
    /// collection directly without also updating the relevant parameter attributes collection.
    /// </summary>
    public List<IGH_Param> Output
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_out; }
    }

    /// <summary>
    /// Finds the maximum width among all input parameters. Width of a parameter is
    /// reported by the physical bounds of its visual representation. If there are no
    /// objects attached to the component, then 0 will be returned.
    /// </summary>
    public float InputWidth
    {
      get
      {
        float width = 0.0f;
        for (int i = 0; i < m_in.Count; i++)
          width = Math.Max(width, m_in[i].Attributes.Bounds.Width);

        return width;
      }
    }

    /// <summary>
    /// Finds the maximum width among all output parameters. Width of a parameter is
    /// reported by the physical bounds of its visual representation. If there are no
    /// objects attached to the component, then 0 will be returned.
    /// </summary>
    public float OutputWidth
    {
      get
      {
        float width = 0.0f;
        for (int i = 0; i < m_out.Count; i++)
          width = Math.Max(width, m_out[i].Attributes.Bounds.Width);

        return width;
      }
    }

    /// <summary>
    /// Clears all input and output parameters.
    /// </summary>
    public void Clear() {
      this.Clear(true);
    }

    /// <summary>
    /// Clears all input and output parameters.
    /// </summary>
    public void Clear(bool isolate)
    {
      var input = new List<IGH_Param>(this.m_in);
      foreach (IGH_Param item in input)
        this.UnregisterInputParameter(item, isolate);

      var output = new List<IGH_Param>(this.m_out);
      foreach (IGH_Param item in output)
        this.UnregisterOutputParameter(item, isolate);

      GH_Document doc = Owner.OnPingDocument();
      if (doc != null)
        doc.DestroyObjectTable();
    }

    /// <summary>
    /// Repairs all the parameters on the server.
    /// </summary>
    public void RepairParamAssociations()
    {
      RepairParamAttributes(Input);
      RepairParamAttributes(Output);

      for (int i = 0; i < m_in.Count; i++) {
        m_in[i].ObjectChanged -= LocalParameterChanged;
        m_in[i].ObjectChanged += LocalParameterChanged;
      }

      for (int i = 0; i < m_out.Count; i++) {
        m_out[i].ObjectChanged -= LocalParameterChanged;
        m_out[i].ObjectChanged += LocalParameterChanged;
      }
    }

    private void RepairParamAttributes(List<IGH_Param> @params) {
      foreach (IGH_Param param in @params)
        RepairParamAttributes(param);
    }

    /// <summary>
    /// Missing attributes, or attributes of any other type, are replaced with linked attributes.
    /// Existing linked attributes are kept and only re-parented.
    /// </summary>
    private void RepairParamAttributes(IGH_Param param) {
      if (param.Attributes == null)
      {
        param.Attributes = new GH_LinkedParamAttributes(
          param,
          Owner.Attributes
        );
        return;
      }

      if (param.Attributes is GH_LinkedParamAttributes)
      {
        GH_LinkedParamAttributes att = (GH_LinkedParamAttributes)param.Attributes;
        att.Parent = Owner.Attributes;
      }
      else
      {
        param.Attributes = new GH_LinkedParamAttributes(param, Owner.Attributes);
      }
    }

    /// <summary>
    /// Unregisters a parameter. The number of input and output parameters in the server is decremented by one.
    /// </summary>
    public bool UnregisterParameter(IGH_Param param) {
      return this.UnregisterParameter(param, true);
    }

    /// <summary>
    /// Unregisters a parameter. The number of input and output parameters in the server is decremented by one.
    /// </summary>
    public bool UnregisterParameter(IGH_Param param, bool isolate)
    {
      if (this.UnregisterInputParameter(param, isolate))
        return true;
      if (this.UnregisterOutputParameter(param, isolate))
        return true;

      return false;
    }

    /// <summary>
    /// Unregisters an input parameter. The number of input parameters in the server is decremented by one.
    /// </summary>
    public bool UnregisterInputParameter(IGH_Param param) {
      return this.UnregisterInputParameter(param, true);
    }

    /// <summary>
    /// Unregisters an input parameter. The number of input parameters in the server is decremented by one.
    /// </summary>
    public bool UnregisterInputParameter(IGH_Param param, bool isolate) {
      int index = this.m_in.IndexOf(param);
      if (index < 0) return false;

      param.ObjectChanged -= LocalParameterChanged;
      this.m_in.RemoveAt(index);
      if (isolate)
        param.IsolateObject();

      if (param.Attributes != null && object.ReferenceEquals(param.Attributes.Parent, this.Owner.Attributes)) 
        param.Attributes.Parent = null;

      return true;
    }

    /// <summary>
    /// Unregisters an output parameter. The number of output parameters in the server is decremented by one.
    /// </summary>
    public bool UnregisterOutputParameter(IGH_Param param) {
      return this.UnregisterOutputParameter(param, true);
    }

    /// <summary>
    /// Unregisters an output parameter. The number of output parameters in the server is decremented by one.
    /// </summary>
    public bool UnregisterOutputParameter(IGH_Param param, bool isolate) {
      int index = this.m_out.IndexOf(param);
      if (index < 0) return false;

      param.ObjectChanged -= LocalParameterChanged;
      this.m_out.RemoveAt(index);
      if (isolate)
        param.IsolateObject();

      if (param.Attributes != null && object.ReferenceEquals(param.Attributes.Parent, this.Owner.Attributes))
        param.Attributes.Parent = null;

      return true;
    }

    /// <summary>
    /// Creates an exact duplicate of a parameter object. This code serializes the object to
    /// memory and then rebuilds from that.
    /// </summary>
    /// <param name="original">Object to duplicate</param>
    /// <returns>Exact duplicate of param.</returns>
    public static IGH_Param CreateDuplicate(IGH_Param original) {
      try {
        GH_LooseChunk chunk = new GH_LooseChunk("param");
        if (!original.Write(chunk)) return null;
        object tmp = Instances.ComponentServer.EmitObject(original.ComponentGuid);
        if (tmp == null) tmp = Activator.CreateInstance(original.GetType());
        if (tmp == null) return null;
        if (!(tmp is IGH_Param)) return null;
        IGH_Param rc = (IGH_Param)tmp;
        if (!rc.Read(chunk))  return null;
        return rc;
      }
      catch (Exception) {
        return null;
      }
    }

    /// <summary>
    /// Registers a new parameter object as an input parameter. The number of input parameters in the server
    /// is incremented by one. The order of appearance for input parameters is the order of registration.
    /// </summary>
    /// <param name="new_param">Parameter to register as input. </param>
    /// <returns>True on success, False on failure.</returns>
    public bool RegisterInputParam(IGH_Param new_param) {
        return this.RegisterInputParam(new_param, int.MaxValue);
    }

    /// <summary>
    /// Registers a new parameter object as an input parameter. The number of input parameters in the server
    /// is incremented by one. At-Index determines the order of appearance for input parameters.
    /// </summary>
    /// <param name="new_param">Parameter to register as input. </param>
    /// <param name="at_index">Index value (will be clipped to the [0, InputCount] interval).</param>
    /// <returns>True on success, False on failure.</returns>
    public bool RegisterInputParam(IGH_Param new_param, int at_index)
    {
      if (m_in.Contains(new_param)) return true;
      UnregisterOutputParameter(new_param);

      at_index = Math.Max(at_index, 0);
      at_index = Math.Min(at_index, m_in.Count);

      m_in.Insert(at_index, new_param);
      RepairParamAttributes(new_param);

      // The handler is removed before it is added so that the slot never ends up with two
      // subscriptions, which would raise every event twice.
      new_param.ObjectChanged -= LocalParameterChanged;
      new_param.ObjectChanged += LocalParameterChanged;

      return true;
    }

    /// <summary>
    /// Registers a new parameter object as an output parameter. The number of output parameters in the server
    /// is incremented by one. The order of appearance for output parameters is the order of registration.
    /// </summary>
    /// <param name="new_param">Parameter to register as output. </param>
    /// <returns>True on success, False on failure.</returns>
    public bool RegisterOutputParam(IGH_Param new_param) {
        return this.RegisterOutputParam(new_param, int.MaxValue);
    }

    /// <summary>
    /// Registers a new parameter object as an output parameter. The number of output parameters in the server
    /// is incremented by one. At-Index determines the order of appearance for output parameters.
    /// </summary>
    /// <param name="new_param">Parameter to register as output. </param>
    /// <param name="at_index">Index (will be clipped to the [0, OutputCount] interval).</param>
    /// <returns>True on success, False on failure.</returns>
    public bool RegisterOutputParam(IGH_Param new_param, int at_index)
    {
      if (m_out.Contains(new_param)) return true;
      this.UnregisterInputParameter(new_param);

      at_index = Math.Max(at_index, 0);
      at_index = Math.Min(at_index, m_out.Count);

      m_out.Insert(at_index, new_param);
      RepairParamAttributes(new_param);

      new_param.ObjectChanged -= LocalParameterChanged;
      new_param.ObjectChanged += LocalParameterChanged;

      return true;
    }

    /// <summary>
    /// Relinks proxy sources for inputs only. Every input is attempted, even after one fails, and
    /// the result is true only if all of them succeed.
    /// </summary>
    public bool RepairProxyParams(GH_Document document)
    {
      bool result = true;

      foreach (IGH_Param param in m_in)
      {
        result &= param.RelinkProxySources(document);
      }

      return result;
    }

    /// <summary>
    /// Emits a synchronization object that can be used to synchronize this group of parameters with another group of parameters.
    /// </summary>
    /// <returns></returns>
    public IGH_SyncObject EmitSyncObject()
    {
      GH_SyncObject obj_sync = new GH_SyncObject();

      obj_sync.m_in.AddRange(m_in);
      obj_sync.m_out.AddRange(m_out);
      obj_sync.m_comp = m_owner;

      return obj_sync;
    }
    /// <summary>
    /// Synchronizes parameters with a freshly built component.
    /// </summary>
    /// <param name="sync_data">Information required for synchronization.</param>
    public void Sync(Object sync_data)
    {
      if (sync_data == null)
        return;

      IGH_SyncObject obj_sync = sync_data as IGH_SyncObject;
      if (obj_sync == null)
        throw (new InvalidCastException("sync_data needs to be obtained by calling EmitSyncObject()"));

      Sync(obj_sync);
    }
    /// <summary>
    /// Synchronizes parameters with a freshly built component.
    /// </summary>
    /// <param name="sync_data">Information required for synchronization.</param>
    public void Sync(IGH_SyncObject sync_data)
    {
      int i = 0;
      Sync(sync_data, ref i);
    }
    /// <summary>
    /// Synchronizes parameters with a freshly built component.
    /// </summary>
    /// <param name="sync_data">Information required for synchronization.</param>
    /// <param name="cleanup_count">Number of objects that were excluded from the server because they were not cached.</param>
    public void Sync(IGH_SyncObject sync_data, ref int cleanup_count)
    {
      GH_SyncObject obj_sync = (GH_SyncObject)sync_data;
      cleanup_count = 0;

      if (obj_sync.m_in != null)
      {
        for (int i = 0; i < obj_sync.m_in.Count; i++)
        {
          IGH_Param param = obj_sync.m_in[i];
          if (param == null)
            continue;

          if (!m_in.Contains(param))
          {
            cleanup_count++;
            param.IsolateObject();
            // A dropped slot must still have attributes at this point, or this line throws.
            param.Attributes.Parent = null;
            param.Attributes = null;
          }
        }
      }

      // The output pass is guarded by a null check on the input list, not the output list.
      if (obj_sync.m_in != null)
      {
        for (int i = 0; i < obj_sync.m_out.Count; i++)
        {
          IGH_Param param = obj_sync.m_out[i];
          if (param == null)
            continue;

          if (!m_out.Contains(param))
          {
            cleanup_count++;
            param.IsolateObject();
            param.Attributes.Parent = null;
            param.Attributes = null;
          }
        }
      }

      obj_sync.m_in.Clear();
      obj_sync.m_out.Clear();
    }

    /// <summary>
    /// Counts the number of parameters that match a filter.
    /// </summary>
    /// <param name="access">Access filter value</param>
    /// <returns>Number of parameters that match the filter. For instance, AccessCount(tree) will return the amount of tree parameters.</returns>
    public int AccessCount(GH_ParamAccess access)
    {
      int rc = 0;
      foreach (IGH_Param param in m_in)
      {
        if (param.Access == access) rc++;
      }
      return rc;
    }

    /// <summary>
    /// Returns True if all input parameters have access type list or tree.
    /// If there are no input parameters, this function will return True.
    /// Returns True if all input parameters have access type list or tree.
    /// If there are input parameters that have item access, this function will return False.
    /// </summary>
    public bool OnlyTreeAndListParameters
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        foreach (IGH_Param param in m_in)
        {
          if (param.Access == GH_ParamAccess.item) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Returns True if all input parameters have access type tree.
    /// If there are no input parameters, this function returns True.
    /// Returns True if all input parameters have access type tree.
    /// If there are input parameters that don't have tree access, this function will return False.
    /// </summary>
    public bool OnlyTreeParameters
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        foreach (IGH_Param param in m_in)
        {
          if (param.Access != GH_ParamAccess.tree) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// This method MUST BE CALLED by any component that has scripted the addition or subtraction
    /// of its parameters. It's the components responsibility to obtain new input & output parameter
    /// objects and then call this function.
    /// </summary>
    public void OnParametersChanged()
    {
      m_in.TrimExcess();
      m_out.TrimExcess();

      RepairParamAssociations();

      Owner.OnAttributesChanged();
      if (Owner.Attributes != null)
        Owner.Attributes.ExpireLayout();

      GH_Document doc = m_owner.OnPingDocument();
      if (doc != null)
      {
        doc.DestroyObjectTable();
        doc.DestroyAttributeCache();
      }
    }

    /// <summary>
    /// Finds a unique nickname among a given list. This method uses a special pattern class to obtain
    /// nicknames until it finds one that is unique to the existing list.
    /// </summary>
    /// <param name="allowedChars">Characters that should be used as the base for all new names.</param>
    /// <param name="existingNames">List of nicknames that the new name must be unique to.</param>
    /// <returns>A unique nickname.</returns>
    public static string InventUniqueNickname(string allowedChars, IEnumerable<IGH_Param> existingNames)
    {
      List<string> nicknames = new List<string>();
      foreach (IGH_Param param in existingNames) nicknames.Add(param.NickName);
      return InventUniqueNickname(allowedChars, nicknames);
    }
    /// <summary>
    /// Finds a unique nickname among a given list. This method uses a special pattern class to obtain
    /// nicknames until it finds one that is unique to the existing list.
    /// </summary>
    /// <param name="allowedChars">Characters that should be used as the base for all new names.</param>
    /// <param name="existingNames">List of nicknames that the new name must be unique to.</param>
    /// <returns>A unique nickname.</returns>
    public static string InventUniqueNickname(string allowedChars, IEnumerable<string> existingNames) {
      if (allowedChars == null) throw new ArgumentNullException("allowedChars");
      if (existingNames == null) throw new ArgumentNullException("existingNames");
      if (allowedChars.Length == 0) throw new InvalidOperationException("allowedChars must have at least some characters");

      GH_StringPattern pattern = new GH_StringPattern(allowedChars, 100);
      string name = String.Empty;
      while (true) {
        name = pattern.Next();
        if (name == null) {
          Random rnd = new Random();
          name = String.Empty;
          name += (char)rnd.Next(65, 65 + 26);
          name += (char)rnd.Next(97, 97 + 26);
          name += (char)rnd.Next(97, 97 + 26);
          name += (char)rnd.Next(97, 97 + 26);
          name += (char)rnd.Next(97, 97 + 26);
          name += (char)rnd.Next(97, 97 + 26);
          name += (char)rnd.Next(97, 97 + 26);
          name += (char)rnd.Next(97, 97 + 26);
          name += (char)rnd.Next(97, 97 + 26);
          break;
        }

        bool unique = true;
        foreach (string other in existingNames) {
          if (name.Equals(other, StringComparison.OrdinalIgnoreCase)) {
            unique = false;
            break;
          }
        }

        if (unique) break;
      }

      return name;
    }
    #endregion
    #region helpers
    /// <summary>
    /// Determines whether a parameter is an input or output parameter for this component.
    /// </summary>
    /// <param name="param">Parameter to test.</param>
    /// <returns></returns>
    public bool IsParam(IGH_Param param)
    {
      return IsInputParam(param) || IsOutputParam(param);
    }
    /// <summary>
    /// Determines whether a parameter is an input parameter for this component.
    /// </summary>
    /// <param name="param">Parameter to test.</param>
    /// <returns></returns>
    public bool IsInputParam(IGH_Param param)
    {
      return m_in.Contains(param);
    }

    /// <summary>
    /// Determines whether a parameter is an output parameter for this component.
    /// </summary>
    /// <param name="param">Parameter to test.</param>
    /// <returns></returns>
    public bool IsOutputParam(IGH_Param param)
    {
      return m_out.Contains(param);
    }

    /// <summary>
    /// Returns the index of an input parameter.
    /// </summary>
    /// <param name="name">Name of the parameter to locate.</param>
    /// <returns></returns>
    public int IndexOfInputParam(string name) {

      for (int i = 0; i < m_in.Count; i++)
      {
        if (m_in[i].Name.Equals(name, StringComparison.Ordinal))
          return i;
      }
      return -1;
    }

    /// <summary>
    /// Returns the index of an output parameter.
    /// </summary>
    /// <param name="name">Name of the parameter to locate.</param>
    /// <returns></returns>
    public int IndexOfOutputParam(string name) {

      for (int i = 0; i < m_out.Count; i++)
      {
        if (m_out[i].Name.Equals(name, StringComparison.Ordinal))
          return i;
      }
      return -1;
    }


    /// <summary>
    /// Returns the index of an input parameter.
    /// </summary>
    /// <param name="id">Id to lookup amongst the input parameters.</param>
    /// <returns></returns>
    public int IndexOfInputParam(Guid id) {
      for (int i = 0; i < m_in.Count; i++)
      {
        if (m_in[i].InstanceGuid == id)
          return i;
      }
      return -1;
    }

    /// <summary>
    /// Returns the index of an output parameter.
    /// </summary>
    /// <param name="id">Id to lookup amongst the output parameters.</param>
    /// <returns></returns>
    public int IndexOfOutputParam(Guid id) {
      for (int i = 0; i < m_out.Count; i++)
      {
        if (m_out[i].InstanceGuid == id)
          return i;
      }
      return -1;
    }
    #endregion
    #region hashing

    /// <summary>
    /// Folds the 16-byte fingerprint into an int by XORing its first two 4-byte words. Because the
    /// fingerprint covers nickname, access and type, this value changes whenever the slots change.
    /// </summary>
    public override int GetHashCode()
    {
      Guid code = this.GetHashCode(
        GH_ParamHashFields.Input |
        GH_ParamHashFields.Output |
        GH_ParamHashFields.NickName |
        GH_ParamHashFields.Access |
        GH_ParamHashFields.TypeId);

      byte[] guid = code.ToByteArray();
      return BitConverter.ToInt32(guid, 0) ^ BitConverter.ToInt32(guid, 4);
    }
    
    /// <summary>
    /// Calculates a hash Guid for this parameter server.
    /// The hash value calculated by this function depends on the active fields.
    /// This function will return default(Guid) if fields is zero, or if there are no parameters to 
    /// hash, or if both fields Input | Output are absent.
    /// This function will always return the same identical value for the same set and ordering
    /// of parameters, provided the active fields don't change.
    /// </summary>
    /// <param name="fields">Active hashing fields</param>
    /// <returns>A uniquue fingerprint for this parameter server or Guid.Empty.</returns>
    public Guid GetHashCode(GH_ParamHashFields fields)
    {
      if (fields == GH_ParamHashFields.None)
        return Guid.Empty;

      bool input  = (fields & GH_ParamHashFields.Input ) == GH_ParamHashFields.Input;
      bool output = (fields & GH_ParamHashFields.Output) == GH_ParamHashFields.Output;

      fields &= ~(GH_ParamHashFields.Input | GH_ParamHashFields.Output); //Clean up the flags because the code assumes they are not present

      //We require either Input or Output to be enabled, else hashing would be pointless
      if (!input && !output)
        return Guid.Empty;

      //Obtain sha string via memory stream to preserve case
      MemoryStream memStream = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(memStream);
      if ((input))
      {
        // Encode input parameters
        writer.Write("Input");
        foreach (IGH_Param param in Input)
        {
          WriteParamHashData(writer, param, fields);
        }
      }

      if (output)
      {
        // Encode output parameters
        writer.Write("Output");
        foreach (IGH_Param param in Output)
        {
          WriteParamHashData(writer, param, fields);
        }
      }

      // Run checksum
      writer.Flush();
      Guid hash = GH_Convert.ToSHA_Hash(memStream);

      // Dispose binary writer & underlying memory stream
      writer.Close();
      memStream.Dispose();

      return hash;
    }

    /// <summary>
    /// Writes some data about a parameter's state to a binary data stream for hashing. Only fields that are marked as
    /// active in the fields bit pattern will be written to the data stream. This function is incomplete!
    /// </summary>
    /// <param name="writer">IO stream to write info to</param>
    /// <param name="param">Parameter to write info about</param>
    /// <param name="fields">Hash fields to include</param>
    public static void WriteParamHashData(BinaryWriter writer, IGH_Param param, GH_ParamHashFields fields)
    {
      if ((fields & GH_ParamHashFields.InstanceId) == GH_ParamHashFields.InstanceId)
        writer.Write(param.InstanceGuid.ToByteArray());

      if ((fields & GH_ParamHashFields.TypeId) == GH_ParamHashFields.TypeId)
        writer.Write(param.ComponentGuid.ToByteArray());

      if ((fields & GH_ParamHashFields.NickName) == GH_ParamHashFields.NickName)
        writer.Write(param.NickName);

      if ((fields & GH_ParamHashFields.Access) == GH_ParamHashFields.Access)
        writer.Write(param.Access.ToString());

      if ((fields & GH_ParamHashFields.Sources) == GH_ParamHashFields.Sources)
      {
        writer.Write("Sources");
        foreach (IGH_Param source in param.Sources)
          writer.Write(source.InstanceGuid.ToByteArray());
      }

      if ((fields & GH_ParamHashFields.Recipients) == GH_ParamHashFields.Recipients)
      {
        writer.Write("Recipients");
        foreach (IGH_Param recipient in param.Recipients)
          writer.Write(recipient.InstanceGuid.ToByteArray());
      }

      if ((fields & GH_ParamHashFields.Expression) == GH_ParamHashFields.Expression)
      {
        try
        {
          object getter_result = Grasshopper.Utility.InvokeGetterSafe(param, "Expression");
          if (getter_result != null)
          {
            string expression = getter_result as string;
            if (expression != null)
            {
              writer.Write(expression);
            }
          }
        }
        catch (Exception) { }
      }

      if ((fields & GH_ParamHashFields.TypeHint) == GH_ParamHashFields.TypeHint)
      {
        Param_ScriptVariable new_style_param = param as Param_ScriptVariable;
        if ((new_style_param != null) && (new_style_param.TypeHint != null))
        {
          var type_hint = new_style_param.TypeHint;
          writer.Write(type_hint.HintID.ToByteArray());
        }
      }

      if ((fields & GH_ParamHashFields.PersistentData) == GH_ParamHashFields.PersistentData)
      {
        // Add content of persistent data (if any)
        try
        {
          object getter_result = Grasshopper.Utility.InvokeGetterSafe(param, "PersistentData");
          if (getter_result != null)
          {
            // Serialize to binary stream
            IEnumerable persistent_data = getter_result as IEnumerable;
            if (persistent_data != null)
            {
              // Using gh_loosechunk for consistency in data pattern
              GH_LooseChunk chunk = new GH_LooseChunk("PersistentData");

              int index = -1;
              // Each item is cast to IGH_Goo. If an item is not IGH_Goo, the cast throws and the
              // catch drops the whole persistent-data field.
              foreach (IGH_Goo item in persistent_data)
              {
                index++;
                GH_IWriter subchunk = chunk.CreateChunk("Item", index);
                item.Write(subchunk);
              }

              writer.Write(chunk.Serialize_Binary());
            }
          }
        }
        catch (Exception) { }
      }

      if ((fields & GH_ParamHashFields.SerialData) == GH_ParamHashFields.SerialData)
      {
        // Serialize the entire parameter
        GH_LooseChunk chunk = new GH_LooseChunk("SerialData");

        param.Write(chunk);
        writer.Write(chunk.Serialize_Binary());
      }
    }
    #endregion
    #region search
    /// <summary>
    /// Gets a parameter (either input or output) with a given GUID.
    /// </summary>
    /// <remarks>Input parameters get searched first.</remarks>
    /// <param name="id">GUID to search for</param>
    /// <returns>Parameter with the given id, or null if not parameter is found.</returns>
    public IGH_Param Find(Guid id)
    {
      foreach (IGH_Param param in m_in)
        if (param.InstanceGuid == id)
          return param;

      foreach (IGH_Param param in m_out)
        if (param.InstanceGuid == id)
          return param;

      return null;
    }
    #endregion
    #region sorting
    /// <summary>
    /// Sorts the input parameters according to an array of keys.
    /// </summary>
    /// <param name="keys">Sort keys</param>
    public void SortInput(double[] keys)
    {
      if (m_in.Count == 0) return;

      if (keys == null) throw new ArgumentNullException("keys");
      if (keys.Length != m_in.Count) throw new IndexOutOfRangeException("keys array must contain the same number of items as the parameter array");

      keys = (double[])keys.Clone();
      IGH_Param[] arrIn = m_in.ToArray();

      Array.Sort(keys, arrIn);

      m_in.Clear();
      m_in.AddRange(arrIn);

      this.OnParametersChanged();
    }
    /// <summary>
    /// Sorts the input parameters according to an array of keys.
    /// </summary>
    /// <param name="keys">Sort keys</param>
    public void SortInput(float[] keys)
    {
      if (keys == null) throw new ArgumentNullException("keys");

      double[] converted_keys = new double[keys.Length];
      for (int i = 0; i < keys.Length; i++)
        converted_keys[i] = keys[i];
      SortInput(converted_keys);
    }
    /// <summary>
    /// Sorts the input parameters according to an array of keys.
    /// </summary>
    /// <param name="keys">Sort keys</param>
    public void SortInput(int[] keys)
    {
      if (keys == null) throw new ArgumentNullException("keys");

      double[] converted_keys = new double[keys.Length];
      for (int i = 0; i < keys.Length; i++)
        converted_keys[i] = keys[i];
      SortInput(converted_keys);
    }

    /// <summary>
    /// Sorts the output parameters according to an array of keys.
    /// </summary>
    /// <param name="keys">Sort keys</param>
    public void SortOutput(double[] keys)
    {
      if (m_out.Count == 0) return;

      if (keys == null) throw new ArgumentNullException("keys");
      if (keys.Length != m_out.Count) throw new IndexOutOfRangeException("keys array must contain the same number of items as the parameter array");

      keys = (double[])keys.Clone();
      IGH_Param[] arrOut = m_out.ToArray();

      Array.Sort(keys, arrOut);

      m_out.Clear();
      m_out.AddRange(arrOut);

      this.OnParametersChanged();
    }
    /// <summary>
    /// Sorts the output parameters according to an array of keys.
    /// </summary>
    /// <param name="keys">Sort keys</param>
    public void SortOutput(float[] keys)
    {
      if (keys == null) throw new ArgumentNullException("keys");

      double[] converted_keys = new double[keys.Length];
      for (int i = 0; i < keys.Length; i++)
        converted_keys[i] = keys[i];
      SortOutput(converted_keys);
    }
    /// <summary>
    /// Sorts the output parameters according to an array of keys.
    /// </summary>
    /// <param name="keys">Sort keys</param>
    public void SortOutput(int[] keys)
    {
      if (keys == null) throw new ArgumentNullException("keys");

      double[] converted_keys = new double[keys.Length];
      for (int i = 0; i < keys.Length; i++)
        converted_keys[i] = keys[i];
      SortOutput(converted_keys);
    }
    #endregion
    #region serialization
    /// <summary>
    /// An IGH_VarParamComponent owner also writes its variable-slot structure. After that, an
    /// IGH_VariableParameterComponent owner writes the "ParameterData" block, and every other owner
    /// writes one "param_input"/"param_output" chunk per slot, indexed by position. Read expects
    /// these same layouts.
    /// </summary>
    public bool Write(GH_IWriter writer) {

      bool result = true;

      // Write IGH_VariableParameter scheme
      if (this.Owner is IGH_VarParamComponent) Write_IGH_VarParam(writer);

      // Serialize in legacy format
      if (Owner is IGH_VariableParameterComponent)
      {
        result = this.WriteAllParameterData(writer);
      }
      else
      {
        for (int i = 0; i < Input.Count; i++)
        {
          GH_IWriter sub = writer.CreateChunk("param_input", i);
          result &= Input[i].Write(sub);
        }
        for (int i = 0; i < Output.Count; i++)
        {
          GH_IWriter sub = writer.CreateChunk("param_output", i);
          result &= Output[i].Write(sub);
        }
      }
      return result;
    }

    /// <summary>
    /// For an IGH_VarParamComponent owner, the slot structure is rebuilt first and per-slot data is
    /// then read from the "param_input"/"param_output" chunks. For an
    /// IGH_VariableParameterComponent owner, the block format is tried first, and the chunked
    /// format is used only when the block read fails.
    /// </summary>
    public bool Read(GH_IReader reader)
    {
      bool result = true;

      if (Owner is IGH_VarParamComponent) Read_IGH_VarParam(reader);
      else if (Owner is IGH_VariableParameterComponent)
      {
        result = this.ReadAllParameterData(reader);
        if (result) return true;
      }

      for (int i = 0; i < Input.Count; i++)
      {
        GH_IReader sub = reader.FindChunk("param_input", i);
        if (sub == null)
        {
          reader.AddMessage("Input parameter chunk is missing. Archive is corrupt.", GH_Message_Type.error);
        }
        else
        {
          // Each slot's access is saved before its chunk is read and restored afterwards, so a
          // stored access never overrides the one the component set up.
          GH_ParamAccess access = Input[i].Access;
          result &= Input[i].Read(sub);
          Input[i].Access = access;
        }
      }
      for (int i = 0; i < Output.Count; i++)
      {
        GH_IReader sub = reader.FindChunk("param_output", i);
        if (sub == null)
        {
          reader.AddMessage("Output parameter chunk is missing. Archive is corrupt.", GH_Message_Type.error);
        }
        else
        {
          GH_ParamAccess access = Output[i].Access;
          result &= Output[i].Read(sub);
          Output[i].Access = access;
        }
      }

      // Missing chunks and failed slot reads only log messages or clear the flag; the method
      // reports success in every case.
      result = true;
      return result;
    }

    /// <summary>
    /// A chunk is written only for a side that the owner marks as variable. The reader skips any
    /// side whose chunk is absent.
    /// </summary>
    private void Write_IGH_VarParam(GH_IWriter writer)
    {
      if (!(this.Owner is IGH_VarParamComponent)) return;
      IGH_VarParamComponent owner = (IGH_VarParamComponent)this.Owner;

      if (owner.IsInputVariable)
      {
        GH_IWriter chunk_struct = writer.CreateChunk("VariableInput");
        Write_IGH_VarParamList(chunk_struct, this.m_in);
      }

      if (owner.IsOutputVariable)
      {
        GH_IWriter chunk_struct = writer.CreateChunk("VariableOutput");
        Write_IGH_VarParamList(chunk_struct, this.m_out);

      }

    }
    /// <summary>
    /// Item access writes no "Access" entry. The reader treats a missing entry as item access
    /// unless a "List" flag is set.
    /// </summary>
    private void Write_IGH_VarParamList(GH_IWriter writer, List<IGH_Param> @params)
    {
      writer.SetInt32("Count", @params.Count);
      for (int i = 0; i < @params.Count; i++)
      {
        IGH_Param param = @params[i];
        writer.SetGuid("ID", i, param.ComponentGuid);
        writer.SetString("Name", i, param.Name);
        writer.SetString("Description", i, param.Description);

        switch (param.Access)
        {
          case GH_ParamAccess.item:
            break;
          case GH_ParamAccess.list:
            writer.SetInt32("Access", i, (int)Kernel.GH_ParamAccess.list);
            break;
          case GH_ParamAccess.tree:
            writer.SetInt32("Access", i, (int)Kernel.GH_ParamAccess.tree);
            break;
        }

        writer.SetBoolean("Mutable", i, param.MutableNickName);
        writer.SetBoolean("Optional", i, param.Optional);
      }
    }

    /// <summary>
    /// Rebuilds the variable sides of a variable-parameter owner from the archive. The state
    /// captured before the rebuild is passed to Sync afterwards, which isolates and detaches every
    /// old slot that the rebuild dropped.
    /// </summary>
    private void Read_IGH_VarParam(GH_IReader reader)
    {
      if (Owner is IGH_VarParamComponent)
      {
        IGH_VarParamComponent comp = (IGH_VarParamComponent)Owner;

        // Get a reference to the current state of the component and add reference to the server.
        IGH_SyncObject full_state = EmitSyncObject();

        // Rebuild the component
        if (comp.IsInputVariable && !comp.IsOutputVariable)
        {
          Read_IGH_VarParamInputParams(reader);
          comp.ParametersModified(GH_VarParamSide.Input);
        }
        else if (comp.IsOutputVariable && !comp.IsInputVariable)
        {
          Read_IGH_VarParamOutputParams(reader);
          comp.ParametersModified(GH_VarParamSide.Output);
        }
        else
        {
          Read_IGH_VarParamInputParams(reader);
          comp.ParametersModified(GH_VarParamSide.Input);
          Read_IGH_VarParamOutputParams(reader);
          comp.ParametersModified(GH_VarParamSide.Output);
        }

        // Hack the server and remove old pararmeter references (if any).
        Sync(full_state);
        // Trims the lists, re-links attributes and change handlers for the new slots, and expires
        // the owner's layout and the document caches.
        OnParametersChanged();
      }

    }
    private void Read_IGH_VarParamInputParams(GH_IReader reader)
    {
      GH_IReader chunk = reader.FindChunk("VariableInput");
      if (chunk == null) return;

      Read_IGH_VarParamParamList(chunk, m_in);
    }
    private void Read_IGH_VarParamOutputParams(GH_IReader reader)
    {
      GH_IReader chunk = reader.FindChunk("VariableOutput");
      if (chunk == null) return;

      Read_IGH_VarParamParamList(chunk, m_out);

    }
    /// <summary>
    /// Rebuilds a slot list from a "Count" plus indexed ID, Name, Description, Access, Mutable and
    /// Optional items. Slots already at an index below Count are kept as they are and only the
    /// missing tail is built; any slots beyond Count are removed at the end. With 2 existing slots
    /// and Count 4, indices 2 and 3 are built and appended; with 5 existing slots and Count 3, the
    /// last two are dropped.
    /// </summary>
    private void Read_IGH_VarParamParamList(GH_IReader reader, List<IGH_Param> @params)
    {
      int count = reader.GetInt32("Count");
      for (int i = 0; i < count; i++)
      {
        // Hack, prevent duplicating existing parameters.
        if (i < @params.Count) continue;

        // Scan parameter data.
        Guid param_id = reader.GetGuid("ID", i);
        string param_name = reader.GetString("Name", i);
        string param_description = reader.GetString("Description", i);

        // Access starts as item, is raised to list by a non-indexed "List" flag, and is finally
        // overridden by an indexed "Access" value when one exists. An Access value outside 0..2
        // logs an error and keeps whatever the earlier steps chose.
        GH_ParamAccess param_data_access = GH_ParamAccess.item;
        if (reader.ItemExists("List") && reader.GetBoolean("List"))
        {
          param_data_access = GH_ParamAccess.list;
        }
        if (reader.ItemExists("Access", i))
        {
          switch (reader.GetInt32("Access", i))
          {
            case 0:
              param_data_access = GH_ParamAccess.item;
              break;
            case 1:
              param_data_access = GH_ParamAccess.list;
              break;
            case 2:
              param_data_access = GH_ParamAccess.tree;
              break;
            default:
              reader.AddMessage(String.Format("Parameter Access flag {0} not recognized. Reverting to default.", reader.GetInt32("Access", i)), GH_Message_Type.error);
              break;
          }

        }

        bool param_mutable = reader.GetBoolean("Mutable", i);
        bool param_optional = reader.GetBoolean("Optional", i);

        IGH_DocumentObject tmpParam = Instances.ComponentServer.EmitObject(param_id);

        // When the stored type id cannot be emitted, the slot is built from a fixed fallback id so
        // that the list keeps its length and order.
        if (tmpParam == null)
        {
          reader.AddMessage(String.Format("Parameter {0} could not be constructed (id: {1}).", param_name, param_id), GH_Message_Type.error);
          reader.AddMessage("Component variable parameter deserialization reverted to Generic parameters.", GH_Message_Type.warning);
          tmpParam = Instances.ComponentServer.EmitObject(new Guid(0x8ec86459, 0xbf01, 0x4409, 0xba, 0xee, 0x17, 0x4d, 0x0d, 0x2b, 0x13, 0xd0));
        }

        // This cast throws if the emitted object is not an IGH_Param.
        IGH_Param par = (IGH_Param)tmpParam;
        par.Name = param_name;
        par.Description = param_description;
        par.Access = param_data_access;
        par.MutableNickName = param_mutable;
        par.Optional = param_optional;

        @params.Add(par);
      }

      // Kill parameters that do not occur on the list.
      for (int j = @params.Count - 1; j >= count; j--)
        @params.RemoveAt(j);
    }


    /// <summary>
    /// Obsolete method used to write parameter server data to an archive.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool WriteAllParameterData(GH_IWriter writer)
    {
      writer = writer.CreateChunk("ParameterData");

      // Serialize parameter GUIDs in one big block.
      writer.SetInt32("InputCount", Input.Count);
      writer.SetInt32("OutputCount", Output.Count);

      for (int i = 0; i < Input.Count; i++)
      {
        writer.SetGuid("InputId", i, Input[i].ComponentGuid);
      }
      for (int i = 0; i < Output.Count; i++)
      {
        writer.SetGuid("OutputId", i, Output[i].ComponentGuid);
      }

      // Serialize individual parameters
      for (int i = 0; i < Input.Count; i++)
      {
        GH_IWriter param_chunk = writer.CreateChunk("InputParam", i);
        Input[i].Write(param_chunk);
      }
      for (int i = 0; i < Output.Count; i++)
      {
        GH_IWriter param_chunk = writer.CreateChunk("OutputParam", i);
        Output[i].Write(param_chunk);
      }

      return true;
    }


    /// <summary>
    /// Obsolete method used to read parameter server information from an archive.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ReadAllParameterData(GH_IReader reader)
    {
      // Clear all existing parameters
      Clear();

      GH_Document doc = Owner.OnPingDocument();
      if (doc != null)
      {
        doc.DestroyObjectTable();
        doc.DestroyAttributeCache();
      }

      bool has_stack_names = reader.ChunkExists("ParamTypeData");
      GH_IReader parameters_chunk = reader.FindChunk("ParamTypeData");
      if (parameters_chunk == null) parameters_chunk = reader.FindChunk("ParameterData");
      if (parameters_chunk == null)
      {

        // Check for IGH_VariableParameter scheme
        if (reader.ChunkExists("VariableInput") || reader.ChunkExists("VariableOutput"))
        {
          // Parameter data is saved in the IGH_VariableParameter syntax.
          IGH_SyncObject full_state = EmitSyncObject();

          // Rebuild params
          Read_IGH_VarParamInputParams(reader);
          Read_IGH_VarParamOutputParams(reader);

          // Hack the server and remove old pararmeter references (if any).
          Sync(full_state);

          if (m_owner is IGH_VariableParameterComponent)
            ((IGH_VariableParameterComponent)m_owner).VariableParameterMaintenance();

          OnParametersChanged();
          // The slots were rebuilt, but this still reports false, so Read goes on to read the
          // chunked per-slot data.
          return false;
        }
        else
          return false;


      }

      bool result = true;
      int in_count = 0;
      int out_count = 0;

      // Short key names are tried first, then the long ones that WriteAllParameterData uses. If
      // neither key is present the count stays 0 and no slots are built.
      if (!parameters_chunk.TryGetInt32("in_count", ref in_count))
        parameters_chunk.TryGetInt32("InputCount", ref in_count);

      if (!parameters_chunk.TryGetInt32("out_count", ref out_count))
        parameters_chunk.TryGetInt32("OutputCount", ref out_count);

      for (int i = 0; i < in_count; i++)
      {
        Guid param_guid = Guid.Empty;
        if (!parameters_chunk.TryGetGuid("in_compid", i, ref param_guid))
        {
          parameters_chunk.TryGetGuid("InputId", i, ref param_guid);
        }

        IGH_DocumentObject tmpParam = Instances.ComponentServer.EmitObject(param_guid);
        // An unknown or non-parameter type id is replaced with a generic slot and the overall
        // result becomes false, so the slot positions still line up with the archive.
        if (tmpParam == null)
        {
          parameters_chunk.AddMessage("Parameter type is unknown", GH_Message_Type.error);
          result = false;
          tmpParam = new Param_GenericObject();
        }
        if (!(tmpParam is IGH_Param))
        {
          parameters_chunk.AddMessage("GUID is not of IGH_Param type", GH_Message_Type.error);
          result = false;
          tmpParam = new Param_GenericObject();
        }

        GH_IReader param_archive = parameters_chunk.FindChunk("InputParam", i);
        if (param_archive != null)
        {
          result &= tmpParam.Read(param_archive);
        }

        result &= RegisterInputParam((IGH_Param)tmpParam);
      }

      for (int i = 0; i < out_count; i++)
      {
        Guid param_guid = Guid.Empty;
        if (!parameters_chunk.TryGetGuid("out_compid", i, ref param_guid))
        {
          parameters_chunk.TryGetGuid("OutputId", i, ref param_guid);
        }

        IGH_DocumentObject tmpParam = Instances.ComponentServer.EmitObject(param_guid);
        if (tmpParam == null)
        {
          parameters_chunk.AddMessage("Parameter type is unknown", GH_Message_Type.error);
          result = false;
          tmpParam = new Param_GenericObject();
        }
        if (!(tmpParam is IGH_Param))
        {
          parameters_chunk.AddMessage("GUID is not of IGH_Param type", GH_Message_Type.error);
          result = false;
          tmpParam = new Param_GenericObject();
        }

        GH_IReader param_archive = parameters_chunk.FindChunk("OutputParam", i);
        if (param_archive != null)
        {
          result &= tmpParam.Read(param_archive);
        }

        result &= RegisterOutputParam((IGH_Param)tmpParam);

      }

      if (m_owner is IGH_VariableParameterComponent)
        ((IGH_VariableParameterComponent)m_owner).VariableParameterMaintenance();

      return result;
    }

    #endregion
    #region GH_SyncObject
    private class GH_SyncObject : IGH_SyncObject
    {
      internal IGH_Component m_comp;
      internal List<IGH_Param> m_in = new List<IGH_Param>();
      internal List<IGH_Param> m_out = new List<IGH_Param>();

      public GH_SyncObject()
      {
      }
    }
    #endregion
    #region enumerator

    public IEnumerator<IGH_Param> GetEnumerator()
    {
      return new GH_ParamEnumerator(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IEnumerator GetEnumerator1()
    {
      return this.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator1();
    }

    /// <summary>
    /// Walks all inputs and then all outputs. When the inputs are used up, the index resets to 0
    /// and the walk moves to the outputs, so a server with 2 inputs and 1 output yields 3 items.
    /// The lists are read live, so changing them during the walk changes what is returned.
    /// </summary>
    private class GH_ParamEnumerator : IEnumerator<IGH_Param>
    {
      private GH_ComponentParamServer m_owner;
      private int m_index = -1;
      private bool m_input = true;

      internal GH_ParamEnumerator(GH_ComponentParamServer owner)
      {
        m_owner = owner;
      }

      public IGH_Param Current
      {
        get
        {
          if (m_input) return m_owner.m_in[m_index];
          else return m_owner.m_out[m_index];
        }
      }

      public object Current1
      {
        get { return Current; }
      }

      object IEnumerator.Current
      {
        get { return Current1; }
      }

      public bool MoveNext()
      {
        m_index++;
        // An empty input list switches to the outputs on the first call. An empty output list then
        // ends the walk.
        if (m_input && (m_index >= m_owner.m_in.Count))
        {
          m_index = 0;
          m_input = false;
        }
        if (!m_input && (m_index >= m_owner.m_out.Count))
        {
          return false;
        }
        return true;
      }

      public void Reset()
      {
        m_index = -1;
        m_input = true;
      }

      public void Dispose()
      {
        GC.SuppressFinalize(this);
      }
    }
    #endregion
  }
}
