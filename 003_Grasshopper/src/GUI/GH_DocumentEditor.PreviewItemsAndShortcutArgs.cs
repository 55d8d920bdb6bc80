/*
 * Connects the editor's menu and toolbar items to their event handlers, and defines the argument
 * object used to collect shortcut menu items. Each item property keeps one backing field. Its
 * setter detaches the handler from the item being replaced and attaches it to the new one, so
 * swapping or clearing an item leaves no stale subscription. GH_MenuShortcutEventArgs is created
 * inside this assembly with an owning editor. Handlers with the
 * AggregateShortcutMenuItemsEventHandler signature add items to it through AppendItem, and
 * assembly code then reads the collected list through the internal Items property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Undo;

using Rhino;
using Rhino.UI;

namespace Grasshopper.GUI
{
  public partial class GH_DocumentEditor : Form
  {
    /// <summary>
    /// Signature for handlers that receive a GH_MenuShortcutEventArgs and contribute menu items to
    /// it. The sender is typed as plain object, so a handler must cast it to use it as an editor.
    /// </summary>
    public delegate void AggregateShortcutMenuItemsEventHandler(object sender, GH_MenuShortcutEventArgs e);

    /// <summary>
    /// Signature for fold-state notifications. Unlike the shortcut delegate, the sender is typed as
    /// GH_DocumentEditor, so handlers can use it without a cast.
    /// </summary>
    public delegate void EditorFoldStateChangedEventHandler(GH_DocumentEditor sender, EventArgs e);

    #region menus
    /// <summary>
    /// Every item property in this region follows the same pattern. The getter returns the backing
    /// field, and the setter removes the handler from the old item, stores the new value, then adds
    /// the handler to it. Because removal comes first, assigning the same item again leaves exactly
    /// one subscription. Assigning null detaches the old item and subscribes nothing. Writing the
    /// backing field directly would skip this bookkeeping.
    /// </summary>
    internal ToolStripMenuItem mnuUpgradeComponents {
      get => this.withEventsField_mnuUpgradeComponents;
      set {
        if (withEventsField_mnuUpgradeComponents != null) {
          withEventsField_mnuUpgradeComponents.Click -= MnuUpgradeComponentsClick;
        }
        // The field is replaced only after the old item is detached. If these steps were reversed,
        // the removal would run against the new item, and the old item would stay subscribed.
        withEventsField_mnuUpgradeComponents = value;
        if (withEventsField_mnuUpgradeComponents != null) {
          withEventsField_mnuUpgradeComponents.Click += MnuUpgradeComponentsClick;
        }
      }
    }

    internal ToolStripMenuItem mnuFullNames {
      get => this.withEventsField_mnuFullNames;
      set {
        if (withEventsField_mnuFullNames != null) {
          withEventsField_mnuFullNames.Click -= MnuFullNamesClick;
        }
        withEventsField_mnuFullNames = value;
        if (withEventsField_mnuFullNames != null) {
          withEventsField_mnuFullNames.Click += MnuFullNamesClick;
        }
      }
    }

    /// <summary>
    /// This is a drop-down button rather than a menu item, and it hooks DropDownOpening instead of
    /// Click. Its handler therefore runs each time the list is about to show, before the user picks
    /// an entry.
    /// </summary>
    internal ToolStripDropDownButton PreviewMeshButton {
      get => this.withEventsField_PreviewMeshButton;
      set {
        if (withEventsField_PreviewMeshButton != null) {
          withEventsField_PreviewMeshButton.DropDownOpening -= PreviewMeshButton_DropDownOpening;
        }
        withEventsField_PreviewMeshButton = value;
        if (withEventsField_PreviewMeshButton != null) {
          withEventsField_PreviewMeshButton.DropDownOpening += PreviewMeshButton_DropDownOpening;
        }
      }
    }

    internal ToolStripMenuItem PreviewNoMeshingButton {
      get => this.withEventsField_PreviewNoMeshingButton;
      set {
        if (withEventsField_PreviewNoMeshingButton != null) {
          withEventsField_PreviewNoMeshingButton.Click -= PreviewNoMeshingButton_Click;
        }
        withEventsField_PreviewNoMeshingButton = value;
        if (withEventsField_PreviewNoMeshingButton != null) {
          withEventsField_PreviewNoMeshingButton.Click += PreviewNoMeshingButton_Click;
        }
      }
    }

    internal ToolStripMenuItem PreviewLowQualityButton {
      get => this.withEventsField_PreviewLowQualityButton;
      set {
        if (withEventsField_PreviewLowQualityButton != null) {
          withEventsField_PreviewLowQualityButton.Click -= PreviewLowQualityButton_Click;
        }
        withEventsField_PreviewLowQualityButton = value;
        if (withEventsField_PreviewLowQualityButton != null) {
          withEventsField_PreviewLowQualityButton.Click += PreviewLowQualityButton_Click;
        }
      }
    }

    internal ToolStripMenuItem PreviewHighQualityButton {
      get => this.withEventsField_PreviewHighQualityButton;
      set {
        if (withEventsField_PreviewHighQualityButton != null) {
          withEventsField_PreviewHighQualityButton.Click -= PreviewHighQualityButton_Click;
        }
        withEventsField_PreviewHighQualityButton = value;
        if (withEventsField_PreviewHighQualityButton != null) {
          withEventsField_PreviewHighQualityButton.Click += PreviewHighQualityButton_Click;
        }
      }
    }

    internal ToolStripMenuItem PreviewDocumentQualityButton {
      get => this.withEventsField_PreviewDocumentQualityButton;
      set {
        if (withEventsField_PreviewDocumentQualityButton != null) {
          withEventsField_PreviewDocumentQualityButton.Click -= PreviewDocumentQualityButton_Click;
        }
        withEventsField_PreviewDocumentQualityButton = value;
        if (withEventsField_PreviewDocumentQualityButton != null) {
          withEventsField_PreviewDocumentQualityButton.Click += PreviewDocumentQualityButton_Click;
        }
      }
    }

    internal ToolStripMenuItem PreviewCustomQualityButton {
      get => this.withEventsField_PreviewCustomQualityButton;
      set {
        if (withEventsField_PreviewCustomQualityButton != null) {
          withEventsField_PreviewCustomQualityButton.Click -= PreviewCustomQualityButton_Click;
        }
        withEventsField_PreviewCustomQualityButton = value;
        if (withEventsField_PreviewCustomQualityButton != null) {
          withEventsField_PreviewCustomQualityButton.Click += PreviewCustomQualityButton_Click;
        }
      }
    }

    internal ToolStripMenuItem EditCustomQualityButton {
      get => this.withEventsField_EditCustomQualityButton;
      set {
        if (withEventsField_EditCustomQualityButton != null) {
          withEventsField_EditCustomQualityButton.Click -= EditCustomQualityButton_Click;
        }
        withEventsField_EditCustomQualityButton = value;
        if (withEventsField_EditCustomQualityButton != null) {
          withEventsField_EditCustomQualityButton.Click += EditCustomQualityButton_Click;
        }
      }
    }

    /// <summary>
    /// These mnu-prefixed meshing items are wired to their own handlers, and none of these handlers
    /// is shared with the Preview…Button items above. Changing the behaviour of one set does not
    /// affect the other.
    /// </summary>
    internal ToolStripMenuItem mnuDisablePreviewMeshing {
      get => this.withEventsField_mnuDisablePreviewMeshing;
      set {
        if (withEventsField_mnuDisablePreviewMeshing != null) {
          withEventsField_mnuDisablePreviewMeshing.Click -= MnuDisablePreviewMeshingClick;
        }
        withEventsField_mnuDisablePreviewMeshing = value;
        if (withEventsField_mnuDisablePreviewMeshing != null) {
          withEventsField_mnuDisablePreviewMeshing.Click += MnuDisablePreviewMeshingClick;
        }
      }
    }

    internal ToolStripMenuItem mnuLowQualityMeshing {
      get => this.withEventsField_mnuLowQualityMeshing;
      set {
        if (withEventsField_mnuLowQualityMeshing != null) {
          withEventsField_mnuLowQualityMeshing.Click -= MnuLowQualityMeshingClick;
        }
        withEventsField_mnuLowQualityMeshing = value;
        if (withEventsField_mnuLowQualityMeshing != null) {
          withEventsField_mnuLowQualityMeshing.Click += MnuLowQualityMeshingClick;
        }
      }
    }

    internal ToolStripMenuItem mnuHighQualityMeshing {
      get => this.withEventsField_mnuHighQualityMeshing;
      set {
        if (withEventsField_mnuHighQualityMeshing != null) {
          withEventsField_mnuHighQualityMeshing.Click -= MnuHighQualityMeshingClick;
        }
        withEventsField_mnuHighQualityMeshing = value;
        if (withEventsField_mnuHighQualityMeshing != null) {
          withEventsField_mnuHighQualityMeshing.Click += MnuHighQualityMeshingClick;
        }
      }
    }

    internal ToolStripMenuItem mnuDocumentMeshQuality {
      get => this.withEventsField_mnuDocumentMeshQuality;
      set {
        if (withEventsField_mnuDocumentMeshQuality != null) {
          withEventsField_mnuDocumentMeshQuality.Click -= MnuDocumentMeshQualityClick;
        }
        withEventsField_mnuDocumentMeshQuality = value;
        if (withEventsField_mnuDocumentMeshQuality != null) {
          withEventsField_mnuDocumentMeshQuality.Click += MnuDocumentMeshQualityClick;
        }
      }
    }

    internal ToolStripMenuItem mnuCustomMeshQuality {
      get => this.withEventsField_mnuCustomMeshQuality;
      set {
        if (withEventsField_mnuCustomMeshQuality != null) {
          withEventsField_mnuCustomMeshQuality.Click -= MnuCustomMeshQualityClick;
        }
        withEventsField_mnuCustomMeshQuality = value;
        if (withEventsField_mnuCustomMeshQuality != null) {
          withEventsField_mnuCustomMeshQuality.Click += MnuCustomMeshQualityClick;
        }
      }
    }

    internal ToolStripMenuItem mnuEditCustomMeshQuality {
      get => this.withEventsField_mnuEditCustomMeshQuality;
      set {
        if (withEventsField_mnuEditCustomMeshQuality != null) {
          withEventsField_mnuEditCustomMeshQuality.Click -= MnuEditCustomMeshQualityClick;
        }
        withEventsField_mnuEditCustomMeshQuality = value;
        if (withEventsField_mnuEditCustomMeshQuality != null) {
          withEventsField_mnuEditCustomMeshQuality.Click += MnuEditCustomMeshQualityClick;
        }
      }
    }

    internal ToolStripMenuItem mnuAutoSaveFolder {
      get => this.withEventsField_mnuAutoSaveFolder;
      set {
        if (withEventsField_mnuAutoSaveFolder != null) {
          withEventsField_mnuAutoSaveFolder.Click -= MnuAutoSaveFolderClick;
        }
        withEventsField_mnuAutoSaveFolder = value;
        if (withEventsField_mnuAutoSaveFolder != null) {
          withEventsField_mnuAutoSaveFolder.Click += MnuAutoSaveFolderClick;
        }
      }
    }

    /// <summary>
    /// Hooks two events, DropDownClosed and DropDownOpening. The setter removes both before the
    /// field changes and adds both afterwards, so a replaced item keeps neither and the new item
    /// gets both.
    /// </summary>
    internal ToolStripMenuItem mnuDisplay {
      get => this.withEventsField_mnuDisplay;
      set {
        if (withEventsField_mnuDisplay != null) {
          withEventsField_mnuDisplay.DropDownClosed -= MnuDisplayDropDownClosed;
          withEventsField_mnuDisplay.DropDownOpening -= MnuDisplayDropDownOpening;
        }
        withEventsField_mnuDisplay = value;
        if (withEventsField_mnuDisplay != null) {
          withEventsField_mnuDisplay.DropDownClosed += MnuDisplayDropDownClosed;
          withEventsField_mnuDisplay.DropDownOpening += MnuDisplayDropDownOpening;
        }
      }
    }

    /// <summary>
    /// Hooks DropDownOpening instead of Click, so its handler runs whenever this item's drop-down
    /// is about to open rather than when the item is clicked.
    /// </summary>
    internal ToolStripMenuItem mnuPreviewPointFlavour {
      get => this.withEventsField_mnuPreviewPointFlavour;
      set {
        if (withEventsField_mnuPreviewPointFlavour != null) {
          withEventsField_mnuPreviewPointFlavour.DropDownOpening -= MnuPreviewPointFlavourDropDownOpening;
        }
        withEventsField_mnuPreviewPointFlavour = value;
        if (withEventsField_mnuPreviewPointFlavour != null) {
          withEventsField_mnuPreviewPointFlavour.DropDownOpening += MnuPreviewPointFlavourDropDownOpening;
        }
      }
    }

    internal ToolStripMenuItem mnuPointStyleSimple {
      get => this.withEventsField_mnuPointStyleSimple;
      set {
        if (withEventsField_mnuPointStyleSimple != null) {
          withEventsField_mnuPointStyleSimple.Click -= MnuPointStyleSimpleClick;
        }
        withEventsField_mnuPointStyleSimple = value;
        if (withEventsField_mnuPointStyleSimple != null) {
          withEventsField_mnuPointStyleSimple.Click += MnuPointStyleSimpleClick;
        }
      }
    }

    internal ToolStripMenuItem mnuPointStyleCircle {
      get => this.withEventsField_mnuPointStyleCircle;
      set {
        if (withEventsField_mnuPointStyleCircle != null) {
          withEventsField_mnuPointStyleCircle.Click -= MnuPointStyleCircleClick;
        }
        withEventsField_mnuPointStyleCircle = value;
        if (withEventsField_mnuPointStyleCircle != null) {
          withEventsField_mnuPointStyleCircle.Click += MnuPointStyleCircleClick;
        }
      }
    }

    internal ToolStripMenuItem mnuPointStyleX {
      get => this.withEventsField_mnuPointStyleX;
      set {
        if (withEventsField_mnuPointStyleX != null) {
          withEventsField_mnuPointStyleX.Click -= MnuPointStyleXClick;
        }
        withEventsField_mnuPointStyleX = value;
        if (withEventsField_mnuPointStyleX != null) {
          withEventsField_mnuPointStyleX.Click += MnuPointStyleXClick;
        }
      }
    }

    internal ToolStripMenuItem mnuUngroupSelection {
      get => this.withEventsField_mnuUngroupSelection;
      set {
        if (withEventsField_mnuUngroupSelection != null) {
          withEventsField_mnuUngroupSelection.Click -= mnuUngroupSelection_Click;
        }
        withEventsField_mnuUngroupSelection = value;
        if (withEventsField_mnuUngroupSelection != null) {
          withEventsField_mnuUngroupSelection.Click += mnuUngroupSelection_Click;
        }
      }
    }

    internal ToolStripMenuItem mnuDocumentInfo {
      get => this.withEventsField_mnuDocumentInfo;
      set {
        if (withEventsField_mnuDocumentInfo != null) {
          withEventsField_mnuDocumentInfo.Click -= mnuDocumentInfo_Click;
        }
        withEventsField_mnuDocumentInfo = value;
        if (withEventsField_mnuDocumentInfo != null) {
          withEventsField_mnuDocumentInfo.Click += mnuDocumentInfo_Click;
        }
      }
    }

    internal ToolStripMenuItem BumpPreviewButton {
      get => this.withEventsField_BumpPreviewButton;
      set {
        if (withEventsField_BumpPreviewButton != null) {
          withEventsField_BumpPreviewButton.Click -= BumpPreviewButton_Click;
        }
        withEventsField_BumpPreviewButton = value;
        if (withEventsField_BumpPreviewButton != null) {
          withEventsField_BumpPreviewButton.Click += BumpPreviewButton_Click;
        }
      }
    }

    internal ToolStripMenuItem mnuExportQuick {
      get => this.withEventsField_mnuExportQuick;
      set {
        if (withEventsField_mnuExportQuick != null) {
          withEventsField_mnuExportQuick.Click -= mnuExportQuick_Click;
        }
        withEventsField_mnuExportQuick = value;
        if (withEventsField_mnuExportQuick != null) {
          withEventsField_mnuExportQuick.Click += mnuExportQuick_Click;
        }
      }
    }

    internal ToolStripMenuItem mnuClear {
      get => this.withEventsField_mnuClear;
      set {
        if (withEventsField_mnuClear != null) {
          withEventsField_mnuClear.Click -= mnuClear_Click;
        }
        withEventsField_mnuClear = value;
        if (withEventsField_mnuClear != null) {
          withEventsField_mnuClear.Click += mnuClear_Click;
        }
      }
    }

    internal ToolStripMenuItem mnuNingCode {
      get => this.withEventsField_mnuNingCode;
      set {
        if (withEventsField_mnuNingCode != null) {
          withEventsField_mnuNingCode.Click -= mnuNingCode_Click;
        }
        withEventsField_mnuNingCode = value;
        if (withEventsField_mnuNingCode != null) {
          withEventsField_mnuNingCode.Click += mnuNingCode_Click;
        }
      }
    }

    internal ToolStripMenuItem mnuGumballs {
      get => this.withEventsField_mnuGumballs;
      set {
        if (withEventsField_mnuGumballs != null) {
          withEventsField_mnuGumballs.Click -= mnuGumballs_Click;
        }
        withEventsField_mnuGumballs = value;
        if (withEventsField_mnuGumballs != null) {
          withEventsField_mnuGumballs.Click += mnuGumballs_Click;
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Collects menu items contributed for one owning editor. The list keeps insertion order and
  /// holds each item at most once. Any caller can add items, but only this assembly can read the
  /// result.
  /// </summary>
  public class GH_MenuShortcutEventArgs : EventArgs
  {
    /// <summary>
    /// Editor the items are gathered for. It is fixed at construction and exposed through Owner and
    /// MainMenu.
    /// </summary>
    private readonly GH_DocumentEditor m_owner;

    /// <summary>
    /// Items in the order they were first appended. The list is allocated here, so it is never
    /// null, even before any append.
    /// </summary>
    private readonly List<ToolStripMenuItem> m_items = new List<ToolStripMenuItem>();

    /// <summary>
    /// Internal, so only code in this assembly creates these arguments. The owner is stored as
    /// given, without a null check, and MainMenu dereferences it on every read.
    /// </summary>
    internal GH_MenuShortcutEventArgs(GH_DocumentEditor owner)
    {
      m_owner = owner;
    }

    /// <summary>
    /// Adds an item unless it is null or already present. Example: appending A, B, A and then null
    /// leaves Items as [A, B]; the second A is dropped and the first keeps its position.
    /// </summary>
    public void AppendItem(ToolStripMenuItem item)
    {
      // A null item is ignored rather than rejected with an exception, so passing the result of a
      // lookup that found nothing does no harm.
      if (item == null)
        return;
      // Contains scans the whole list, so each append costs time in proportion to the items
      // already collected. ToolStripMenuItem does not override Equals, so the match is by
      // reference, and two different items with the same text are both kept.
      if (m_items.Contains(item))
        return;

      m_items.Add(item);
    }

    public GH_DocumentEditor Owner => m_owner;

    /// <summary>
    /// Reads the owner's MainMenu on each access, so it reflects the current menu strip rather than
    /// one captured at construction.
    /// </summary>
    public MenuStrip MainMenu => m_owner.MainMenu;

    /// <summary>
    /// Returns the live list itself, not a copy. Later appends show up in it, and changes made
    /// through it bypass AppendItem's null and duplicate checks.
    /// </summary>
    internal List<ToolStripMenuItem> Items => m_items;
  }
}
