/*
 * Keeps failed messages in a process-local concurrent queue in first-in, first-out order and
 * exposes its synchronous operations as completed tasks. The contents are lost when the process
 * ends.
 */
using System.Collections.Concurrent;

namespace Backyard.Messaging;

[Obsolete("Не предназначен для внешнего использования. Будет убрано в v4")]
public class InMemoryFailedMessageQueue : IFailedMessageQueue
{
    private readonly ConcurrentQueue<FailedMessage> _failedEventQueue;

    public InMemoryFailedMessageQueue()
    {
        _failedEventQueue = new ConcurrentQueue<FailedMessage>();
    }

    public int Count => _failedEventQueue.Count;

    public Task Enqueue(FailedMessage entry)
    {
        _failedEventQueue.Enqueue(entry);
        return Task.CompletedTask;
    }

    public Task<FailedMessage?> Dequeue()
    {
        // An empty queue yields a completed task holding null.
        _failedEventQueue.TryDequeue(out var entry);
        return Task.FromResult(entry);
    }
}
