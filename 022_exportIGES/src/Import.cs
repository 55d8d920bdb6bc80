/*
 * Holds "__Internal", the library name for this program's native imports.
 */
namespace export_IGES
{
    internal static class Import
    {
        internal const string lib = "__Internal";
    }
}   
