  namespace Backyard.Messaging;

  /// <summary>
  /// Интерфейс очереди сообщений, при обработке которых возникла ошибка
  /// </summary>
  public interface IFailedMessageQueue
  {
    /// <summary>
    /// Количество сообщений в очереди
    /// </summary>
    int Count { get; }
    /// <summary>
    /// Поставить сообщение в очередь
    /// </summary>
    /// <param name="entry">Данные для очереди</param>
    Task Enqueue(FailedMessage entry);
    /// <summary>
    /// Извлечь сообщение из очереди
    /// </summary>
    /// <remarks>Блокирующий метод</remarks>
    /// <returns>Данные для сообщения</returns>
    Task<FailedMessage> Dequeue();
  }
