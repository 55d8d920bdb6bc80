/*
 * Builds a modal dialog that gathers Rhino object attributes (name, layer, colour, arrowhead
 * decoration, display mode override, object mode, grouping and one user-text pair) and turns them
 * into a new ObjectAttributes. SetDefaultAttributes resets the controls and fills the layer tree
 * from the active Rhino document the first time it finds the tree empty. Two fields carry state
 * between events and GetAttributes: selecting a tree node writes m_layer_index, and the colour
 * picker popup writes m_color_override. Several controls are exposed through properties whose
 * setters move event handlers onto the new control, and OK or Cancel closes the dialog with true
 * or false.
 */
using System;
using System.Collections.Generic;
using Grasshopper.GUI.Base;
using System.Windows.Forms;
using System.Drawing;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Linq;
using Grasshopper.Kernel;
using Eto.Forms;

namespace Grasshopper.GUI
{
	public partial class GH_RhAttributesEditor : Dialog<bool>
	{
		/// <summary>
		/// Object colour, used only when the layer-colour box is unchecked; the picker popup
		/// changes it and the swatch panel paints it.
		/// </summary>
		Color m_color_override = Color.DarkRed;
		/// <summary>
		/// Layer index written to the new attributes; -1 means nothing is selected, and
		/// GetAttributes then falls back to the document's current layer.
		/// </summary>
		int m_layer_index = 0;

		internal Eto.Forms.Button btnOK;
		internal Eto.Forms.Button btnCancel;
		internal Eto.Forms.Label lblName;
		internal Eto.Forms.TextBox txtName;
		internal Eto.Forms.Label lblLayer;
		private Eto.Forms.TreeView withEventsField_tvwLayers;
		internal Eto.Forms.Label lblColour;
		private Eto.Forms.CheckBox withEventsField_chkLayerColour;
		private GH_DoubleBufferedPanel withEventsField_pnlPicker;
		internal Eto.Forms.Label lblDecorations;
		internal Eto.Forms.DropDown cmbDecorations;
		internal Eto.Forms.DropDown cmbDisplayMode;
		internal Eto.Forms.Label lblDisplayMode;
		internal Eto.Forms.DropDown cmbMode;
		internal Eto.Forms.Label lblMode;
		internal Eto.Forms.CheckBox chkGroup;
		internal Eto.Forms.Label lblGroup;
		internal Eto.Forms.Label lblUserText;
		private Eto.Forms.TextBox withEventsField_txtUserTextKey;
		private Eto.Forms.TextBox withEventsField_txtUserTextValue;
		
		public GH_RhAttributesEditor()
		{
			InitializeComponent();
		}
		
		Rhino.RhinoDoc doc
		{
			get { return Instances.ActiveRhinoDoc; }
		}
		

        /// <summary>
        /// Reads the layer straight from the active document's layer table, with no bounds check on
        /// i.
        /// </summary>
        Rhino.DocObjects.Layer layer(int i)
		{
			return doc.Layers[i];
		}


        /// <summary>
        /// Works in two passes: first it makes one flat GH_Node per layer that is not deleted,
        /// copying each layer's expanded state; then it hangs each node under the node whose
        /// layer_id equals its ParentLayerId. Because the parent search covers the whole flat list,
        /// the order of layers in the table does not matter.
        /// </summary>
        private void PopulateLayerTree()
        {
            List<GH_Node> temp = new List<GH_Node> { };
            for(int i=0;i<=doc.Layers.Count() - 1;i++)
            {
                if (layer(i).IsDeleted) continue;
                int indx = layer(i).LayerIndex;
                string name = layer(i).Name;
                Guid id = layer(i).Id;
                GH_Node item = new GH_Node {
                    Text = name,
                    layer_id = id,
                    layer_index = indx
                };
                if (layer(i).IsExpanded) item.Expanded = true;
                else item.Expanded = false;
                temp.Add(item);
            }

            TreeItemCollection alltestitems = new TreeItemCollection { };
            for (int i = 0; i <= temp.Count - 1; i++)
            {
                
                GH_Node tempnode = temp[i];
                // The node keeps the layer's own LayerIndex, which is used here to look the layer
                // up again for its parent id.
                Guid parentId = layer(tempnode.layer_index).ParentLayerId;
                GH_Node parent = FindParent(temp, parentId);
                // No match is found for top-level layers, and also when the parent layer was
                // deleted and so skipped, so both cases become root items.
                if (parent == null) alltestitems.Add(tempnode);
                else parent.Children.Add(tempnode);
            }

            tvwLayers.DataStore = alltestitems;

           
        }

        /// <summary>
        /// Depth-first search: each list entry and its whole subtree are checked in turn, and the
        /// first node whose layer_id equals id is returned, or null if none matches.
        /// </summary>
        private GH_Node FindParent(List<GH_Node> nodes, Guid id)
                {
                    foreach (GH_Node node in nodes)
                    {
                        GH_Node result = FindParent(node, id);
                        if (result != null)
                            return result;
                    }
                    return null;
                }
        private GH_Node FindParent(GH_Node node, Guid id)
                {
                    if (node.layer_id == id)
                        return node;

                    foreach (GH_Node child in node.Children)
                    {
                        GH_Node result = FindParent(child, id);
                        if (result != null)
                            return result;
                    }
                    return null;
                }

                /// <summary>
                /// Same depth-first search as FindParent, but over the tree's current DataStore;
                /// every item in it is cast to GH_Node.
                /// </summary>
                private TreeItem FindLayerNode(Guid id)
        {
            TreeItemCollection items = tvwLayers.DataStore as TreeItemCollection;
            foreach(TreeItem item in items)
            {
                TreeItem result = FindLayerNode(item, id);
                if (result != null)
                    return result;
            }
            return null;
        }

        private TreeItem FindLayerNode(TreeItem node,Guid id)
        {
            if (((GH_Node)node).layer_id == id)
                return node;

            foreach (TreeItem child in node.Children)
            {
                TreeItem result = FindLayerNode(child, id);
                if (result != null)
                    return result;
            }
            return null;
        }


		/// <summary>
		/// With the layer colour in use the swatch is inactive. Otherwise it opens a popup at the
		/// cursor holding a colour picker that starts at the current override colour.
		/// </summary>
		private void pnlPicker_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (chkLayerColour.Checked == true)
				return;
			
			ToolStripDropDown m = new ToolStripDropDown();
			var _with3 = new GH_ColourPicker();
            _with3.AllowNumericInput = false;
			_with3.Colour = m_color_override;
			_with3.BackColor = SystemColors.Window;
			_with3.Width = 200;
			_with3.Height = 430;
			_with3.ColourChanged += ColourPicker_ColourChanged;
			Grasshopper.Kernel.GH_DocumentObject.Menu_AppendCustomItem(m, _with3, null, true, 300, true);
			m.Show(System.Windows.Forms.Cursor.Position);

		}
		
		/// <summary>
		/// Fires for each change made in the picker, so the swatch updates live while the popup
		/// stays open.
		/// </summary>
		private void ColourPicker_ColourChanged(Object sender, GH_ColourPickerEventArgs e)
		{
			m_color_override = e.Colour;
			pnlPicker.Refresh();
		}

		

		/// <summary>
		/// Shows a hatched fill while the colour comes from the layer and the override colour
		/// otherwise; the solid brush is disposed before it is replaced.
		/// </summary>
		private void pnlPicker_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Brush b = new SolidBrush(m_color_override);
			if (chkLayerColour.Checked == true)
			{
				b.Dispose();
				b = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal, SystemColors.ControlDark, SystemColors.Control);
			}
			e.Graphics.FillRectangle(b, e.ClipRectangle);
			GH_GraphicsUtil.ShadowRectangle(e.Graphics, pnlPicker.ClientRectangle, 5, 50);
		}



        /// <summary>
        /// Repaints the swatch so it switches between the hatch and the override colour.
        /// </summary>
        private void chkLayerColour_CheckedChanged(object sender, EventArgs e)
		{
			pnlPicker.Refresh();
		}


        private void txtUserTextKey_TextChanged(object sender, EventArgs e)
		{
			
		}

        private void txtUserTextValue_TextChanged(object sender, EventArgs e)
		{
			
		}


        /// <summary>
        /// Only the index is kept, so GetAttributes assigns the layer by index; a cleared selection
        /// stores -1.
        /// </summary>
        private void tvwLayers_AfterSelect(object sender, EventArgs e)
		{
			
            ITreeItem node = tvwLayers.SelectedItem;
            if (node == null) {
                m_layer_index = -1;
                return;
            }
            GH_Node layer = (GH_Node)node;
			m_layer_index = layer.layer_index;

		}
		
		/// <summary>
		/// Builds the layer tree only when it is empty, so later calls keep the existing tree. It
		/// then selects the node for the current layer, or the first root item if that node is not
		/// found.
		/// </summary>
		public void SetDefaultAttributes()
		{
			txtName.Text = string.Empty;

            TreeItemCollection items = tvwLayers.DataStore as TreeItemCollection;
            if (items == null || items.Count == 0)
            {
                PopulateLayerTree();
            }

            TreeItem master = FindLayerNode(layer(doc.Layers.CurrentLayerIndex).Id);
            if(master != null)
            {
                tvwLayers.SelectedItem = master;

            } else if (items.Count > 0)
            {
                tvwLayers.SelectedItem = items[0];
            }

			chkLayerColour.Checked = true;
			chkGroup.Checked = false;

            // The display-mode list is rebuilt on every call; index 0 is the plain "Default"
            // string, and each item after it wraps one DisplayModeDescription.
            cmbDisplayMode.Items.Clear();
            cmbDisplayMode.Items.Add("Default");
			foreach (Rhino.Display.DisplayModeDescription mode in Rhino.Display.DisplayModeDescription.GetDisplayModes())
			{
                DisplayModeData dm = new DisplayModeData(mode);
                string name = dm.ToString();
                if (string.IsNullOrWhiteSpace(name)) continue;
                cmbDisplayMode.Items.Add(dm);
                if (cmbMode.Items.Count > 25) break;
			}
			
			// All three drop-downs start at their first entry, which GetAttributes maps to no
			// decoration, no display override and normal mode.
			cmbDecorations.SelectedIndex = 0;
			cmbDisplayMode.SelectedIndex = 0;
			cmbMode.SelectedIndex = 0;
			
		}

        /// <summary>
        /// List item for the display-mode drop-down: the caption is the mode's local name, or
        /// "unnamed" if that is blank, and the key is the mode's Id as a string.
        /// </summary>
        class DisplayModeData : IListItem
        {
            public Rhino.Display.DisplayModeDescription m_data;
            public DisplayModeData(Rhino.Display.DisplayModeDescription data)
            {
                m_data = data;
            }
            /// <summary>
            /// The setter ignores the value, so the caption always comes from the wrapped mode.
            /// </summary>
            public string Text { 
                get { return ToString(); } 
                set {} 
            }
            public string Key
            {
                get { return m_data.Id.ToString(); }
            }
            public override string ToString()
            {
                string val = m_data.LocalName;
                if (string.IsNullOrWhiteSpace(val)) return "unnamed";
                return val;
            }
        }

        /// <summary>
        /// Tree node that carries its layer's Id, used for parent matching and lookup, and its
        /// index, used for the layer assignment.
        /// </summary>
        class GH_Node : TreeItem
        {
            public Guid layer_id;
            public int layer_index;
        }

		/// <summary>
		/// Reads the current control states into a new ObjectAttributes each time it is called.
		/// Unknown drop-down indices, such as -1, leave that attribute at its default.
		/// </summary>
		public Rhino.DocObjects.ObjectAttributes GetAttributes()
		{
			
			Rhino.DocObjects.ObjectAttributes attr = new Rhino.DocObjects.ObjectAttributes();
			attr.Name = txtName.Text;

			if (chkLayerColour.Checked == true)
			{
				attr.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromLayer;
			}
			else
			{
				attr.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
				attr.ObjectColor = m_color_override;
			}
			
			if (m_layer_index < 0)
			{
				attr.LayerIndex = doc.Layers.CurrentLayerIndex;
			}
			else
			{
				attr.LayerIndex = m_layer_index;
			}
			
			// Index order must match the decoration drop-down's item order: 0 none, 1 start, 2
			// end, 3 both arrowheads.
			switch (cmbDecorations.SelectedIndex)
			{
				case 0:
                    attr.ObjectDecoration = Rhino.DocObjects.ObjectDecoration.None;
					break;
				case 1:
                    attr.ObjectDecoration = Rhino.DocObjects.ObjectDecoration.StartArrowhead;
					break;
				case 2:
                    attr.ObjectDecoration = Rhino.DocObjects.ObjectDecoration.EndArrowhead;
					break;
				case 3:
                    attr.ObjectDecoration = Rhino.DocObjects.ObjectDecoration.BothArrowhead;
					break;
			}

            // Index 0 is the "Default" string and not a DisplayModeData, so only indices above 0
            // are cast and applied as an override.
            if (cmbDisplayMode.SelectedIndex>0)
            {
                DisplayModeData data = (DisplayModeData)cmbDisplayMode.SelectedValue;
                attr.SetDisplayModeOverride(data.m_data);
            }
			
			
			// Index order must match the mode drop-down: 0 normal, 1 locked, 2 hidden.
			switch (cmbMode.SelectedIndex)
			{
				case 0:
					attr.Mode = Rhino.DocObjects.ObjectMode.Normal;
					break;
				case 1:
					attr.Mode = Rhino.DocObjects.ObjectMode.Locked;
					break;
				case 2:
					attr.Mode = Rhino.DocObjects.ObjectMode.Hidden;
					break;
			}

			if (chkGroup.Checked == true)
			{
				// A new group is created in the document on every call while the box is checked,
				// so two calls give two separate groups.
				int i = doc.Groups.Add();
				attr.AddToGroup(i);
			}

			// Key and value must both be non-empty; a key with an empty value is dropped.
			if (!string.IsNullOrEmpty(txtUserTextKey.Text)) {
                if (!string.IsNullOrEmpty(txtUserTextValue.Text)) {
                    attr.SetUserString(txtUserTextKey.Text, txtUserTextValue.Text);
                }
            }

            return attr;
		}

		/// <summary>
		/// Like the properties below, the setter detaches the handler from the old control before
		/// attaching it to the new one, so swapping controls never leaves a handler on the old
		/// control or subscribes it twice.
		/// </summary>
		internal Eto.Forms.TreeView tvwLayers
		{
			get { return withEventsField_tvwLayers; }
			set
			{
				if (withEventsField_tvwLayers != null)
					withEventsField_tvwLayers.SelectionChanged -= tvwLayers_AfterSelect;
				withEventsField_tvwLayers = value;
				if (withEventsField_tvwLayers != null)
					withEventsField_tvwLayers.SelectionChanged += tvwLayers_AfterSelect;
			}
		}

		internal Eto.Forms.CheckBox chkLayerColour
		{
			get { return withEventsField_chkLayerColour; }
			set
			{
				if (withEventsField_chkLayerColour != null)
					withEventsField_chkLayerColour.CheckedChanged -= chkLayerColour_CheckedChanged;
				withEventsField_chkLayerColour = value;
				if (withEventsField_chkLayerColour != null)
					withEventsField_chkLayerColour.CheckedChanged += chkLayerColour_CheckedChanged;
			}
		}

		/// <summary>
		/// Both MouseDown and Paint are moved together, since the swatch needs both to work.
		/// </summary>
		internal GH_DoubleBufferedPanel pnlPicker
		{
			get { return withEventsField_pnlPicker; }
			set
			{
				if (withEventsField_pnlPicker != null)
				{
					withEventsField_pnlPicker.MouseDown -= pnlPicker_MouseDown;
					withEventsField_pnlPicker.Paint -= pnlPicker_Paint;
				}
				withEventsField_pnlPicker = value;
				if (withEventsField_pnlPicker != null)
				{
					withEventsField_pnlPicker.MouseDown += pnlPicker_MouseDown;
					withEventsField_pnlPicker.Paint += pnlPicker_Paint;
				}
			}
		}

		internal Eto.Forms.TextBox txtUserTextKey
		{
			get { return withEventsField_txtUserTextKey; }
			set
			{
				if (withEventsField_txtUserTextKey != null)
					withEventsField_txtUserTextKey.TextChanged -= txtUserTextKey_TextChanged;
				withEventsField_txtUserTextKey = value;
				if (withEventsField_txtUserTextKey != null)
					withEventsField_txtUserTextKey.TextChanged += txtUserTextKey_TextChanged;
			}
		}

		internal Eto.Forms.TextBox txtUserTextValue
		{
			get { return withEventsField_txtUserTextValue; }
			set
			{
				if (withEventsField_txtUserTextValue != null)
					withEventsField_txtUserTextValue.TextChanged -= txtUserTextValue_TextChanged;
				withEventsField_txtUserTextValue = value;
				if (withEventsField_txtUserTextValue != null)
					withEventsField_txtUserTextValue.TextChanged += txtUserTextValue_TextChanged;
			}
		}

		/// <summary>
		/// The true result tells the caller to read GetAttributes; Cancel returns false.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			Close(true);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close(false);
		}

		/// <summary>
		/// Gives the table a spacing of 2 by 2 between cells.
		/// </summary>
		private static void SetTableSpacing(TableLayout table)
		{
			table.Spacing = new Eto.Drawing.Size(2, 2);
		}
	}
}
