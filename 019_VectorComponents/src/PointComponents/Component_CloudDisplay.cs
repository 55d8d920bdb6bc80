/*
 * Previews lists of points as sprite clouds in Rhino viewports and has no outputs. Each solve
 * iteration turns one point list, its colours and one size into a draw list, and these accumulate
 * across the iterations of one solution; iteration 0 clears what the previous solution stored.
 * Drawing renders every stored list with the sprite bitmap chosen from the context menu. The
 * chosen sprite type is saved with the document and shown as the component message.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VectorComponents.PointComponents
{
  public class Component_CloudDisplay : GH_Component
  {
    /// <summary>
    /// 0 selects the fuzzy sprite and 1 the blurry one; any other value draws fuzzy sprites and
    /// clears the message.
    /// </summary>
    private int m_spriteType;
    /// <summary>
    /// Each sprite bitmap is created the first time a draw needs it and reused afterwards.
    /// </summary>
    private DisplayBitmap m_fuzzySprite;
    private DisplayBitmap m_blurrySprite;
    /// <summary>
    /// m_clouds and m_sizes are parallel lists: entry i of both comes from the same solve
    /// iteration.
    /// </summary>
    List<DisplayBitmapDrawList> m_clouds;
    List<float> m_sizes;
    /// <summary>
    /// Grows with every valid point of every iteration so the viewport does not clip any cloud.
    /// </summary>
    BoundingBox m_clippingbox;

    public Component_CloudDisplay()
      : base("Cloud Display", "Cloud", "Draw a collection of points as a fuzzy cloud", "Display", "Preview")
    {
      UpdateMessage();
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.CloudDisplay_24x24; }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary;
      }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{059B72B0-9BB3-4542-A805-2DCD27493164}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Location for each blob", GH_ParamAccess.list);
      pManager.AddColourParameter("Colours", "C", "Colour for each blob", GH_ParamAccess.list, Color.DeepPink);
      pManager.AddNumberParameter("Size", "S", "Size for each blob", GH_ParamAccess.item, 1.0);
      // Hiding the point input keeps the points from also being drawn as ordinary point previews
      // over the sprites.
      pManager.HideParameter(0);
      pManager[0].Optional = true;
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Iteration 0 marks a new solution, so the clouds, sizes and box of the previous solution
      // are discarded here; later iterations append.
      if (DA.Iteration == 0)
      {
        m_clouds = new List<DisplayBitmapDrawList>();
        m_sizes = new List<float>();
        m_clippingbox = BoundingBox.Empty;
      }

      var pts = new List<Point3d>();
      if (!DA.GetDataList(0, pts))
      {
        return;
      }
      var cols = new List<Color>();
      if (!DA.GetDataList(1, cols))
      {
        return;
      }
      var size = 1.0;
      if (!DA.GetData(2, ref size))
      {
        return;
      }
      if (size <= 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Size must be a positive number");
        return;
      }
      // Some quick validation
      if (pts.Count != cols.Count)
      {
        // A single colour is repeated to match the point count; any other mismatch warns and
        // skips this iteration.
        if (cols.Count == 1)
        {
          // A single colour is copied until the lists match, e.g. five points and one colour yield
          // five copies.
          while (cols.Count != pts.Count)
            cols.Add(cols[0]);
        }
        else
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "You must supply equal amounts of colours and points");
          return;
        }
      }

      // Cull all invalid points.
      for (int i = pts.Count - 1; i >= 0; i--)
      {
        // The loop runs backwards so RemoveAt does not shift indices still to be visited, and the
        // colour at the same index is removed too to keep both lists aligned.
        if (!pts[i].IsValid)
        {
          pts.RemoveAt(i);
          cols.RemoveAt(i);
          continue;
        }

        // Only points that pass the validity check enlarge the clipping box.
        m_clippingbox.Union(pts[i]);
      }

      // An iteration whose points were all invalid adds neither a cloud nor a size, keeping the
      // two lists paired.
      if (pts.Count == 0)
        return;

      var cloud = new DisplayBitmapDrawList();
      cloud.MaximumCachedSortLists = 200;
      cloud.SetPoints(pts, cols);

      m_clouds.Add(cloud);
      // Stored as float because that is the type DrawSprites takes for the sprite size.
      m_sizes.Add(Convert.ToSingle(size));
    }

    public override BoundingBox ClippingBox
    {
      get
      {
        return m_clippingbox;
      }
    }
    public override void DrawViewportMeshes(IGH_PreviewArgs e)
    {
      base.DrawViewportMeshes(e);
      // m_clouds is null until the first solve has run, so nothing is drawn before then.
      if (m_clouds != null)
      {
        DisplayBitmap sprite = null;
        switch (m_spriteType)
        {
          case 1:
            {
              if (m_blurrySprite == null)
                m_blurrySprite = new DisplayBitmap(Resources.BlurrySprite_64x64);
              sprite = m_blurrySprite;
            }
            break;
          default:
            {
              if (m_fuzzySprite == null)
                m_fuzzySprite = new DisplayBitmap(Resources.FuzzySprite_64x64);
              sprite = m_fuzzySprite;
            }

            break;

        }
        // Each cloud is drawn with its own size from the parallel m_sizes list.
        for (int i = 0; i <= m_clouds.Count - 1; i++)
        {
          e.Display.DrawSprites(sprite, m_clouds[i], m_sizes[i], true);
        }
      }
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendItem(menu, "Fuzzy Blobs", Menu_FuzzySpriteClicked, true, m_spriteType == 0);
      Menu_AppendItem(menu, "Blurry Blobs", Menu_BlurrySpriteClicked, true, m_spriteType == 1);
    }

    void Menu_FuzzySpriteClicked(object sender, EventArgs e)
    {
      // Choosing the active type again does nothing and records no undo step.
      if (m_spriteType == 0) { return; }
      RecordUndoEvent("Fuzzy Sprites");
      m_spriteType = 0;
      // The sprite type only affects drawing, so the handler redraws without recomputing the
      // solution.
      UpdateMessage();
      // Update the draw call. This is mandatory.
      Instances.RedrawAll();
    }

    void Menu_BlurrySpriteClicked(object sender, EventArgs e)
    {
      if (m_spriteType == 1) { return; }
      RecordUndoEvent("Blurry Sprites");
      m_spriteType = 1;
      UpdateMessage();
      // Update the draw call. This is mandatory.
      Instances.RedrawAll();
    }

    private void UpdateMessage()
    {
      switch (m_spriteType)
      {
        case 0:
          Message = "Fuzzy";
          break;
        case 1:
          Message = "Blurry";
          break;
        default:
          Message = null;
          break;
      }
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetInt32("SpriteType", m_spriteType);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Reset first so that a file without the key opens with fuzzy sprites.
      m_spriteType = 0;
      reader.TryGetInt32("SpriteType", ref m_spriteType);
      UpdateMessage();
      return base.Read(reader);
    }
  }
}
