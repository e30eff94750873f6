/*
 * Handle for a held lock. The first disposal, sync or async, cancels ReleaseToken, then runs the
 * optional dispose action, then disposes the token source. Lock providers attach their release
 * logic to ReleaseToken or through RunOnDispose, and any further disposal does nothing.
 */
namespace Backyard.Locking;

public sealed class LockObject : IDisposable, IAsyncDisposable
{
    public CancellationToken ReleaseToken { get; }

    private readonly CancellationTokenSource _releaseTokenSource = new();
    private Func<Task>? _disposeAction;
    private bool _disposed;

    [Obsolete("Зарегистрируйте действие явно через ReleaseToken. Будет убрано в v4")]
    public LockObject(Func<Task> disposeAction)
    {
        ReleaseToken = _releaseTokenSource.Token;
        RunOnDispose(disposeAction);
    }

    public LockObject()
    {
        ReleaseToken = _releaseTokenSource.Token;
    }

    public void RunOnDispose(Func<Task> action)
    {
        // Replaces any earlier action, so only the last one set runs.
        _disposeAction = action;
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _releaseTokenSource.Cancel();
        // The synchronous path blocks until the action's task completes.
        _disposeAction?.Invoke().GetAwaiter().GetResult();
        _releaseTokenSource.Dispose();
    }

    public async ValueTask DisposeAsync()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        await _releaseTokenSource.CancelAsync();
        if (_disposeAction != null)
        {
            await _disposeAction();
        }

        _releaseTokenSource.Dispose();
    }
}
