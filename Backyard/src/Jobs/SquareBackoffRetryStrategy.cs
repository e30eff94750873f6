/*
 * Retry delay of retryNumber squared seconds plus a random 0 to 59 seconds.
 */
namespace Backyard.Jobs;

/// <summary>
/// Quadratic-backoff retry strategy that equals to retryNumber^2 + random [0, 60) seconds in execution time.
/// </summary>
public class SquareBackoffRetryStrategy : IRetryStrategy
{
    private const int Spreading = 60;

    public TimeSpan GetRetryDelay(int retryNumber)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(retryNumber);

        // Retry 3 gives 9 plus 0 to 59, that is 9 to 68 seconds.
        if (retryNumber == 0)
            return TimeSpan.Zero;

        // Caps one second below TimeSpan's limit so FromSeconds cannot overflow for very large
        // retry numbers.
        var maxDelayInSeconds = TimeSpan.MaxValue.TotalSeconds - 1;
        var delayInSeconds = Math.Min(Math.Pow(retryNumber, 2) + Random.Shared.Next(Spreading), maxDelayInSeconds);

        return TimeSpan.FromSeconds(delayInSeconds);
    }
}
