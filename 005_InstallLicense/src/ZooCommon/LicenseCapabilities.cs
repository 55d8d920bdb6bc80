/*
 * Bit flags for what a license allows, which can be combined.
 */
using System;

namespace ZooCommon
{
    /// <summary>
    /// Combined values add up, so 1 | 4 = 5 means the license can be purchased and evaluated.
    /// </summary>
    [Flags]
    public enum LicenseCapabilities
    {
        NoCapabilities = 0,
        CanBePurchased = 1,
        CanBeSpecified = 2,
        CanBeEvaluated = 4,
        EvaluationIsExpired = 8
    }
}
