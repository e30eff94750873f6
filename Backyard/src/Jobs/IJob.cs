  namespace Backyard.Jobs;

  /// <summary>
  /// Интерфейс для описания фоновой задачи.
  /// </summary>
  public interface IJob
  {
    /// <summary>
    /// Выполнить фоновую задачу.
    /// </summary>
    /// <param name="context">Контекст запуска фоновой задачи.</param>
    Task Execute(IJobExecutionContext context);
  }
