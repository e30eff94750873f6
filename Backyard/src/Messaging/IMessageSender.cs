  namespace Backyard.Messaging;

  public interface IMessageSender
  {
    /// <summary>
    /// Публикация события
    /// </summary>
    Task PublishEventAsync<TEvent>(TEvent evt, CancellationToken token = default) where TEvent : class, new();

    /// <summary>
    /// Отправка приватной команды
    /// </summary>
    Task SendCommandAsync<TCommand>(TCommand command, string serviceName, CancellationToken token = default) where TCommand : class, new();
  }
