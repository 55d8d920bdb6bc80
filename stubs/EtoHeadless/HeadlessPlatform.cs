// Stand-in for an Eto.Forms platform package (none is served here): a headless platform on which the
// Eto dialogs, panels and forms of the parts can be created, filled and driven without a display.
// Every handler interface of Eto gets one generic handler (HeadlessHandler) that keeps what is set on
// it, raises no event by itself (only a value changed in code raises its Changed event, as on a real
// platform, a window closed in code its Closing and Closed, and a started UITimer its Elapsed) and
// draws nothing; ShowModal returns at once, Application.Run returns.
using System;
using System.Linq;
using System.Reflection;

namespace EtoHeadless
{
  public class HeadlessPlatform : Eto.Platform
  {
    static readonly MethodInfo CreateProxy = typeof(DispatchProxy).GetMethod("Create");

    public override string ID => "Headless";

    public override bool IsDesktop => true;

    public HeadlessPlatform()
    {
      // The handler interfaces are those the widgets name in their [Handler] attribute, plus the
      // nested I...Handler interfaces that Eto looks up on the platform by type (screens, pen, brushes).
      var eto = typeof(Eto.Platform).Assembly;
      var handlerTypes = eto.GetTypes()
        .SelectMany(t => t.GetCustomAttributes(typeof(Eto.HandlerAttribute), false).Cast<Eto.HandlerAttribute>())
        .Select(a => a.Type)
        .Concat(eto.GetTypes().Where(t => t.IsInterface && t.IsNested && t.Name.StartsWith("I") && t.Name.EndsWith("Handler")))
        .Where(t => t.IsInterface && (t.IsPublic || t.IsNestedPublic))
        .Distinct();
      foreach (var type in handlerTypes)
      {
        var create = CreateProxy.MakeGenericMethod(type, typeof(HeadlessHandler));
        var handlerType = type;
        Add(type, () =>
        {
          var handler = create.Invoke(null, null);
          ((HeadlessHandler)handler).HandlerType = handlerType;
          return handler;
        });
      }
    }

    /// <summary>
    /// Creates the Eto Application on this platform (once; later calls return the same one).
    /// The host example and the tests call this before any Eto control is made.
    /// </summary>
    public static Eto.Forms.Application Init()
    {
      lock (InitLock)
      {
        if (Eto.Forms.Application.Instance != null)
          return Eto.Forms.Application.Instance;
        return new Eto.Forms.Application(new HeadlessPlatform());
      }
    }

    static readonly object InitLock = new object();
  }
}
