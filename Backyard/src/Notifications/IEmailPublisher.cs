  using Backyard.Notifications.Batch;

  namespace Backyard.Notifications;

  /// <summary>
  /// Интерфейс для публикации электронных писем.
  /// </summary>
  public interface IEmailPublisher
  {
    /// <summary> Отправка почтового сообщения по расписанию. </summary>
    Task<Result<SentMessageInfo>> SendMessageAsync(
        EmailMessage email,
        CancellationToken cancellationToken = default);

    /// <summary> Отправка почтового сообщения с шаблоном по расписанию. </summary>
    Task<Result<SentMessageInfo>> SendMessageAsync<T>(
        TemplatedEmailMessage<T> email,
        CancellationToken cancellationToken = default);

    /// <summary> Отправка пакета почтовых сообщений. </summary>
    Task<Result<IReadOnlyCollection<SentMessageInfo>>> SendMessageAsync(
        EmailMessageBatch email,
        CancellationToken cancellationToken = default);

    /// <summary> Отправка пакета почтовых сообщений. </summary>
    Task<Result<IReadOnlyCollection<SentMessageInfo>>> SendMessageAsync<TDefaultVariables, TPersonalVariables>(
        TemplatedEmailMessageBatch<TDefaultVariables, TPersonalVariables> message,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Отправка почтового сообщения.
    /// </summary>
    /// <param name="from">От кого.</param>
    /// <param name="to">Кому.</param>
    /// <param name="subject">Тема сообщения.</param>
    /// <param name="body">Тело сообщения.</param>
    [Obsolete("Стоит использовать SendMessageAsync(EmailMessage email). Будет убрано в v4")]
    Task SendMessageAsync(string from, string to, string subject, string body);

    /// <summary>
    /// Отправка почтового сообщения.
    /// </summary>
    /// <param name="from">От кого.</param>
    /// <param name="to">Кому.</param>
    /// <param name="subject">Тема сообщения.</param>
    /// <param name="body">Тело сообщения.</param>
    /// <param name="attachments">Прикрепленные файлы.</param>
    [Obsolete("Стоит использовать SendMessageAsync(EmailMessage email). Будет убрано в v4")]
    Task SendMessageAsync(string from, string to, string subject, string body,
        IEnumerable<EmailAttachment> attachments);

    /// <summary>
    /// Отправка почтового сообщения.
    /// </summary>
    /// <param name="from">От кого.</param>
    /// <param name="to">Кому.</param>
    /// <param name="cc">Кому(СС).</param>
    /// <param name="bcc">Кому(СКС).</param>
    /// <param name="subject">Тема сообщения.</param>
    /// <param name="body">Тело сообщения.</param>
    /// <param name="attachments">Прикрепленные файлы.</param>
    [Obsolete("Стоит использовать SendMessageAsync(EmailMessage email). Будет убрано в v4")]
    Task SendMessageAsync(string from, string to, string cc, string bcc, string subject, string body,
        IEnumerable<EmailAttachment> attachments);
  }
