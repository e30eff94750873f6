  using Microsoft.Extensions.DependencyInjection;

  namespace Backyard.Modules;

  public interface IModule
  {
    /// <summary>
    /// Добавляет необходимые реализации конкретных зависимостей в коллекцию зависимостей.
    /// </summary>
    /// <param name="dependencies">Коллекция зависимостей.</param>
    void ConfigureDependencies(IServiceCollection dependencies);
  }

  /// <summary>
  /// Модуль с типом конфигурации.
  /// </summary>
  public interface IModule<TConfig> : IModule
  {
  }

  /// <summary>
  /// Интерфейс, который необходимо реализовать для загрузки модуля.
  /// </summary>
  [Obsolete("Использовать Microsoft.Extensions.Hosting.IHostedService, будет убрано в v4")]
  public interface IRunnableModule : IModule
  {
    /// <summary>
    /// Задача, которая будет выполняться после загрузки модуля.
    /// </summary>
    /// <param name="resolver">Провайдер зависимостей.</param>
    /// <param name="cancellationToken">Токен остановки.</param>
    Task OnStartAsync(IServiceProvider resolver, CancellationToken cancellationToken = default);

    /// <summary>
    /// Задача, которая будет выполняться перед остановкой модуля.
    /// </summary>
    /// <param name="cancellationToken">Токен остановки.</param>
    Task OnStopAsync(CancellationToken cancellationToken = default);
  }
