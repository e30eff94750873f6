/*
 * Logging contract that takes a deferred message factory, an optional exception and format
 * arguments, and returns a bool.
 */
using System;

namespace Backyard.Logging
{
    [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
    public interface ILogger
    {
        bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null,
            params object[] formatParameters);
    }

    /// <summary>
    /// The generic form adds no members; T only distinguishes loggers by type.
    /// </summary>
    [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
    public interface ILogger<T> : ILogger
    {
    }
}
