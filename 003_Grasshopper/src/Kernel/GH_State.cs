using System;
using System.Collections.Generic;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.Kernel.Undo;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Represents a saved application state
    /// </summary>
    public class GH_State : GH_IO.GH_ISerializable
    {
        string m_name;
        DateTime m_date; // last modified.
        /// <summary>
        /// Keyed by object instance Guid, one saved-state string per object; kept sorted by Guid.
        /// </summary>
        SortedList<Guid, string> m_dbase = new SortedList<Guid, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GH_State"/> class.
        /// </summary>
        public GH_State() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="GH_State"/> class.
        /// </summary>
        /// <param name="other">State to copy name and date from.</param>
        public GH_State(GH_State other)
        {
            m_name = other.m_name;
            m_date = other.m_date;
        }

        /// <summary>
        ///  A user-defined, friendly name for the state
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        /// <summary>
        ///  Date this state was last modified
        /// </summary>
        public DateTime LastModified
        {
            get { return m_date; }
        }
        /// <summary>
        /// Gets the number of object states this state currently holds.
        /// </summary>
        public int StateCount
        {
            get { return m_dbase.Count; }
        }
        /// <summary>
        /// Access object state information by Guid.
        /// </summary>
        /// <param name="id">Instance guid of an object.</param>
        /// <returns>XML with state information. Throws if no state exists for the id.</returns>
        public string this[Guid id]
        {
            get { return m_dbase[id]; }
        }
        /// <summary>
        /// Access state information by index.
        /// </summary>
        /// <param name="index">Index of item to access.</param>
        /// <returns>XML with state info.</returns>
        public string this[int index]
        {
            get 
            { 
                // Index order follows the sorted Guid keys, not the order in which objects were
                // added.
                return m_dbase.Values[index]; 
            }
        }
        /// <summary>
        /// Retrieve the internal state container. This is a sorted list of
        /// Guid / XML pairs.
        /// </summary>
        public SortedList<Guid, string> StateData
        {
            get { return m_dbase; }
        }

        /// <summary>
        ///  Add an object state to the collection.
        /// </summary>
        /// <param name="obj">Stateful object.</param>
        /// <param name="obj_id">Guid of stateful object.</param>
        public void AddStateObject(IGH_StateAwareObject obj, Guid obj_id)
        {
            // Throws if the id is already present, because SortedList.Add rejects duplicate keys.
            m_dbase.Add(obj_id, obj.SaveState());
        }
        /// <summary>
        /// Remove a state object by instance Guid.
        /// </summary>
        /// <param name="obj_id">Instance Guid of object to remove.</param>
        public void RemoveStateObject(Guid obj_id)
        {
            if (m_dbase.ContainsKey(obj_id))
                m_dbase.Remove(obj_id);
        }

        /// <summary>
        /// Clear all object states.
        /// </summary>
        public void ClearStates()
        {
            m_dbase.Clear();
        }

        /// <summary>
        /// Pop up a dialog interface and let the user select which objects are to be included in the state.
        /// </summary>
        /// <param name="doc">Document to collect states from.</param>
        /// <returns>Total number of objects included in this state.</returns>
        public int CreateStateFromDocument(GH_Document doc)
        {
            GH_CreateStateDialog window = new GH_CreateStateDialog();
            window.AddAllDocumentObjects(doc);
            GH_WindowsFormUtil.CenterFormOnCursor(window, true);
            // A cancelled dialog returns -1, which callers treat as "no state created".
            if (window.ShowDialog(Instances.DocumentEditor) != System.Windows.Forms.DialogResult.OK) return -1;

            Name = window.txtName.Text;
            // Only this path and Read set the date, so states built otherwise keep the default
            // DateTime.
            m_date = DateTime.Now;

            foreach (GH_StateObjectFrontEnd p in window.StateList)
            {
                if (!p.Include) continue;
                // The cast assumes the dialog only lists objects implementing
                // IGH_StateAwareObject.
                AddStateObject((IGH_StateAwareObject)p.Target, p.Target.InstanceGuid);
            }
            return m_dbase.Count;
        }

        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetString("Name", Name);
            writer.SetDate("Date", LastModified);
            writer.SetInt32("StateCount", m_dbase.Count);

            // Keys and values are written under the same index, so Read can pair them again by
            // index.
            for (int i = 0; i < m_dbase.Count; i++)
            {
                writer.SetGuid("ID", i, m_dbase.Keys[i]);
                writer.SetString("Data", i, m_dbase.Values[i]);
            }

            return true;
        }
        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            m_name = reader.GetString("Name");
            m_date = reader.GetDate("Date");
            // A fresh list replaces the old one, so earlier entries are discarded instead of
            // merged.
            m_dbase = new SortedList<Guid, string>();

            int count = reader.GetInt32("StateCount");
            for (int i = 0; i < count; i++)
            {
                Guid id = reader.GetGuid("ID", i);
                string data = reader.GetString("Data", i);
                // Duplicate ids in the archive make this throw, since SortedList rejects duplicate
                // keys.
                m_dbase.Add(id, data);
            }
            return true;
        }
    }

    /// <summary>
    /// Provides access to a document's state server.
    /// </summary>
    public class GH_StateServer : List<GH_State>, GH_IO.GH_ISerializable
    {
        private GH_Document m_owner;
        /// <summary>
        /// Initializes a new instance of the <see cref="GH_StateServer"/> class.
        /// </summary>
        /// <param name="owner">Owner document of this state server.</param>
        public GH_StateServer(GH_Document owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Get the names of all states in this server.
        /// </summary>
        public List<string> Names
        {
            get
            {
                List<string> rec = new List<string>();
                foreach (GH_State state in this) rec.Add(state.Name);
                return rec;
            }
        }
        /// <summary>
        /// Gets the owner document for this state server.
        /// </summary>
        public GH_Document Owner
        {
            get { return m_owner; }
        }

        /// <summary>
        /// Records the current selection and creates a state from it. 
        /// </summary>
        /// <returns>A state or null if no state was created.</returns>
        public GH_State NewStateFromDocument()
        {
            GH_State state = new GH_State();
            // Zero selected objects also yields null, so empty states are never stored.
            if (state.CreateStateFromDocument(m_owner) <= 0) return null;

            //Does a state like this one already exist?
            for (int i=0; i<Count; i++)
            {
                // Names are matched ordinally and case-sensitively; a same-named state is replaced
                // instead of added.
                if (state.Name.Equals(this[i].Name, StringComparison.Ordinal))
                {
                    // The replace is recorded before the assignment so the undo event still sees
                    // the old state at index i.
                    m_owner.UndoUtil.RecordReplaceStateEvent("State change", i, this[i], state);
                    this[i] = state;
                    return state;
                }
            }
            
            // Count is read before Add, so the recorded index is the slot the new state will
            // occupy.
            m_owner.UndoUtil.RecordAddStateEvent("Add state", Count, state);
            this.Add(state);
            return state;
        }

        /// <summary>
        /// Restore a state based on its name.
        /// </summary>
        /// <param name="name">Name of state to restore based on GH_State.Name.</param>
        /// <param name="restored_objects">The number of object states restoration was attempted on.</param>
        /// <param name="missing_objects">The number of object states which could not be restored.</param>
        /// <returns>True on success, false if the state could not be found.</returns>
        public bool RestoreState(string name, ref int restored_objects, ref int missing_objects)
        {
            // Both counters start at 0 and are then incremented, so after a restore each holds
            // the real count: 3 restored objects give 3.
            restored_objects = 0;
            missing_objects = 0;

            for (int i = 0; i < Count; i++)
            {
                // A null state name throws here, since Equals is called on it.
                if (this[i].Name.Equals(name, StringComparison.Ordinal))
                    return RestoreState(i, ref restored_objects, ref missing_objects);
            }

            // False only means no state has this name; it says nothing about objects that are
            // missing.
            return false;
        }

        /// <summary>
        ///  ! Only use this method internally !
        ///  Restore a state based on its index. 
        /// </summary>
        /// <param name="index">Index of state to restore.</param>
        /// <param name="restored_objects">The number of object states restoration was attempted on.</param>
        /// <param name="missing_objects">The number of object states which could not be restored.</param>
        /// <returns>True on success, false on failure.</returns>
        public bool RestoreState(int index, ref int restored_objects, ref int missing_objects)
        {
            return RestoreState(index, true, ref restored_objects, ref missing_objects);
        }
        /// <summary>
        ///  ! Only use this method internally !
        ///  Restore a state based on its index.
        /// </summary>
        /// <param name="index">Index of state to restore.</param>
        /// <param name="recompute">If true, document will be solved at the end of the operation.</param>
        /// <param name="restored_objects">The number of object states restoration was attempted on.</param>
        /// <param name="missing_objects">The number of object states which could not be restored.</param>
        /// <returns>True on success, false on failure.</returns>
        public bool RestoreState(int index, bool recompute, ref int restored_objects, ref int missing_objects)
        {
            // No bounds check; an out-of-range index throws instead of returning false.
            GH_State state = this[index];
            for (int i = 0; i < state.StateCount; i++)
            {
                Guid obj_id = state.StateData.Keys[i];
                string obj_state = state.StateData.Values[i];

                IGH_DocumentObject obj = m_owner.FindObject(obj_id, false);
                // Deleted objects and objects that no longer keep state are counted as missing and
                // skipped, not treated as errors.
                if (obj == null) { missing_objects += 1; continue; }
                if (!(obj is IGH_StateAwareObject)) { missing_objects += 1; continue; }

                IGH_StateAwareObject obj_state_aware = (IGH_StateAwareObject)obj;
                obj_state_aware.LoadState(obj_state);
                restored_objects += 1;
            }
            
            // One solution at the end, not one per object; callers pass false to restore several
            // states before solving.
            if (recompute) m_owner.NewSolution(false);
            return true;
        }

        /// <summary>
        ///  Removes a state from the state server.
        /// </summary>
        /// <param name="index">Index of state to remove.</param>
        /// <returns>True on success, false on failure.</returns>
        public bool RemoveState(int index)
        {
            // Out-of-range indices return false before anything is recorded for undo.
            if (index < 0) return false;
            if (index >= this.Count) return false;

            m_owner.UndoUtil.RecordRemoveStateEvent("Delete state", index, this[index]);
            this.RemoveAt(index);
            return true;
        }
        
        /// <summary>
        /// With no states nothing is written, so Read has to accept a missing chunk.
        /// </summary>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            //Dont create a chunk for no states
            if (Count == 0) return true;

            GH_IWriter ss = writer.CreateChunk("StateServer");
            ss.SetInt32("StateCount", Count);

            for (int i = 0; i < Count; i++)
            {
                GH_IWriter state = ss.CreateChunk("State", i);
                this[i].Write(state);
            }

            return true;
        }
        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Cleared first so a read, even one that finds nothing, never merges with existing
            // states.
            Clear();

            GH_IReader ss = reader.FindChunk("StateServer");
            if (ss == null) return true;

            int c = -1;
            ss.TryGetInt32("StateCount", ref c);
            // A missing or non-positive count leaves the server empty instead of failing.
            if (c <= 0) return true;

            for (int i = 0; i < c; i++)
            {
                // State chunks that are absent are skipped, so the result can hold fewer states
                // than the stored count.
                GH_IReader state = ss.FindChunk("State", i);
                if (state != null)
                {
                    GH_State st = new GH_State();
                    if (st.Read(state)) this.Add(st);
                }
            }

            return true;
        }
    }
}
