/*
 * Async operations on one impersonated mailbox. The connector is disposable, and
 * EwsCalendarService disposes each one after a single call.
 */
using System;
using System.Threading.Tasks;
using Calendars.Domain;
using Ical.Net.CalendarComponents;

public interface IEwsConnector: IDisposable
{
    Task Remove(string uniqueId, string cancellationReason);
    Task<CalendarEvent[]> GetAllByEmail(Uri baseUrl, string mailBox, DateTime startDate, DateTime endDate, int? take);
    Task<CalendarEvent> Create(Uri baseUrl, string mailBox, CalendarEvent calendarEvent);
    Task Modify(string eventId, CalendarEvent calendarEvent);
    Task<CalendarEvent> GetByUniqueId(Uri baseUrl, string uniqueId, string mailbox);
    Task<ContactAvatar> GetUserPhoto(string mailBox);
}
