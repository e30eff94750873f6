  namespace Backyard.Jobs;

  /// <summary>
  /// Предоставляет возможность определить очередь фоновых задач.
  /// </summary>
  public interface IJobQueue
  {
    /// <summary>Добавляет задачу в очередь с произвольными настройками.</summary>
    /// <param name="settings">Произвольные настройки, которые будут использоваться во время выполнения задачи.</param>
    /// <param name="startAt">Дата и время запуска задачи.</param>
    /// <typeparam name="T">Тип фоновой задачи.</typeparam>
    /// <typeparam name="TSettings">Тип настроек задачи.</typeparam>
    /// <returns>Идентификатор задачи.</returns>
    Task<string> Enqueue<T, TSettings>(TSettings settings, DateTimeOffset? startAt = null)
        where T : IJob<TSettings>
        where TSettings : class;

    /// <summary>Добавляет задачу в очередь с произвольными настройками.  Может
    /// быть использован для перезапуска существующей задачи.</summary>
    /// <param name="jobTriggerId">Идентификатор задачи, под которой будет производиться регистрация в очереди.</param>
    /// <param name="settings">Произвольные настройки, которые будут использоваться во время выполнения задачи.</param>
    /// <param name="startAt">Дата и время запуска задачи.</param>
    /// <typeparam name="T">Тип фоновой задачи.</typeparam>
    /// <typeparam name="TSettings">Тип настроек задачи.</typeparam>
    Task Enqueue<T, TSettings>(string jobTriggerId, TSettings settings, DateTimeOffset? startAt = null)
        where T : IJob<TSettings>
        where TSettings : class;

    /// <summary>Добавляет задачу в очередь.</summary>
    /// <param name="startAt">Дата и время запуска задачи.</param>
    /// <typeparam name="T">Тип фоновой задачи.</typeparam>
    /// <returns>Идентификатор задачи.</returns>
    Task<string> Enqueue<T>(DateTimeOffset? startAt = null)
        where T : IJob;

    /// <summary>Добавляет задачу в очередь.  Может быть использован для перезапуска существующей задачи.</summary>
    /// <param name="jobTriggerId">Идентификатор задачи, под которой будет производиться регистрация в очереди.</param>
    /// <param name="startAt">Дата и время запуска задачи.</param>
    /// <typeparam name="T">Тип фоновой задачи.</typeparam>
    Task Enqueue<T>(string jobTriggerId, DateTimeOffset? startAt = null)
      where T : IJob;

    /// <summary>
    /// Отмена выполнения задачи.
    /// </summary>
    /// <param name="jobTriggerId">Идентификатор задачи, под которой она зарегистрирована в очереди.</param>
    Task Cancel(string jobTriggerId);
  }
