  namespace Backyard.Jobs;

  /// <summary>
  /// Builds <see cref="JobConfiguration" />.
  /// </summary>
  public interface IJobConfigurationBuilder
  {
    /// <summary>
    /// Set retry count with retry strategy
    /// </summary>
    IJobConfigurationBuilder UseRetry(int retryCount, IRetryStrategy? retryStrategy = null);

    /// <summary>
    /// Disables concurrent execution
    /// </summary>
    IJobConfigurationBuilder DisableConcurrentExecution();
  }
