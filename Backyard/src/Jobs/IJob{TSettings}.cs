  namespace Backyard.Jobs;

  /// <summary>
  /// Интерфейс для описания фоновой задачи.
  /// </summary>
  /// <typeparam name="TSettings">Тип настроек задачи.</typeparam>
  public interface IJob<TSettings>
  {
    /// <summary>
    /// Выполнить фоновую задачу.
    /// </summary>
    /// <param name="context">Контекст запуска фоновой задачи.</param>
    Task Execute(IJobExecutionContext<TSettings> context);
  }
