/*
 * Exercises the in-memory lock service resolved from the container, DateTimeProvider with
 * swappable manual strategies, and ManualTimeProvider. The lock test holds one key and checks that
 * a second waiter stays pending while a short third wait fails. It then disposes the first handle,
 * which hands the lock to the waiter. The time tests trace fixed clock values through zone
 * conversion and explicit advancing.
 */
using Backyard.DateTimeProviding;
using Backyard.DateTimeProviding.Strategies;
using Backyard.DependencyInjection;
using Backyard.Locking;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Tests.Backyard;

public class LockingAndTimeTests
{
    [Fact]
    public async Task In_memory_lock_waits_times_out_and_frees_on_dispose()
    {
        var services = new ServiceCollection();
        services.AddBackyard<BaseModule>();
        await using var provider = services.BuildServiceProvider();
        // The lock service comes from a container configured with BaseModule, not from a direct
        // constructor call.
        var locks = provider.GetRequiredService<ILockService>();

        var first = await locks.AcquireLockAsync("doc");
        // Not awaited yet: this second request for "doc" waits with a five-second timeout while
        // the first holder keeps the lock.
        var waiting = locks.AcquireLockAsync("doc", timeout: TimeSpan.FromSeconds(5));
        // A third request with only 50 ms to wait times out while "doc" is held and fails with
        // AquireLockException, leaving the queued request pending.
        await Assert.ThrowsAsync<AquireLockException>(() => locks.AcquireLockAsync("doc", timeout: TimeSpan.FromMilliseconds(50)));
        Assert.False(waiting.IsCompleted);

        // Disposing the first handle frees "doc", so the queued request completes with the lock.
        first.Dispose();
        using var second = await waiting;
        // Locks are per key: "other" is free at once even while "doc" is held.
        using var other = await locks.AcquireLockAsync("other", timeout: TimeSpan.FromMilliseconds(50));
        // The distributed scope is refused with NotSupportedException in this setup.
        await Assert.ThrowsAsync<NotSupportedException>(() => locks.AcquireLockAsync("doc", LockScope.Distributed));
    }

    [Fact]
    public void Date_time_provider_reads_its_strategy_in_utc_or_a_given_zone()
    {
        var plus5 = TimeZoneInfo.CreateCustomTimeZone("plus5", TimeSpan.FromHours(5), "plus5", "plus5");
        var provider = new DateTimeProvider(new ManualDateTimeStrategy(new DateTime(2024, 1, 1, 22, 0, 0)));

        // Without a zone, the fixed 22:00 comes back marked as UTC. In a zone five hours ahead it
        // becomes 03:00 on the next day, since 22 + 5 = 27 hours.
        Assert.Equal(new DateTime(2024, 1, 1, 22, 0, 0, DateTimeKind.Utc), provider.GetCurrent());
        Assert.Equal(new DateTime(2024, 1, 2, 3, 0, 0), provider.GetCurrent(plus5));
        provider.DateTimeStrategy = new ManualDateStrategy(2030, 5, 6);
        Assert.Equal(new DateTime(2030, 5, 6), provider.GetCurrent().Date);
        // The strategy can be swapped at run time, but null is refused.
        Assert.Throws<ArgumentNullException>(() => provider.DateTimeStrategy = null!);
        // Without a strategy, the provider follows the system clock, checked to within a minute of
        // DateTime.UtcNow.
        Assert.True(Math.Abs((new DateTimeProvider().GetCurrent() - DateTime.UtcNow).TotalMinutes) < 1);
    }

    [Fact]
    public void Manual_time_provider_moves_only_when_told()
    {
        var clock = new ManualTimeProvider(new DateTime(2024, 3, 1, 12, 0, 0));
        var start = clock.GetTimestamp();

        // Time moves only through Advance: 12:00 plus 90 minutes is 13:30, reported as UTC, and
        // the timestamp taken before has moved by the same 90 minutes.
        clock.Advance(TimeSpan.FromMinutes(90));
        Assert.Equal(new DateTime(2024, 3, 1, 13, 30, 0, DateTimeKind.Utc), clock.UtcDateTime);
        Assert.Equal(TimeSpan.FromMinutes(90), clock.GetElapsedTime(start));

        // Setting the wall clock back to 2020 leaves timestamps alone, so the elapsed time since
        // start is still 90 minutes.
        clock.SetUtcNow(new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        Assert.Equal(2020, clock.UtcDateTime.Year);
        Assert.Equal(TimeSpan.FromMinutes(90), clock.GetElapsedTime(start));
    }
}
