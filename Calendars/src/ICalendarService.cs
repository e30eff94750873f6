using Ical.Net.CalendarComponents;

namespace Calendars;

/// <summary>
/// Provided methods for working with the calendar
/// </summary>
public interface ICalendarService
{
    /// <summary>
    /// Get events from specific calendar
    /// <para>
    /// Note: the time zone must match Linux, otherwise error (recurrence events)
    /// </para>
    /// </summary>
    /// <param name="mailBox">Target mail box</param>
    /// <param name="calendarName">Target calendar name</param>
    /// <param name="baseUrl">For url events. Example: https://mail.example </param>
    /// <param name="start">Date start of select</param>
    /// <param name="end">Date end of select</param>
    /// <param name="take">Count elements after <paramref name="start"/></param>
    /// <returns>Array of calendar events</returns>
    Task<CalendarEvent[]> GetEvents(string mailBox, string calendarName, Uri baseUrl, DateTime? start, DateTime? end, int? take);

    /// <summary>
    /// Get calendar event by unique id
    /// </summary>
    /// <param name="mailBox">Target mail box</param>
    /// <param name="calendarName">Target calendar name</param>
    /// <param name="baseUrl">For url events. Example: https://mail.example </param>
    /// <param name="uniqueId">Unique id of calendar event</param>
    /// <returns>Calendar event or throw</returns>
    /// <exception cref="Calendars.Exception.CalendarItemNotFoundException"></exception>
    Task<CalendarEvent> GetEventByUniqueId(string mailBox, string calendarName, Uri baseUrl, string uniqueId);

    /// <summary>
    /// Create event in calendar
    /// </summary>
    /// <param name="mailBox">Target mail box</param>
    /// <param name="calendarName">Target calendar name</param>
    /// <param name="baseUrl">For url events. Example: https://mail.example </param>
    /// <param name="calendarEvent">Event to create</param>
    /// <returns>Calendar event was created</returns>
    Task<CalendarEvent> CreateEvent(string mailBox, string calendarName, Uri baseUrl, CalendarEvent calendarEvent);

    /// <summary>
    /// Edit event
    /// </summary>
    /// <param name="mailBox">Target mail box</param>
    /// <param name="calendarName">Target calendar name</param>
    /// <param name="uniqueId">Unique id event for modified</param>
    /// <param name="calendarEvent">Model of ical</param>
    /// <remarks>
    /// <para>
    /// The element is distinguished using the data <paramref name="uniqueId"/>
    /// </para>
    /// <para>
    /// Unique id must saved into property: <see cref="CalendarEvent.Uid"/>
    /// </para>
    /// <para>
    /// Replace all class of Exchange Event
    /// </para>
    /// </remarks>
    Task EditEvent(string mailBox, string calendarName, string uniqueId, CalendarEvent calendarEvent);

    /// <summary>
    /// Cancel appointment
    /// </summary>
    /// <param name="mailBox">Target mail box</param>
    /// <param name="calendarName">Target calendar name</param>
    /// <param name="uniqueId">Unique id event for modified</param>
    /// <param name="message">Cancel message</param>
    /// <remarks>
    /// <para>
    /// The element is distinguished using the data <paramref name="uniqueId"/>
    /// </para>
    /// <para>
    /// Uses Exchange to send an email cancel. Add property exception event to delete from calendar
    /// </para>
    /// </remarks>
    Task CancelEvent(string mailBox, string calendarName, string uniqueId, string message);
}
