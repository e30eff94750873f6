/*
 * Calendar exception for impersonation failures; it is built from a message alone, so
 * InnerException stays null.
 */
namespace Calendars.Exception;

/// <summary>
/// Impersonation exception
/// </summary>
public class CalendarImpersonateException : CalendarException
{
    public CalendarImpersonateException(string message)
        : base(message)
    {
    }

}
