using Grasshopper.GUI.Base;

namespace Grasshopper.GUI
{
	public partial class GH_GraphEditor : Eto.Forms.Dialog<bool>
	{
		internal Eto.Forms.Button btnOK;
		internal Eto.Forms.Button btnCancel;
		private void InitializeComponent()
		{
			this.btnOK = new Eto.Forms.Button();
			this.btnOK.Click += new System.EventHandler<System.EventArgs>(this.btnOK_Click);
			this.btnCancel = new Eto.Forms.Button();
			this.btnCancel.Click += new System.EventHandler<System.EventArgs>(this.btnCancel_Click);
			this.pnlGraph = new GH_DoubleBufferedPanel();
			this.numX0 = new GH_DigitScroller();
			this.numX1 = new GH_DigitScroller();
			this.numY1 = new GH_DigitScroller();
			this.numY0 = new GH_DigitScroller();
			this.propGraph = new GH_GraphEditor.PropertyGrid();
			btnOK.Text = "OK";
			btnCancel.Text = "Cancel";
			pnlGraph.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			pnlGraph.Dock = System.Windows.Forms.DockStyle.Fill;
			pnlGraph.Location = new System.Drawing.Point(0, 0);
			pnlGraph.Name = "pnlGraph";
			pnlGraph.Size = new System.Drawing.Size(372, 351);
			pnlGraph.TabIndex = 1;
			numX0.AllowRadixDrag = true;
			numX0.DecimalPlaces = 4;
			numX0.DigitAlign = GH_DigitAlign.Right;
			numX0.Digits = 10;
			numX0.Dock = System.Windows.Forms.DockStyle.Fill;
			numX0.AllowTextInput = false;
			numX0.Location = new System.Drawing.Point(0, 0);
			numX0.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
			numX0.MaximumValue = new decimal(new int[] {
	-1,
	-1,
	-1,
	0
});
			numX0.MinimumValue = new decimal(new int[] {
	-1,
	-1,
	-1,
	-2147483648
});
			numX0.Name = "numX0";
			numX0.Prefix = "X [0]";
			numX0.Radix = 6;
			numX0.Size = new System.Drawing.Size(203, 20);
			numX0.Suffix = null;
			numX0.TabIndex = 11;
			numX0.Value = new decimal(new int[] {
	0,
	0,
	0,
	262144
});
			numX1.AllowRadixDrag = true;
			numX1.DecimalPlaces = 4;
			numX1.DigitAlign = GH_DigitAlign.Right;
			numX1.Digits = 10;
			numX1.Dock = System.Windows.Forms.DockStyle.Fill;
			numX1.AllowTextInput = false;
			numX1.Location = new System.Drawing.Point(0, 22);
			numX1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
			numX1.MaximumValue = new decimal(new int[] {
	-1,
	-1,
	-1,
	0
});
			numX1.MinimumValue = new decimal(new int[] {
	-1,
	-1,
	-1,
	-2147483648
});
			numX1.Name = "numX1";
			numX1.Prefix = "X [1]";
			numX1.Radix = 6;
			numX1.Size = new System.Drawing.Size(203, 20);
			numX1.Suffix = null;
			numX1.TabIndex = 12;
			numX1.Value = new decimal(new int[] {
	10000,
	0,
	0,
	262144
});
			numY1.AllowRadixDrag = true;
			numY1.DecimalPlaces = 4;
			numY1.DigitAlign = GH_DigitAlign.Right;
			numY1.Digits = 10;
			numY1.Dock = System.Windows.Forms.DockStyle.Fill;
			numY1.AllowTextInput = false;
			numY1.Location = new System.Drawing.Point(0, 66);
			numY1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
			numY1.MaximumValue = new decimal(new int[] {
	-1,
	-1,
	-1,
	0
});
			numY1.MinimumValue = new decimal(new int[] {
	-1,
	-1,
	-1,
	-2147483648
});
			numY1.Name = "numY1";
			numY1.Prefix = "Y [1]";
			numY1.Radix = 6;
			numY1.Size = new System.Drawing.Size(203, 20);
			numY1.Suffix = null;
			numY1.TabIndex = 14;
			numY1.Value = new decimal(new int[] {
	10000,
	0,
	0,
	262144
});
			numY0.AllowRadixDrag = true;
			numY0.DecimalPlaces = 4;
			numY0.DigitAlign = GH_DigitAlign.Right;
			numY0.Digits = 10;
			numY0.Dock = System.Windows.Forms.DockStyle.Fill;
			numY0.AllowTextInput = false;
			numY0.Location = new System.Drawing.Point(0, 44);
			numY0.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
			numY0.MaximumValue = new decimal(new int[] {
	-1,
	-1,
	-1,
	0
});
			numY0.MinimumValue = new decimal(new int[] {
	-1,
	-1,
	-1,
	-2147483648
});
			numY0.Name = "numY0";
			numY0.Prefix = "Y [0]";
			numY0.Radix = 6;
			numY0.Size = new System.Drawing.Size(203, 20);
			numY0.Suffix = null;
			numY0.TabIndex = 13;
			numY0.Value = new decimal(new int[] {
	0,
	0,
	0,
	262144
});
			this.ClientSize = new Eto.Drawing.Size(590, 393);
			this.MinimumSize = new Eto.Drawing.Size(450, 300);
			this.Title = "Graph Editor";
			this.Resizable = true;
			this.Content = new Eto.Forms.StackLayout { Orientation = Eto.Forms.Orientation.Vertical, HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch, Spacing = 2,
                Items ={
					new Eto.Forms.StackLayoutItem(new Eto.Forms.Splitter { Panel1 = new Eto.Forms.StackLayout { Orientation = Eto.Forms.Orientation.Vertical, HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch, Spacing = 2, Padding = 5,
                        Items ={
							numX0.ToEto(),
							numX1.ToEto(),
							numY0.ToEto(),
							numY1.ToEto(),
							new Eto.Forms.StackLayoutItem(this.propGraph, true)}},
						Panel2 = pnlGraph.ToEto() }, true),	
					new Eto.Forms.StackLayoutItem(new Eto.Forms.StackLayout { Orientation = Eto.Forms.Orientation.Horizontal, Spacing = 2, Padding = 5,
						Items ={
							null,
							this.btnOK,
							this.btnCancel}})}};
			this.DefaultButton = this.btnOK;
			this.AbortButton = this.btnCancel;
		}

		private GH_DoubleBufferedPanel _pnlGraph;

		internal GH_DoubleBufferedPanel pnlGraph
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return _pnlGraph;
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (_pnlGraph != null)
				{
					_pnlGraph.SizeChanged -= pnlGraph_SizeChanged;
					_pnlGraph.Paint -= pnlGraph_Paint;
					_pnlGraph.MouseDown -= pnlGraph_MouseDown;
					_pnlGraph.MouseMove -= pnlGraph_MouseMove;
					_pnlGraph.MouseUp -= pnlGraph_MouseUp;
				}
				_pnlGraph = value;
				if (_pnlGraph != null)
				{
					_pnlGraph.SizeChanged += pnlGraph_SizeChanged;
					_pnlGraph.Paint += pnlGraph_Paint;
					_pnlGraph.MouseDown += pnlGraph_MouseDown;
					_pnlGraph.MouseMove += pnlGraph_MouseMove;
					_pnlGraph.MouseUp += pnlGraph_MouseUp;
				}
			}
		}

		private GH_DigitScroller _numX0;

		internal GH_DigitScroller numX0
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return _numX0;
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (_numX0 != null)
				{
					_numX0.ValueChanged -= numX0_ValueChanged;
				}
				_numX0 = value;
				if (_numX0 != null)
				{
					_numX0.ValueChanged += numX0_ValueChanged;
				}
			}
		}

		private GH_DigitScroller _numX1;

		internal GH_DigitScroller numX1
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return _numX1;
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (_numX1 != null)
				{
					_numX1.ValueChanged -= numX1_ValueChanged;
				}
				_numX1 = value;
				if (_numX1 != null)
				{
					_numX1.ValueChanged += numX1_ValueChanged;
				}
			}
		}

		private GH_DigitScroller _numY1;

		internal GH_DigitScroller numY1
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return _numY1;
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (_numY1 != null)
				{
					_numY1.ValueChanged -= numY1_ValueChanged;
				}
				_numY1 = value;
				if (_numY1 != null)
				{
					_numY1.ValueChanged += numY1_ValueChanged;
				}
			}
		}

		private GH_DigitScroller _numY0;

		internal GH_DigitScroller numY0
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return _numY0;
			}
			[System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				if (_numY0 != null)
				{
					_numY0.ValueChanged -= numY0_ValueChanged;
				}
				_numY0 = value;
				if (_numY0 != null)
				{
					_numY0.ValueChanged += numY0_ValueChanged;
				}
			}
		}

	}

}
