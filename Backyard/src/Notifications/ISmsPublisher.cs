  namespace Backyard.Notifications;

  /// <summary>
  /// Интерфейс для публикации сообщений.
  /// </summary>
  public interface ISmsPublisher
  {
    /// <summary>
    /// Отправка сообщения.
    /// </summary>
    /// <param name="phone">Номер телефона.</param>
    /// <param name="text">Текст сообщения.</param>
    Task SendSmsAsync(string phone, string text);

    /// <summary>
    /// Отправка сообщения.
    /// </summary>
    /// <param name="phone">Номер телефона.</param>
    /// <param name="text">Текст сообщения.</param>
    /// <param name="schedule">Время начала отправки сообщений.</param>
    Task SendSmsAsync(string phone, string text, SmsSchedule schedule);

    Task SendSmsAsync(string phone, string text, IEnumerable<SmsSchedule> schedules);
  }
