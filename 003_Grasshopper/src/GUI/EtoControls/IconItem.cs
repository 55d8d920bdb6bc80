/*
 * Lays Eto controls out in a wrapping grid of fixed-size cells, with IconItem as a typical cell
 * that stacks an image above a centred caption. IconGridLayout places each child on a PixelLayout
 * by absolute position. Its Items collection forwards every insert, remove, clear or replace to
 * that PixelLayout and then reruns Layout, which does nothing until the panel has loaded. OnLoad
 * forces the first pass. OnSizeChanged queues a forced pass only when the number of whole cells
 * that fit across the panel changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Eto.Drawing;
using Eto.Forms;

namespace Grasshopper.GUI.EtoControls
{
  class IconItem : StackLayout
  {
    readonly ImageView imageView;
    readonly Label label;

    public IconItem()
    {
      this.Spacing = 2;
      imageView = new ImageView();
      this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
      label = new Label();
      label.TextAlignment = TextAlignment.Center;
      // The image keeps its natural size, centred and not expanded; the label is marked to expand
      // and takes any extra space along the stack.
      Items.Add(new StackLayoutItem(imageView, HorizontalAlignment.Center, false));
      Items.Add(new StackLayoutItem(label, true));
    }

    public string Text
    {
      get { return label.Text; }
      set { label.Text = value; }
    }

    public Image Image
    {
      get { return imageView.Image; }
      set { imageView.Image = value; }
    }
  }

  class IconGridLayout : Panel
  {
    public Size ItemSize { get; set; } = new Size(64, 64);

    public Padding ItemPadding { get; set; } = new Padding(8);

    public IconGridLayout()
    {
      layout = new PixelLayout();
      Content = layout;
      Items = new IconCollection { Parent = this };
    }

    public Collection<Control> Items { get; }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      Layout(true);
    }

    private void Layout(bool force)
    {
      if (!force && !Loaded)
        return;

      layout.SuspendLayout();
      var point = new Point(0, 0);
      // Each cell is ItemSize plus the padding on both sides. With the defaults of 64x64 and 8 all
      // round, a cell is 80x80 and its control sits 8 pixels in from the cell's top-left corner.
      var destSize = ItemSize + ItemPadding.Size;
      var padding = new Point(ItemPadding.Left, ItemPadding.Top);
      var size = Size;
      foreach (var child in Items)
      {
        child.Size = ItemSize;
        // Wraps before placing a cell that would pass the right edge. With width 250 and 80-pixel
        // cells, cells go at x 0, 80 and 160, and the fourth wraps because 240 + 80 > 250.
        if (point.X + destSize.Width > size.Width)
        {
          point.X = 0;
          point.Y += destSize.Height;
        }
        layout.Move(child, point + padding);
        point.X += destSize.Width;
      }
      // Adds the last, possibly partial row so the minimum height covers every row; with no items
      // the height stays 0.
      if (Items.Count > 0)
        point.Y += destSize.Height;
      // Only the height is driven by the content; the existing minimum width is kept.
      MinimumSize = new Size(MinimumSize.Width, point.Y);
      layout.ResumeLayout();
    }

    int? lastWidth;
    private PixelLayout layout;

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      // Integer division gives the number of whole cells per row. With 80-pixel cells, widths of
      // 250 and 300 both give 3, so no relayout happens, while 239 gives 2 and triggers one.
      var width = Width / (ItemSize.Width + ItemPadding.Horizontal);
      if (lastWidth != width || lastWidth == null)
      {
        lastWidth = width;
        // Posted to run later on the UI thread rather than inside the size-change handler, and
        // forced so it runs even before Loaded is set.
        Application.Instance.AsyncInvoke(() => Layout(true));
      }
    }

    class IconCollection : Collection<Control>
    {
      public IconGridLayout Parent { get; set; }

      protected override void InsertItem(int index, Control item)
      {
        base.InsertItem(index, item);
        // New controls are added at the origin; the Layout call that follows moves them to their
        // cell.
        Parent.layout.Add(item, 0, 0);
        Parent.Layout(false);
      }
      protected override void RemoveItem(int index)
      {
        var item = this[index];
        base.RemoveItem(index);
        Parent.layout.Remove(item);
        Parent.Layout(false);
      }
      protected override void ClearItems()
      {
        // Children are taken off the PixelLayout before the list is emptied, while the collection
        // still holds them.
        Parent.layout.RemoveAll();
        base.ClearItems();
        Parent.Layout(false);
      }
      protected override void SetItem(int index, Control item)
      {
        // The replaced control is captured before base.SetItem overwrites the slot, so it can be
        // removed from the PixelLayout.
        var oldItem = this[index];
        Parent.layout.Remove(oldItem);
        base.SetItem(index, item);
        Parent.layout.Add(item, 0, 0);
        Parent.Layout(false);
      }
    }
  }
}
