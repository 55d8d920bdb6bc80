namespace export_IGES
{
    /// <summary>
    /// Represents the result of an IGES dialog operation.
    /// </summary>
    public enum IgesDialogResult
    {
        /// <summary>
        /// The dialog completed successfully.
        /// </summary>
        Success,
        /// <summary>
        /// The user clicked Cancel.
        /// </summary>
        Cancel,
        /// <summary>
        /// Show the simple version of the dialog.
        /// </summary>
        ShowSimpleDialog,
        /// <summary>
        /// Show the detailed version of the dialog.
        /// </summary>
        ShowDetailedDialog,
        /// <summary>
        /// Show the dialog to edit types.
        /// </summary>
        ShowEditTypesDialog,
        /// <summary>
        /// Show the dialog to edit type details.
        /// </summary>
        ShowEditTypeDetailsDialog
    }
}
