/*
 * Creates a new console logger on each call, using the category name as its context.
 */
namespace Backyard.Logging
{
    public class ConsoleLoggerFactory : ILoggerFactory
    {
        public ILogger CreateLogger(string categoryName)
        {
            return new ConsoleLogger(categoryName);
        }
    }
}
