namespace Grasshopper.Kernel.Data
{
    /// <summary>
    /// Links a rule to the next one in a list; the values are stored as a byte, so keep 0 and 1
    /// fixed.
    /// </summary>
    public enum GH_RuleOperator : byte
    {
        /// <summary>
        /// If this operator is used, the next rule in the list needs to be applied
        /// to the same value as this rule, and BOTH need to be satisfied to trigger
        /// the same result. Conjunction is a logical "AND" operator.
        /// </summary>
        Conjunction = 0,

        /// <summary>
        /// If this operator is used, the next rule in the list is independently applicable.
        /// Disjunction is a logical "OR" operator.
        /// </summary>
        Disjunction = 1
    }
}
