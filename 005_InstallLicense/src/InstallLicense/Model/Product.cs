/*
 * Describes a licensable product by Guid, name, command and manual validation address, and loads
 * its sidebar picture from embedded resources. GetProducts yields a fixed set of four, three of
 * which share the name Rhino under different Guids.
 */
using System;
using System.Collections.Generic;
using Eto.Drawing;
using Rhino;

namespace InstallLicense.Model
{
  public class Product
  {
    
    public Product()
    {
    }

    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Prefix { get; set; }

    public string Command { get; set; }

    public string ManualValidationUrl { get; set; }

    public Image GetSidebarImage(InstallStatus status)
    {
      // The resource name uses Prefix when set and Name otherwise. GetProducts never sets Prefix,
      // so Rhino produces Sidebar_RhinoValidation followed by the status text.
      var backgroundImage = Bitmap.FromResource(
        string.Format("InstallLicense.Resources.Sidebar_{0}Validation{1}.png", Prefix ?? Name, status));
      // Crops off the top 80 pixels. For example, a 400-pixel-tall image gives a 320-pixel one
      // starting at y = 80.
      return backgroundImage.Clone(new Rectangle(0, 80, backgroundImage.Width, backgroundImage.Height - 80));
    }

    public static IEnumerable<Product> GetProducts()
    {
      yield return new Product { Id = new Guid("60515F84-8F7F-41DA-801D-1C87E32F88F5"), Name = "Rhino", Command="Rhinoceros", ManualValidationUrl = "https://www.validation-site.example/validate" };
      yield return new Product { Id = new Guid("C806AAF5-9040-4466-99E9-06ACC9DE7FB0"), Name = "Rhino", Command="Rhinoceros", ManualValidationUrl = "https://www.validation-site.example/validate" };
      yield return new Product { Id = new Guid("781B000C-8D0B-4ED3-8EAD-213BDB848F39"), Name = "Rhino", Command="Rhinoceros", ManualValidationUrl = "https://www.validation-site.example/validate" };
      yield return new Product { Id = new Guid("1ABD5EFC-2C65-11D7-B6F7-0050BABF6BC2"), Name = "Bongo", Command="Bongo", ManualValidationUrl = "https://www.validation-site.example/validate" };
    }
  }
}
