/*
 * Log severities in increasing order, from Trace as 0 through Fatal as 5.
 */
namespace Backyard.Logging
{
    public enum LogLevel
    {
        Trace = 0,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
