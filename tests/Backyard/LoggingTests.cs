/*
 * Checks Backyard logging: the console logger's output layout and token filling, null guards of
 * the logging extensions, and level filtering and empty-message skipping by the extensions over a
 * Microsoft ILogger. It also covers the no-op telemetry client and the fallback for undefined
 * hosting environments. RecordingLogger plays the Microsoft logger and stores each level,
 * formatted message and exception, so the tests can compare them.
 */
using Backyard.Logging;
using Backyard.Logging.BackwardCompatibility;
using Backyard.Telemetry;
using Microsoft.Extensions.Logging;
using Xunit;
using BackyardLogger = Backyard.Logging.ILogger;
using MicrosoftLogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Tests.Backyard;

/// <summary>Keeps what a Microsoft logger was asked to write.</summary>
public class RecordingLogger<T> : Microsoft.Extensions.Logging.ILogger<T>
{
    /// <summary>
    /// Log records whatever it is given. A call below MinimumLevel stays out of Entries only when
    /// the caller checks IsEnabled first, which the dropped Debug call in the level test relies on.
    /// </summary>
    public MicrosoftLogLevel MinimumLevel { get; set; } = MicrosoftLogLevel.Trace;

    /// <summary>
    /// Each entry holds the level, the text the formatter built and the exception passed along.
    /// </summary>
    public List<(MicrosoftLogLevel Level, string Message, Exception? Exception)> Entries { get; } = [];

    public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

    public bool IsEnabled(MicrosoftLogLevel logLevel) => logLevel >= MinimumLevel;

    public void Log<TState>(MicrosoftLogLevel logLevel, EventId eventId, TState state, Exception? exception,
        Func<TState, Exception?, string> formatter) => Entries.Add((logLevel, formatter(state, exception), exception));
}

public class LoggingTests
{
    [Fact]
    public void Console_logger_fills_named_tokens_in_order()
    {
        var output = new StringWriter();
        var previous = Console.Out;
        // Console output goes into the writer and is restored in finally, even if a logging call
        // throws, so later output reaches the real console.
        Console.SetOut(output);
        try
        {
            var logger = new ConsoleLoggerFactory().CreateLogger("Category");
            // Named tokens are filled by position, not by name: {Name} takes the first argument
            // and {Count} the second.
            logger.InfoFormat("{Name} взял {Count} книги", "Анна", 3);
            logger.WarnException("Сбой {Step}", new InvalidOperationException("boom"), "чтение");
            logger.Error("Просто текст");
        }
        finally
        {
            Console.SetOut(previous);
        }

        var text = output.ToString();
        // Each entry is written as level, colon and category, then a new line and a tab before the
        // message; an exception follows on its own line after the message.
        Assert.Contains("Info: Category\n\tАнна взял 3 книги", text);
        Assert.Contains("Warn: Category\n\tСбой чтение\nSystem.InvalidOperationException: boom", text);
        Assert.Contains("Error: Category\n\tПросто текст", text);
    }

    [Fact]
    public void Backyard_extensions_refuse_a_null_logger()
    {
        // Calling an extension on a null Backyard logger fails with ArgumentNullException rather
        // than NullReferenceException.
        Assert.Throws<ArgumentNullException>(() => ((BackyardLogger)null!).Info("x"));
    }

    [Fact]
    public void Microsoft_logger_extensions_honour_level_and_skip_empty_messages()
    {
        var logger = new RecordingLogger<LoggingTests> { MinimumLevel = MicrosoftLogLevel.Information };

        // With the minimum at Information, the Debug call is dropped and the empty Info message is
        // skipped, so three entries remain.
        logger.DebugFormat("скрыто {0}", 1);
        logger.Info(string.Empty);
        logger.InfoFormat("Пользователь {User}", "bob");
        logger.ErrorException("Ошибка {Code}", new TimeoutException(), 42);
        // Fatal takes a message factory and is written at Critical.
        logger.Fatal(() => "конец");

        Assert.Equal(
            [(MicrosoftLogLevel.Information, "Пользователь bob"), (MicrosoftLogLevel.Error, "Ошибка 42"), (MicrosoftLogLevel.Critical, "конец")],
            logger.Entries.Select(x => (x.Level, x.Message)));
        // The exception passed to ErrorException reaches the logger with the second entry.
        Assert.IsType<TimeoutException>(logger.Entries[1].Exception);
        Assert.False(logger.IsDebugEnabled());
        // The level checks also refuse a null Microsoft logger.
        Assert.Throws<ArgumentNullException>(() => ((Microsoft.Extensions.Logging.ILogger)null!).IsInfoEnabled());
    }

    [Fact]
    public void Telemetry_client_warns_once_and_unknown_environment_falls_back_to_development()
    {
        var logger = new RecordingLogger<NoOpTelemetryClient>();
        var client = new NoOpTelemetryClient(true, logger);

        client.Send(new Metric { Key = "a" });
        // Two sends give a single warning, so with this setup the client warns only once.
        client.Send(new Metric { Key = "b" });

        Assert.Single(logger.Entries, x => x.Level == MicrosoftLogLevel.Warning);
        // An enum value with no defined name, here 42, falls back to Development, while a defined
        // value such as Staging is kept.
        Assert.Equal(HostingEnvironment.Development, ((HostingEnvironment)42).GetDefinedEnvironment());
        Assert.Equal(HostingEnvironment.Staging, HostingEnvironment.Staging.GetDefinedEnvironment());
    }
}
