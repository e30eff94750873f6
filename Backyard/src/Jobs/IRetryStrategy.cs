  namespace Backyard.Jobs;

  /// <summary>
  /// Стратегия задержки между попытками выполнения задачи
  /// </summary>
  public interface IRetryStrategy
  {
    /// <summary>
    /// Расчитывает задержку перед текущей попыткой запустить задачу
    /// </summary>
    /// <param name="retryNumber">Переход на попытку выполнения номер {retryNumber}</param>
    /// <returns>Временной интервал</returns>
    TimeSpan GetRetryDelay(int retryNumber);
  }
