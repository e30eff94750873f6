  namespace Backyard.Jobs;

  /// <summary>
  /// Предоставляет возможность расписания выполнения фоновых задач.
  /// </summary>
  public interface IJobScheduler
  {
    /// <summary>
    /// Регистрирует регулярную задачу по расписанию на основе регулярного выражения крона.
    /// </summary>
    /// <param name="scheduleId">Идентификатор задачи, под которой будет зарегистрирована задача.</param>
    /// <param name="cronExpression">Регулярное выражение.</param>
    /// <param name="settings">Настройки, которые будут использоваться во время выполнения задачи.</param>
    /// <typeparam name="T">Тип задачи.</typeparam>
    /// <typeparam name="TSettings">Тип настроек задачи.</typeparam>
    Task Schedule<T, TSettings>(string scheduleId, Cron cronExpression, TSettings settings)
        where T : IJob<TSettings>
        where TSettings : class;

    /// <summary>
    /// Регистрирует регулярную задачу по расписанию на основе регулярного выражения крона.
    /// </summary>
    /// <param name="scheduleId">Идентификатор задачи, под которой будет зарегистрирована задача.</param>
    /// <param name="cronExpression">Регулярное выражение.</param>
    /// <typeparam name="T">Тип задачи.</typeparam>
    Task Schedule<T>(string scheduleId, Cron cronExpression)
        where T : IJob;

    /// <summary>
    /// Удаляет регулярную задачу по расписанию.
    /// </summary>
    /// <param name="scheduleId">Идентификатор задачи, под которой она была зарегистрирована.</param>
    Task Unschedule(string scheduleId);
  }
