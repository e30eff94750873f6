  namespace Backyard.Diagnostics;

  /// <summary>
  /// Трекер отслеживания исключений
  /// </summary>
  public interface IExceptionTracker
  {
    /// <summary>
    /// Отправка исключения в трекер
    /// </summary>
    /// <param name="exception">Репорт</param>
    void Capture(Exception exception);
    /// <summary>
    /// Отправка исключения в трекер
    /// </summary>
    /// <param name="exception">Репорт</param>
    void Capture(Exception exception, IReadOnlyDictionary<string, string> Tags);
    /// <summary>
    /// Отправка исключения в трекер
    /// </summary>
    /// <param name="exception">Репорт</param>
    void Capture(Exception exception, IReadOnlyDictionary<string, string> Tags, IReadOnlyDictionary<string, object> Extra);
  }
