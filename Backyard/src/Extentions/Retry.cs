/*
 * Older retry helpers that rerun an operation after a fixed delay while its failures are judged
 * transient. Every overload funnels into the generic DoAsync. The synchronous forms start the
 * action on the thread pool with Task.Factory.StartNew and block until it finishes.
 */
namespace Backyard.Extentions;

[Obsolete("Стоит использовать пакет Microsoft.Extensions.Resilience. Будет убрано в v4")]
public static class Retry
{
    [Obsolete("Стоит использовать пакет Microsoft.Extensions.Resilience. Будет убрано в v4")]
    public static void Do(Action action,
        Func<Exception, bool>? isTransient = null,
        int retryInterval = 1000, int retryCount = 3)
    {
        try
        {
            // Wait blocks the calling thread and wraps failures in AggregateException, whose last
            // inner exception is rethrown in its place.
            DoAsync(() => Task.Factory.StartNew(action), isTransient, retryInterval, retryCount).Wait();
        }
        catch (AggregateException e)
        {
            throw e.InnerExceptions.Last();
        }
    }

    [Obsolete("Стоит использовать пакет Microsoft.Extensions.Resilience. Будет убрано в v4")]
    public static T Do<T>(Func<T> action,
        Func<Exception, bool>? isTransient = null,
        Action<T>? validateResult = null,
        int retryInterval = 1000, int retryCount = 3)
    {
        try
        {
            // Result blocks like Wait and wraps failures the same way, so the catch below unwraps
            // them.
            return DoAsync(() => Task.Factory.StartNew(action), isTransient, validateResult, retryInterval, retryCount).Result;
        }
        catch (AggregateException e)
        {
            throw e.InnerExceptions.Last();
        }
    }

    [Obsolete("Стоит использовать пакет Microsoft.Extensions.Resilience. Будет убрано в v4")]
    public static Task DoAsync(Func<Task> action,
        Func<Exception, bool>? isTransient = null,
        int retryInterval = 1000, int retryCount = 3)
        => DoAsync(async () =>
        {
            // Adapts a result-less action to the generic loop by returning a null object, with no
            // result validation.
            await action().ConfigureAwait(false);
            return default(object);
        }, isTransient, null, retryInterval, retryCount);

    [Obsolete("Стоит использовать пакет Microsoft.Extensions.Resilience. Будет убрано в v4")]
    public static async Task<T> DoAsync<T>(Func<Task<T>> action,
        Func<Exception, bool>? isTransient = null,
        Action<T>? validateResult = null,
        int retryInterval = 1000, int retryCount = 3)
    {
        // Counts caught failures; the filter increments it before comparing, so retryCount 3
        // allows 4 attempts and the fourth failure escapes.
        var retry = 0;
        while (true)
        {
            try
            {
                // With isTransient null, every exception counts as transient; a non-transient one
                // propagates at once.
                var result = await action().ConfigureAwait(false);
                // A validator that throws counts as a failed attempt and is retried like any other
                // exception.
                validateResult?.Invoke(result);
                return result;
            }
            catch (Exception e) when (++retry <= retryCount && (isTransient?.Invoke(e) ?? true))
            {
            }

            // Fixed delay in milliseconds after each caught failure; the first attempt runs
            // without delay.
            await Task.Delay(retryInterval).ConfigureAwait(false);
        }
    }
}
