using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GH_IO;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI.RemotePanel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
	/// <summary>
	/// Serves as a base class for all objects that appear on the surface of a GHDocument
	/// Inherit from this class to make custom objects, components.
	/// </summary>
  public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject, GH_ISerializable
  {
        protected IGH_Attributes m_attributes;
        internal int m_icon_index = -1;
        internal int m_icon_index_locked = -1;
        private int m_obsolete_flag;
        internal Bitmap m_icon_override;
        internal GH_IconDisplayMode m_icon_mode;
        private GH_SettingsServer m_valueTable;

        // Handlers.
        #region handlers
        /// <summary>
        /// Provides the delegate signature for an attribute changed handler.
        /// </summary>
        public delegate void AttributesChangedEventHandler(IGH_DocumentObject sender, GH_AttributesChangedEventArgs e);
        /// <summary>
        /// Provides the delegate signature for a colour event handler.
        /// </summary>
        public delegate void ColourEventHandler(GH_ColourPicker sender, GH_ColourPickerEventArgs e);
        /// <summary>
        /// Provides the delegate signature for a display expired handler.
        /// </summary>
        public delegate void DisplayExpiredEventHandler(IGH_DocumentObject sender, GH_DisplayExpiredEventArgs e);
        /// <summary>
        /// Provides the delegate signature for an object changed handler.
        /// </summary>
        public delegate void ObjectChangedEventHandler(IGH_DocumentObject sender, GH_ObjectChangedEventArgs e);
        /// <summary>
        /// Provides the delegate signature for a parent document handler.
        /// </summary>
        public delegate void PingDocumentEventHandler(IGH_DocumentObject sender, GH_PingDocumentEventArgs e);
        /// <summary>
        /// Provides the delegate signature for a preview expired handler.
        /// </summary>
        public delegate void PreviewExpiredEventHandler(IGH_DocumentObject sender, GH_PreviewExpiredEventArgs e);
        /// <summary>
        /// Provides the delegate signature for solution expired handler.
        /// </summary>
        public delegate void SolutionExpiredEventHandler(IGH_DocumentObject sender, GH_SolutionExpiredEventArgs e);
        #endregion

        /// <summary>
        /// Creates the attributes container for this object.
        /// </summary>
        public abstract void CreateAttributes();
        /// <summary>
        /// Gets the unique ID of this object type.
        /// </summary>
        public abstract Guid ComponentGuid { get; }

        /// <summary>
        /// Initializes a new instance of the GH_DocumentObject class using a tag-approach.
        /// </summary>
        /// <param name="tag">Non-functional instance tag to hold information in.</param>
        protected GH_DocumentObject(IGH_InstanceDescription tag)
          : base(tag)
        {
          // The chained constructors also run this check, so one instance can report it more than
          // once.
          AssertVarParamConflict();
        }
        /// <summary>
        /// Initializes a new instance of the GH_DocumentObject class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected GH_DocumentObject(string name, string nickname, string description, string category)
          : this(new GH_InstanceDescription(name, nickname, description, category))
        {
          AssertVarParamConflict();
        }
        /// <summary>
        /// Initializes a new instance of the GH_DocumentObject class.
        /// </summary>
        protected GH_DocumentObject(string name, string nickName, string description, string category, string subCategory)
          : this(new GH_InstanceDescription(name, nickName, description, category, subCategory))
        {
          AssertVarParamConflict();
        }

        private void AssertVarParamConflict()
        {
          // Implementing both variable-parameter interfaces is reported through a tracing assert
          // at construction rather than through an exception.
          if (this is IGH_VarParamComponent && this is IGH_VariableParameterComponent)
          {
            Tracing.Assert(new Guid("{EA7AC890-D80C-42b7-8350-4C223A78BC27}"),
              "A component cannot implement both IGH_VarParamComponent and IGH_VariableParameterComponent. " +
              "Please stick to only one of these interfaces, preferably IGH_VariableParameterComponent.");
          }
        }
        /// <summary>
        /// Gets/sets the attributes container for this object.
        /// </summary>
        public IGH_Attributes Attributes
        {
          get { return this.m_attributes; }
          set { this.m_attributes = value; }
        }
        // Core virtual function that deal with document objects.

        /// <summary>
        /// Sets all other objects in the containing document into "Hidden" state (does not set this object into "Shown" state).
        /// </summary>
        public virtual void IsolateObject()
        {
        }

        // Core Events.
        #region core evens


        /// <summary>
        /// Raised whenever a significant change occurs to the Document Object.
        /// </summary>
        public event ObjectChangedEventHandler ObjectChanged;
        /// <summary>
        /// Raised whenever a significant change occurs to the Document Object's attributes, including its own.
        /// </summary>
        public event AttributesChangedEventHandler AttributesChanged;
        /// <summary>
        /// Raised whenever a document object wishes to collect solution information from its parent document.
        /// </summary>
        public event PingDocumentEventHandler PingDocument;
        /// <summary>
        /// Raised whenever a significant change occurs that requires an expire-solution call.
        /// </summary>
        public event SolutionExpiredEventHandler SolutionExpired;
        /// <summary>
        /// Raised whenever a preview state is changed.
        /// </summary>
        public event PreviewExpiredEventHandler PreviewExpired;
        /// <summary>
        /// Raised whenever a display state is changed.
        /// </summary>
        public event DisplayExpiredEventHandler DisplayExpired;
        #endregion

        /// <summary>
        /// Triggers an ObjectChanged event.
        /// </summary>
        /// <param name="eventType">Eventype to raise. This becomes an argument in the event.</param>
        public void OnObjectChanged(GH_ObjectEventType eventType)
        {
          GH_ObjectChangedEventArgs Args = new GH_ObjectChangedEventArgs(this, eventType);
          ObjectChangedEventHandler Handler = ObjectChanged;
          if (Handler != null) Handler(this, Args);
        }
        /// <summary>
        /// Triggers an ObjectChanged event
        /// </summary>
        /// <param name="customEvent">Custom event name to raise.</param>
        public void OnObjectChanged(string customEvent)
        {
          GH_ObjectChangedEventArgs Args = new GH_ObjectChangedEventArgs(this, customEvent);
          ObjectChangedEventHandler Handler = ObjectChanged;
          if (Handler != null) Handler(this, Args);
        }
        /// <summary>
        /// Triggers an ObjectChanged event
        /// </summary>
        /// <param name="eventType">Eventype to raise. This becomes an argument in the event.</param>
        /// <param name="tag">Additional tag to include with the event arguments.</param>
        public void OnObjectChanged(GH_ObjectEventType eventType, object tag)
        {
          GH_ObjectChangedEventArgs Args = new GH_ObjectChangedEventArgs(this, eventType, tag);
          ObjectChangedEventHandler Handler = ObjectChanged;
          if (Handler != null) Handler(this, Args);
        }
        /// <summary>
        /// Triggers an ObjectChanged event
        /// </summary>
        /// <param name="customEvent">Custom event name to raise.</param>
        /// <param name="tag">Additional tag to include with the event arguments.</param>
        public void OnObjectChanged(string customEvent, object tag)
        {
          GH_ObjectChangedEventArgs Args = new GH_ObjectChangedEventArgs(this, customEvent, tag);
          ObjectChangedEventHandler Handler = ObjectChanged;
          if (Handler != null) Handler(this, Args);
        }
        /// <summary>
        /// Triggers an ObjectChanged event
        /// </summary>
        /// <param name="e">Event arguments object to raise.</param>
        public void OnObjectChanged(GH_ObjectChangedEventArgs e)
        {
          if (e == null) throw new ArgumentNullException("e");
          ObjectChangedEventHandler Handler = ObjectChanged;
          if (Handler != null) Handler(this, e);
        }
        /// <summary>
        /// Triggers an AttributesChanged event on the topmost level. Then passes the event on via the
        /// attribute object's AttributesChanged event.
        ///
        /// This method should never be called unless the attributes are also changed.
        /// </summary>
        public void OnAttributesChanged()
        {
          // 1. Fire the DocObject.AttributesChanged event
          // 2. Collect the Top-Level Attribute Object
          // 3. Call the DocObject of the Top-Level Attribute.
          // Top-level DocObjects have to issue their OWN AttributesChanged() notes.

          IGH_Attributes A = Attributes;
          // An object without attributes cannot know its top level, so it raises its own event
          // directly.
          if (A == null)
          {
            // This can occur in programming constructs.
            if (AttributesChanged != null) AttributesChanged(this, new GH_AttributesChangedEventArgs());
            return;
          }
          if (A.IsTopLevel)
          {
            // Run this on the top level.
            if (AttributesChanged != null) AttributesChanged(this, new GH_AttributesChangedEventArgs());
          }
          else
          {
            // Forwarding goes through the parent's public method, so deep nesting recurses until
            // an object whose attributes are top level is reached.
            A.GetTopLevel.DocObject.OnAttributesChanged();
          }
        }

        /// <summary>
        /// Triggers a SolutionExpired event
        /// </summary>
        /// <param name="recompute">When true, forces an object to recompute.</param>
        public void OnSolutionExpired(bool recompute)
        {
          // Be carefull, since this function may be called before the DocObject
          // has been added to a document. That's why we directly track changes in the attributes.
          IGH_Attributes A = Attributes;
          if(A == null)
          {
            // This can occur in programming constructs.
            if (SolutionExpired != null) SolutionExpired(this, new GH_SolutionExpiredEventArgs(recompute));
            return;
          }
          if (A.IsTopLevel)
          {
            // Update the layout of this object.
            A.ExpireLayout();
            // Run this on the top-level.
            if (SolutionExpired != null) SolutionExpired(this, new GH_SolutionExpiredEventArgs(recompute));
          }
          else
          {
            A = A.GetTopLevel;
            A.DocObject.OnSolutionExpired(recompute);
          }
        }
        /// <summary>
        /// Marks the object's Solution Data as not In-Sync.
        /// </summary>
        public virtual void ExpireSolution(bool recompute)
        {
          OnSolutionExpired(recompute);
        }
        /// <summary>
        /// Triggers a Display Expired event
        /// </summary>
        /// <param name="redraw">If true, force a redraw in the near future.</param>
        public void OnDisplayExpired(bool redraw)
        {
          // Be carefull, since this function may be called before the DocObject
          // has been added to a document. That's why we directly track changes in the attributes.
          IGH_Attributes A = Attributes;
          if (A == null)
          {
            // This can occur in programming constructs.
            if (DisplayExpired != null) DisplayExpired(this, new GH_DisplayExpiredEventArgs(redraw));
            return;
          }
          // Unlike solution expiry, display expiry does not expire the layout.
          if (A.IsTopLevel)
          {
            // Run this on the top-level.
            if (DisplayExpired != null) DisplayExpired(this, new GH_DisplayExpiredEventArgs(redraw));
          }
          else
          {
            A = A.GetTopLevel;
            A.DocObject.OnDisplayExpired(redraw);
          }
        }

        /// <summary>
        /// Triggers a Preview Expired event
        /// </summary>
        /// <param name="redraw">If true, force a redraw in the near future.</param>
        public void OnPreviewExpired(bool redraw)
        {
          // Be carefull, since this function may be called before the DocObject
          // has been added to a document. That's why we directly track changes in the attributes.
          IGH_Attributes A = Attributes;
          if (A == null)
          {
            // This can occur in programming constructs.
            if (PreviewExpired != null) PreviewExpired(this, new GH_PreviewExpiredEventArgs(redraw));
            return;
          }
          if (A.IsTopLevel)
          {
            // Run this on the top-level.
            if (PreviewExpired != null) PreviewExpired(this, new GH_PreviewExpiredEventArgs(redraw));
          }
          else
          {
            A = A.GetTopLevel;
            A.DocObject.OnPreviewExpired(redraw);
          }
        }
        /// <summary>
        /// Marks the object's Preview State as not In-Sync.
        /// </summary>
        public virtual void ExpirePreview(bool redraw)
        {
          OnPreviewExpired(redraw);
        }
        /// <summary>
        /// Triggers a PingDocument event.
        /// </summary>
        /// <returns>The document containing the event, or null if no document has been assigned to this object.</returns>
        public GH_Document OnPingDocument()
        {
          // Be carefull, since this function may be called before the DocObject
          // has been added to a document. That's why we directly track changes in the attributes.
          IGH_Attributes A = Attributes;
          if (A == null)
          {
            GH_PingDocumentEventArgs E_A = new GH_PingDocumentEventArgs();
            if (PingDocument != null) PingDocument(this, E_A);
            return E_A.Document;
          }
          if (A.IsTopLevel)
          {
            // Run this on the top-level.
            GH_PingDocumentEventArgs E_A = new GH_PingDocumentEventArgs();
            if (PingDocument != null) PingDocument(this, E_A);
            return E_A.Document;
          }
          else
          {
            // Nested objects never answer this request themselves; only subscribers on the
            // top-level object can supply the document.
            return A.GetTopLevel.DocObject.OnPingDocument();
          }
        }

        /// <summary>
        /// Invoked when this object is added to a new document that was not the parent of that object.
        /// Do not call this function from user-code.
        /// </summary>
        /// <param name="document">New parent for this object.</param>
        public virtual void AddedToDocument(GH_Document document)
        {
        }
        /// <summary>
        /// Invoked when this object is removed from a document that contained it.
        /// Do not call this function from user-code.
        /// </summary>
        /// <param name="document">Old parent for this object.</param>
        public virtual void RemovedFromDocument(GH_Document document)
        {
        }
        /// <summary>
        /// Invoked when this object is moved between two documents.
        /// This function is invoked instead of <para>AddedToDocument</para> and <para>RemovedFromDocument</para>.
        /// Do not call this function from user-code.
        /// </summary>
        /// <param name="oldDocument"></param>
        /// <param name="newDocument"></param>
        public virtual void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument)
        {
        }
        /// <summary>
        /// Invoked when this document is moved around fundamentally. The document container
        /// can either be undefined, or equal to the object' owner.
        /// Do not call this function from user-code.
        /// </summary>
        /// <param name="context"></param>
        public virtual void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
        {
        }

    #region AutoSave
    /// <summary>
    /// Triggers autosaving operations. This function should be called after a user-state change
    /// or whenever the object is modified. This function defaults to the 'object_generic' trigger.
    /// </summary>
    public void TriggerAutoSave()
        {
          GH_Document Owner = OnPingDocument();
          if (Owner == null) return;
          Owner.AutoSave(GH_AutoSaveTrigger.object_generic);
        }
        /// <summary>
        /// Triggers autosaving operations. This function should be called after a user-state change
        /// or whenever the object is modified.
        /// </summary>
        public void TriggerAutoSave(GH_AutoSaveTrigger trigger)
        {
          GH_Document Owner = OnPingDocument();
          if (Owner == null) return;
          Owner.AutoSave(trigger);
        }
        /// <summary>
        /// Triggers autosaving operations. This function should be called after a user-state change
        /// or whenever the object is modified. This function defaults to the 'object_generic' trigger.
        /// </summary>
        public void TriggerAutoSave(Guid id)
        {
          GH_Document Owner = OnPingDocument();
          if (Owner == null) return;
          Owner.AutoSave(GH_AutoSaveTrigger.object_generic, id);
        }
        /// <summary>
        /// Triggers autosaving operations. This function should be called after a user-state change
        /// or whenever the object is modified.
        /// </summary>
        public void TriggerAutoSave(GH_AutoSaveTrigger trigger, Guid id)
        {
          GH_Document Owner = OnPingDocument();
          if (Owner == null) return;
          Owner.AutoSave(trigger, id);
        }
    #endregion
    #region undo
    /// <summary>
    /// Records a generic GH_DocumentObject undo event, containing a serialization representation of the current object.
    /// The document must be loaded in Grasshopper and undo recording must be enabled, otherwise this function
    /// does not do anything.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Guid RecordUndoEvent(string name)
        {
          // A null name is normalised to empty so the undo record always has a name.
          if (name == null) name = string.Empty;

          GH_Document Owner = OnPingDocument();
          if (Owner != null)
          {
            // Failures while serialising the object for undo are reported and swallowed, and the
            // caller gets Guid.Empty as if no document existed.
            try
            {
              return Owner.UndoUtil.RecordGenericObjectEvent(name, this);
            }
            catch (Exception ex)
            {
              Tracing.Assert(new Guid("{E76497B5-3E6E-4a5e-B393-4D3BCEC03D1A}"), "Undo recording threw an exception: " + ex.Message, ex);
            }
          }

          return Guid.Empty;
        }
        /// <summary>
        /// Records a custom undo event to prepare for an undo operation. If this object is loaded in Grasshopper
        /// it can record an undo-event on demand. If this object is not loaded in Grasshopper this function will do nothing.
        /// The custom undo event must implement the IGH_Undo interface, a copy of which is extracted by the undo server.
        /// </summary>
        /// <param name="name">Name of the undo-event. Can be used for display purposes, or to help user's identify states.</param>
        /// <param name="action">Primary Undo Action that will be recorded. For instance a GH_MetaData record.</param>
        public Guid RecordUndoEvent(string name, IGH_UndoAction action)
        {
          // The action is required even when there is no document, so a null action throws before
          // the ping. Unlike the generic overload, exceptions from the undo utility are not caught
          // here.
          if (action == null) throw new ArgumentNullException("action");
          if (name == null) name = string.Empty;

          GH_Document Owner = OnPingDocument();
          if (Owner == null) return Guid.Empty;

          return Owner.UndoUtil.RecordEvent(name, action);
        }
        /// <summary>
        /// Records a custom undo event to prepare for an undo operation. If this object is loaded in Grasshopper
        /// it can record an undo-event on demand. If this object is not loaded in Grasshopper this function will do nothing.
        /// </summary>
        /// <param name="record"></param>
        public void RecordUndoEvent(GH_UndoRecord record)
        {
          if (record == null) throw new ArgumentNullException("record");
          // This writes to the caller's record, so the name becomes empty on the passed object
          // even when no document is found.
          if (record.Name == null) record.Name = string.Empty;

          GH_Document Owner = OnPingDocument();
          if (Owner != null)
          {
            try
            {
              Owner.UndoServer.PushUndoRecord(record);
            }
            catch (Exception ex)
            {
              Tracing.Assert(new Guid("{E76497B5-3E6E-4a5e-B393-4D3BCEC03D1A}"), "Undo recording threw an exception: " + ex.Message, ex);
            }
          }
        }
        #endregion
    #region user interface
    /// <summary>
    /// Retrieves whether or not this is an obsolete object.
    /// This implementation looks for ObsoleteAttributes and the name "Obsolete" in the object.
    /// Please override this property to set a global obsolete attribute.
    /// </summary>
    public virtual bool Obsolete
        {
          get
          {
            Type T = GetType();

            // Any type whose name contains "obsolete" in any casing counts as obsolete, even
            // without the attribute.
            if (T.Name.ToUpperInvariant().Contains("OBSOLETE"))
            {
              m_obsolete_flag = 1;
              return true;
            }

            // Inherited attributes are searched as well, so a subclass of an obsolete type is also
            // reported as obsolete.
            object[] Tags = T.GetCustomAttributes(typeof(ObsoleteAttribute), true);
            if (Tags == null) return false;
            if (Tags.Length == 0) return false;
            foreach (object Tag in Tags)
            {
              if (Tag is ObsoleteAttribute)
              {
                m_obsolete_flag = 1;
                return true;
              }
            }

            return false;
          }
        }
        // Finds out where in the menu-pipeline this object lives.
        public virtual GH_Exposure Exposure
        {
          get { return GH_Exposure.primary; }
        }
        public virtual bool AppendMenuItems(ToolStripDropDown menu)
        {
          return false;
        }

        /// <summary>
        /// Provides an easy way to append a separator to a context menu if one doesn't already exist.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <returns>The separator that was added, or null if nothing was added.</returns>
        public static ToolStripSeparator Menu_AppendSeparator(ToolStrip menu)
        {
          // An empty menu never receives a leading separator, and two separators are never
          // stacked.
          if (menu.Items.Count == 0) return null;
          ToolStripItem LastItem = menu.Items[menu.Items.Count - 1];
          if (LastItem is ToolStripSeparator) return null; // Already a separator there!

          ToolStripSeparator S = new ToolStripSeparator();
          menu.Items.Add(S);
          return S;
        }
        /// <summary>
        /// Provides an easy way to append a new custom item to the context menu.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <param name="text">Menu tooltype text.</param>
        /// <param name="click">Routine to call when the item is clicked.</param>
        /// <param name="image">Image to draw at the leftside of the menu item.</param>
        /// <param name="tag">Generic tag object.</param>
        /// <param name="enabled">Enable the menu item clicking.</param>
        /// <param name="checked">Check the menu item.</param>
        /// <returns>Newly created and appended menu item.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This method is obsolete")]
        public static ToolStripMenuItem Menu_AppendGenericMenuItem(ToolStrip menu, string text, EventHandler on_click = null, Image image = null, object tag = null, bool enabled = true, bool @checked = false)
        {
          ToolStripMenuItem Item = Menu_AppendItem(menu, text, on_click, image, enabled, @checked);
          Item.Tag = tag;

          return Item;
        }
        /// <summary>
        /// Provides an easy way to append a new custom item to the context menu.
        /// Item will be enabled by default, and will not have a leading image.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <param name="text">Menu tooltip text.</param>
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text)
        {
          return Menu_AppendItem(menu, text, null, null, true, false);
        }
        /// <summary>
        /// Provides an easy way to append a new custom item to the context menu.
        /// Item will be enabled by default, and will not have a leading image.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <param name="text">Menu tooltip text.</param>
        /// <param name="click">Routine to call when the item is clicked.</param>
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click)
        {
          return Menu_AppendItem(menu, text, click, null, true, false);
        }
        /// <summary>
        /// Provides an easy way to append a new custom item to the context menu.
        /// Item will not have a leading image.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <param name="text">Menu tooltip text.</param>
        /// <param name="click">Routine to call when the item is clicked.</param>
        /// <param name="enabled">Enable the menu item clicking.</param>
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled)
        {
          return Menu_AppendItem(menu, text, click, null, enabled, false);
        }
        /// <summary>
        /// Provides an easy way to append a new custom item to the context menu.
        /// Item will not have a leading image.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <param name="text">Menu tooltip text.</param>
        /// <param name="click">Routine to call when the item is clicked.</param>
        /// <param name="enabled">Enable the menu item clicking.</param>
        /// <param name="checked">Check the menu item.</param>
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled, bool @checked)
        {
          return Menu_AppendItem(menu, text, click, null, enabled, @checked);
        }
        /// <summary>
        /// Provides an easy way to append a new custom item to the context menu.
        /// Item will be enabled by default.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <param name="text">Menu tooltip text.</param>
        /// <param name="click">Routine to call when the item is clicked.</param>
        /// <param name="icon">Image to draw at the leftside of the menu item.</param>
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon)
        {
          return Menu_AppendItem(menu, text, click, icon, true, false);
        }
        /// <summary>
        /// Provides an easy way to append a new custom item to the context menu.
        /// Item will be enabled by default.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <param name="text">Menu tooltip text.</param>
        /// <param name="click">Routine to call when the item is clicked.</param>
        /// <param name="icon">Image to draw at the leftside of the menu item.</param>
        /// <param name="tag">Generic tag object.</param>
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon, object tag)
        {
          ToolStripMenuItem Item = Menu_AppendItem(menu, text, click, icon, true, false);
          Item.Tag = tag;
          
          return Item;
        }
        /// <summary>
        /// Provides an easy way to append a new custom item to the context menu.
        /// </summary>
        /// <param name="menu">Context menu to append.</param>
        /// <param name="text">Menu tooltip text.</param>
        /// <param name="click">Routine to call when the item is clicked.</param>
        /// <param name="icon">Image to draw at the leftside of the menu item.</param>
        /// <param name="enabled">Enable the menu item clicking.</param>
        /// <param name="checked">Check the menu item.</param>
        /// <returns>Newly created and appended menu item.</returns>
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon, bool enabled, bool @checked)
        {
          // Replace triple stops with \u2026 (…)
          text = text.Replace("...", "\u2026");

          ToolStripMenuItem Item = null;
          // A null click handler uses the constructor without a handler, leaving the item inert.
          if (click == null)
            Item = new ToolStripMenuItem(text, icon);
          else
            Item = new ToolStripMenuItem(text, icon, click);

          Item.Enabled = enabled;
          Item.Checked = @checked;
          // Scaling is turned off so icons keep their native size instead of being stretched to
          // the menu's image size.
          Item.ImageScaling = ToolStripItemImageScaling.None;
          menu.Items.Add(Item);

          return Item;
        }
        /// <summary>
        /// Moves a menu item below the second menu item alphabetically.  if the 
        /// specified menu item isn't found, item is moved to just below parameter 1.
        /// 
        /// Usage: MoveMenuItem(Menu_AppendItem(...), "A first item", "A second item");
        /// </summary>
        /// <param name="item"></param>
        /// <param name="precedingItems">a list of targets to move the item under</param>
        public static bool Menu_MoveItem(ToolStripItem item, params string[] precedingItems)
        {
            return Menu_MoveItem(item, true, precedingItems);
        }

        /// <summary>
        /// Moves a menu item below the specified menu item alphabetically.  if the 
        /// specified menu item isn't found, item is moved to just below specified.
        /// 
        /// Usage: MoveMenuItem(Menu_AppendItem(...), "A first item", true, "A second item");
        /// </summary>
        /// <param name="item"></param>
        /// <param name="insertBelow">specifies if item should be placed below or above the target</param>
        /// <param name="targets">a list of targets to attempt to place the item under</param>
        public static bool Menu_MoveItem(ToolStripItem item, bool insertBelow, params string[] targets)
        {
            // Returns true only when a target was found. Every false return other than the final
            // fallback leaves the menu untouched.
            if (item == null) return false;
            if (targets == null) return false;
            if (targets.Length == 0) return false;

            var owningMenu = item.Owner;
            if (owningMenu == null) return false;

            int defaultIndex = owningMenu.Items.IndexOf(item);
            if (defaultIndex < 0) return false;

            // The item is removed first so that it is skipped by the search and the insertion
            // indices are not shifted by its old slot.
            owningMenu.Items.Remove(item);

            //try searching for the named item
            foreach(var target in targets)
            {
                for (int i = 0; i <= owningMenu.Items.Count - 1; i ++)
                {
                    var otherItem = owningMenu.Items[i];
                    if (!object.ReferenceEquals(otherItem, item) && otherItem.Text.Equals(target, StringComparison.Ordinal))
                    {
                        if (insertBelow) owningMenu.Items.Insert(i + 1, item);
                        else owningMenu.Items.Insert(i, item);
                        return true;
                    }
                }
            }
            // When no target matches, the item goes back to its original index and false is
            // returned.
            owningMenu.Items.Insert(defaultIndex, item);
            return false;
        }
        /// <summary>
        /// Creates a new textbox menu item and adds it to a context menu.
        /// </summary>
        /// <param name="menu">Context menu to append to.</param>
        /// <param name="text">Default menu text.</param>
        /// <param name="keydown">Function to call whenever a key is depressed.</param>
        /// <param name="textchanged">Function to call whenever the text has changed.</param>
        /// <param name="lockOnFocus">If true, then locks the menu open whenever the mouse is hovering over this item.</param>
        /// <returns>New text box control that was added to the menu.</returns>
        public static ToolStripTextBox Menu_AppendTextItem(ToolStripDropDown menu, string text, GH_MenuTextBox.KeyDownEventHandler keydown, GH_MenuTextBox.TextChangedEventHandler textchanged, bool lockOnFocus)
        {
          // The width is passed as -1 and input is always enabled. What -1 means for the width is
          // decided inside GH_MenuTextBox.
          return Menu_AppendTextItem(menu, text, keydown, textchanged, true, -1, lockOnFocus);
        }
        /// <summary>
        /// Creates a new textbox menu item and adds it to a context menu.
        /// </summary>
        /// <param name="menu">Context menu to append to.</param>
        /// <param name="text">Default menu text.</param>
        /// <param name="keydown">Function to call whenever a key is depressed.</param>
        /// <param name="textchanged">Function to call whenever the text has changed.</param>
        /// <param name="enabled">Enable text input.</param>
        /// <param name="width">Maximum width of the text box.</param>
        /// <param name="lockOnFocus">If true, then locks the menu open whenever the mouse is hovering over this item.</param>
        /// <returns>New text box control that was added to the menu.</returns>
        public static ToolStripTextBox Menu_AppendTextItem(ToolStripDropDown menu, string text, GH_MenuTextBox.KeyDownEventHandler keydown, GH_MenuTextBox.TextChangedEventHandler textchanged, bool enabled, int width, bool lockOnFocus)
        {
          GH_MenuTextBox TB = new GH_MenuTextBox(menu, text, lockOnFocus);
          TB.Width = width;
          TB.TextBoxItem.Enabled = enabled;
          if (keydown != null) TB.KeyDown += keydown;
          if (textchanged != null) TB.TextChanged += textchanged;

          return TB.TextBoxItem;
        }
        /// <summary>
        /// Creates a new menu item containing a custom control and adds it to a context menu.
        /// </summary>
        /// <param name="menu">Context menu to append to.</param>
        /// <param name="control">Control to place on the menu item.</param>
        /// <returns>New menu that was added to the parent menu.</returns>
        public static bool Menu_AppendCustomItem(ToolStripDropDown menu, Control control)
        {
          // Without a key handler, the commit and cancel items are hidden and the menu is not
          // locked on focus.
          return Menu_AppendCustomItem(menu, control, null, true, control.Width, false);
        }
        /// <summary>
        /// Creates a new menu item containing a custom control and adds it to a context menu.
        /// </summary>
        /// <param name="menu">Context menu to append to.</param>
        /// <param name="control">Control to place on the menu item.</param>
        /// <param name="keydown">Function to call whenever a key is depressed.</param>
        /// <returns>New menu that was added to the parent menu.</returns>
        public static bool Menu_AppendCustomItem(ToolStripDropDown menu, Control control, GH_MenuCustomControl.KeyDownEventHandler keydown)
        {
          // Supplying a key handler also turns on lock-on-focus, so the menu stays open while the
          // control is being edited.
          return Menu_AppendCustomItem(menu, control, keydown, true, control.Width, keydown != null);
        }

        /// <summary>
        /// Creates a new menu item containing a custom control and adds it to a context menu.
        /// </summary>
        /// <param name="menu">Context menu to append to.</param>
        /// <param name="control">Control to place on the menu item.</param>
        /// <param name="keydown">Function to call whenver a key is depressed.</param>
        /// <param name="enabled">Enable text input.</param>
        /// <param name="width">Maximum width of the text box.</param>
        /// <param name="lockOnFocus">If true, then locks the menu open whenever the mouse is hovering over this item.</param>
        /// <returns>New menu that was added to the parent menu.</returns>
        public static bool Menu_AppendCustomItem(ToolStripDropDown menu, Control control, GH_MenuCustomControl.KeyDownEventHandler keydown, bool enabled, int width, bool lockOnFocus)
        {
          if (menu == null) return false;
          if (control == null) return false;

          // The commit and cancel items are shown and enabled only when a key handler exists to
          // receive the result.
          if(keydown == null)
          {
            GH_MenuCustomControl CC = new GH_MenuCustomControl(menu, control, lockOnFocus, width);
            CC.Control.Enabled = enabled;
            CC.CommitItem.Visible = false;
            CC.CancelItem.Visible = false;
            CC.CommitItem.Enabled = false;
            CC.CancelItem.Enabled = false;
          }
          else
          {
            GH_MenuCustomControl CC = new GH_MenuCustomControl(menu, control, lockOnFocus, width);
            CC.Control.Enabled = enabled;
            CC.CommitItem.Visible = true;
            CC.CancelItem.Visible = true;
            CC.CommitItem.Enabled = true;
            CC.CancelItem.Enabled = true;
            CC.KeyDown += keydown;
          }

          return true;
        }

        /// <summary>
        /// Creates a new menu item containing a preconfigured GH_ColourPicker control, and adds it to a context menu.
        /// </summary>
        /// <param name="menu">Context menu to append to.</param>
        /// <param name="colour">Default colour to use for the display.</param>
        /// <param name="colourChanged">Function to call whenver the GH_ColourPicker colour changes.</param>
        /// <returns>New menu that was added to the parent menu.</returns>
        public static GH_ColourPicker Menu_AppendColourPicker(ToolStripDropDown menu, Color colour, ColourEventHandler colourChanged)
        {
          GH_ColourPicker CP = new GH_ColourPicker();
          CP.BackColor = SystemColors.Window;
          CP.Padding = new Padding(10);
          CP.Width = 200;
          CP.Height = CP.DesiredHeight;
          CP.Font = menu.Font;
          CP.Colour = colour;
          // The callback is kept in the picker's Tag and called through one shared static handler,
          // so no closure is created per menu item.
          CP.Tag = colourChanged;
          CP.ColourChanged += Menu_ColourPickerEventHandler;

          Menu_AppendCustomItem(menu, CP, null, true, 200, false);

          return CP;
        }
        private static void Menu_ColourPickerEventHandler(object sender, GH_ColourPickerEventArgs e)
        {
          GH_ColourPicker CP = (GH_ColourPicker)sender;
          // Pickers whose Tag was replaced or cleared are ignored without an error.
          if (CP.Tag == null) return;
          if (!(CP.Tag is ColourEventHandler)) return;

          ColourEventHandler Handler = (ColourEventHandler)CP.Tag;
          Handler(CP, e);
        }
        /// <summary>
        /// Appends a GH_NickNameTextBox control to a menu. Event handlers are already hooked to this
        /// function. The NickName property is invoked by name, therefore this function will work for all
        /// components or params.
        /// </summary>
        /// <param name="menu"></param>
        protected void Menu_AppendObjectNameEx(ToolStripDropDown menu)
        {
          GH_NickNameTextBox NBox = new GH_NickNameTextBox();
          NBox.OldNickName = NickName;
          NBox.OldIconMode = m_icon_mode;
          // Objects that declare their nickname immutable get a disabled box. Other objects can
          // always edit the name.
          if (this is IGH_ActiveObject)
            NBox.Enabled = ((IGH_ActiveObject)this).MutableNickName;

          NBox.MinimumSize = new Size(200, 20);
          // Mac builds use a transparent background instead of white, and the host item below
          // follows the same rule.
          NBox.BackColor = (Rhino.Runtime.HostUtils.RunningOnOSX) ? Color.Transparent : Color.White;
          NBox.Dock = DockStyle.Fill;

          NBox.NickNameChanged += Menu_NickNameChanged;
          NBox.IconModeChanged += Menu_IconModeChanged;
          NBox.NickNameChangeAccepted += Menu_NickNameChangeAccepted;
          NBox.NickNameChangeCancelled += Menu_NickNameChangeCancelled;

          ToolStripControlHost CH = new ToolStripControlHost(NBox);
          CH.BackColor = (Rhino.Runtime.HostUtils.RunningOnOSX) ? Color.Transparent : Color.White;
          // Auto-sizing is off so the host keeps the control's minimum height plus the 3-pixel
          // margin.
          CH.AutoSize = false;
          CH.Height += 3;

          menu.Items.Add(CH);
        }
        private void Menu_NickNameChanged(object sender, string new_name)
        {
          // The undo record is taken before the name changes, so undoing restores the previous
          // name.
          GH_Document Ownerdoc = OnPingDocument();
          if (Ownerdoc != null) Ownerdoc.UndoUtil.RecordNickNameEvent("Name change", this);

          this.NickName = new_name;

          // The layout is expired on the top-level attributes, because a nested object's name
          // changes the size of its owner.
          this.Attributes.GetTopLevel.ExpireLayout();

          OnObjectChanged(GH_ObjectEventType.NickName, new_name);
          Instances.RedrawCanvas();
        }
        private void Menu_IconModeChanged(object sender, GH_IconDisplayMode new_mode)
        {
          // The icon mode is captured for undo before it is overwritten.
          this.RecordUndoEvent("Icon mode", new GH_IconDisplayAction(this));
          m_icon_mode = new_mode;

          this.Attributes.GetTopLevel.ExpireLayout();
          OnObjectChanged(GH_ObjectEventType.Layout);
          Instances.RedrawCanvas();
        }
        private void Menu_NickNameChangeAccepted(GH_NickNameTextBox sender)
        {
          Control C = sender.Parent;
          if (C == null) return;
          // Only a hosting ContextMenuStrip is closed. Any other parent leaves the menu open.
          if (!(C is ContextMenuStrip)) return;

          ContextMenuStrip Box = (ContextMenuStrip)C;
          Box.Close();
        }
        private void Menu_NickNameChangeCancelled(GH_NickNameTextBox sender)
        {
          Control C = sender.Parent;
          if (C == null) return;
          // If the parent is not a context menu strip, the name and icon mode are not restored
          // either.
          if (!(C is ContextMenuStrip)) return;

          ContextMenuStrip Box = (ContextMenuStrip)C;
          Box.Close();

          // The values captured when the box was built are restored, but this does not record an
          // undo event.
          NickName = sender.OldNickName;
          m_icon_mode = sender.OldIconMode;

          // Here only this object's own attributes are expired, not the top-level ones.
          this.Attributes.ExpireLayout();
          OnObjectChanged(GH_ObjectEventType.NickName, NickName);
          Instances.RedrawCanvas();

        }
        /// <summary>
        /// Appends a GH_object name editing control to a menu. Event handlers are already hooked to this
        /// function. The NickName property is invoked by name, therefore this function will work for all
        /// components or params.
        /// </summary>
        /// <param name="menu"></param>
        protected void Menu_AppendObjectName(ToolStripDropDown menu)
        {
          // The original name is kept in Tag so that Escape can restore it.
          ToolStripTextBox TB = new ToolStripTextBox(NickName);
          TB.Text = NickName;
          TB.Tag = NickName;
          if (this is IGH_ActiveObject)
            TB.Enabled = ((IGH_ActiveObject)this).MutableNickName;

          TB.TextChanged += Menu_NameItemTextChanged;
          TB.KeyDown += Menu_NameItemKeyDown;

          menu.Items.Add(TB);
        }
        private void Menu_NameItemTextChanged(object sender, EventArgs e)
        {
          // Every keystroke renames the object and records one undo event. Errors during this live
          // update are swallowed so typing never throws out of the menu.
          try
          {
            ToolStripTextBox TB = (ToolStripTextBox)sender;
            GH_Document Ownerdoc = OnPingDocument();
            if (Ownerdoc != null) Ownerdoc.UndoUtil.RecordNickNameEvent("Name change", this);

            this.NickName = TB.Text;
            this.Attributes.GetTopLevel.ExpireLayout();

            OnObjectChanged(GH_ObjectEventType.NickName, NickName);
            Instances.RedrawCanvas();
          }
          catch (Exception)
          {
          }
        }
        private void Menu_NameItemKeyDown(object sender, KeyEventArgs e)
        {
          try
          {
            ToolStripTextBox TB = (ToolStripTextBox)sender;
            switch (e.KeyCode)
            {
              case Keys.Escape:
                // Escape restores the name saved in Tag, formatting it so that a null Tag becomes
                // an empty string.
                NickName = string.Format("{0}", TB.Tag);
                break;
              case Keys.Return:
                OnObjectChanged(GH_ObjectEventType.NickNameAccepted);
                break;
              default:
                // Other keys return early, so the menu stays open and the layout is not expired.
                return;
            }

            // Both Escape and Return close the menu that owns the box, then refresh the layout and
            // the canvas.
            TB.Owner.Hide();
            this.Attributes.GetTopLevel.ExpireLayout();

            Instances.RedrawCanvas();
          }
          catch (Exception)
          {
          }
        }
        /// <summary>
        /// Appends the 'Publish this item' menu item to the menu.
        /// Handling the click event is preconfigured.
        /// </summary>
        /// <param name="menu">Menu to which you wish to append the Publish tiem.</param>
        protected void Menu_AppendPublish(ToolStripDropDown menu)
        {
          // If this object does not implement the IRcpAwareObject, exit now.
          IRcpAwareObject This = this as IRcpAwareObject;
          // The menu item is added only for objects that can publish to the remote panel.
          if (This == null) return;

          ToolStripMenuItem Publish_Item = new ToolStripMenuItem("Publish To Remote Panel");
          Publish_Item.ToolTipText = "Publish this item to the remote control panel.";
          Publish_Item.Click += Menu_PublishObjectClick;

          menu.Items.Add(Publish_Item);
        }
        private void Menu_PublishObjectClick(object sender, EventArgs e)
        {
          // The object is checked again at click time, and it must have a document, because the
          // menu can outlive changes to the object.
          GH_Document doc = OnPingDocument();
          if (doc == null) return;

          IRcpAwareObject This = this as IRcpAwareObject;
          if (This == null) return;

          IRcpItem item = This.PublishRcpItem();
          if (item == null) return;

          // Items go into a group created on demand. The group is expanded so the new item is
          // visible, and the layout change is announced only after the item is added.
          RcpGroup group = doc.RemotePanelLayout.EnsureGroup();
          group.Expand();
          group.AddItem(item);
          doc.RemotePanelLayout.OnLayoutChanged();
        }

        /// <summary>
        /// Gets the Html help source text for this object. The default behaviour is to
        /// create an autogenerated help topic from the name and description.
        /// </summary>
        /// <returns>Valid Html string for Grasshopper help points.</returns>
        protected internal virtual string HtmlHelp_Source()
        {
          GH_HtmlFormatter HF = new GH_HtmlFormatter(this, Name, Description);
          // The remark makes it clear in the UI that the topic was generated from the name and
          // description alone.
          HF.AddRemark("This is the autogenerated help topic for this object. \nDevelopers: override the HtmlHelp_Source() function in the base class to provide custom help.", GH_HtmlFormatterPalette.Gray, GH_HtmlFormatterPalette.White);
          return HF.HtmlFormat();
        }
        /// <summary>
        /// Appends the Object Help menu item to the menu.
        /// </summary>
        /// <param name="menu">Menu to which you wish to append the Help item.</param>
        protected void Menu_AppendObjectHelp(ToolStripDropDown menu)
        {
          ToolStripMenuItem Help_Item = new ToolStripMenuItem("Help…", Grasshopper.Resources.Res_ContextMenu.Help_16x16);
          Help_Item.Click += Menu_ObjectHelpClick;
          menu.Items.Add(Help_Item);
        }
        private void Menu_ObjectHelpClick(object sender, EventArgs e)
        {
          GH_HtmlHelpPopup HP = new GH_HtmlHelpPopup();
          // The popup is shown only if it loaded this object's help.
          if (!HP.LoadObject(this)) return;

          HP.SetLocation(Cursor.Position);
          HP.Show(Instances.DocumentEditor);
        }
        #endregion
    #region icons

    /// <summary>
    /// Resetting both indices to -1 makes the next icon access register fresh bitmaps. Anything
    /// that changes what Icon or the override returns should call this method.
    /// </summary>
    protected void DestroyIconCache()
        {
          m_icon_index = -1;
          m_icon_index_locked = -1;
        }

        /// <summary>
        /// A null argument clears the override. The cache is reset before the event is raised, so
        /// listeners that read Icon_24x24 see the new image.
        /// </summary>
        public void SetIconOverride(Bitmap custom_icon)
        {
          m_icon_override = custom_icon;
          DestroyIconCache();
          OnObjectChanged(GH_ObjectEventType.Icon);
        }

        /// <summary>
        /// Gets the default icon, or if no default icon is defined, the object's internal icon.
        /// </summary>
        public Bitmap Icon_24x24
        {
          // Resolves the icon once and caches its index in the shared icon table. The index stays
          // until DestroyIconCache resets it to -1.
          get
          {
            // If still undefined, look for an internal icon.
            if (m_icon_index < 0)
            {
              // An explicit override is registered as-is and skips both the virtual Icon lookup
              // and the pixel-format check.
              if (m_icon_override == null)
              {
              // Icon is preferred, and Internal_Icon_24x24 is used only when Icon returns null.
              // Both default to the override field, which is null on this path.
              Bitmap bmp = this.Icon;
                if (bmp == null) bmp = Internal_Icon_24x24;

                if (bmp != null)
                {
                  // These four formats are kept as they are. Any other format, for example an
                  // indexed 8bpp image, is converted to 32bpp ARGB before it is registered.
                  switch (bmp.PixelFormat)
                  {
                    case PixelFormat.Format24bppRgb:
                    case PixelFormat.Format32bppArgb:
                    case PixelFormat.Format32bppPArgb:
                    case PixelFormat.Format32bppRgb:
                      break; // No conversion needed.
                    default:
                      bmp = GH_IconTable.To32BppArgb(bmp);
                      break;
                  }
                }

                // This runs even when bmp is null, so the null result is still registered and
                // cached, and the lookups are not repeated on each access.
                m_icon_index = GH_IconTable.RegisterIcon(bmp);
              }
              else
              {
                m_icon_index = GH_IconTable.RegisterIcon(m_icon_override);
              }
            }

            return GH_IconTable.Icon(m_icon_index);
          }
        }

        /// <summary>
        /// Lazily builds a greyed and blurred variant of the normal icon for the locked state,
        /// cached separately so that both can be reset together.
        /// </summary>
        public Bitmap Icon_24x24_Locked
        {
          get
          {
            if (m_icon_index_locked < 0)
            {
              // Generate a 'dullified' image and register that.
              Bitmap Bmp = Icon_24x24;
              if (Bmp != null)
              {
                // The filters work on a clone so that the bitmap held by the icon table for the
                // unlocked state is not changed.
                Bmp = (Bitmap) Icon_24x24.Clone();

                GH_MemoryBitmap mBmp = new GH_MemoryBitmap(Bmp);

                mBmp.Filter_GreyScale();
                mBmp.Filter_Dullify();
                // The filter order matters: greyscale first, then dulling, then a blur with the
                // arguments 3 and 1.
                mBmp.Filter_Blur(3, 1);

                // The memory bitmap has to be released before the Bitmap is registered, so that
                // the filtered pixels are in the bitmap the table receives.
                mBmp.Release(true);
              }

              m_icon_index_locked = GH_IconTable.RegisterIcon(Bmp);
            }

            return GH_IconTable.Icon(m_icon_index_locked);
          }
        }
        /// <summary>
        /// These attributes hide the member from designers and IntelliSense; subclasses can still
        /// override it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        /// <summary>
        /// Gets the internal, 24 x 24 pixel icon for this object. Overriding this
        /// property and returning null is not in any way damaging.
        /// </summary>
        protected virtual Bitmap Internal_Icon_24x24
        {
          get { return this.m_icon_override; }
        }
        /// <summary>
        /// Gets the default icon for this GH_DocumentObject, usualy a 24x24 pixel icon. May return null in case no icon is required.
        /// </summary>
        protected virtual Bitmap Icon
        {
          get { return this.m_icon_override; }
        }
        /// <summary>
        /// Gets/Sets the icon display mode.
        /// </summary>
        public GH_IconDisplayMode IconDisplayMode
        {
          get
          {
            return m_icon_mode;
          }
          set
          {
            // Setting the mode it already has does nothing and raises no event.
            if (m_icon_mode == value) return;
            m_icon_mode = value;
            OnObjectChanged(GH_ObjectEventType.IconDisplayMode);
          }
        }
        #endregion
    #region value tables
    /// <summary>
    /// Makes sure that a value table has been allocated.
    /// </summary>
    internal void EnsureValueTable()
        {
          // The table is named after the instance GUID and is created lazily. Getters treat a null
          // table as empty and return the default.
          if (m_valueTable == null)
          {
            m_valueTable = new GH_SettingsServer(this.InstanceGuid.ToString(), false);
          }
        }
        /// <summary>
        /// Gets the internal value table.
        /// </summary>
        internal GH_SettingsServer ValueTable
        {
          get { return m_valueTable; }
        }

        /// <summary>
        /// Occurs after a Load operation whenever the ValueTable has been changed.
        /// </summary>
        protected virtual void ValuesChanged()
        {
        }

        /// <summary>
        /// Extracts a boolean value from the internal value table.
        /// </summary>
        /// <param name="name">Entry name whose value you wish to retrieve.</param>
        /// <param name="default">Default value to return if the entry name cannot be found in the table.</param>
        /// <returns>Extracted value, or default if the name could not be located.</returns>
        protected bool GetValue(string name, bool @default)
        {
          if (m_valueTable == null) return @default;
          // The entry is checked first so that a missing name returns the caller's default rather
          // than whatever the table would give back.
          if (m_valueTable.ConstainsEntry(name)) return m_valueTable.GetValue(name, @default);
          return @default;
        }
        /// <summary>
        /// Extracts an integer value from the internal value table.
        /// </summary>
        /// <param name="name">Entry name whose value you wish to retrieve.</param>
        /// <param name="default">Default value to return if the entry name cannot be found in the table.</param>
        /// <returns>Extracted value, or default if the name could not be located.</returns>
        protected int GetValue(string name, int @default)
        {
          if (m_valueTable == null) return @default;
          if (m_valueTable.ConstainsEntry(name))
          {
            return m_valueTable.GetValue(name, @default);
          }

          return @default;
        }
        /// <summary>
        /// Extracts a double value from the internal value table.
        /// </summary>
        /// <param name="name">Entry name whose value you wish to retrieve.</param>
        /// <param name="default">Default value to return if the entry name cannot be found in the table.</param>
        /// <returns>Extracted value, or default if the name could not be located.</returns>
        protected double GetValue(string name, double @default)
        {
          if (m_valueTable == null) return @default;
          if (m_valueTable.ConstainsEntry(name)) return m_valueTable.GetValue(name, @default);

          return @default;
        }
        /// <summary>
        /// Extracts a string from the internal value table.
        /// </summary>
        /// <param name="name">Entry name whose value you wish to retrieve.</param>
        /// <param name="default">Default value to return if the entry name cannot be found in the table.</param>
        /// <returns>Extracted value, or default if the name could not be located.</returns>
        protected string GetValue(string name, string @default)
        {
          if (m_valueTable == null) return @default;
          if (m_valueTable.ConstainsEntry(name)) return m_valueTable.GetValue(name, @default);

          return @default;
        }
        /// <summary>
        /// Extracts a colour value from the internal value table.
        /// </summary>
        /// <param name="name">Entry name whose value you wish to retrieve.</param>
        /// <param name="default">Default value to return if the entry name cannot be found in the table.</param>
        /// <returns>Extracted value, or default if the name could not be located.</returns>
        protected Color GetValue(string name, Color @default)
        {
          if (m_valueTable == null) return @default;
          if (m_valueTable.ConstainsEntry(name)) return m_valueTable.GetValue(name, @default);

          return @default;
        }


        /// <summary>
        /// Inserts a new boolean value into the internal value table.
        /// If the value already exists, then the previous value will be overwritten.
        /// </summary>
        /// <param name="name">Unique name. If the name already exists, it will be overwritten.</param>
        /// <param name="value">Value to insert into the table.</param>
        protected void SetValue(string name, bool value)
        {
          EnsureValueTable();
          // Writing a value equal to the stored one of the same type is skipped, so ValuesChanged
          // fires only on a real change. A value of a different type under the same name is
          // overwritten.
          if (m_valueTable.ConstainsEntry(name))
          {
            GH_SettingsServer.GH_SingleSetting gH_SingleSetting = m_valueTable.GetInstance(name);
            if (gH_SingleSetting.m_typ == GH_SettingsType._boolean && gH_SingleSetting._Boolean == value) return;
          }

          m_valueTable.SetValue(name, value);
          ValuesChanged();
        }
        /// <summary>
        /// Inserts a new integer value into the internal value table.
        /// If the value already exists, then the previous value will be overwritten.
        /// </summary>
        /// <param name="name">Unique name. If the name already exists, it will be overwritten.</param>
        /// <param name="value">Value to insert into the table.</param>
        protected void SetValue(string name, int value)
        {
          EnsureValueTable();
          if (m_valueTable.ConstainsEntry(name))
          {
            GH_SettingsServer.GH_SingleSetting gH_SingleSetting = m_valueTable.GetInstance(name);
            if (gH_SingleSetting.m_typ == GH_SettingsType._integer && gH_SingleSetting._Integer.Equals(value)) return;
          }

          m_valueTable.SetValue(name, value);
          ValuesChanged();
        }
        /// <summary>
        /// Inserts a new double value into the internal value table.
        /// If the value already exists, then the previous value will be overwritten.
        /// </summary>
        /// <param name="name">Unique name. If the name already exists, it will be overwritten.</param>
        /// <param name="value">Value to insert into the table.</param>
        protected void SetValue(string name, double value)
        {
          EnsureValueTable();
          if (m_valueTable.ConstainsEntry(name))
          {
            GH_SettingsServer.GH_SingleSetting gH_SingleSetting = m_valueTable.GetInstance(name);
            // The comparison is exact, so NaN never equals itself and setting NaN always raises
            // ValuesChanged.
            if (gH_SingleSetting.m_typ == GH_SettingsType._double && gH_SingleSetting._Double == value) return;
          }

          m_valueTable.SetValue(name, value);
          ValuesChanged();
        }
        /// <summary>
        /// Inserts a new string value into the internal value table.
        /// If the value already exists, then the previous value will be overwritten.
        /// </summary>
        /// <param name="name">Unique name. If the name already exists, it will be overwritten.</param>
        /// <param name="value">Value to insert into the table.</param>
        protected void SetValue(string name, string value)
        {
          EnsureValueTable();
          if (m_valueTable.ConstainsEntry(name))
          {
            GH_SettingsServer.GH_SingleSetting gH_SingleSetting = m_valueTable.GetInstance(name);
            // String equality is by value, and a null string compares equal only to a stored null.
            if (gH_SingleSetting.m_typ == GH_SettingsType._string && gH_SingleSetting._String == value) return;
          }

          m_valueTable.SetValue(name, value);
          ValuesChanged();
        }
        /// <summary>
        /// Inserts a new colour value into the internal value table.
        /// If the value already exists, then the previous value will be overwritten.
        /// </summary>
        /// <param name="name">Unique name. If the name already exists, it will be overwritten.</param>
        /// <param name="value">Value to insert into the table.</param>
        protected void SetValue(string name, Color value)
        {
          EnsureValueTable();
          if (m_valueTable.ConstainsEntry(name))
          {
            GH_SettingsServer.GH_SingleSetting gH_SingleSetting = m_valueTable.GetInstance(name);
            if (gH_SingleSetting.m_typ == GH_SettingsType._color && gH_SingleSetting._Color.Equals(value)) return;
          }

          m_valueTable.SetValue(name, value);
          ValuesChanged();
        }

        #endregion
    #region IO
    /// <summary>
    /// Writes the base description, then the icon mode, icon override, value table and attributes.
    /// The chunk names and integer codes must stay in step with Read.
    /// </summary>
    public override bool Write(GH_IWriter writer)
        {
          base.Write(writer);
          // Icon modes are stored as fixed integers (name = 1, icon = 2) rather than enum values,
          // so changing the enum order does not change the file format. Application mode writes
          // nothing, and Read treats a missing entry as application.
          switch (m_icon_mode)
          {
            case GH_IconDisplayMode.application: break; // Don't write anything
            case GH_IconDisplayMode.name: writer.SetInt32("IconDisplay", 1); break;
            case GH_IconDisplayMode.icon: writer.SetInt32("IconDisplay", 2); break;
          }

          if (m_icon_override != null)
            writer.SetDrawingBitmap("IconOverride", m_icon_override);

          // An empty or unallocated table writes no chunk at all. Read then treats this as "no
          // values" and leaves the table null.
          if (m_valueTable != null && m_valueTable.Count > 0)
          {
            GH_IWriter chunk_vt = writer.CreateChunk("ValueTable");
            m_valueTable.Write(chunk_vt);
          }

          // The attributes chunk is always written, and its result is the result of the whole
          // write. This dereferences Attributes, so the object must have attributes by the time it
          // is written.
          GH_IWriter att_chunk = writer.CreateChunk("Attributes");
          return Attributes.Write(att_chunk);
        }
        /// <summary>
        /// Reads the state that Write stores. Every field is reset even when its entry is absent,
        /// so reading an archive into a reused object leaves no earlier icon mode or value table
        /// behind.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
          base.Read(reader);
          // A missing "IconDisplay" entry leaves isf at zero, which the default branch maps to
          // application mode. This matches Write, which stores nothing for that mode.
          int isf = 0;
          reader.TryGetInt32("IconDisplay", ref isf);
          switch (isf)
          {
            case 1: m_icon_mode = GH_IconDisplayMode.name; break;
            case 2: m_icon_mode = GH_IconDisplayMode.icon; break;
            default: m_icon_mode = GH_IconDisplayMode.application; break;
          }

          if (reader.ItemExists("IconOverride"))
            SetIconOverride(reader.GetDrawingBitmap("IconOverride"));

          // The table is dropped before reading, so an archive without a "ValueTable" chunk ends
          // with a null table rather than keeping the old entries.
          m_valueTable = null;
          GH_IReader chunk_values = reader.FindChunk("ValueTable");
          if (chunk_values != null)
          {
            EnsureValueTable();
            m_valueTable.Read(chunk_values);
          }

          // ValuesChanged runs after every read, whether or not a table was found, so subclasses
          // can rebuild derived state from the values or from their defaults.
          ValuesChanged();

          // Attributes are read only when this object already has an attributes container.
          // Otherwise the "Attributes" chunk is ignored and the read still succeeds.
          if (m_attributes != null)
          {
            GH_IReader att_chunk = reader.FindChunk("Attributes");
            // A missing attributes chunk is logged as an error on the reader, but true is still
            // returned so loading the rest of the archive can go on.
            if (att_chunk == null)
            {
              reader.AddMessage("Attributes chunk is missing. Archive is corrupt.", GH_Message_Type.error);
              return true;
            }
            return Attributes.Read(att_chunk);
          }

          return true;
        }
        #endregion
  }
}
