namespace Calendars.Exception;

/// <summary>
/// Error of a request in the server
/// </summary>
public class CalendarBadRequestException : CalendarException
{
    public CalendarBadRequestException(string message, System.Exception? innerException = default)
        : base(message, innerException)
    {
    }

}
