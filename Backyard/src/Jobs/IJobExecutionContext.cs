  namespace Backyard.Jobs;

  /// <summary>
  /// Provides information about the background task's execution.
  /// </summary>
  public interface IJobExecutionContext
  {
    CancellationToken CancellationToken { get; }

    JobConfiguration JobConfiguration { get; }

    int RetryNumber { get; }
  }
