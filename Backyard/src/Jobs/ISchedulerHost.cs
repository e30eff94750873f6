  namespace Backyard.Jobs;

  /// <summary>
  /// Вспомогательный класс для управления планировщиком задач.
  /// </summary>
  public interface ISchedulerHost
  {
    /// <summary>
    /// Запускает планировщик задач
    /// </summary>
    Task Start(CancellationToken ct = default);

    /// <summary>
    /// Выключает планировщик задач
    /// </summary>
    Task Shutdown(bool waitForJobsToComplete);

    /// <summary>
    /// Приостанавливает обработку задач
    /// </summary>
    Task PauseAll();

    /// <summary>
    /// Возобновляет обработку задач
    /// </summary>
    Task ResumeAll();
  }
