/*
 * Fluent builder that fills a single JobConfiguration: each call mutates it and returns the
 * builder, and Build hands back that same instance rather than a copy.
 */
namespace Backyard.Jobs;

public class JobConfigurationBuilder : IJobConfigurationBuilder
{
    private readonly JobConfiguration _configuration;

    public JobConfigurationBuilder()
    {
        _configuration = new JobConfiguration();
    }

    public IJobConfigurationBuilder UseRetry(int retryCount, IRetryStrategy? retryStrategy = null)
    {
        // Calling UseRetry again replaces the earlier policy; without a strategy, quadratic
        // backoff is used.
        _configuration.RetryPolicy = new JobRetryPolicy(retryCount, retryStrategy ?? new SquareBackoffRetryStrategy());

        return this;
    }

    public IJobConfigurationBuilder DisableConcurrentExecution()
    {
        _configuration.ConcurrentExecution = false;

        return this;
    }

    public JobConfiguration Build()
    {
        return _configuration;
    }
}
