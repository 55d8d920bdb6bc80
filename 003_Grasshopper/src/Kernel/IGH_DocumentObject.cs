using System;
using GH_IO;
using System.Drawing;
using Grasshopper.Kernel.Undo;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Provides an interface for all document objects.
    /// </summary>
    public interface IGH_DocumentObject : IGH_InstanceDescription, GH_ISerializable
    {
        #region Events

        /// <summary>
        /// Raised when the solution of this object expires.
        /// </summary>
        event GH_DocumentObject.SolutionExpiredEventHandler SolutionExpired;

        /// <summary> Notifies Grasshopper that the SolutionExpired event should be fired. </summary>
        /// <param name="recompute">Force expire solution process.</param>
        void OnSolutionExpired(bool recompute);

        /// <summary>Expire the solution of this IGH_DocumentObject.</summary>
        /// <param name="recompute">If true, a new solution will be computed immediately.</param>
        void ExpireSolution(bool recompute);



        /// <summary>
        /// Raised when the display of this object expires.
        /// </summary>
        event GH_DocumentObject.DisplayExpiredEventHandler DisplayExpired;

        /// <summary> Notifies Grasshopper that the DisplayExpired event should be fired. </summary>
        /// <param name="redraw">Tells the recieving object to redraw it's display at this current moment in time.</param>
        void OnDisplayExpired(bool redraw);



        /// <summary>
        /// Raised when the preview of this object expires.
        /// This event should not trigger calls through the object's ExpireSolution method. It is a visual
        /// event and thus a call to ExpireSolution might trigger needless solution expirations.
        /// </summary>
        event GH_DocumentObject.PreviewExpiredEventHandler PreviewExpired;

        /// <summary> Notifies Grasshopper that the PreviewExpired event should be fired. </summary>
        /// <param name="redraw">Forces a redraw on the GH_Canvas.</param>
        void OnPreviewExpired(bool redraw);

        /// <summary>Expire the preview of this IGH_DcoumentObject.</summary>
        /// <param name="redraw">If true, the preview will be redrawn immediately.</param>
        void ExpirePreview(bool redraw);

        

        /// <summary>
        /// This Object's state has changed in some way. The document may
        /// need to update it's display.
        /// </summary>
        event GH_DocumentObject.ObjectChangedEventHandler ObjectChanged;

        /// <summary> Notifies Grasshopper that the internal state of this object has changed in some way that will also have an impact on the client. </summary>
        /// <param name="eventType">Type of event to emit</param>
        void OnObjectChanged(GH_ObjectEventType eventType);

        /// <summary> Notifies Grasshopper that the internal state of this object has changed in some way that will also have an impact on the client. </summary>
        /// <param name="customEvent">Name of the custom event to emit.</param>
        void OnObjectChanged(string customEvent);

        /// <summary> Notifies Grasshopper that the internal state of this object has changed in some way that will also have an impact on the client. </summary>
        /// <param name="eventType">Type of event to emit</param>
        /// <param name="tag">Arbitrary event argument for this event.</param>
        void OnObjectChanged(GH_ObjectEventType eventType, object tag);

        /// <summary> Notifies Grasshopper that the internal state of this object has changed in some way that will also have an impact on the client. </summary>
        /// <param name="customEvent">Name of the custom event to emit.</param>
        /// <param name="tag">Arbitrary event argument for this event.</param>
        void OnObjectChanged(string customEvent, object tag);

        /// <summary> Notifies Grasshopper that the internal state of this object has changed in some way that will also have an impact on the client. </summary>
        /// <param name="e">Event argument block.</param>
        void OnObjectChanged(GH_ObjectChangedEventArgs e);

        /// <summary> Triggers when object attribute object has changed. </summary>
        event GH_DocumentObject.AttributesChangedEventHandler AttributesChanged;

        /// <summary> Notifies Grasshopper that the AttributesChanged event should be fired. </summary>
        void OnAttributesChanged();

        /// <summary> Triggers when an object needs to find its parent document. </summary>
        event GH_DocumentObject.PingDocumentEventHandler PingDocument;

        /// <summary> Notifies Grasshopper that the PingDocument event should be fired. </summary>
        /// <returns>A valid GH_Document or null if no valid document could be found.</returns>
        GH_Document OnPingDocument();

        #endregion

        #region AutoSave

        /// <summary> Register a document modification by emitting a Document AutoSave event. </summary>
        void TriggerAutoSave();
        
        /// <summary> Register a document modification by emitting a Document AutoSave event. </summary>
        /// <param name="trigger">Describes the trigger which caused the modification.</param>
        void TriggerAutoSave(GH_AutoSaveTrigger trigger);

        /// <summary> Register a document modification by emitting a Document AutoSave event. </summary>
        /// <param name="id">ID of the object which caused the modification.</param>
        void TriggerAutoSave(Guid id);
        
        /// <summary> Register a document modification by emitting a Document AutoSave event. </summary>
        /// <param name="trigger">Describes the trigger which caused the modification.</param>
        /// <param name="id">ID of the object which caused the modification.</param>
        void TriggerAutoSave(GH_AutoSaveTrigger trigger, Guid id);

        #endregion

        #region Undo

        /// <summary> Records an undo event in the object's parent document. </summary>
        /// <param name="name">Name of the undo event.</param>
        /// <returns>Unique ID of the undo event.</returns>
        Guid RecordUndoEvent(string name);
        /// <summary> Records an undo event in the object's parent document. </summary>
        /// <param name="name">Name of the undo event.</param>
        /// <param name="action">Undo action.</param>
        /// <returns>Unique ID of the undo event.</returns>
        Guid RecordUndoEvent(string name, IGH_UndoAction action);
        /// <summary> Records an undo event in the object's parent document. </summary>
        /// <param name="record">Undo record.</param>
        void RecordUndoEvent(GH_UndoRecord record);

        #endregion

        /// <summary>
        /// Notifies the object that it was added to a document.
        /// </summary>
        /// <param name="document">This Object's new parent document.</param>
        void AddedToDocument(GH_Document document);

        /// <summary>
        /// Notifies the object that it will soon be removed from a document.
        /// </summary>
        /// <param name="document">Parent document. This may be NULL in some circumstances.</param>
        void RemovedFromDocument(GH_Document document);

        /// <summary>
        /// Notifies the object that it is about to move between two Grasshopper documents.
        /// </summary>
        /// <param name="oldDocument">Pre-Move parent document.</param>
        /// <param name="newDocument">Post-Move parent document.</param>
        void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument);

        /// <summary>
        /// Notifies the object that the context of its document has changed.
        /// </summary>
        /// <param name="document">New owner document.</param>
        /// <param name="context">Object context.</param>
        void DocumentContextChanged(GH_Document document, GH_DocumentContext context);

        /// <summary>
        /// Document Objects can be obsolete.
        /// </summary>
        bool Obsolete { get; }
        
        /// <summary>
        /// Gets the exposure of this Document Object.
        /// </summary>
        GH_Exposure Exposure { get; }

        /// <summary>
        /// Appends all IGH_DocumentObject specific menuitems to the dropdown menu.
        /// </summary>
        /// <param name="menu">Menu to modify.</param>
        /// <returns>True on success, false on failure.</returns>
        bool AppendMenuItems(ToolStripDropDown menu);

        /// <summary>
        /// Gets the 24x24 icon of this object. Return null if this document object does not have an icon.
        /// </summary>
        Bitmap Icon_24x24 { get; }

        /// <summary>
        /// Gets the 24x24 icon of this object for locked instances. Return null if this document object does not have an icon.
        /// </summary>
        Bitmap Icon_24x24_Locked { get; }

        /// <summary>
        /// Get or set the display mode of the icon.
        /// </summary>
        GH_IconDisplayMode IconDisplayMode { get; set; }

        /// <summary>
        /// Every Grasshopper Document Object needs a particular type of container that handles interface tasks. Since
        /// attribute containers vary between different classes (IGH_Param and IGH_Component have different GUI layout needs)
        /// we need to instruct an IGH_DocumentObject what type of attribute container to create.
        ///
        /// You should call this method sometime before the IGH_DocumentObject is added to a document.
        /// </summary>
        void CreateAttributes();

        /// <summary> Isolate the Document Object and remove references in other SDK objects etc. </summary>
        void IsolateObject();

        /// <summary> Gets and sets the Grasshopper Attributes of this DocumentObject. </summary>
        IGH_Attributes Attributes { get; set; }

        /// <summary> Gets the component's unique ID. This value should be hard-coded and unchangeable. </summary>
        Guid ComponentGuid { get; }

    }

    /// <summary>
    /// Defines a class that supports being owned by a Grasshopper GH_Document object. The GH_document object can notify
    /// the IGH_DocumentOwner about important events in its life cycle.
    /// </summary>
    public interface IGH_DocumentOwner
    {
        /// <summary>
        /// Invoked when the provided GH_Document is modified.
        /// </summary>
        /// <param name="document">Document being modified.</param>
        void DocumentModified(GH_Document document);

        /// <summary>
        /// Invoked when the provided GH_Document is closed.
        /// </summary>
        /// <param name="document">Document being closed.</param>
        void DocumentClosed(GH_Document document);

        /// <summary>
        /// Retrieves the owner document for this IGH_DocumentOwner.
        /// </summary>
        /// <returns>The owner GH_Document or null if this object has no owner.</returns>
        GH_Document OwnerDocument();
    }
}
