/*
 * Per-job settings: an optional retry policy, and whether runs may overlap, which defaults to yes.
 */
namespace Backyard.Jobs;

public class JobConfiguration
{
    public JobRetryPolicy? RetryPolicy { get; internal set; }

    public bool ConcurrentExecution { get; internal set; } = true;
}
