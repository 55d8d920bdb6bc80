using System;

namespace Grasshopper.Kernel
{
    /// <summary> Provide a set of guidelines with how to upgrade obsolete objects to recent instances. </summary>
    public interface IGH_UpgradeObject
    {
        /// <summary> Gets the creation date for this updater. </summary>
        DateTime Version { get; }

        /// <summary> Gets the ID of the source component.</summary>
        Guid UpgradeFrom { get; }

        /// <summary> Gets the ID of the target component. </summary>
        Guid UpgradeTo { get; }

        /// <summary> Performs the actual upgrade process. </summary>
        /// <param name="target">Source object to upgrade.</param>
        /// <param name="document">Parent document.</param>
        /// <returns>New object or NULL on failure.</returns>
        IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document);
    }
}
