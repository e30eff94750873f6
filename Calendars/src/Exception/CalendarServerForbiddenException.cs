namespace Calendars.Exception;

/// <summary>
/// Error of ban communication in the server
/// </summary>
public class CalendarServerForbiddenException : CalendarException
{
    public CalendarServerForbiddenException(string message, System.Exception? innerException = default)
        : base(message, innerException)
    {
    }

}
