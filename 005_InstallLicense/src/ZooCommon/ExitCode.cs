/*
 * Process exit codes, with zero for success and one for failure.
 */
namespace ZooCommon
{
    public enum ExitCode
    {
        Success = 0,
        Failure = 1
    }
}
