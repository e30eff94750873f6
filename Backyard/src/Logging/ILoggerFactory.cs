/*
 * Factory that produces a logger for a category name.
 */
using System;

namespace Backyard.Logging
{
    [Obsolete("Собственные абстракции логирования устарели, используйте ILoggerFactory от Microsoft")]
    public interface ILoggerFactory
    {
        ILogger CreateLogger(string categoryName);
    }
}
