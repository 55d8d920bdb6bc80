/*
 * A Windows Forms control that shows a vertical list of genomes, one 22-pixel row each. Each row
 * has the fitness value as text on the left and a capsule strip drawn by GP_GenomePainter on the
 * right. AddGenome marks the list unsorted and discards the row rectangles; the descending sort
 * waits for LimitGenomeCount or the next OnPaint, and OnPaint rebuilds the rectangles and resizes
 * the control to fit every row. Mouse clicks and arrow keys hit-test or step through those
 * rectangles to set SelectedIndex, which raises SelectionChanged. A positive MaxCount trims the
 * sorted list to its first entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Galapagos.Solvers;


namespace Galapagos.GUI
{
	public class GP_GenomeList : UserControl
	{

		#region Fields

		/// <summary>
		/// True when m_genomes is known to be in descending order. AddGenome clears it, and
		/// LimitGenomeCount or OnPaint sort and set it again, so several additions in a row cost a
		/// single sort.
		/// </summary>
		private bool m_sorted;

		private int count;

		/// <summary>
		/// Row rectangles parallel to m_genomes by index. They are emptied whenever genomes are
		/// added or cleared and are rebuilt only by CreateGenomeRectangles, so between an addition
		/// and the next paint, hit tests and GenomeBox find nothing.
		/// </summary>
		private List<Rectangle> m_boxes = new List<Rectangle>();


		private List<GP_Genome> m_genomes = new List<GP_Genome>();

		/// <summary>
		/// -1 means no selection; otherwise a position in m_genomes, not a reference to a genome,
		/// so re-sorting or trimming leaves the index unchanged even if a different genome now sits
		/// there.
		/// </summary>
		private int m_sel_index = -1;

		/// <summary>
		/// -1 means no limit; the MaxCount setter maps any value at or below zero to -1.
		/// </summary>
		private int m_maxcount = -1;

		private System.ComponentModel.IContainer components;

		#endregion

		#region Construction


		public GP_GenomeList()
		{
			InitializeComponent();

			// Selectable lets the control take focus for arrow keys. UserPaint,
			// AllPaintingInWmPaint and OptimizedDoubleBuffer route all drawing through OnPaint
			// into a back buffer, and ResizeRedraw repaints on every resize.
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ContainerControl, false);

			// When this GUI flag is set, the list is filled with random genomes so the control
			// shows content on its own.
			if (GP_GUI.UseBogusDataInGUI)
			{
				PopulateControl();
			}

		}

		#endregion

		#region Events

		public event GP_GenomeEventArgs.GenomeChangedEventHandler SelectionChanged;


		internal void OnSelectionChanged()
		{
			// Rectangles are rebuilt and the event raised only when a handler is attached; with no
			// subscribers this method does nothing.
			if (SelectionChanged != null)
			{
				CreateGenomeRectangles();

				GP_GenomeEventArgs e = new GP_GenomeEventArgs(SelectedIndex, SelectedGenome);
				SelectionChanged(this, e);
			}
		}

		#endregion

		#region Properties


		/// <summary>
		/// Returns the live list, not a copy; changes made through it skip the unsorted flag, the
		/// rectangle reset and the MaxCount trim that AddGenome performs.
		/// </summary>
		public IList<GP_Genome> Genomes
		{
			get
			{
				return (m_genomes);
			}
		}

		public int SelectedIndex
		{
			get
			{
				return (m_sel_index);
			}
			set
			{
				// Clamps to -1..Count-1, lower bound first: with 50 genomes, -5 becomes -1 and 60
				// becomes 49, and on an empty list every value ends as -1. An unchanged index
				// returns without raising the event or repainting.
				if (value < 0)
				{
					value = -1;
				}
				if (value >= Genomes.Count)
				{
					value = Genomes.Count - 1;
				}
				if (value == m_sel_index)
				{
					return;
				}

				m_sel_index = value;

				OnSelectionChanged();
				this.Invalidate();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public GP_Genome SelectedGenome
		{
			get
			{
				if (SelectedIndex < 0)
				{
					return (null);
				}
				if (SelectedIndex >= Genomes.Count)
				{
					return (null);
				}
				return (Genomes[SelectedIndex]);
			}
			set
			{
				// IndexOf yields -1 for a genome not in the list, so assigning such a genome
				// clears the selection.
				SelectedIndex = Genomes.IndexOf(value);
			}
		}

		public int MaxCount
		{
			get
			{
				return (m_maxcount);
			}
			set
			{
				// Setting a limit below the current count trims the list at once through
				// LimitGenomeCount.
				if (value <= 0)
				{
					value = -1;
				}
				if (m_maxcount == value)
				{
					return;
				}
				m_maxcount = value;

				// clamp down if necessary
				LimitGenomeCount();
			}
		}

		/// <summary>
		/// Does nothing without a limit or when the list already fits. Otherwise it sorts if needed
		/// and keeps only the first MaxCount entries, the top of the descending order; for example,
		/// MaxCount 10 with 15 genomes removes the 5 entries from index 10 onward.
		/// </summary>
		private void LimitGenomeCount()
		{
			if (MaxCount <= 0)
			{
				return;
			}
			if (m_genomes.Count <= MaxCount)
			{
				return;
			}

			if (!m_sorted)
			{
				m_sorted = true;
				// An ascending sort by the genomes' own comparison, then reversed, gives
				// descending order.
				m_genomes.Sort(); // sorted in ascending order
				m_genomes.Reverse(); // reverse sort list
			}

			m_genomes.RemoveRange(MaxCount, m_genomes.Count - MaxCount); // cut off genomes

			this.Invalidate();
		}



		#endregion

		#region Methods

		/// <summary>
		/// An empty list counts as sorted, so the next paint skips the sort; the selection index is
		/// left as it was.
		/// </summary>
		public void Clear()
		{
			m_boxes.Clear();
			m_genomes.Clear();
			m_sorted = true;

			this.Invalidate();
		}


		/// <summary>
		/// Adds one genome, defers sorting to the next trim or paint, and drops the row rectangles
		/// until OnPaint rebuilds them.
		/// </summary>
		public void AddGenome(GP_Genome genome)
		{
			if (genome == null)
			{
				throw (new ArgumentNullException("genome"));
			}

			m_genomes.Add(genome);
			m_boxes.Clear();
			m_sorted = false;

			LimitGenomeCount();

			this.Invalidate();
		}

		/// <summary>
		/// Does the same as the single-genome overload for a whole sequence; entries inside the
		/// sequence are not checked for null.
		/// </summary>
		public void AddGenome(IEnumerable<GP_Genome> genomes)
		{
			if (genomes == null)
			{
				throw (new ArgumentNullException("genomes"));
			}

			m_genomes.AddRange(genomes);
			m_boxes.Clear();
			m_sorted = false;

			LimitGenomeCount();

			this.Invalidate();
		}

		/// <summary>
		/// Returns Rectangle.Empty for a negative index, an index past the rows, or when the rows
		/// have not been rebuilt since the last addition.
		/// </summary>
		public Rectangle GenomeBox(int index)
		{
			if (index < 0)
			{
				return (Rectangle.Empty);
			}
			if (m_boxes == null)
			{
				return (Rectangle.Empty);
			}
			if (index >= m_boxes.Count)
			{
				return (Rectangle.Empty);
			}

			return (m_boxes[index]);
		}


		/// <summary>
		/// Builds 50 genomes of seven genes, each gene constructed from a random integer 0..99 with
		/// the bounds 0 and 100. Each genome gets a random fitness in [0,1), copied to
		/// FitnessInternal, and the set then replaces the current list.
		/// </summary>
		private void PopulateControl()
		{
			// create bogus genomes
			List<GP_Genome> L = new List<GP_Genome>();

			Random R = new Random();
			for (int i = 0; i < 50; i++)
			{
				GP_Gene e = new GP_Gene(R.Next(0, 100), 0, 100);
                GP_Gene f = new GP_Gene(R.Next(0, 100), 0, 100);
                GP_Gene g = new GP_Gene(R.Next(0, 100), 0, 100);
                GP_Gene h = new GP_Gene(R.Next(0, 100), 0, 100);
                GP_Gene j = new GP_Gene(R.Next(0, 100), 0, 100);
                GP_Gene k = new GP_Gene(R.Next(0, 100), 0, 100);
                GP_Gene l = new GP_Gene(R.Next(0, 100), 0, 100);
                 
				GP_Genome genome = new GP_Genome(new GP_Gene[] { e, f, g, h, j, k, l });
				genome.Fitness = R.NextDouble();
				genome.FitnessInternal = genome.Fitness;


				L.Add(genome);
			}


			// clear list
			Clear();

			// add genomes
			AddGenome(L);

		}

		#endregion



		#region UserControl overrides


		/// <summary>
		/// Left empty because OnPaint clears the whole surface itself, so a default background
		/// erase would be wasted work.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// nothing
		}

		/// <summary>
		/// Sorts if a sort is still pending and rebuilds the rows, which may resize the control. It
		/// then draws only rows that overlap the clip rectangle: a highlighted or alternately
		/// shaded background, the fitness text or "undefined", and the capsule strip.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// clear background
			e.Graphics.Clear(SystemColors.Control);

			// perform late sorting
			if (!m_sorted)
			{
				m_sorted = true;
				m_genomes.Sort(); // sorted in ascending order
				m_genomes.Reverse(); // reverse sort list
			}

			// rebuild genome rectangles
			CreateGenomeRectangles();

			// only paint visible rectangles
			if (this.ClientSize.Height <= 2)
			{
				// A height of 2 is what CreateGenomeRectangles sets for an empty list, so there is
				// nothing to draw.
				return;
			}

			// prepare for drawing text
			Rectangle visibleArea = e.ClipRectangle;
			// Alpha 20 gives a faint tint of the text color, used behind even rows.
			Brush bgBrush = new SolidBrush(Color.FromArgb(20, SystemColors.ControlText));
			System.Drawing.StringFormat SF = new System.Drawing.StringFormat();
			SF.Alignment = StringAlignment.Near;
			SF.LineAlignment = StringAlignment.Center;
			SF.Trimming = StringTrimming.EllipsisCharacter;
			SF.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;

			// draw relevant rows
			for (int i = 0; i < m_boxes.Count; i++)
			{

				// check against visible area
				if (m_boxes[i].Bottom < visibleArea.Top)
				{
					continue;
				}
				if (m_boxes[i].Top > visibleArea.Bottom)
				{
					continue;
				}


				// allocations
				Rectangle B1 = m_boxes[i];
				// B1 holds the text and B2 the rest of the row for the capsule. On a 300-pixel row
				// the text gets min(150, 70) = 70 pixels and the capsule the remaining 230; on a
				// 100-pixel row each gets 50.
				Rectangle B2 = B1;


				// capsule currently uses a width of 2*cy,
				// so apportion the text and capsule displays accordingly,
				// maximum text width should be about 70px
				B1.Width = Math.Min(B1.Width / 2, 70);
				B2.X = B1.Right;
				B2.Width = m_boxes[i].Right - B2.X;


				// paint selection highlight
				e.Graphics.SmoothingMode = SmoothingMode.None;
				if (i == SelectedIndex)
				{
					Brush bg = new SolidBrush(SystemColors.Highlight);
					e.Graphics.FillRectangle(bg, m_boxes[i]);
					bg.Dispose();
				}
				else
				{
					// paint background
					if (i % 2 == 0)
					{
						e.Graphics.FillRectangle(bgBrush, m_boxes[i]);
					}
				}

				// paint text
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				string text = "undefined";
				if (m_genomes[i].FitnessDefined)
				{
					// Shows one to six decimals, so 0.5 prints as 0.5 and 0.1234567 as 0.123457.
					text = String.Format("{0:0.0#####}", m_genomes[i].Fitness);
				}
				if (i == SelectedIndex)
				{
					Brush B = new SolidBrush(SystemColors.HighlightText);
					e.Graphics.DrawString(text, this.Font, B, B1, SF);
					B.Dispose();
				}
				else
				{
					Brush B = new SolidBrush(SystemColors.ControlText);
					e.Graphics.DrawString(text, this.Font, B, B1, SF);
					B.Dispose();
				}

				// paint capsule strip
				PaintCapsule(e.Graphics, i, B2);

			}

			bgBrush.Dispose();
			SF.Dispose();

		}


		/// <summary>
		/// Shrinks the box by 2 on each side, moves it up one pixel, adds one pixel of height and
		/// takes 10 off the width. A 230x22 area becomes 216x19, starting one pixel below the row
		/// top.
		/// </summary>
		private void PaintCapsule(Graphics G, int i, Rectangle box)
		{
			box.Inflate(-2, -2);
			box.Y--;
			box.Width -= 10;
			box.Height++;

			GP_GenomePainter.Paint(m_genomes[i], box, G);

		}


		private Rectangle VisibleArea()
		{
			// use whole client area for intersection testing
			Rectangle R = ClientRectangle;

			// intersect bounds with the screen area
			Control P = Parent;
			if (P != null)
			{
				Rectangle S = P.ClientRectangle;
				S = P.RectangleToScreen(S);
				S = RectangleToClient(S);
				R = Rectangle.Intersect(R, S);
			}

			// be just a little bit more generous
			R.Inflate(1, 1);

			return (R);
		}


		/// <summary>
		/// Lays out one 22-pixel row per genome from the client top, then sets the client height to
		/// the total, or to 2 when the list is empty; 3 genomes give rows at 0, 22 and 44 and a
		/// height of 66. Changing ClientSize raises SizeChanged, whose handler invalidates the
		/// control again.
		/// </summary>
		private void CreateGenomeRectangles()
		{
			m_boxes.Clear();

			int x = ClientRectangle.X;
			int y = ClientRectangle.Y;
			int w = ClientRectangle.Width;
			for (int k = 0; k < m_genomes.Count; k++)
			{
				Rectangle R = new Rectangle(x, y, w, 22);
				y = R.Bottom;
				m_boxes.Add(R);
			}

			int H = 2;
			if (m_boxes.Count > 0)
			{
				H = m_boxes[m_boxes.Count - 1].Bottom - ClientRectangle.Top;
			}
			if (ClientSize.Height != H)
			{
				ClientSize = new Size(ClientSize.Width, H);
			}
		}


		#endregion

		

		#region Event Handlers

		private void GP_GenomeList_SizeChanged(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		/// <summary>
		/// A left click selects the first row containing the point; a click outside every row, or
		/// before rows exist, clears the selection.
		/// </summary>
		private void GP_GenomeList_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (m_boxes.Count == 0)
				{
					SelectedIndex = -1;
					return;
				}

				for (int i = 0; i < m_boxes.Count; i++)
				{
					if (m_boxes[i].Contains(e.Location))
					{
						SelectedIndex = i;
						return;
					}
				}

				SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Handle keyboard input
		/// </summary>
		private void GP_GenomeList_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// Up or Left stops at the first row without marking the key handled. From -1 the
				// decrement gives -2, which the setter clamps back to -1; Down past the last row
				// clamps to the last index, so nothing changes.
				case Keys.Left:
				case Keys.Up:
					if (SelectedIndex == 0)
					{
						return;
					}
					SelectedIndex--;
					e.Handled = true;
					break;

				case Keys.Right:
				case Keys.Down:
					SelectedIndex++;
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Arrow keys are normally taken for focus navigation; reporting them as input keys lets
		/// them reach the KeyDown handler.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Left)
			{
				return (true);
			}
			if (keyData == Keys.Right)
			{
				return (true);
			}
			if (keyData == Keys.Up)
			{
				return (true);
			}
			if (keyData == Keys.Down)
			{
				return (true);
			}

			return (base.IsInputKey(keyData));
		}






		#endregion






		#region Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// GP_GenomeList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GP_GenomeList";
			this.Size = new System.Drawing.Size(215, 204);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GP_GenomeList_MouseDown);
			this.SizeChanged += new System.EventHandler(this.GP_GenomeList_SizeChanged);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GP_GenomeList_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

	}
}
