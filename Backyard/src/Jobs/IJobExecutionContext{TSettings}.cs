  namespace Backyard.Jobs;

  /// <summary>
  /// Provides information about the background task's execution.
  /// </summary>
  /// <typeparam name="TSettings">A settings type of the background task.</typeparam>
  public interface IJobExecutionContext<TSettings> : IJobExecutionContext
  {
    TSettings Settings { get; set; }
  }
