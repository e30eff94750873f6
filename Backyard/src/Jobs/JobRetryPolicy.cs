/*
 * Pairs a maximum retry count with the strategy that computes delays; neither value is validated.
 */
namespace Backyard.Jobs;

public class JobRetryPolicy
{
    public JobRetryPolicy(int maxRetryCount, IRetryStrategy retryStrategy)
    {
        MaxRetryCount = maxRetryCount;
        RetryStrategy = retryStrategy;
    }

    public int MaxRetryCount { get; }

    public IRetryStrategy RetryStrategy { get; }
}
