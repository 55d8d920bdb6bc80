/*
 * Each property keeps one menu item, the status label or the canvas in a private backing field,
 * and its setter moves this form's event handlers from the old object to the new one. The setter
 * removes the handlers from the previous object, stores the new value, then adds the same handlers
 * to the new value if it is not null. Command items hook Click. Top-level drop-downs hook
 * DropDownOpening and, for File, Edit, View, Solution and Arrange, also DropDownClosed. The canvas
 * hooks five document and view events. Assign through these properties, not the fields, or the
 * handlers fall out of step with the objects.
 */
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI
{
    /// <summary>
    /// Represents an editor for a Grasshopper Document facilitating multiple document menus.
    /// A docment editor implements all Standard document methods (New, Open, Save, Save As) as well as a selection of the most commonly used secondary commands.
    /// Command include: Undo operations, Cut-and-Paste, Bake, Recompute, View layout, Document Properties.
    /// Every document editor implements its own instance of <see cref="GH_Canvas"/>.
    /// </summary>
    public partial class GH_DocumentEditor : Form
    {
        /// <summary>
        /// Main File Dropdown menu.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuFile
        {
            // The getter hands back the stored item without touching subscriptions, so reading the
            // property any number of times never adds or removes handlers.
            get { return withEventsField_mnuFile; }
            // The setter runs in a fixed order: detach from the old item, overwrite the field,
            // attach to the new item. Detaching has to come before the overwrite, because after it
            // the old item can no longer be reached here to remove its delegates.
            set
            {
                // On the first assignment the field is still null, so there is nothing to detach.
                // Without this check, removing a handler from a null reference would throw a
                // NullReferenceException.
                if (withEventsField_mnuFile != null)
                {
                    // If the old item were left hooked it would keep a reference to this form
                    // through the delegates, and any drop-down events it still raised would run
                    // these handlers.
                    withEventsField_mnuFile.DropDownClosed -= MnuFileDropDownClosed;
                    withEventsField_mnuFile.DropDownOpening -= MnuFileDropDownOpening;
                }
                // The new value is stored even when it is null. Assigning null is how the File
                // menu is unhooked without being replaced.
                withEventsField_mnuFile = value;
                // The second null check means a null assignment ends with nothing attached. For
                // example, after setting item A and then null, A loses both handlers and no object
                // holds them.
                if (withEventsField_mnuFile != null)
                {
                    // DropDownOpening and DropDownClosed are attached as a pair, mirroring the
                    // pair removed above. Add or remove a third event on both sides together, or
                    // it ends up attached twice or never removed.
                    withEventsField_mnuFile.DropDownClosed += MnuFileDropDownClosed;
                    // Assigning the same item again stays balanced. The removal pair drops the one
                    // existing subscription for each event, and these lines add it back, so each
                    // handler still runs once per opening. Without the removal step each repeated
                    // assignment would add another call.
                    withEventsField_mnuFile.DropDownOpening += MnuFileDropDownOpening;
                }
            }
        }
        /// <summary>
        /// Main Edit Dropdown menu.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuEdit
        {
            // Edit follows the same two-event wiring as File: its handlers get DropDownOpening
            // before the list appears and DropDownClosed after it hides.
            get { return withEventsField_mnuEdit; }
            set
            {
                // The previous Edit item, if any, is unhooked first. Swapping in a new item
                // therefore never leaves both the old and the new menu driving these handlers.
                if (withEventsField_mnuEdit != null)
                {
                    withEventsField_mnuEdit.DropDownClosed -= MnuEditDropDownClosed;
                    withEventsField_mnuEdit.DropDownOpening -= MnuEditDropDownOpening;
                }
                // The field is written between the detach and attach steps. Moving this line above
                // the removal would detach from the new item and leave the old one subscribed.
                withEventsField_mnuEdit = value;
                if (withEventsField_mnuEdit != null)
                {
                    // The handlers attached here are exactly the ones removed above. If one
                    // handler name were changed on only one side, the removal would match nothing
                    // and silently leave the old delegate in place.
                    withEventsField_mnuEdit.DropDownClosed += MnuEditDropDownClosed;
                    withEventsField_mnuEdit.DropDownOpening += MnuEditDropDownOpening;
                }
            }
        }
        /// <summary>
        /// Main View Dropdown menu.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuView
        {
            // View uses both drop-down events. Reading this property returns the same instance
            // that currently carries those subscriptions.
            get { return withEventsField_mnuView; }
            set
            {
                // A null field on first use skips removal. Every later assignment goes through
                // this branch and strips the two View handlers from the outgoing item.
                if (withEventsField_mnuView != null)
                {
                    withEventsField_mnuView.DropDownClosed -= MnuViewDropDownClosed;
                    withEventsField_mnuView.DropDownOpening -= MnuViewDropDownOpening;
                }
                // Storing null here leaves the View menu with no item and no subscriptions until a
                // non-null item is assigned.
                withEventsField_mnuView = value;
                if (withEventsField_mnuView != null)
                {
                    // DropDownOpening runs just before the drop-down list is shown, so any change
                    // the handler makes to the sub-items is visible on that same opening.
                    withEventsField_mnuView.DropDownClosed += MnuViewDropDownClosed;
                    withEventsField_mnuView.DropDownOpening += MnuViewDropDownOpening;
                }
            }
        }
        /// <summary>
        /// Main Solution Dropdown menu.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuSolution
        {
            // The Solution drop-down is wired the same way as File, Edit and View, with both its
            // opening and closing events.
            get { return withEventsField_mnuSolution; }
            set
            {
                // Removing from the outgoing item keeps the count at one subscription per handler,
                // even if the same Solution item is assigned repeatedly.
                if (withEventsField_mnuSolution != null)
                {
                    withEventsField_mnuSolution.DropDownClosed -= MnuSolutionDropDownClosed;
                    withEventsField_mnuSolution.DropDownOpening -= MnuSolutionDropDownOpening;
                }
                // The assignment accepts any ToolStripMenuItem, including the one already stored.
                // That case is harmless because of the remove-then-add order.
                withEventsField_mnuSolution = value;
                if (withEventsField_mnuSolution != null)
                {
                    // DropDownClosed is attached first and DropDownOpening second. The events fire
                    // at different times, so this order does not change when either handler runs.
                    withEventsField_mnuSolution.DropDownClosed += MnuSolutionDropDownClosed;
                    withEventsField_mnuSolution.DropDownOpening += MnuSolutionDropDownOpening;
                }
            }
        }
        /// <summary>
        /// Main Help Dropdown menu.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuHelp
        {
            // Help hooks only DropDownOpening. Nothing in this editor runs when the Help drop-down
            // closes.
            get { return withEventsField_mnuHelp; }
            set
            {
                // Only one handler needs removing from the old Help item, because only one was
                // ever added by this setter.
                if (withEventsField_mnuHelp != null)
                {
                    withEventsField_mnuHelp.DropDownOpening -= mnuHelp_DropDownOpening;
                }
                // After this line the old Help item has no link to this form through
                // DropDownOpening, so it can be discarded without still calling into the editor.
                withEventsField_mnuHelp = value;
                if (withEventsField_mnuHelp != null)
                {
                    // The handler added here has to be the same method removed above. A removal
                    // only drops a delegate equal to the one that was added.
                    withEventsField_mnuHelp.DropDownOpening += mnuHelp_DropDownOpening;
                }
            }
        }
        /// <summary>
        /// Label in status bar.
        /// </summary>
        internal System.Windows.Forms.ToolStripStatusLabel lblMessage
        {
            // The status-bar label is a ToolStripStatusLabel rather than a menu item, but it
            // follows the same swap pattern for its Click event.
            get { return withEventsField_lblMessage; }
            set
            {
                // When a new label replaces the old one, the old label's Click stops reaching
                // lblMessage_Click before the field changes.
                if (withEventsField_lblMessage != null)
                {
                    withEventsField_lblMessage.Click -= lblMessage_Click;
                }
                // Storing null leaves the status label with no Click handler attached to anything.
                withEventsField_lblMessage = value;
                if (withEventsField_lblMessage != null)
                {
                    // Clicks on the label run lblMessage_Click from this point on. Assigning the
                    // same label twice still gives one call per click.
                    withEventsField_lblMessage.Click += lblMessage_Click;
                }
            }
        }
        /// <summary>
        /// Undo the last action.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuUndo
        {
            // The Undo item reacts to Click only. The getter exposes the item so other code can
            // read it, for example to set its enabled state, without affecting wiring.
            get { return withEventsField_mnuUndo; }
            set
            {
                if (withEventsField_mnuUndo != null)
                {
                    // Undo's Click handler is removed from the outgoing item, so an item taken out
                    // of the menu can no longer trigger an undo here.
                    withEventsField_mnuUndo.Click -= MnuUndoClick;
                }
                withEventsField_mnuUndo = value;
                if (withEventsField_mnuUndo != null)
                {
                    // Once attached, each Click of the new Undo item runs MnuUndoClick exactly
                    // once.
                    withEventsField_mnuUndo.Click += MnuUndoClick;
                }
            }
        }
        /// <summary>
        /// Redo last action.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuRedo
        {
            // Redo mirrors Undo: one Click handler, moved from the old item to the new one on each
            // assignment.
            get { return withEventsField_mnuRedo; }
            set
            {
                if (withEventsField_mnuRedo != null)
                {
                    // The removal here runs before the field is replaced, the same order that
                    // keeps every other property from leaking a subscription.
                    withEventsField_mnuRedo.Click -= MnuRedoClick;
                }
                withEventsField_mnuRedo = value;
                if (withEventsField_mnuRedo != null)
                {
                    withEventsField_mnuRedo.Click += MnuRedoClick;
                }
            }
        }
        /// <summary>
        /// Cut the selected components from document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuCut
        {
            // Cut, Copy, Paste and Delete each wire a single Click handler, and each setter
            // follows the detach, store, attach sequence.
            get { return withEventsField_mnuCut; }
            set
            {
                if (withEventsField_mnuCut != null)
                {
                    // The Cut handler comes off the old item first, so a replaced Cut item cannot
                    // remove components through this form.
                    withEventsField_mnuCut.Click -= MnuCutClick;
                }
                withEventsField_mnuCut = value;
                if (withEventsField_mnuCut != null)
                {
                    withEventsField_mnuCut.Click += MnuCutClick;
                }
            }
        }
        /// <summary>
        /// Copy selected components to clip board.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuCopy
        {
            // The Copy item's setter keeps MnuCopyClick attached to whichever item is currently
            // stored and to no other.
            get { return withEventsField_mnuCopy; }
            set
            {
                if (withEventsField_mnuCopy != null)
                {
                    withEventsField_mnuCopy.Click -= MnuCopyClick;
                }
                withEventsField_mnuCopy = value;
                if (withEventsField_mnuCopy != null)
                {
                    withEventsField_mnuCopy.Click += MnuCopyClick;
                }
            }
        }
        /// <summary>
        /// Paste components from clip board.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuPaste
        {
            // Paste is wired like Copy. Reassigning the same Paste item leaves one MnuPasteClick
            // subscription, not two.
            get { return withEventsField_mnuPaste; }
            set
            {
                if (withEventsField_mnuPaste != null)
                {
                    withEventsField_mnuPaste.Click -= MnuPasteClick;
                }
                withEventsField_mnuPaste = value;
                if (withEventsField_mnuPaste != null)
                {
                    withEventsField_mnuPaste.Click += MnuPasteClick;
                }
            }
        }
        /// <summary>
        /// Delete selected components.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuDelete
        {
            // Delete's Click is moved to the new item. Assigning null disables the command because
            // no object is left to raise it.
            get { return withEventsField_mnuDelete; }
            set
            {
                if (withEventsField_mnuDelete != null)
                {
                    withEventsField_mnuDelete.Click -= MnuDeleteClick;
                }
                withEventsField_mnuDelete = value;
                if (withEventsField_mnuDelete != null)
                {
                    withEventsField_mnuDelete.Click += MnuDeleteClick;
                }
            }
        }
        /// <summary>
        /// Select all components.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuSelectAll
        {
            // Select All, Deselect All and Invert Selection each attach one Click handler to their
            // stored item.
            get { return withEventsField_mnuSelectAll; }
            set
            {
                if (withEventsField_mnuSelectAll != null)
                {
                    withEventsField_mnuSelectAll.Click -= MnuSelectAllClick;
                }
                withEventsField_mnuSelectAll = value;
                if (withEventsField_mnuSelectAll != null)
                {
                    withEventsField_mnuSelectAll.Click += MnuSelectAllClick;
                }
            }
        }
        /// <summary>
        /// Deselect all components.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuDeselectAll
        {
            // Deselect All follows the same single-handler swap as Select All.
            get { return withEventsField_mnuDeselectAll; }
            set
            {
                if (withEventsField_mnuDeselectAll != null)
                {
                    withEventsField_mnuDeselectAll.Click -= MnuDeselectAllClick;
                }
                withEventsField_mnuDeselectAll = value;
                if (withEventsField_mnuDeselectAll != null)
                {
                    withEventsField_mnuDeselectAll.Click += MnuDeselectAllClick;
                }
            }
        }
        /// <summary>
        /// Invert selected components.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuInvertSelection
        {
            // The invert-selection item is wired to MnuInvertClick, a name that does not match the
            // property name. Any rename must change both the removal and the addition below.
            get { return withEventsField_mnuInvertSelection; }
            set
            {
                if (withEventsField_mnuInvertSelection != null)
                {
                    // This removal must name MnuInvertClick exactly. Naming a different method
                    // would remove nothing and leave the old item still firing the handler.
                    withEventsField_mnuInvertSelection.Click -= MnuInvertClick;
                }
                withEventsField_mnuInvertSelection = value;
                if (withEventsField_mnuInvertSelection != null)
                {
                    withEventsField_mnuInvertSelection.Click += MnuInvertClick;
                }
            }
        }
        /// <summary>
        /// Shift selection one place towards the start of data-flow.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuShiftUpstream
        {
            // Shift Upstream and Shift Downstream each bind one Click handler. The property only
            // manages that binding.
            get { return withEventsField_mnuShiftUpstream; }
            set
            {
                if (withEventsField_mnuShiftUpstream != null)
                {
                    // Detaching first means a Shift Upstream item that has been replaced cannot
                    // keep running the handler.
                    withEventsField_mnuShiftUpstream.Click -= MnuShiftUpstreamClick;
                }
                withEventsField_mnuShiftUpstream = value;
                if (withEventsField_mnuShiftUpstream != null)
                {
                    withEventsField_mnuShiftUpstream.Click += MnuShiftUpstreamClick;
                }
            }
        }
        /// <summary>
        /// Shift selection one place towards the end of the data-flow.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuShiftDownstream
        {
            // Shift Downstream moves its one Click handler to the newly assigned item.
            get { return withEventsField_mnuShiftDownstream; }
            set
            {
                if (withEventsField_mnuShiftDownstream != null)
                {
                    withEventsField_mnuShiftDownstream.Click -= MnuShiftDownstreamClick;
                }
                withEventsField_mnuShiftDownstream = value;
                if (withEventsField_mnuShiftDownstream != null)
                {
                    withEventsField_mnuShiftDownstream.Click += MnuShiftDownstreamClick;
                }
            }
        }
        /// <summary>
        /// Grow selection one place towards the start of the data-flow.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuGrowUpstream
        {
            // The three Grow items (Upstream, Downstream and Selection) each follow the Click-only
            // swap.
            get { return withEventsField_mnuGrowUpstream; }
            set
            {
                if (withEventsField_mnuGrowUpstream != null)
                {
                    withEventsField_mnuGrowUpstream.Click -= MnuGrowUpstreamClick;
                }
                // Writing null here leaves Grow Upstream without a handler. The next non-null
                // assignment attaches one again.
                withEventsField_mnuGrowUpstream = value;
                if (withEventsField_mnuGrowUpstream != null)
                {
                    withEventsField_mnuGrowUpstream.Click += MnuGrowUpstreamClick;
                }
            }
        }
        /// <summary>
        /// Grow selection one place towards the end of the data-flow.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuGrowDownstream
        {
            // Grow Downstream's setter keeps exactly one MnuGrowDownstreamClick subscription on
            // whatever item is stored.
            get { return withEventsField_mnuGrowDownstream; }
            set
            {
                if (withEventsField_mnuGrowDownstream != null)
                {
                    withEventsField_mnuGrowDownstream.Click -= MnuGrowDownstreamClick;
                }
                withEventsField_mnuGrowDownstream = value;
                if (withEventsField_mnuGrowDownstream != null)
                {
                    withEventsField_mnuGrowDownstream.Click += MnuGrowDownstreamClick;
                }
            }
        }
        /// <summary>
        /// Grow selection.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuGrowSelection
        {
            // Grow Selection uses the same remove, store, add order as the directional grow items
            // above it.
            get { return withEventsField_mnuGrowSelection; }
            set
            {
                if (withEventsField_mnuGrowSelection != null)
                {
                    withEventsField_mnuGrowSelection.Click -= MnuGrowSelectionClick;
                }
                withEventsField_mnuGrowSelection = value;
                if (withEventsField_mnuGrowSelection != null)
                {
                    withEventsField_mnuGrowSelection.Click += MnuGrowSelectionClick;
                }
            }
        }
        /// <summary>
        /// Recompute the document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuRecompute
        {
            // Recompute has one Click handler, detached from the outgoing item and attached to the
            // incoming one.
            get { return withEventsField_mnuRecompute; }
            set
            {
                if (withEventsField_mnuRecompute != null)
                {
                    // If this removal were skipped when the menu is rebuilt, one click on the old
                    // item and one on the new item would each trigger a recompute.
                    withEventsField_mnuRecompute.Click -= MnuRecomputeClick;
                }
                withEventsField_mnuRecompute = value;
                if (withEventsField_mnuRecompute != null)
                {
                    withEventsField_mnuRecompute.Click += MnuRecomputeClick;
                }
            }
        }
        /// <summary>
        /// Bake all selected components into Rhino.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuBakeSelected
        {
            // Bake Selected is wired like the other commands. Its handler runs once per click of
            // the currently stored item.
            get { return withEventsField_mnuBakeSelected; }
            set
            {
                if (withEventsField_mnuBakeSelected != null)
                {
                    withEventsField_mnuBakeSelected.Click -= MnuBakeSelectedClick;
                }
                withEventsField_mnuBakeSelected = value;
                if (withEventsField_mnuBakeSelected != null)
                {
                    withEventsField_mnuBakeSelected.Click += MnuBakeSelectedClick;
                }
            }
        }
        /// <summary>
        /// Display of the current Grasshopper Document instance.
        /// </summary>
        internal GH_Canvas Canvas
        {
            // The canvas subscription covers five events, against one or two for any menu item.
            // Replacing the canvas moves all five at once.
            get { return withEventsField_Canvas; }
            set
            {
                // On a canvas swap every one of the five handlers is removed from the old canvas,
                // so document, settings, modified, viewport and modifier changes from it no longer
                // reach this editor.
                if (withEventsField_Canvas != null)
                {
                    withEventsField_Canvas.Document_SettingsChanged -= CanvasDocumentSettingsChanged;
                    withEventsField_Canvas.DocumentChanged -= CanvasDocumentChanged;
                    withEventsField_Canvas.Document_ModifiedChanged -= Canvas_DocumentModifiedChanged;
                    withEventsField_Canvas.ViewportChanged -= Canvas_ViewportChanged;
                    withEventsField_Canvas.ModifiersChanged -= Canvas_ModifiersChanged;
                }
                // The new canvas is stored between detach and attach. For example, moving from
                // canvas A to canvas B strips five handlers from A and adds five to B, and a later
                // DocumentChanged on A runs nothing here.
                withEventsField_Canvas = value;
                if (withEventsField_Canvas != null)
                {
                    // The five additions must match the five removals above one for one. An event
                    // added here without a matching removal would accumulate a handler on every
                    // reassignment.
                    withEventsField_Canvas.Document_SettingsChanged += CanvasDocumentSettingsChanged;
                    withEventsField_Canvas.DocumentChanged += CanvasDocumentChanged;
                    withEventsField_Canvas.Document_ModifiedChanged += Canvas_DocumentModifiedChanged;
                    withEventsField_Canvas.ViewportChanged += Canvas_ViewportChanged;
                    // ModifiersChanged is attached last. All five events are independent
                    // subscriptions, so their order does not affect when each handler runs.
                    withEventsField_Canvas.ModifiersChanged += Canvas_ModifiersChanged;
                }
            }
        }
        /// <summary>
        /// Open a new, empty Grasshopper document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuNewDocument
        {
            // New Document is a single Click command, wired with the same swap as the other
            // File-menu items.
            get { return withEventsField_mnuNewDocument; }
            set
            {
                if (withEventsField_mnuNewDocument != null)
                {
                    // Removing MnuNewDocumentClick from the old item keeps a discarded item from
                    // opening documents through this form.
                    withEventsField_mnuNewDocument.Click -= MnuNewDocumentClick;
                }
                withEventsField_mnuNewDocument = value;
                if (withEventsField_mnuNewDocument != null)
                {
                    withEventsField_mnuNewDocument.Click += MnuNewDocumentClick;
                }
            }
        }
        /// <summary>
        /// Open an existing Grasshopper document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuOpenDocument
        {
            // Open Document moves its one Click handler to each newly assigned item.
            get { return withEventsField_mnuOpenDocument; }
            set
            {
                if (withEventsField_mnuOpenDocument != null)
                {
                    withEventsField_mnuOpenDocument.Click -= MnuOpenDocumentClick;
                }
                withEventsField_mnuOpenDocument = value;
                if (withEventsField_mnuOpenDocument != null)
                {
                    withEventsField_mnuOpenDocument.Click += MnuOpenDocumentClick;
                }
            }
        }
        /// <summary>
        /// Save document to file.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuSaveDocument
        {
            // Save's setter leaves one MnuSaveDocumentClick subscription on the stored item,
            // however many times that item is reassigned.
            get { return withEventsField_mnuSaveDocument; }
            set
            {
                if (withEventsField_mnuSaveDocument != null)
                {
                    withEventsField_mnuSaveDocument.Click -= MnuSaveDocumentClick;
                }
                withEventsField_mnuSaveDocument = value;
                if (withEventsField_mnuSaveDocument != null)
                {
                    withEventsField_mnuSaveDocument.Click += MnuSaveDocumentClick;
                }
            }
        }
        /// <summary>
        /// Save document to a new file destination.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuSaveDocumentAs
        {
            // Save As is handled separately from Save. Each has its own item and its own Click
            // handler.
            get { return withEventsField_mnuSaveDocumentAs; }
            set
            {
                if (withEventsField_mnuSaveDocumentAs != null)
                {
                    withEventsField_mnuSaveDocumentAs.Click -= MnuSaveDocumentAsClick;
                }
                withEventsField_mnuSaveDocumentAs = value;
                if (withEventsField_mnuSaveDocumentAs != null)
                {
                    withEventsField_mnuSaveDocumentAs.Click += MnuSaveDocumentAsClick;
                }
            }
        }
        /// <summary>
        /// Close document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuClose
        {
            // Close follows the Click-only pattern. Assigning null leaves no item that can trigger
            // MnuCloseClick.
            get { return withEventsField_mnuClose; }
            set
            {
                if (withEventsField_mnuClose != null)
                {
                    withEventsField_mnuClose.Click -= MnuCloseClick;
                }
                withEventsField_mnuClose = value;
                if (withEventsField_mnuClose != null)
                {
                    withEventsField_mnuClose.Click += MnuCloseClick;
                }
            }
        }
        /// <summary>
        /// Save a copy of the document to a new file location.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuSaveCopy
        {
            // Save Copy moves its Click handler like Save and Save As, so all three commands stay
            // independent.
            get { return withEventsField_mnuSaveCopy; }
            set
            {
                if (withEventsField_mnuSaveCopy != null)
                {
                    withEventsField_mnuSaveCopy.Click -= MnuSaveCopyClick;
                }
                withEventsField_mnuSaveCopy = value;
                if (withEventsField_mnuSaveCopy != null)
                {
                    withEventsField_mnuSaveCopy.Click += MnuSaveCopyClick;
                }
            }
        }
        /// <summary>
        /// Open the document properties dialog.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuDocumentProperties
        {
            // Document Properties binds one Click handler, detached before the field is
            // overwritten.
            get { return withEventsField_mnuDocumentProperties; }
            set
            {
                if (withEventsField_mnuDocumentProperties != null)
                {
                    withEventsField_mnuDocumentProperties.Click -= MnuDocumentPropertiesClick;
                }
                withEventsField_mnuDocumentProperties = value;
                if (withEventsField_mnuDocumentProperties != null)
                {
                    withEventsField_mnuDocumentProperties.Click += MnuDocumentPropertiesClick;
                }
            }
        }
        /// <summary>
        /// Open the Grasshopper About dialog.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuAbout
        {
            // The About item is wired to AboutToolStripMenuItemClick. Both the removal and the
            // addition below use that name, and they must stay identical.
            get { return withEventsField_mnuAbout; }
            set
            {
                if (withEventsField_mnuAbout != null)
                {
                    withEventsField_mnuAbout.Click -= AboutToolStripMenuItemClick;
                }
                withEventsField_mnuAbout = value;
                if (withEventsField_mnuAbout != null)
                {
                    withEventsField_mnuAbout.Click += AboutToolStripMenuItemClick;
                }
            }
        }
        /// <summary>
        /// Store the current view.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuStoreCurrentView
        {
            // Store Current View attaches one Click handler to the stored item and takes it off
            // any item it replaces.
            get { return withEventsField_mnuStoreCurrentView; }
            set
            {
                if (withEventsField_mnuStoreCurrentView != null)
                {
                    withEventsField_mnuStoreCurrentView.Click -= MnuStoreCurrentViewClick;
                }
                withEventsField_mnuStoreCurrentView = value;
                if (withEventsField_mnuStoreCurrentView != null)
                {
                    withEventsField_mnuStoreCurrentView.Click += MnuStoreCurrentViewClick;
                }
            }
        }
        /// <summary>
        /// Widgets Dropdown menu.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuWidgets
        {
            // Widgets hooks only DropDownOpening, so its handler runs each time the drop-down is
            // about to show, and nothing runs when it closes.
            get { return withEventsField_mnuWidgets; }
            set
            {
                if (withEventsField_mnuWidgets != null)
                {
                    // Removing the opening handler from the old Widgets item stops it from
                    // preparing a list that is no longer in the menu.
                    withEventsField_mnuWidgets.DropDownOpening -= MnuWidgetsDropDownOpening;
                }
                withEventsField_mnuWidgets = value;
                if (withEventsField_mnuWidgets != null)
                {
                    withEventsField_mnuWidgets.DropDownOpening += MnuWidgetsDropDownOpening;
                }
            }
        }
        /// <summary>
        /// Focus the upper left corner of the active document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuFocusUpperLeft
        {
            // The four focus-corner items and Zoom Extents each wire a single Click handler
            // through this swap.
            get { return withEventsField_mnuFocusUpperLeft; }
            set
            {
                if (withEventsField_mnuFocusUpperLeft != null)
                {
                    withEventsField_mnuFocusUpperLeft.Click -= MnuFocusUpperLeftClick;
                }
                withEventsField_mnuFocusUpperLeft = value;
                if (withEventsField_mnuFocusUpperLeft != null)
                {
                    withEventsField_mnuFocusUpperLeft.Click += MnuFocusUpperLeftClick;
                }
            }
        }
        /// <summary>
        /// Focus the upper right corner of the active document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuFocusUpperRight
        {
            // Focus Upper Right follows the same order as Focus Upper Left: remove, store, then
            // add.
            get { return withEventsField_mnuFocusUpperRight; }
            set
            {
                if (withEventsField_mnuFocusUpperRight != null)
                {
                    withEventsField_mnuFocusUpperRight.Click -= MnuFocusUpperRightClick;
                }
                withEventsField_mnuFocusUpperRight = value;
                if (withEventsField_mnuFocusUpperRight != null)
                {
                    withEventsField_mnuFocusUpperRight.Click += MnuFocusUpperRightClick;
                }
            }
        }
        /// <summary>
        /// Zoom Extents.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuZoomExtents
        {
            // Zoom Extents sits between the corner items in this listing. The position in the code
            // has no effect on wiring.
            get { return withEventsField_mnuZoomExtents; }
            set
            {
                if (withEventsField_mnuZoomExtents != null)
                {
                    withEventsField_mnuZoomExtents.Click -= MnuZoomExtentsClick;
                }
                withEventsField_mnuZoomExtents = value;
                if (withEventsField_mnuZoomExtents != null)
                {
                    withEventsField_mnuZoomExtents.Click += MnuZoomExtentsClick;
                }
            }
        }
        /// <summary>
        /// Focus the lower left corner of the active document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuFocusLowerLeft
        {
            // Focus Lower Left moves MnuFocusLowerLeftClick to the new item and drops it from the
            // old one.
            get { return withEventsField_mnuFocusLowerLeft; }
            set
            {
                if (withEventsField_mnuFocusLowerLeft != null)
                {
                    withEventsField_mnuFocusLowerLeft.Click -= MnuFocusLowerLeftClick;
                }
                withEventsField_mnuFocusLowerLeft = value;
                if (withEventsField_mnuFocusLowerLeft != null)
                {
                    withEventsField_mnuFocusLowerLeft.Click += MnuFocusLowerLeftClick;
                }
            }
        }
        /// <summary>
        /// Focus the lower right corner of the active document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuFocusLowerRight
        {
            // Focus Lower Right is the last of the corner items and uses the same one-handler
            // swap.
            get { return withEventsField_mnuFocusLowerRight; }
            set
            {
                if (withEventsField_mnuFocusLowerRight != null)
                {
                    withEventsField_mnuFocusLowerRight.Click -= MnuFocusLowerRightClick;
                }
                withEventsField_mnuFocusLowerRight = value;
                if (withEventsField_mnuFocusLowerRight != null)
                {
                    withEventsField_mnuFocusLowerRight.Click += MnuFocusLowerRightClick;
                }
            }
        }
        /// <summary>
        /// No preview.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuNoPreview
        {
            // No Preview and Shaded Preview each bind one Click handler. The two items are wired
            // independently of each other.
            get { return withEventsField_mnuNoPreview; }
            set
            {
                if (withEventsField_mnuNoPreview != null)
                {
                    withEventsField_mnuNoPreview.Click -= MnuNoPreviewClick;
                }
                withEventsField_mnuNoPreview = value;
                if (withEventsField_mnuNoPreview != null)
                {
                    withEventsField_mnuNoPreview.Click += MnuNoPreviewClick;
                }
            }
        }
        /// <summary>
        /// Shaded preview.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuShadedPreview
        {
            // Shaded Preview's handler is moved on each assignment, so at most one subscription
            // exists per item.
            get { return withEventsField_mnuShadedPreview; }
            set
            {
                if (withEventsField_mnuShadedPreview != null)
                {
                    withEventsField_mnuShadedPreview.Click -= MnuShadedPreviewClick;
                }
                withEventsField_mnuShadedPreview = value;
                if (withEventsField_mnuShadedPreview != null)
                {
                    withEventsField_mnuShadedPreview.Click += MnuShadedPreviewClick;
                }
            }
        }
        /// <summary>
        /// Toggles the canvas toobar on or off.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuShowCanvasToolbar
        {
            // The canvas-toolbar toggle uses Click only. The property manages the handler, not the
            // item's checked state.
            get { return withEventsField_mnuShowCanvasToolbar; }
            set
            {
                if (withEventsField_mnuShowCanvasToolbar != null)
                {
                    withEventsField_mnuShowCanvasToolbar.Click -= MnuShowCanvasToolbarClick;
                }
                withEventsField_mnuShowCanvasToolbar = value;
                if (withEventsField_mnuShowCanvasToolbar != null)
                {
                    withEventsField_mnuShowCanvasToolbar.Click += MnuShowCanvasToolbarClick;
                }
            }
        }
        /// <summary>
        /// Toggles category panels on or off.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuCategoryPanels
        {
            // The category-panels toggle moves its single Click handler between items like the
            // toolbar toggle.
            get { return withEventsField_mnuCategoryPanels; }
            set
            {
                if (withEventsField_mnuCategoryPanels != null)
                {
                    withEventsField_mnuCategoryPanels.Click -= MnuCategoryPanelsClick;
                }
                withEventsField_mnuCategoryPanels = value;
                if (withEventsField_mnuCategoryPanels != null)
                {
                    withEventsField_mnuCategoryPanels.Click += MnuCategoryPanelsClick;
                }
            }
        }
        /// <summary>
        /// Open the remote control panel.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuRemoteControlPanel
        {
            // Remote Control Panel is wired with the standard Click swap.
            get { return withEventsField_mnuRemoteControlPanel; }
            set
            {
                if (withEventsField_mnuRemoteControlPanel != null)
                {
                    withEventsField_mnuRemoteControlPanel.Click -= MnuRemoteControlPanelClick;
                }
                withEventsField_mnuRemoteControlPanel = value;
                if (withEventsField_mnuRemoteControlPanel != null)
                {
                    withEventsField_mnuRemoteControlPanel.Click += MnuRemoteControlPanelClick;
                }
            }
        }
        /// <summary>
        /// Arrange Dropdown menu.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuArrange
        {
            // Arrange uses both drop-down events, like File, Edit, View and Solution.
            get { return withEventsField_mnuArrange; }
            set
            {
                if (withEventsField_mnuArrange != null)
                {
                    // Both Arrange handlers come off the outgoing item before the field changes,
                    // keeping the pair balanced.
                    withEventsField_mnuArrange.DropDownClosed -= MnuArrangeDropDownClosed;
                    withEventsField_mnuArrange.DropDownOpening -= MnuArrangeDropDownOpening;
                }
                withEventsField_mnuArrange = value;
                if (withEventsField_mnuArrange != null)
                {
                    withEventsField_mnuArrange.DropDownClosed += MnuArrangeDropDownClosed;
                    // Re-adding the opening handler after the closing one restores exactly the
                    // pair that was removed above.
                    withEventsField_mnuArrange.DropDownOpening += MnuArrangeDropDownOpening;
                }
            }
        }
        /// <summary>
        /// Bring selection to front.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuBringToFront
        {
            // Bring To Front, Move Forwards, Move Backwards and Put To Back each bind one Click
            // handler.
            get { return withEventsField_mnuBringToFront; }
            set
            {
                if (withEventsField_mnuBringToFront != null)
                {
                    withEventsField_mnuBringToFront.Click -= MnuBringToFrontClick;
                }
                withEventsField_mnuBringToFront = value;
                if (withEventsField_mnuBringToFront != null)
                {
                    withEventsField_mnuBringToFront.Click += MnuBringToFrontClick;
                }
            }
        }
        /// <summary>
        /// Move selection forwards.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuMoveForwards
        {
            // Move Forwards' setter keeps one MnuMoveForwardsClick subscription on the stored
            // item.
            get { return withEventsField_mnuMoveForwards; }
            set
            {
                if (withEventsField_mnuMoveForwards != null)
                {
                    withEventsField_mnuMoveForwards.Click -= MnuMoveForwardsClick;
                }
                withEventsField_mnuMoveForwards = value;
                if (withEventsField_mnuMoveForwards != null)
                {
                    withEventsField_mnuMoveForwards.Click += MnuMoveForwardsClick;
                }
            }
        }
        /// <summary>
        /// Move selection backwards.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuMoveBackwards
        {
            // Move Backwards is wired like Move Forwards, with its own handler.
            get { return withEventsField_mnuMoveBackwards; }
            set
            {
                if (withEventsField_mnuMoveBackwards != null)
                {
                    withEventsField_mnuMoveBackwards.Click -= MnuMoveBackwardsClick;
                }
                withEventsField_mnuMoveBackwards = value;
                if (withEventsField_mnuMoveBackwards != null)
                {
                    withEventsField_mnuMoveBackwards.Click += MnuMoveBackwardsClick;
                }
            }
        }
        /// <summary>
        /// Put selection to back.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuPutToBack
        {
            // Put To Back completes the arrange commands with the same remove-then-add order.
            get { return withEventsField_mnuPutToBack; }
            set
            {
                if (withEventsField_mnuPutToBack != null)
                {
                    withEventsField_mnuPutToBack.Click -= MnuPutToBackClick;
                }
                withEventsField_mnuPutToBack = value;
                if (withEventsField_mnuPutToBack != null)
                {
                    withEventsField_mnuPutToBack.Click += MnuPutToBackClick;
                }
            }
        }
        /// <summary>
        /// Display previews in document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuPreviewOn
        {
            // Preview On and Preview Off are separate items, each with its own Click handler moved
            // on assignment.
            get { return withEventsField_mnuPreviewOn; }
            set
            {
                if (withEventsField_mnuPreviewOn != null)
                {
                    withEventsField_mnuPreviewOn.Click -= MnuPreviewOnClick;
                }
                withEventsField_mnuPreviewOn = value;
                if (withEventsField_mnuPreviewOn != null)
                {
                    withEventsField_mnuPreviewOn.Click += MnuPreviewOnClick;
                }
            }
        }
        /// <summary>
        /// Do not display previews in document.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuPreviewOff
        {
            // Preview Off's handler comes off the old item before the new one is stored.
            get { return withEventsField_mnuPreviewOff; }
            set
            {
                if (withEventsField_mnuPreviewOff != null)
                {
                    withEventsField_mnuPreviewOff.Click -= MnuPreviewOffClick;
                }
                withEventsField_mnuPreviewOff = value;
                if (withEventsField_mnuPreviewOff != null)
                {
                    withEventsField_mnuPreviewOff.Click += MnuPreviewOffClick;
                }
            }
        }
        /// <summary>
        /// Toggle icon drawing state.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuDrawIcons
        {
            // The icon-drawing toggle binds one Click handler to its stored item.
            get { return withEventsField_mnuDrawIcons; }
            set
            {
                if (withEventsField_mnuDrawIcons != null)
                {
                    withEventsField_mnuDrawIcons.Click -= MnuDrawIconsClick;
                }
                withEventsField_mnuDrawIcons = value;
                if (withEventsField_mnuDrawIcons != null)
                {
                    withEventsField_mnuDrawIcons.Click += MnuDrawIconsClick;
                }
            }
        }
        /// <summary>
        /// Group selected objects.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuGrasshopperGroup
        {
            // The group command wires MnuGrasshopperGroupClick to the stored item and removes it
            // from any item it replaces.
            get { return withEventsField_mnuGrasshopperGroup; }
            set
            {
                if (withEventsField_mnuGrasshopperGroup != null)
                {
                    withEventsField_mnuGrasshopperGroup.Click -= MnuGrasshopperGroupClick;
                }
                withEventsField_mnuGrasshopperGroup = value;
                if (withEventsField_mnuGrasshopperGroup != null)
                {
                    withEventsField_mnuGrasshopperGroup.Click += MnuGrasshopperGroupClick;
                }
            }
        }
        /// <summary>
        /// Recent files Dropdown menu.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem mnuRecentFiles
        {
            // Recent Files hooks only DropDownOpening, so its handler runs just before each
            // showing of the sub-menu.
            get { return withEventsField_mnuRecentFiles; }
            set
            {
                if (withEventsField_mnuRecentFiles != null)
                {
                    // Removing the opening handler from the old Recent Files item keeps a replaced
                    // item from still calling into this form.
                    withEventsField_mnuRecentFiles.DropDownOpening -= MnuRecentFilesDropDownOpening;
                }
                withEventsField_mnuRecentFiles = value;
                if (withEventsField_mnuRecentFiles != null)
                {
                    // Attaching to the new item completes the swap. Assigning the same item twice
                    // still leaves one subscription, because the removal above ran first.
                    withEventsField_mnuRecentFiles.DropDownOpening += MnuRecentFilesDropDownOpening;
                }
            }
        }
    }
}
