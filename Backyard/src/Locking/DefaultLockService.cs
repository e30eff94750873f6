/*
 * Hands out per-key locks: in-memory ones backed by one SemaphoreSlim per key, and distributed
 * ones delegated to the injected factory. A background loop started in the constructor prunes idle
 * semaphores every five minutes. A reader-writer lock keeps the two apart. Acquirers take the read
 * side while they look up or re-check a semaphore, and the pruner takes the write side, so no
 * entry is removed during a lookup. A waiter whose semaphore was pruned or disposed retries on the
 * current one. Release happens when the returned LockObject is disposed, through its release
 * token.
 */
using System.Collections.Concurrent;

namespace Backyard.Locking;

public class DefaultLockService : ILockService, IAsyncDisposable
{
    private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(30);
    private static readonly TimeSpan ClearLocksTimerPeriod = TimeSpan.FromMinutes(5);
    /// <summary>
    /// Each semaphore has a single slot and is keyed by resource name; entries are created on
    /// demand and removed only by ClearLocks.
    /// </summary>
    private readonly ConcurrentDictionary<string, SemaphoreSlim> _locks = new();

    private readonly IDistributedLockFactory _distributedLockFactory;
    private readonly PeriodicTimer _clearLocksTimer;
    private readonly Task _clearLocksTask;

    private readonly ReaderWriterLockSlim _cleaningLock = new();
    private readonly CancellationTokenSource _clearLocksCts = new();

    public DefaultLockService(IDistributedLockFactory distributedLockFactory)
    {
        _distributedLockFactory = distributedLockFactory;
        _clearLocksTimer = new PeriodicTimer(ClearLocksTimerPeriod);
        // The pruning loop starts here and runs until DisposeAsync cancels it.
        _clearLocksTask = RunTimer();
    }

    /// <summary>
    /// Picks the backend by scope, and an undefined enum value throws. A null timeout means 30
    /// seconds for in-memory locks; for distributed locks it is passed unchanged to the factory.
    /// </summary>
    public async Task<LockObject> AcquireLockAsync(string key, LockScope scope = LockScope.InMemory, TimeSpan? timeout = default)
    {
        return scope switch
        {
            LockScope.InMemory => await AcquireInMemoryLock(key, timeout).ConfigureAwait(false),
            LockScope.Distributed => await AcquireDistributedLockAsync(key, timeout).ConfigureAwait(false),
            _ => throw new ArgumentOutOfRangeException(nameof(scope))
        };
    }

    public async ValueTask DisposeAsync()
    {
        _clearLocksCts.Cancel();
        _clearLocksTimer.Dispose();
        // The loop is cancelled and its timer disposed before it is awaited, so the await ends;
        // SuppressThrowing keeps a fault in the loop from escaping disposal.
        await _clearLocksTask.ConfigureAwait(ConfigureAwaitOptions.SuppressThrowing);
        _clearLocksCts.Dispose();
        _cleaningLock.Dispose();

        // Semaphores are disposed last, after the pruner has stopped.
        foreach (var @lock in _locks.Values)
        {
            @lock.Dispose();
        }
    }

    private async Task<LockObject> AcquireInMemoryLock(string key, TimeSpan? timeout)
    {
        SemaphoreSlim memoryLock;
        try
        {
            // The read side only excludes ClearLocks; many acquirers can hold it together, and
            // GetOrAdd is itself thread-safe.
            _cleaningLock.EnterReadLock();
            memoryLock = _locks.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));
        }
        finally
        {
            _cleaningLock.ExitReadLock();
        }

        // The timeout covers only this wait, and each retry creates a fresh one. Two retries with
        // a 10-second timeout can therefore wait up to 30 seconds in total.
        using var timeoutToken = new CancellationTokenSource(timeout ?? DefaultTimeout);
        try
        {
            await memoryLock.WaitAsync(timeoutToken.Token).ConfigureAwait(false);
            // Between the lookup and the wait, ClearLocks may have removed this semaphore; holding
            // a removed one would not exclude callers that get the new one from GetOrAdd.
            if (!IsCurrent(key, memoryLock))
            {
                // очистка успела удалить семафор до ожидания: берём блокировку заново на текущем
                return await AcquireInMemoryLock(key, timeout).ConfigureAwait(false);
            }

            var lockObject = new LockObject();
            // The semaphore is released when the LockObject's release token is cancelled, which
            // happens when the LockObject is disposed.
            lockObject.ReleaseToken.Register(() => memoryLock.Release());
            return lockObject;
        }
        catch (ObjectDisposedException)
        {
            // Waiting on a semaphore that ClearLocks has already disposed throws, so the call
            // retries and gets a fresh semaphore from the dictionary.
            return await AcquireInMemoryLock(key, timeout).ConfigureAwait(false);
        }
        catch (OperationCanceledException exception)
        {
            // Only the timeout token is passed to WaitAsync, so cancellation here means the wait
            // ran out of time.
            throw new AquireLockException(
                $"Ошибка получения блокировки на ресурс `{key}`. Время ожидания блокировки истекло", exception);
        }
    }

    private bool IsCurrent(string key, SemaphoreSlim memoryLock)
    {
        try
        {
            _cleaningLock.EnterReadLock();
            // Compares by reference: true only if the dictionary still maps the key to this very
            // semaphore instance.
            return _locks.TryGetValue(key, out var current) && current == memoryLock;
        }
        finally
        {
            _cleaningLock.ExitReadLock();
        }
    }

    private Task<LockObject> AcquireDistributedLockAsync(string key, TimeSpan? timeout)
    {
        return _distributedLockFactory.CreateLockAsync(key, timeout);
    }

    private async Task RunTimer()
    {
        try
        {
            // WaitForNextTickAsync returns false once the timer is disposed and throws once the
            // token is cancelled; either one ends the loop.
            while (await _clearLocksTimer.WaitForNextTickAsync(_clearLocksCts.Token))
            {
                ClearLocks();
            }
        }
        catch (OperationCanceledException)
        {
            // do nothing
        }
    }

    private void ClearLocks()
    {
        try
        {
            // The write side blocks all lookups while entries are removed and disposed.
            _cleaningLock.EnterWriteLock();

            foreach (var (key, value) in _locks)
            {
                // если в текущий момент семафор не используется и если он не захвачен, то есть вероятность что его можно удалить
                if (value.CurrentCount == 0 || !_locks.TryRemove(key, out _))
                {
                    // CurrentCount 0 means someone holds the semaphore, so it stays until a later
                    // pass. A released key has a count of 1 and is removed.
                    continue;
                }

                // Disposal comes only after removal, so a later GetOrAdd creates a new semaphore
                // instead of returning this one.
                value.Dispose();
            }
        }
        finally
        {
            _cleaningLock.ExitWriteLock();
        }
    }
}
