  /*
   * Asynchronously handles one message whose type is a class with a parameterless constructor.
   */
  namespace Backyard.Messaging;

  public interface IMessageConsumer<in TMessage>
    where TMessage : class, new()
  {
    Task ConsumeAsync(TMessage message, CancellationToken token);
  }
