/*
 * Defines four install outcomes: pending, failed, no check and complete.
 */
namespace InstallLicense.Model
{
    public enum InstallStatus
    {
        Pending,
        Failed,
        NoCheck,
        Complete,
    }
}
