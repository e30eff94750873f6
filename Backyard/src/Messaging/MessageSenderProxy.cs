/*
 * Fans each event or command out to every other registered IMessageSender. It skips any sender
 * that implements IMessageFilter and rejects the message. The sender list is resolved from the
 * service provider on first use and then cached. Each call returns one task that completes when
 * all chosen senders have finished.
 */
using Backyard.Messaging.Filters;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Messaging;

internal class MessageSenderProxy : IMessageSender
{
    private readonly Lazy<IMessageSender[]> _messageSenders;

    private readonly IServiceProvider _serviceProvider;

    public MessageSenderProxy(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        // Lazy defers resolving the senders until the first send; if GetMessageSenders throws,
        // Lazy caches that exception and rethrows it on later sends.
        _messageSenders = new Lazy<IMessageSender[]>(GetMessageSenders);
    }

    public Task PublishEventAsync<TEvent>(TEvent evt, CancellationToken token = default)
        where TEvent : class, new()
    {
        var tasks = new List<Task>();
        foreach (var messageSender in _messageSenders.Value)
        {
            if (CanSendMessage(messageSender, evt))
            {
                tasks.Add(messageSender.PublishEventAsync(evt, token));
            }
        }

        // When no sender accepts the message, WhenAll over the empty list returns an already
        // completed task.
        return Task.WhenAll(tasks);
    }

    public Task SendCommandAsync<TCommand>(TCommand command, string serviceName, CancellationToken token = default)
        where TCommand : class, new()
    {
        var tasks = new List<Task>();
        foreach (var messageSender in _messageSenders.Value)
        {
            if (CanSendMessage(messageSender, command))
            {
                tasks.Add(messageSender.SendCommandAsync(command, serviceName, token));
            }
        }

        return Task.WhenAll(tasks);
    }

    private IMessageSender[] GetMessageSenders()
    {
        // Drops instances of the proxy's own type so it never forwards to itself.
        var messageSenders = _serviceProvider.GetServices<IMessageSender>().Where(x => x.GetType() != GetType())
            .ToArray();

        if (messageSenders.Length == 0)
        {
            throw new InvalidOperationException("Нет ни одной зарегистрированной реализации IMessageSender");
        }

        return messageSenders;
    }

    private static bool CanSendMessage(IMessageSender messageSender, object message)
    {
        // Senders that do not implement IMessageFilter accept every message.
        return messageSender is not IMessageFilter messageFilter || messageFilter.Filter(message);
    }
}
