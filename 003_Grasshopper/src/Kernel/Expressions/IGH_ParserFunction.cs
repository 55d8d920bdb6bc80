/*
 * Named parser function with signature and descriptive text; TryRun and Run both map a GH_Variant
 * argument list to a GH_Variant, and TryRun also takes a message list.
 */
using System.Collections.Generic;
using Grasshopper.GUI;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Expressions
{
    internal interface IGH_ParserFunction
    {
        string Name { get; }

        string Signature { get; }

        string Description { get; }

        string FriendlyName { get; }

        GH_Variant TryRun(List<GH_Variant> args, List<string> sMessages);

        GH_Variant Run(List<GH_Variant> args);
    }
}
