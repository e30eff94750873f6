/*
 * Exercises Retry, Cron and job registration. Retry runs a delegate again after a transient
 * failure, up to a retry count, and also when a validation callback rejects the result. Cron
 * builds five-field expressions and compares them together with their time zone. Job registration
 * stores options per job type, and later lookups check against them. Each test counts attempts or
 * reads back the stored configuration to show its rule.
 */
using Backyard.Extentions;
using Backyard.Jobs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

namespace Tests.Backyard;

public class ReportJob : IJob
{
    public Task Execute(IJobExecutionContext context) => Task.CompletedTask;
}

public class CleanupJob : IJob<string>
{
    public Task Execute(IJobExecutionContext<string> context) => Task.CompletedTask;
}

public class RetryAndJobsTests
{
    [Fact]
    public async Task DoAsync_reruns_transient_failures_until_success()
    {
        var attempts = 0;
        // The delegate throws IOException on attempts 1 and 2 and returns on attempt 3. So the
        // default retry count allows at least two retries, and IOException counts as transient.
        var result = await Retry.DoAsync(() =>
            ++attempts < 3 ? throw new IOException() : Task.FromResult("ok"), retryInterval: 1);

        Assert.Equal("ok", result);
        Assert.Equal(3, attempts);
    }

    [Fact]
    public void Do_rethrows_after_retry_count_and_stops_on_non_transient_failures()
    {
        var attempts = 0;
        // A retry count of 2 means one first attempt plus two retries. That makes 3 attempts
        // before the last IOException escapes.
        Assert.Throws<IOException>(() => Retry.Do(() => { attempts++; throw new IOException(); }, retryInterval: 1, retryCount: 2));
        Assert.Equal(3, attempts);

        attempts = 0;
        // The predicate marks only IOException as transient, so InvalidOperationException escapes
        // after the first attempt.
        Assert.Throws<InvalidOperationException>(() => Retry.Do<int>(() => { attempts++; throw new InvalidOperationException(); },
            e => e is IOException, retryInterval: 1));
        Assert.Equal(1, attempts);
    }

    [Fact]
    public void Do_retries_when_validation_rejects_the_result()
    {
        var attempts = 0;
        // Attempt 1 yields 1, the validator throws, and Retry runs again. Attempt 2 yields 2,
        // which passes and is returned.
        var result = Retry.Do(() => ++attempts, validateResult: x => { if (x < 2) throw new ArgumentException(); }, retryInterval: 1);

        Assert.Equal(2, result);
    }

    [Fact]
    public void Cron_factories_fill_fields_and_create_checks_the_field_count()
    {
        Assert.Equal("0 3 * * *", Cron.Daily(3).Value);
        Assert.Equal("15 * * * *", Cron.Hourly(15).Value);
        Assert.Equal("0 9 * * 5", Cron.Weekly(DayOfWeek.Friday, 9).Value);
        Assert.Equal("0 8 15 * *", Cron.Monthly(15, 8).Value);
        Assert.Equal("30 6 25 12 *", Cron.Yearly(12, 25, 6, 30).Value);
        // Day 31 of month 2 never occurs, so this schedule never fires.
        Assert.Equal("0 0 31 2 *", Cron.Never().Value);
        Assert.Equal("0 3 * * MON-FRI", Cron.Create("0 3 * * MON-FRI").Value);
        // Create checks that there are exactly five fields: four or six give FormatException.
        // Names such as MON-FRI pass through as written.
        Assert.Throws<FormatException>(() => Cron.Create("0 3 * *"));
        Assert.Throws<FormatException>(() => Cron.Create("0 3 * * * *"));
    }

    [Fact]
    public void Cron_equality_compares_expression_and_time_zone()
    {
        var other = TimeZoneInfo.CreateCustomTimeZone("plus5", TimeSpan.FromHours(5), "plus5", "plus5");

        Assert.True(Cron.Create("0 0 * * *") == Cron.Daily());
        Assert.Equal(Cron.Daily().GetHashCode(), Cron.Create("0 0 * * *").GetHashCode());
        Assert.NotEqual(Cron.Daily(), Cron.Daily(other));
        // Expressions compare as text, so an extra space makes two schedules unequal even though
        // they mean the same.
        Assert.True(Cron.Create("0  0 * * *") != Cron.Daily());
    }

    [Fact]
    public void Registered_jobs_keep_their_configuration_and_others_are_refused()
    {
        var services = new ServiceCollection();
        services.RegisterJob<ReportJob>(b => b.UseRetry(2).DisableConcurrentExecution());
        // A second registration of the same job does not replace the first one. The retry count
        // stays at 2, not 9.
        services.RegisterJob<ReportJob>(b => b.UseRetry(9));
        using var provider = services.BuildServiceProvider();
        var registrations = provider.GetRequiredService<IOptions<JobRegistrationConfiguration>>().Value;

        registrations.EnsuresJobRegistration<ReportJob>();
        var configuration = registrations.JobTypes[typeof(ReportJob)];
        Assert.Equal(2, configuration.RetryPolicy!.MaxRetryCount);
        // UseRetry given only a count gets SquareBackoffRetryStrategy.
        Assert.IsType<SquareBackoffRetryStrategy>(configuration.RetryPolicy.RetryStrategy);
        Assert.False(configuration.ConcurrentExecution);
        // CleanupJob was never registered, so the check throws with a message that names the job.
        var error = Assert.Throws<JobRegisterException>(() => registrations.EnsuresJobRegistration<CleanupJob, string>());
        Assert.Contains(nameof(CleanupJob), error.Message);
    }

    [Fact]
    public void Enabled_job_execution_registers_jobs_as_scoped_services()
    {
        // This is called before RegisterJob, so the registration also adds the job type to the
        // collection as a scoped service.
        JobRegistrationExtensions.EnableJobExecution();
        var services = new ServiceCollection().RegisterJob<CleanupJob, string>();

        Assert.Contains(services, x => x.ServiceType == typeof(CleanupJob) && x.Lifetime == ServiceLifetime.Scoped);
    }

    [Fact]
    public void Square_backoff_grows_with_the_retry_number()
    {
        var strategy = new SquareBackoffRetryStrategy();

        Assert.Equal(TimeSpan.Zero, strategy.GetRetryDelay(0));
        // Retry 3 squared gives 9 seconds, the lower bound. The upper bound accepts any larger
        // delay up to 68 seconds.
        Assert.InRange(strategy.GetRetryDelay(3).TotalSeconds, 9, 68);
        Assert.Throws<ArgumentOutOfRangeException>(() => strategy.GetRetryDelay(-1));
    }
}
