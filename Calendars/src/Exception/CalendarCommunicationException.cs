/*
 * Calendar exception for communication failures; it carries a message but never an inner
 * exception.
 */
namespace Calendars.Exception;

/// <summary>
/// Communication exception
/// </summary>
public class CalendarCommunicationException : CalendarException
{
    public CalendarCommunicationException(string message)
        : base(message)
    {
    }

}
