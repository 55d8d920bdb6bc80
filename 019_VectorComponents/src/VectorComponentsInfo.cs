using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace VectorComponents
{
    public class VectorComponentsInfo : GH_AssemblyInfo
    {
        public override string Name => "Vector Components";

        //Return a 24x24 pixel bitmap to represent this GHA library.
        public override Bitmap Icon => global::VectorComponents.Resources.VectorComponentsLibrary;

        //Return a short string describing the purpose of this GHA library.
        public override string Description => "Provides components for point, vector and plane operations";

        /// <summary>
        /// This tells Grasshopper how the library is licensed.
        /// </summary>
        public override GH_LibraryLicense License => GH_LibraryLicense.commercial;

        public override string Version => "1.0.0.0";

        /// <summary>
        /// Grasshopper tells this library apart from others by this Guid, so it must stay fixed
        /// across builds.
        /// </summary>
        public override Guid Id => new Guid("{6029726D-3429-42ad-8023-62E9C9CF94EC}");

        //Return a string identifying you or your company.
        public override string AuthorName => "Example Software Group";

        //Return a string representing your preferred contact details.
        public override string AuthorContact => "http://www.vectortools.example";
    }
}
