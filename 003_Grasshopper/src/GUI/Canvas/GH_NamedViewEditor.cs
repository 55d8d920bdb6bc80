/*
 * A modal dialog for editing one named view's name, anchor point and zoom. LoadNamedView stores
 * the view in m_view and fills the three controls from it. Each control's handler then writes its
 * edit back into m_view, and the zoom and anchor handlers raise NamedViewChanged with it, so
 * listeners can react while the dialog is still open. Each handler that writes to m_view returns
 * early while m_view is null, so change events raised before LoadNamedView are ignored. OK closes
 * with true and Cancel with false, and neither one undoes edits already written.
 */
using System;
using System.Drawing;
using System.Globalization;
using Eto.Forms;
using Grasshopper.GUI.Base;

namespace Grasshopper.GUI.Canvas
{
    public class GH_NamedViewEditor : Dialog<bool>
    {
        private GH_NamedView m_view;

        public delegate void NamedViewChangedEventHandler(GH_NamedViewEditor sender, GH_NamedView nView);

        public event NamedViewChangedEventHandler NamedViewChanged;

        public void OnNamedViewChanged()
        {
            if (NamedViewChanged != null)
            {
                NamedViewChanged(this, m_view);
            }
        }

        private void GH_NamedViewEditor_Load(object sender, EventArgs e)
        {
            txtName.Focus();
            txtName.SelectAll();
        }

        public GH_NamedViewEditor() : base()
        {
            // Load is hooked before the controls exist. The handler runs only once the dialog
            // loads, and by then InitializeComponent has created txtName.
            Load += GH_NamedViewEditor_Load;
            InitializeComponent();
        }

        public void LoadNamedView(GH_NamedView view)
        {
            m_view = view;

            txtName.Text = view.Name;
            // The anchor is shown with one decimal in invariant culture, so point (12.34, -5)
            // reads "12.3, -5.0". This is the same comma-separated form that ParseNewAnchor reads
            // back.
            txtAnchor.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}, {1:0.0}", view.Point.X, view.Point.Y);

            // The zoom factor is shown as a percent after rounding the factor to two decimals,
            // then clamped to 5..1000. For example, 1.234 becomes 1.23 and shows as 123, 0.01
            // gives 1 and is raised to 5, and 12 gives 1200 and is cut to 1000.
            double zoom = Math.Round((double)view.Zoom, 2) * 100;
            zoom = Math.Min(zoom, 1000.0);
            zoom = Math.Max(zoom, 5.0);
            numZoom.Value = Convert.ToDecimal(zoom);
        }

        #region Events
        #endregion
        #region Form Controls

        private void numZoom_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
        {
            if (m_view == null)
                return;

            // This reverses the conversion in LoadNamedView: a shown value of 123 becomes a factor
            // of 1.23.
            m_view.Zoom = 0.01f * (float)e.Value;
            OnNamedViewChanged();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            if (m_view == null)
                return;

            // An emptied box stores "unnamed" in the view, while the text box itself stays empty.
            m_view.Name = txtName.Text;
            if (m_view.Name.Length == 0)
                m_view.Name = "unnamed";
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Escape act as OK and Cancel and are marked handled so the text box does
            // not process them further. All other keys pass through untouched.
            switch (e.KeyData)
            {
                case Keys.Enter:
                    btnOK.PerformClick();
                    e.Handled = true;
                    break;

                case Keys.Escape:
                    btnCancel.PerformClick();
                    e.Handled = true;
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Enter commits the anchor text at once. LostFocus commits it too, so a typed anchor is
        /// applied even without Enter.
        /// </summary>
        private void txtAnchor_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Enter:
                    ParseNewAnchor();
                    break;
            }
        }

        private void txtAnchor_LostFocus(object sender, EventArgs e)
        {
            ParseNewAnchor();
        }

        /// <summary>
        /// The text must hold exactly two comma-separated numbers, parsed in invariant culture:
        /// "12.5, -3" gives (12.5, -3) and is rewritten as "12.5, -3.0". Any other piece count, or
        /// a piece that won't parse, only turns the box red and leaves the view unchanged. "4,"
        /// counts as one piece because empty entries are dropped. Empty text returns without
        /// touching the colour.
        /// </summary>
        private void ParseNewAnchor()
        {
            if (m_view == null)
                return;

            PointF point;
            if (txtAnchor.Text.Length == 0)
                return;

            string[] pieces = txtAnchor.Text.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (pieces.Length == 2)
            {
                float x = 0f;
                float y = 0f;

                if (float.TryParse(pieces[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) == false)
                {
                    txtAnchor.BackgroundColor = Eto.Drawing.Colors.Red;
                    return;
                }

                if (float.TryParse(pieces[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y) == false)
                {
                    txtAnchor.BackgroundColor = Eto.Drawing.Colors.Red;
                    return;
                }

                point = new PointF(x, y);
                m_view.Point = point;
                txtAnchor.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}, {1:0.0}", x, y);
            }
            else
            {
                txtAnchor.BackgroundColor = Eto.Drawing.Colors.Red;
                return;
            }
            
            txtAnchor.BackgroundColor = Eto.Drawing.SystemColors.ControlBackground;
            OnNamedViewChanged();
        }
        #endregion
        #region Generated Code

		private void InitializeComponent()
		{
			btnOK = new Eto.Forms.Button();
			btnOK.Click += new EventHandler<EventArgs>(btnOK_Click);
			btnCancel = new Eto.Forms.Button();
			btnCancel.Click += new EventHandler<EventArgs>(btnCancel_Click);
			lblViewZoom = new Eto.Forms.Label();
			lblViewZoom.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			txtAnchor = new Eto.Forms.TextBox();
			txtAnchor.Width = 170;
			lblViewAnchor = new Eto.Forms.Label();
			lblViewAnchor.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			lblName = new Eto.Forms.Label();
			lblName.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;
			txtName = new Eto.Forms.TextBox();
			txtName.Width = 170;
			numZoom = new GH_DigitScroller();
			// 
			// btnOK
			// 
			btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			btnCancel.Text = "Cancel";
			// 
			// lblViewZoom
			// 
			lblViewZoom.Text = "Zoom";
			// 
			// lblViewAnchor
			// 
			lblViewAnchor.Text = "Anchor";
			// 
			// lblName
			// 
			lblName.Text = "Name";
			// 
			// numZoom
			// 
			numZoom.AllowRadixDrag = true;
			numZoom.DecimalPlaces = 2;
			numZoom.Digits = 6;
			numZoom.AllowTextInput = false;
			numZoom.Location = new System.Drawing.Point(94, 46);
			numZoom.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			numZoom.MaximumValue = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			numZoom.MinimumValue = new decimal(new int[] {
			10,
			0,
			0,
			0});
			numZoom.Name = "numZoom";
			numZoom.Prefix = null;
			numZoom.Radix = 4;
			numZoom.Size = new System.Drawing.Size(170, 20);
			numZoom.Suffix = "%";
			numZoom.TabIndex = 5;
			numZoom.Value = new decimal(new int[] {
			10000,
			0,
			0,
			131072});
			// 
			// GH_NamedViewEditor
			// 
			this.Padding = new Eto.Drawing.Padding(5);
			this.Title = "Named View Editor";
			this.Content = new Eto.Forms.StackLayout{HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Right, Spacing = 5, Items = {new Eto.Forms.TableLayout{Spacing = new Eto.Drawing.Size(5, 5), Rows = {new Eto.Forms.TableRow(lblName, txtName), new Eto.Forms.TableRow(lblViewAnchor, txtAnchor), new Eto.Forms.TableRow(lblViewZoom, numZoom.ToEto())}}, new Eto.Forms.StackLayout{Orientation = Eto.Forms.Orientation.Horizontal, Spacing = 2, Items = {new Eto.Forms.StackLayoutItem(null, true), btnOK, btnCancel}}}};
			this.DefaultButton = this.btnOK;
			this.AbortButton = this.btnCancel;
		}

		internal Eto.Forms.Button btnOK;
		internal Eto.Forms.Button btnCancel;
		internal Eto.Forms.Label lblName;

		private Eto.Forms.TextBox withEventsField_txtName;
		/// <summary>
		/// Assigning a new box unhooks the handlers from the old one and hooks them to the new one.
		/// Assigning txtName in InitializeComponent is therefore what wires its TextChanged and
		/// KeyDown events, and txtAnchor and numZoom are wired the same way.
		/// </summary>
		internal Eto.Forms.TextBox txtName {
			get { return withEventsField_txtName; }
			set {
				if (withEventsField_txtName != null) {
					withEventsField_txtName.TextChanged -= txtName_TextChanged;
					withEventsField_txtName.KeyDown -= txtName_KeyDown;
				}
				withEventsField_txtName = value;
				if (withEventsField_txtName != null) {
					withEventsField_txtName.TextChanged += txtName_TextChanged;
					withEventsField_txtName.KeyDown += txtName_KeyDown;
				}
			}
		}

		private Eto.Forms.TextBox withEventsField_txtAnchor;
		internal Eto.Forms.TextBox txtAnchor {
			get { return withEventsField_txtAnchor; }
			set {
				if (withEventsField_txtAnchor != null) {
					withEventsField_txtAnchor.KeyDown -= txtAnchor_KeyDown;
					withEventsField_txtAnchor.LostFocus -= txtAnchor_LostFocus;
				}
				withEventsField_txtAnchor = value;
				if (withEventsField_txtAnchor != null) {
					withEventsField_txtAnchor.KeyDown += txtAnchor_KeyDown;
					withEventsField_txtAnchor.LostFocus += txtAnchor_LostFocus;
				}
			}
		}

		internal Eto.Forms.Label lblViewAnchor;
		internal Eto.Forms.Label lblViewZoom;
		private GH_DigitScroller withEventsField_numZoom;
		internal GH_DigitScroller numZoom {
			get { return withEventsField_numZoom; }
			set {
				if (withEventsField_numZoom != null) {
					withEventsField_numZoom.ValueChanged -= numZoom_ValueChanged;
				}
				withEventsField_numZoom = value;
				if (withEventsField_numZoom != null) {
					withEventsField_numZoom.ValueChanged += numZoom_ValueChanged;
				}
			}
		}
		#endregion
	
		private void btnOK_Click(object sender, EventArgs e)
		{
			this.Close(true);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close(false);
		}
    }
}
