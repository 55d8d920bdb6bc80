/*
 * Implements a Windows Forms dialog for editing a ribbon layout. A GH_RibbonLayoutEditor control
 * sits on top, with a component search list, a storage list and a trash drop area below it. The
 * File menu creates, opens and saves GH_Layout objects by serialization. m_lastsavedxml holds the
 * layout's serialized text from the last new, open or successful save, and DiscardCurrentLayout
 * compares against it before any layout is replaced. Drag-and-drop between the parts carries plain
 * strings: a component Guid from the search list, or raw ribbon element data from the storage
 * list. Event handlers are attached inside the property setters, so every control must be assigned
 * through its property, as InitializeComponent does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Grasshopper.GUI.Ribbon;
using Grasshopper.Kernel;
using Grasshopper.Plugin;
using Grasshopper.Resources;
using Rhino;

namespace Grasshopper.GUI
{
    /// <summary>
    /// A tool-window form with no minimize or maximize box that hosts the layout editor and its
    /// helper panes; it is shown by code outside this class.
    /// </summary>
    public class GH_RibbonLayoutEditorDialog : Form
    {
        /// <summary>
        /// Pixel origin of the open trash can inside TrashPanel, and the base for the closed-can
        /// position.
        /// </summary>
        private static readonly int TrashPanel_Paint_openx = 3;
        private static readonly int TrashPanel_Paint_openy = 3;
        /// <summary>
        /// The closed can is drawn offset from the open one: (3 + 8, 3 + 31) = (11, 34).
        /// </summary>
        private static readonly int TrashPanel_Paint_closedx = GH_RibbonLayoutEditorDialog.TrashPanel_Paint_openx + 8;
        private static readonly int TrashPanel_Paint_closedy = GH_RibbonLayoutEditorDialog.TrashPanel_Paint_openy + 31;
        /// <summary>
        /// Serialized layout text at the last baseline; starts empty, and only New, Default, Open
        /// and a successful Save/Save As update it.
        /// </summary>
        private string m_lastsavedxml = string.Empty;
        private Bitmap m_trashClosed = Grasshopper.Resources.Res_GUI.trashcan_closed;
        private Bitmap m_trashOpen = Grasshopper.Resources.Res_GUI.trashcan_open;
        /// <summary>
        /// Set by drag enter and cleared by drag leave or drop on TrashPanel; TrashPanel_Paint
        /// reads it to choose the open or closed image.
        /// </summary>
        private bool m_drawOpen;
        private IContainer components;
        internal GH_RibbonLayoutEditor LayoutControl;
        internal Panel LayoutPanel;
        internal Panel Panel1;
        internal TableLayoutPanel TableLayoutPanel1;
        private ListView _StorageList;
        internal ImageList TrashImages;
        private GH_DoubleBufferedPanel _TrashPanel;
        internal ToolTip ToolTip;
        internal MenuStrip MainMenu;
        private ToolStripMenuItem _LayoutToolStripMenuItem;
        private ToolStripMenuItem _EditToolStripMenuItem;
        private ToolStripMenuItem _mnuUndo;
        private ToolStripMenuItem _mnuRedo;
        private ToolStripMenuItem _mnuNew;
        internal ToolStripSeparator ToolStripSeparator4;
        private ToolStripMenuItem _mnuOpen;
        internal ToolStripSeparator ToolStripSeparator5;
        private ToolStripMenuItem _mnuSave;
        private ToolStripMenuItem _mnuSaveAs;
        internal ToolStripMenuItem mnuRecent;
        private ToolStripMenuItem _mnuNewDefault;
        internal Panel Panel2;
        private GH_InfoTextBox _SearchBox;
        internal Panel Panel3;
        private ListView _SearchList;
        internal ImageList SearchImages;

        /// <summary>
        /// KeyDown and Load are wired before InitializeComponent; KeyPreview is enabled there, so
        /// the form sees key presses before its child controls do.
        /// </summary>
        public GH_RibbonLayoutEditorDialog()
        {
            this.KeyDown += new KeyEventHandler(this.Editor_KeyDown);
            this.Load += new EventHandler(this.GH_RibbonLayoutEditorDialog_Load);
            this.InitializeComponent();
        }

        /// <summary>
        /// Adds the StorageList images, applies text and focus setup, and makes sure the editor has
        /// a layout to show.
        /// </summary>
        private void GH_RibbonLayoutEditorDialog_Load(object sender, EventArgs e)
        {
            // The order matters: StorageList_DragDrop uses image index 0 for tabs, 1 for panels, 2
            // for an item without an icon and 3 for a multi-item group, so these four must be
            // added first and in this order.
            this.TrashImages.Images.Add(Grasshopper.Resources.Res_GUI.RibbonLayoutTab_24x24);
            this.TrashImages.Images.Add(Grasshopper.Resources.Res_GUI.RibbonLayoutPanel_24x24);
            this.TrashImages.Images.Add(Grasshopper.Resources.Res_GUI.RibbonLayoutItem_24x24);
            this.TrashImages.Images.Add(Grasshopper.Resources.Res_GUI.RibbonLayoutItems_24x24);
            this.SearchBox.TextBox.TextAlign = HorizontalAlignment.Center;
            GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
            this.LayoutControl.Select();
            // A layout assigned before the dialog loads is kept as is. Otherwise a one-tab,
            // one-panel layout is created without a baseline; since it holds no items, IsUnsaved
            // still reports false.
            if (this.LayoutControl.RibbonLayout != null)
                return;
            this.LayoutControl.RibbonLayout = new GH_Layout();
            this.LayoutControl.RibbonLayout.AddTab();
            this.LayoutControl.RibbonLayout.Tabs[0].AddPanel();
        }

        /// <summary>
        /// A layout only counts as unsaved when some panel holds at least one item; layouts made
        /// only of empty tabs and panels never prompt. In that case it serializes once and compares
        /// ordinally with the baseline text.
        /// </summary>
        private bool IsUnsaved()
        {
            if (this.LayoutControl.RibbonLayout == null)
                return false;
            foreach (GH_LayoutTab tab in this.LayoutControl.RibbonLayout.Tabs)
            {
                foreach (GH_LayoutPanel panel in tab.Panels)
                {
                    if (panel.Items.Count > 0)
                    {
                        string p = this.LayoutControl.RibbonLayout.Serialize();
                        return !this.m_lastsavedxml.Equals(p, StringComparison.Ordinal);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the caller may replace the layout: either nothing is unsaved or the
        /// user answers Yes. No and Cancel both return false. Before a Yes returns, a copy of the
        /// layout is written to the recycle bin; any exception during that backup is swallowed, and
        /// true is still returned.
        /// </summary>
        private bool DiscardCurrentLayout()
        {
            if (this.IsUnsaved())
            {
                if (MessageBox.Show("The current layout is unsaved," + Environment.NewLine + "are you sure you want to destroy it?", "Unsaved Layout", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    try
                    {
                        // Builds a unique folder under the temp path. The doubled braces in the
                        // format emit literal braces, giving e.g. "<temp>{<guid>}\", so the file
                        // name can be the layout's own name without colliding.
                        string tempdir = string.Format("{0}{{{1}}}\\", Path.GetTempPath(), Guid.NewGuid().ToString());
                        string path = string.Format("{0}{1}.ghlayout", tempdir, this.LayoutControl.RibbonLayout.Name);
                        Directory.CreateDirectory(tempdir);
                        this.LayoutControl.RibbonLayout.Serialize(path);
                        // Moves the written file to the recycle bin, which empties the folder so
                        // the non-recursive Directory.Delete that follows can remove it.
                        PlatformHelpers.RecycleFile(path);
                        Directory.Delete(tempdir);
                        RhinoApp.WriteLine("We've put a copy of the layout file in the recycle bin, in case you change your mind later on.");
                    }
                    catch (Exception ex)
                    {
                    }
                    return true;
                }
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// While the dialog is hidden or minimized, keystrokes are passed on to Rhino and marked
        /// handled. Otherwise the key data is matched against the MainMenu shortcuts.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (!this.Visible || this.WindowState == FormWindowState.Minimized)
            {
                GH_PluginUtil.SendKeyCodeToRhino(e.KeyValue);
                e.Handled = true;
            }
            else
                GH_MenuShortCutWrapper.GenerateShortcutCommand(e.KeyData, this.MainMenu);
        }

        /// <summary>
        /// Save and Save As look disabled only while the File menu is open with no layout loaded;
        /// both click handlers also return early on a null layout.
        /// </summary>
        private void LayoutToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.mnuSave.Enabled = this.LayoutControl.RibbonLayout != null;
            this.mnuSaveAs.Enabled = this.LayoutControl.RibbonLayout != null;
        }

        /// <summary>
        /// Re-enables the items once the menu closes so their Ctrl+S and Ctrl+Shift+S shortcuts
        /// keep working, since WinForms does not fire shortcuts on disabled items. The recent list
        /// is cleared each time.
        /// </summary>
        private void LayoutToolStripMenuItem_DropDownClosed(object sender, EventArgs e)
        {
            this.mnuSave.Enabled = true;
            this.mnuSaveAs.Enabled = true;
            this.mnuRecent.DropDown.Items.Clear();
        }

        /// <summary>
        /// Asks before discarding unsaved work, then installs a fresh one-tab, one-panel layout and
        /// takes its serialization as the new baseline, so it starts out as saved.
        /// </summary>
        private void mnuNew_Click(object sender, EventArgs e)
        {
            if (!this.DiscardCurrentLayout())
                return;
            GH_Layout newLayout = new GH_Layout();
            newLayout.AddTab();
            newLayout.Tabs[0].AddPanel();
            this.LayoutControl.RibbonLayout = newLayout;
            this.m_lastsavedxml = this.LayoutControl.RibbonLayout.Serialize();
        }

        /// <summary>
        /// Loads the component server's complete ribbon layout and records it as the baseline, so
        /// only later edits count as unsaved.
        /// </summary>
        private void mnuNewDefault_Click(object sender, EventArgs e)
        {
            if (!this.DiscardCurrentLayout())
                return;
            this.LayoutControl.RibbonLayout = Instances.ComponentServer.CompleteRibbonLayout;
            this.m_lastsavedxml = this.LayoutControl.RibbonLayout.Serialize();
        }

        /// <summary>
        /// The discard prompt and backup run before the file dialog opens, so cancelling the file
        /// dialog keeps the current layout even after the user agreed to drop it.
        /// </summary>
        private void mnuOpen_Click(object sender, EventArgs e)
        {
            if (!this.DiscardCurrentLayout())
                return;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Grasshopper Layouts (*.ghlayout)|*.ghlayout";
            DialogResult dialogResult = openFileDialog.ShowDialog(this);
            if (dialogResult != DialogResult.OK)
                return;
            GH_Layout newLayout = new GH_Layout();
            // If Deserialize returns false, the current layout and the baseline are left
            // unchanged.
            if (newLayout.Deserialize(openFileDialog.FileName))
            {
                this.LayoutControl.RibbonLayout = newLayout;
                this.m_lastsavedxml = this.LayoutControl.RibbonLayout.Serialize();
            }
        }

        /// <summary>
        /// With no file path, it defers to Save As. If writing to the stored path returns false or
        /// throws, it also falls back to Save As, so the user can pick another location.
        /// </summary>
        private void mnuSave_Click(object sender, EventArgs e)
        {
            if (this.LayoutControl.RibbonLayout == null)
                return;
            if (this.LayoutControl.RibbonLayout.FilePath == null || this.LayoutControl.RibbonLayout.FilePath.Length == 0)
                this.mnuSaveAs.PerformClick();
            else
            {
                try
                {
                    // The baseline is re-serialized in memory only after the file write succeeds,
                    // which keeps IsUnsaved in step with what is on disk.
                    if (this.LayoutControl.RibbonLayout.Serialize(this.LayoutControl.RibbonLayout.FilePath))
                        this.m_lastsavedxml = this.LayoutControl.RibbonLayout.Serialize();
                    else
                        this.mnuSaveAs.PerformClick();
                }
                catch (Exception ex)
                {
                    this.mnuSaveAs.PerformClick();
                }
            }
        }

        /// <summary>
        /// FilePath is updated only after a successful write, so a failed Save As keeps the old
        /// path for later Save calls. A false result and an exception each show an error box.
        /// </summary>
        private void mnuSaveAs_Click(object sender, EventArgs e)
        {
            if (this.LayoutControl.RibbonLayout == null)
                return;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Grasshopper Layouts (*.ghlayout)|*.ghlayout";
            DialogResult dialogResult = saveFileDialog.ShowDialog(this);
            if (dialogResult != DialogResult.OK)
                return;
            try
            {
                if (this.LayoutControl.RibbonLayout.Serialize(saveFileDialog.FileName))
                {
                    this.LayoutControl.RibbonLayout.FilePath = saveFileDialog.FileName;
                    this.m_lastsavedxml = this.LayoutControl.RibbonLayout.Serialize();
                }
                else
                    MessageBox.Show(this, "Error during Save", "Grasshopper Layout Editor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error during Save:" + Environment.NewLine + Environment.NewLine + ex.Message, "Grasshopper Layout Editor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Undo and Redo show their availability from the editor's stack counts while the Edit menu
        /// is open.
        /// </summary>
        private void EditToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.mnuUndo.Enabled = this.LayoutControl.UndoCount > 0;
            this.mnuRedo.Enabled = this.LayoutControl.RedoCount > 0;
        }

        /// <summary>
        /// Like the File menu, the items are re-enabled on close so Ctrl+Z and Ctrl+Y still reach
        /// the handlers; the editor's Undo and Redo are called whatever the counts are.
        /// </summary>
        private void EditToolStripMenuItem_DropDownClosed(object sender, EventArgs e)
        {
            this.mnuUndo.Enabled = true;
            this.mnuRedo.Enabled = true;
        }

        private void mnuUndo_Click(object sender, EventArgs e)
        {
            this.LayoutControl.Undo();
        }

        private void mnuRedo_Click(object sender, EventArgs e)
        {
            this.LayoutControl.Redo();
        }

        /// <summary>
        /// Accepts any drop by echoing the effect the source allows, and switches the icon to the
        /// open can. Nothing is read from e.Data here or in the drop handler; the panel only
        /// changes its look.
        /// </summary>
        private void TrashPanel_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
            this.m_drawOpen = true;
            this.TrashPanel.Invalidate();
        }

        private void TrashPanel_DragLeave(object sender, EventArgs e)
        {
            this.m_drawOpen = false;
            this.TrashPanel.Invalidate();
        }

        /// <summary>
        /// A drop resets the icon just as a leave does; this handler does nothing to the dropped
        /// element.
        /// </summary>
        private void TrashPanel_DragDrop(object sender, DragEventArgs e)
        {
            this.m_drawOpen = false;
            this.TrashPanel.Invalidate();
        }

        /// <summary>
        /// Clears to the back colour, then draws either the open can at (3, 3) or the closed can at
        /// (11, 34), followed by the hint text.
        /// </summary>
        private void TrashPanel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(this.TrashPanel.BackColor);
            if (this.m_drawOpen)
                e.Graphics.DrawImage(this.m_trashOpen, GH_RibbonLayoutEditorDialog.TrashPanel_Paint_openx, GH_RibbonLayoutEditorDialog.TrashPanel_Paint_openy, this.m_trashOpen.Width, this.m_trashOpen.Height);
            else
                e.Graphics.DrawImage(this.m_trashClosed, GH_RibbonLayoutEditorDialog.TrashPanel_Paint_closedx, GH_RibbonLayoutEditorDialog.TrashPanel_Paint_closedy, this.m_trashClosed.Width, this.m_trashClosed.Height);
            Rectangle clientRectangle = this.TrashPanel.ClientRectangle;
            // The text box starts 10 px below the closed can. For example, with a 40 px can, Y =
            // 34 + 40 + 10 = 84. Inflate(-3, -3) then moves it to 87 and narrows it by 6 px, and
            // the ellipsis trimming cuts off text that does not fit.
            clientRectangle.Y = GH_RibbonLayoutEditorDialog.TrashPanel_Paint_closedy + this.m_trashClosed.Height + 10;
            clientRectangle.Inflate(-3, -3);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;
            format.Trimming = StringTrimming.EllipsisCharacter;
            e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
            e.Graphics.DrawString("Drop tabs, panels and icons here to remove them from the layout", this.TrashPanel.Font, SystemBrushes.ControlDark, (RectangleF)clientRectangle, format);
            format.Dispose();
        }

        /// <summary>
        /// Only data that DragDropData.Recreate identifies as a tab, panel or items is accepted;
        /// anything else shows the no-drop cursor.
        /// </summary>
        private void StorageList_DragEnter(object sender, DragEventArgs e)
        {
            GH_RibbonLayoutEditor.DragDropData dragDropData = new GH_RibbonLayoutEditor.DragDropData();
            dragDropData.Recreate(e.Data);
            if (dragDropData.DataType == GH_RibbonLayoutEditor.RibbonElement.None)
                e.Effect = DragDropEffects.None;
            else
                e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Turns a dropped ribbon element into a ListViewItem in the matching group: 0 Tabs, 1
        /// Panels, 2 Items. Each item is tagged with a string that StorageList_ItemDrag later drags
        /// back out.
        /// </summary>
        private void StorageList_DragDrop(object sender, DragEventArgs e)
        {
            GH_RibbonLayoutEditor.DragDropData dragDropData = new GH_RibbonLayoutEditor.DragDropData();
            dragDropData.Recreate(e.Data);
            switch (dragDropData.DataType)
            {
                case GH_RibbonLayoutEditor.RibbonElement.None:
                    return;
                case GH_RibbonLayoutEditor.RibbonElement.Tab:
                    ListViewItem tabItem = new ListViewItem(dragDropData.TabData.Name, 0, this.StorageList.Groups[0]);
                    // The raw drag data is kept as the tag, so dragging this entry out again sends
                    // the same payload that came in.
                    tabItem.Tag = dragDropData.RawData;
                    tabItem.ToolTipText = string.Format("Tab: {0}", dragDropData.TabData.Name);
                    this.StorageList.Items.Add(tabItem);
                    break;
                case GH_RibbonLayoutEditor.RibbonElement.Panel:
                    ListViewItem panelItem = new ListViewItem(dragDropData.PanelData.Name, 1, this.StorageList.Groups[1]);
                    panelItem.Tag = dragDropData.RawData;
                    panelItem.ToolTipText = string.Format("Panel: {0}", dragDropData.PanelData.Name);
                    this.StorageList.Items.Add(panelItem);
                    break;
                case GH_RibbonLayoutEditor.RibbonElement.Items:
                    // A single item is tagged with its component Guid string instead of the raw
                    // data, and it gets the component's own icon when one is available.
                    if (dragDropData.ItemData.Count == 1)
                    {
                        string name = null;
                        string description = null;
                        Bitmap bitmap = null;
                        // If no proxy is found for the Guid, the item shows "unknown" and the
                        // fallback image 2.
                        IGH_ObjectProxy objectProxy = Instances.ComponentServer.EmitObjectProxy(dragDropData.ItemData[0].Id);
                        if (objectProxy == null)
                        {
                            name = "unknown";
                            description = "Unknown component";
                        }
                        else
                        {
                            name = objectProxy.Desc.Name;
                            description = objectProxy.Desc.Name;
                            bitmap = objectProxy.Icon;
                        }
                        int imageIndex = 2;
                        if (bitmap != null)
                        {
                            // LargeImageList is TrashImages, so icons are appended after the four
                            // preset images. For example, the first icon added gets index 4 (Count
                            // 5 − 1).
                            this.StorageList.LargeImageList.Images.Add(bitmap);
                            imageIndex = this.StorageList.LargeImageList.Images.Count - 1;
                        }
                        ListViewItem singleItem = new ListViewItem(name, imageIndex, this.StorageList.Groups[2]);
                        singleItem.Tag = dragDropData.ItemData[0].Id.ToString();
                        singleItem.ToolTipText = description;
                        this.StorageList.Items.Add(singleItem);
                        break;
                    }
                    // Two or more items become one entry labelled with the count, for example "3
                    // items", using image 3. Its tooltip lists each component name, with "unknown"
                    // for any Guid that has no proxy.
                    ListViewItem multiItem = new ListViewItem(dragDropData.ItemData.Count.ToString() + " items", 3, this.StorageList.Groups[2]);
                    multiItem.Tag = dragDropData.RawData;
                    List<string> stringList = new List<string>();
                    for (int x = 0; x <= dragDropData.ItemData.Count - 1; ++x)
                    {
                        IGH_ObjectProxy objectProxy = Instances.ComponentServer.EmitObjectProxy(dragDropData.ItemData[x].Id);
                        if (objectProxy == null)
                            stringList.Add("unknown");
                        else
                            stringList.Add(objectProxy.Desc.Name);
                    }
                    multiItem.ToolTipText = string.Join(", ", stringList.ToArray());
                    this.StorageList.Items.Add(multiItem);
                    break;
            }
            // Tooltips are switched on after any drop and switched off again in
            // StorageList_ItemDrag once the list becomes empty.
            this.StorageList.ShowItemToolTips = true;
        }

        /// <summary>
        /// The entry is removed before the drag starts, so it leaves storage wherever it ends up.
        /// DoDragDrop blocks until the drag finishes, after which the empty-list check runs. The
        /// cast to string holds because StorageList_DragDrop only sets string tags.
        /// </summary>
        private void StorageList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListViewItem listViewItem = (ListViewItem)e.Item;
            string data = (string)listViewItem.Tag;
            this.StorageList.SelectedItems.Clear();
            this.StorageList.Items.Remove(listViewItem);
            this.DoDragDrop(data, DragDropEffects.All);
            if (this.StorageList.Items.Count != 0)
                return;
            this.StorageList.ShowItemToolTips = false;
        }

        /// <summary>
        /// Rebuilds the search results on every text change. The list and its image list are
        /// cleared first, so image indices restart at 0.
        /// </summary>
        private void SearchBox_TextChanged(object sender, GH_InfoTextBoxEventArgs e)
        {
            this.SearchList.Items.Clear();
            this.SearchImages.Images.Clear();
            if (string.IsNullOrEmpty(e.Text))
                return;
            // Splits on spaces and drops empty entries. A query made only of spaces yields no
            // terms, so the list is left empty.
            string[] searchItems = e.Text.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (searchItems == null || searchItems.Length == 0)
                return;
            this.SearchList.Items.Clear();
            IEnumerable<IGH_ObjectProxy> source = Instances.ComponentServer.FindObjects(searchItems, 20);
            if (source == null)
                return;
            // Each result adds its image before its item, so Count − 1 is always that item's own
            // image; results without an icon get the unknown-object icon.
            foreach (IGH_ObjectProxy obj in source)
            {
                if (obj.Icon == null)
                    this.SearchImages.Images.Add(Grasshopper.Resources.Res_ObjectIcons.Obj_Unknown_24x24);
                else
                    this.SearchImages.Images.Add(obj.Icon);
                ListViewItem listViewItem = new ListViewItem(obj.Desc.Name, this.SearchImages.Images.Count - 1);
                listViewItem.ToolTipText = obj.Desc.Description;
                // The tag holds the Guid value; SearchList_ItemDrag turns it into a string when
                // the drag starts.
                listViewItem.Tag = obj.Guid;
                this.SearchList.Items.Add(listViewItem);
            }
        }

        /// <summary>
        /// Drags the component Guid as a string with Copy as the only allowed effect, so the search
        /// list keeps its items. Any exception, such as a tag that is not a Guid, is caught and no
        /// drag starts.
        /// </summary>
        private void SearchList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            try
            {
                Guid guid = (Guid)((ListViewItem)e.Item).Tag;
                this.DoDragDrop(guid.ToString(), DragDropEffects.Copy);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Disposes the component container (image lists and tooltip) on explicit disposal, and
        /// always calls the base Form.Dispose, even if that step throws.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                    this.components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds the control tree. The menu strip and LayoutPanel (holding the editor) are docked
        /// at the top, then a 5 px spacer, then a table filling the rest. The table's columns are
        /// the 222 px search pane, a 5 px gap and the storage area. The storage area is a local
        /// panel with StorageList filling it and a 100 px TrashPanel docked right. Controls are
        /// assigned through properties so their setters attach the event handlers.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            Panel panel = null;
            this.StorageList = new ListView();
            this.TrashImages = new ImageList(this.components);
            this.TrashPanel = new GH_DoubleBufferedPanel();
            this.LayoutControl = new GH_RibbonLayoutEditor();
            this.LayoutPanel = new Panel();
            this.Panel1 = new Panel();
            this.TableLayoutPanel1 = new TableLayoutPanel();
            this.Panel2 = new Panel();
            this.SearchList = new ListView();
            this.SearchImages = new ImageList(this.components);
            this.Panel3 = new Panel();
            this.SearchBox = new GH_InfoTextBox();
            this.ToolTip = new ToolTip(this.components);
            this.MainMenu = new MenuStrip();
            this.LayoutToolStripMenuItem = new ToolStripMenuItem();
            this.mnuNew = new ToolStripMenuItem();
            this.mnuNewDefault = new ToolStripMenuItem();
            this.ToolStripSeparator4 = new ToolStripSeparator();
            this.mnuOpen = new ToolStripMenuItem();
            this.mnuRecent = new ToolStripMenuItem();
            this.ToolStripSeparator5 = new ToolStripSeparator();
            this.mnuSave = new ToolStripMenuItem();
            this.mnuSaveAs = new ToolStripMenuItem();
            this.EditToolStripMenuItem = new ToolStripMenuItem();
            this.mnuUndo = new ToolStripMenuItem();
            this.mnuRedo = new ToolStripMenuItem();
            panel = new Panel();
            panel.SuspendLayout();
            this.LayoutPanel.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            this.MainMenu.SuspendLayout();
            this.SuspendLayout();
            panel.BackColor = SystemColors.Window;
            panel.BorderStyle = BorderStyle.FixedSingle;
            panel.Controls.Add(this.StorageList);
            panel.Controls.Add(this.TrashPanel);
            panel.Dock = DockStyle.Fill;
            panel.Location = new Point(227, 0);
            panel.Margin = new Padding(0);
            panel.Name = "StoragePanel";
            panel.Size = new Size(563, 277);
            panel.TabIndex = 4;
            this.StorageList.AllowDrop = true;
            this.StorageList.BorderStyle = BorderStyle.None;
            this.StorageList.Dock = DockStyle.Fill;
            ListViewGroup listViewGroup1 = new ListViewGroup("Tabs", HorizontalAlignment.Left);
            listViewGroup1.Header = "Tabs";
            listViewGroup1.Name = "Tabs";
            ListViewGroup listViewGroup2 = new ListViewGroup("Panels", HorizontalAlignment.Left);
            listViewGroup2.Header = "Panels";
            listViewGroup2.Name = "Panels";
            ListViewGroup listViewGroup3 = new ListViewGroup("Items", HorizontalAlignment.Left);
            listViewGroup3.Header = "Items";
            listViewGroup3.Name = "Items";
            this.StorageList.Groups.AddRange(new ListViewGroup[] { listViewGroup1, listViewGroup2, listViewGroup3 });
            this.StorageList.LargeImageList = this.TrashImages;
            this.StorageList.Location = new Point(0, 0);
            this.StorageList.Margin = new Padding(0);
            this.StorageList.MultiSelect = false;
            this.StorageList.Name = "StorageList";
            this.StorageList.Size = new Size(461, 275);
            this.StorageList.TabIndex = 1;
            this.ToolTip.SetToolTip(this.StorageList, "Temporarily store Ribbon elements here");
            this.StorageList.UseCompatibleStateImageBehavior = false;
            this.TrashImages.ColorDepth = ColorDepth.Depth32Bit;
            this.TrashImages.ImageSize = new Size(24, 24);
            this.TrashImages.TransparentColor = Color.Transparent;
            this.TrashPanel.AllowDrop = true;
            this.TrashPanel.BackColor = SystemColors.Window;
            this.TrashPanel.Dock = DockStyle.Right;
            this.TrashPanel.Location = new Point(461, 0);
            this.TrashPanel.Margin = new Padding(0);
            this.TrashPanel.Name = "TrashPanel";
            this.TrashPanel.Size = new Size(100, 275);
            this.TrashPanel.TabIndex = 2;
            this.LayoutControl.AllowDrop = true;
            this.LayoutControl.Dock = DockStyle.Left;
            this.LayoutControl.Location = new Point(3, 3);
            this.LayoutControl.Name = "LayoutControl";
            this.LayoutControl.RibbonLayout = null;
            this.LayoutControl.Size = new Size(478, 136);
            this.LayoutControl.TabIndex = 0;
            this.LayoutPanel.AutoScroll = true;
            this.LayoutPanel.BorderStyle = BorderStyle.FixedSingle;
            this.LayoutPanel.Controls.Add(this.LayoutControl);
            this.LayoutPanel.Dock = DockStyle.Top;
            this.LayoutPanel.Location = new Point(1, 25);
            this.LayoutPanel.Margin = new Padding(0);
            this.LayoutPanel.Name = "LayoutPanel";
            this.LayoutPanel.Padding = new Padding(3);
            this.LayoutPanel.Size = new Size(790, 144);
            this.LayoutPanel.TabIndex = 1;
            this.Panel1.Dock = DockStyle.Top;
            this.Panel1.Location = new Point(1, 169);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(790, 5);
            this.Panel1.TabIndex = 4;
            this.TableLayoutPanel1.ColumnCount = 3;
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 222f));
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5f));
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.TableLayoutPanel1.Controls.Add(this.Panel2, 0, 0);
            this.TableLayoutPanel1.Controls.Add(panel, 2, 0);
            this.TableLayoutPanel1.Dock = DockStyle.Fill;
            this.TableLayoutPanel1.Location = new Point(1, 174);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 1;
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.TableLayoutPanel1.Size = new Size(790, 277);
            this.TableLayoutPanel1.TabIndex = 5;
            this.Panel2.Controls.Add(this.SearchList);
            this.Panel2.Controls.Add(this.Panel3);
            this.Panel2.Controls.Add(this.SearchBox);
            this.Panel2.Dock = DockStyle.Fill;
            this.Panel2.Location = new Point(0, 0);
            this.Panel2.Margin = new Padding(0);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new Size(222, 277);
            this.Panel2.TabIndex = 3;
            this.SearchList.BorderStyle = BorderStyle.FixedSingle;
            this.SearchList.Dock = DockStyle.Fill;
            this.SearchList.LargeImageList = this.SearchImages;
            this.SearchList.Location = new Point(0, 27);
            this.SearchList.MultiSelect = false;
            this.SearchList.Name = "SearchList";
            this.SearchList.ShowGroups = false;
            this.SearchList.ShowItemToolTips = true;
            this.SearchList.Size = new Size(222, 250);
            this.SearchList.TabIndex = 2;
            this.SearchList.UseCompatibleStateImageBehavior = false;
            this.SearchImages.ColorDepth = ColorDepth.Depth32Bit;
            this.SearchImages.ImageSize = new Size(24, 24);
            this.SearchImages.TransparentColor = Color.Transparent;
            this.Panel3.Dock = DockStyle.Top;
            this.Panel3.Location = new Point(0, 22);
            this.Panel3.Name = "Panel3";
            this.Panel3.Size = new Size(222, 5);
            this.Panel3.TabIndex = 1;
            this.SearchBox.BackColor = SystemColors.Window;
            this.SearchBox.BorderStyle = BorderStyle.FixedSingle;
            this.SearchBox.DefaultMessage = "search components";
            this.SearchBox.Dock = DockStyle.Top;
            this.SearchBox.Location = new Point(0, 0);
            this.SearchBox.Name = "SearchBox";
            this.SearchBox.Size = new Size(222, 22);
            this.SearchBox.TabIndex = 0;
            this.ToolTip.AutoPopDelay = 32000;
            this.ToolTip.InitialDelay = 500;
            this.ToolTip.ReshowDelay = 100;
            this.MainMenu.Items.AddRange(new ToolStripItem[2]
      {
        this.LayoutToolStripMenuItem,
        this.EditToolStripMenuItem
      });
            this.MainMenu.Location = new Point(1, 1);
            this.MainMenu.Name = "MainMenu";
            this.MainMenu.Size = new Size(790, 24);
            this.MainMenu.TabIndex = 6;
            this.MainMenu.Text = "MenuStrip1";
            this.LayoutToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[8]
      {
        this.mnuNew,
        this.mnuNewDefault,
        this.ToolStripSeparator4,
        this.mnuOpen,
        this.mnuRecent,
        this.ToolStripSeparator5,
        this.mnuSave,
        this.mnuSaveAs
      });
            this.LayoutToolStripMenuItem.Name = "LayoutToolStripMenuItem";
            this.LayoutToolStripMenuItem.Size = new Size(37, 20);
            this.LayoutToolStripMenuItem.Text = "File";
            this.mnuNew.Name = "mnuNew";
            this.mnuNew.ShortcutKeys = Keys.N | Keys.Control;
            this.mnuNew.Size = new Size(234, 22);
            this.mnuNew.Text = "New Layout";
            this.mnuNewDefault.Name = "mnuNewDefault";
            this.mnuNewDefault.Size = new Size(234, 22);
            this.mnuNewDefault.Text = "Default Layout";
            this.ToolStripSeparator4.Name = "ToolStripSeparator4";
            this.ToolStripSeparator4.Size = new Size(231, 6);
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.ShortcutKeys = Keys.O | Keys.Control;
            this.mnuOpen.Size = new Size(234, 22);
            this.mnuOpen.Text = "Open Layout...";
            this.mnuRecent.Enabled = false;
            this.mnuRecent.Name = "mnuRecent";
            this.mnuRecent.Size = new Size(234, 22);
            this.mnuRecent.Text = "Recent Layouts";
            this.mnuRecent.Visible = false;
            this.ToolStripSeparator5.Name = "ToolStripSeparator5";
            this.ToolStripSeparator5.Size = new Size(231, 6);
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.ShortcutKeys = Keys.S | Keys.Control;
            this.mnuSave.Size = new Size(234, 22);
            this.mnuSave.Text = "Save Layout";
            this.mnuSaveAs.Name = "mnuSaveAs";
            this.mnuSaveAs.ShortcutKeys = Keys.S | Keys.Shift | Keys.Control;
            this.mnuSaveAs.Size = new Size(234, 22);
            this.mnuSaveAs.Text = "Save Layout As...";
            this.EditToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[2]
      {
        this.mnuUndo,
        this.mnuRedo
      });
            this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            this.EditToolStripMenuItem.Size = new Size(39, 20);
            this.EditToolStripMenuItem.Text = "Edit";
            this.mnuUndo.Name = "mnuUndo";
            this.mnuUndo.ShortcutKeys = Keys.Z | Keys.Control;
            this.mnuUndo.Size = new Size(144, 22);
            this.mnuUndo.Text = "Undo";
            this.mnuRedo.Name = "mnuRedo";
            this.mnuRedo.ShortcutKeys = Keys.Y | Keys.Control;
            this.mnuRedo.Size = new Size(144, 22);
            this.mnuRedo.Text = "Redo";
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(792, 452);
            this.Controls.Add(this.TableLayoutPanel1);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.LayoutPanel);
            this.Controls.Add(this.MainMenu);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MainMenuStrip = this.MainMenu;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GH_RibbonLayoutEditorDialog";
            this.Padding = new Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Ribbon Layout Editor";
            panel.ResumeLayout(false);
            this.LayoutPanel.ResumeLayout(false);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.Panel2.ResumeLayout(false);
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Swapping the list unhooks the drag handlers from the old instance before hooking them to
        /// the new one, so a control never holds two subscriptions. Assigning null just detaches.
        /// </summary>
        internal ListView StorageList
        {
            get
            {
                return this._StorageList;
            }
            set
            {
                if (this._StorageList != null)
                {
                    this._StorageList.DragEnter -= new DragEventHandler(this.StorageList_DragEnter);
                    this._StorageList.DragDrop -= new DragEventHandler(this.StorageList_DragDrop);
                    this._StorageList.ItemDrag -= new ItemDragEventHandler(this.StorageList_ItemDrag);
                }
                this._StorageList = value;
                if (this._StorageList == null)
                    return;
                this._StorageList.DragEnter += new DragEventHandler(this.StorageList_DragEnter);
                this._StorageList.DragDrop += new DragEventHandler(this.StorageList_DragDrop);
                this._StorageList.ItemDrag += new ItemDragEventHandler(this.StorageList_ItemDrag);
            }
        }

        /// <summary>
        /// Wires the three drag events and Paint, which together drive the m_drawOpen open and
        /// closed icon states.
        /// </summary>
        internal GH_DoubleBufferedPanel TrashPanel
        {
            get
            {
                return this._TrashPanel;
            }
            set
            {
                if (this._TrashPanel != null)
                {
                    this._TrashPanel.DragEnter -= new DragEventHandler(this.TrashPanel_DragEnter);
                    this._TrashPanel.DragLeave -= new EventHandler(this.TrashPanel_DragLeave);
                    this._TrashPanel.DragDrop -= new DragEventHandler(this.TrashPanel_DragDrop);
                    this._TrashPanel.Paint -= new PaintEventHandler(this.TrashPanel_Paint);
                }
                this._TrashPanel = value;
                if (this._TrashPanel == null)
                    return;
                this._TrashPanel.DragEnter += new DragEventHandler(this.TrashPanel_DragEnter);
                this._TrashPanel.DragLeave += new EventHandler(this.TrashPanel_DragLeave);
                this._TrashPanel.DragDrop += new DragEventHandler(this.TrashPanel_DragDrop);
                this._TrashPanel.Paint += new PaintEventHandler(this.TrashPanel_Paint);
            }
        }

        /// <summary>
        /// Wires the File menu's open and close events that toggle Save and Save As and clear the
        /// recent list.
        /// </summary>
        internal ToolStripMenuItem LayoutToolStripMenuItem
        {
            get
            {
                return this._LayoutToolStripMenuItem;
            }
            set
            {
                if (this._LayoutToolStripMenuItem != null)
                {
                    this._LayoutToolStripMenuItem.DropDownOpening -= new EventHandler(this.LayoutToolStripMenuItem_DropDownOpening);
                    this._LayoutToolStripMenuItem.DropDownClosed -= new EventHandler(this.LayoutToolStripMenuItem_DropDownClosed);
                }
                this._LayoutToolStripMenuItem = value;
                if (this._LayoutToolStripMenuItem == null)
                    return;
                this._LayoutToolStripMenuItem.DropDownOpening += new EventHandler(this.LayoutToolStripMenuItem_DropDownOpening);
                this._LayoutToolStripMenuItem.DropDownClosed += new EventHandler(this.LayoutToolStripMenuItem_DropDownClosed);
            }
        }

        /// <summary>
        /// Wires the Edit menu's open and close events that toggle Undo and Redo from the editor's
        /// stack counts.
        /// </summary>
        internal ToolStripMenuItem EditToolStripMenuItem
        {
            get
            {
                return this._EditToolStripMenuItem;
            }
            set
            {
                if (this._EditToolStripMenuItem != null)
                {
                    this._EditToolStripMenuItem.DropDownOpening -= new EventHandler(this.EditToolStripMenuItem_DropDownOpening);
                    this._EditToolStripMenuItem.DropDownClosed -= new EventHandler(this.EditToolStripMenuItem_DropDownClosed);
                }
                this._EditToolStripMenuItem = value;
                if (this._EditToolStripMenuItem == null)
                    return;
                this._EditToolStripMenuItem.DropDownOpening += new EventHandler(this.EditToolStripMenuItem_DropDownOpening);
                this._EditToolStripMenuItem.DropDownClosed += new EventHandler(this.EditToolStripMenuItem_DropDownClosed);
            }
        }

        /// <summary>
        /// Hooks the Undo menu item's Click to the editor's Undo, with the same unhook-then-hook
        /// pattern.
        /// </summary>
        internal ToolStripMenuItem mnuUndo
        {
            get
            {
                return this._mnuUndo;
            }
            set
            {
                if (this._mnuUndo != null)
                    this._mnuUndo.Click -= new EventHandler(this.mnuUndo_Click);
                this._mnuUndo = value;
                if (this._mnuUndo == null)
                    return;
                this._mnuUndo.Click += new EventHandler(this.mnuUndo_Click);
            }
        }

        /// <summary>
        /// Hooks the Redo menu item's Click to the editor's Redo.
        /// </summary>
        internal ToolStripMenuItem mnuRedo
        {
            get
            {
                return this._mnuRedo;
            }
            set
            {
                if (this._mnuRedo != null)
                    this._mnuRedo.Click -= new EventHandler(this.mnuRedo_Click);
                this._mnuRedo = value;
                if (this._mnuRedo == null)
                    return;
                this._mnuRedo.Click += new EventHandler(this.mnuRedo_Click);
            }
        }

        /// <summary>
        /// Hooks the New Layout item, whose shortcut is Ctrl+N, to mnuNew_Click.
        /// </summary>
        internal ToolStripMenuItem mnuNew
        {
            get
            {
                return this._mnuNew;
            }
            set
            {
                if (this._mnuNew != null)
                    this._mnuNew.Click -= new EventHandler(this.mnuNew_Click);
                this._mnuNew = value;
                if (this._mnuNew == null)
                    return;
                this._mnuNew.Click += new EventHandler(this.mnuNew_Click);
            }
        }

        /// <summary>
        /// Hooks the Open Layout item, whose shortcut is Ctrl+O, to mnuOpen_Click.
        /// </summary>
        internal ToolStripMenuItem mnuOpen
        {
            get
            {
                return this._mnuOpen;
            }
            set
            {
                if (this._mnuOpen != null)
                    this._mnuOpen.Click -= new EventHandler(this.mnuOpen_Click);
                this._mnuOpen = value;
                if (this._mnuOpen == null)
                    return;
                this._mnuOpen.Click += new EventHandler(this.mnuOpen_Click);
            }
        }

        /// <summary>
        /// Hooks the Save Layout item to mnuSave_Click; mnuSave_Click also falls back to mnuSaveAs
        /// through PerformClick.
        /// </summary>
        internal ToolStripMenuItem mnuSave
        {
            get
            {
                return this._mnuSave;
            }
            set
            {
                if (this._mnuSave != null)
                    this._mnuSave.Click -= new EventHandler(this.mnuSave_Click);
                this._mnuSave = value;
                if (this._mnuSave == null)
                    return;
                this._mnuSave.Click += new EventHandler(this.mnuSave_Click);
            }
        }

        /// <summary>
        /// Hooks the Save As item to mnuSaveAs_Click. mnuSave_Click reaches it through
        /// PerformClick, which only raises Click while the item is enabled.
        /// </summary>
        internal ToolStripMenuItem mnuSaveAs
        {
            get
            {
                return this._mnuSaveAs;
            }
            set
            {
                if (this._mnuSaveAs != null)
                    this._mnuSaveAs.Click -= new EventHandler(this.mnuSaveAs_Click);
                this._mnuSaveAs = value;
                if (this._mnuSaveAs == null)
                    return;
                this._mnuSaveAs.Click += new EventHandler(this.mnuSaveAs_Click);
            }
        }

        /// <summary>
        /// Hooks the Default Layout item, which has no shortcut, to mnuNewDefault_Click.
        /// </summary>
        internal ToolStripMenuItem mnuNewDefault
        {
            get
            {
                return this._mnuNewDefault;
            }
            set
            {
                if (this._mnuNewDefault != null)
                    this._mnuNewDefault.Click -= new EventHandler(this.mnuNewDefault_Click);
                this._mnuNewDefault = value;
                if (this._mnuNewDefault == null)
                    return;
                this._mnuNewDefault.Click += new EventHandler(this.mnuNewDefault_Click);
            }
        }

        /// <summary>
        /// Uses the GH_InfoTextBox text-changed delegate type, which carries the new text in its
        /// event args that SearchBox_TextChanged reads.
        /// </summary>
        internal GH_InfoTextBox SearchBox
        {
            get
            {
                return this._SearchBox;
            }
            set
            {
                if (this._SearchBox != null)
                    this._SearchBox.TextChanged -= new GH_InfoTextBox.TextChangedEventHandler(this.SearchBox_TextChanged);
                this._SearchBox = value;
                if (this._SearchBox == null)
                    return;
                this._SearchBox.TextChanged += new GH_InfoTextBox.TextChangedEventHandler(this.SearchBox_TextChanged);
            }
        }

        /// <summary>
        /// Only ItemDrag is hooked here; the search list does not accept drops because AllowDrop is
        /// never set on it.
        /// </summary>
        internal ListView SearchList
        {
            get
            {
                return this._SearchList;
            }
            set
            {
                if (this._SearchList != null)
                    this._SearchList.ItemDrag -= new ItemDragEventHandler(this.SearchList_ItemDrag);
                this._SearchList = value;
                if (this._SearchList == null)
                    return;
                this._SearchList.ItemDrag += new ItemDragEventHandler(this.SearchList_ItemDrag);
            }
        }
    }
}
