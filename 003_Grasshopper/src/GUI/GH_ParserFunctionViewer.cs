/*
 * Eto dialog that lists expression functions in a three-column grid of name, signature and
 * description. Each RegisterFunction call copies one function's three strings into an observable
 * collection, which the constructor binds as the grid's data store. Entries added later therefore
 * appear without rebinding, and Escape closes the dialog.
 */
using System.Collections.ObjectModel;
using Eto.Forms;
using Eto.Drawing;
using Grasshopper.Kernel.Expressions;

namespace Grasshopper.GUI
{
  public class GH_ParserFunctionViewer: Dialog
  {
    private class Item
    { 
      public string FriendlyName {get;set;}
      public string Signature { get; set; }
      public string Description { get; set; }
    }

    internal GridColumn colName;
    internal GridColumn colSignature;
    internal GridColumn colDescription;
    protected GridView lstFunctions;
    ObservableCollection<Item> items = new ObservableCollection<Item>();

    public GH_ParserFunctionViewer()
    {
      KeyDown += GH_ParserFunctionViewer_KeyDown;
      InitializeComponent();
      lstFunctions.DataStore = items;
    }

    private void GH_ParserFunctionViewer_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyData == Keys.Escape)
        Close();
    }

    internal void RegisterFunction(IGH_ParserFunction nFunc)
    {
      var item = new Item();
      item.FriendlyName = nFunc.FriendlyName;
      item.Signature = nFunc.Signature;
      item.Description = nFunc.Description;
      items.Add(item);
    }

    private void InitializeComponent()
    {
      lstFunctions = new GridView();
      colName = new GridColumn();
      colSignature = new GridColumn();
      colDescription = new GridColumn();
      lstFunctions.Columns.Add(colName);
      lstFunctions.Columns.Add(colSignature);
      lstFunctions.Columns.Add(colDescription);
      lstFunctions.GridLines = GridLines.Both;
      lstFunctions.Size = new Size(634, 384);
      colName.HeaderText = "Name";
      colName.DataCell = new TextBoxCell { Binding = Binding.Property<Item, string>(i => i.FriendlyName) };
      colSignature.HeaderText = "Signature";
      colSignature.Width = 137;
      colSignature.DataCell = new TextBoxCell { Binding = Binding.Property<Item, string>(i => i.Signature) };
      colDescription.HeaderText = "Description";
      colDescription.Width = 432;
      colDescription.DataCell = new TextBoxCell { Binding = Binding.Property<Item, string>(i => i.Description) };
      ClientSize = new Size(634, 384);
      Content = lstFunctions;
      Title = "Expression function list";
    }
  }
}
