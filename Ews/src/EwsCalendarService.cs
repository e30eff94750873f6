/*
 * Serves calendar and contact requests through Exchange Web Services. Each method asks the factory
 * for a connector that impersonates the target mailbox, awaits one connector call, and disposes
 * the connector when the method ends. No connector is kept or shared between calls.
 */
using System;
using System.Threading.Tasks;
using Calendars;
using Calendars.Domain;
using Ical.Net.CalendarComponents;

namespace Ews;

public class EwsCalendarService : ICalendarService, ICalendarContactService
{
    private readonly IEwsContextFactory _ewsContextFactory;
    /// <summary>
    /// Only the whole-day part of this span (365) is used, to build a default end date.
    /// </summary>
    private readonly TimeSpan _defaultTimeSpan = TimeSpan.FromDays(365);

    public EwsCalendarService(IEwsContextFactory ewsContextFactory)
    {
        _ewsContextFactory = ewsContextFactory;
    }

    public async Task<ContactAvatar> GetContactAvatar(string mailBox)
    {
        // The using declaration keeps the connector alive until the awaited call finishes and then
        // disposes it.
        using var ewsConnector = _ewsContextFactory.BuildContextByPrincipalName(mailBox);
        return await ewsConnector.GetUserPhoto(mailBox);
    }

    public async Task<CalendarEvent[]> GetEvents(string mailBox, string calendarName, Uri baseUrl, DateTime? start, DateTime? end, int? take)
    {
        // If start is null, the window starts at the current UTC date at midnight. If end is null,
        // it is set to startDate plus 365 days, whether startDate came from the caller or from the
        // default.
        var startDate = start ?? DateTime.UtcNow.Date;
        var endDate = end ?? startDate.AddDays(_defaultTimeSpan.Days);
        using var connector = _ewsContextFactory.BuildContextByPrincipalName(mailBox);
        return await connector.GetAllByEmail(baseUrl, mailBox, startDate,  endDate, take);
    }
    
    public async Task<CalendarEvent> GetEventByUniqueId(string mailBox, string calendarName, Uri baseUrl, string uniqueId)
    {
        using var connector = _ewsContextFactory.BuildContextByPrincipalName(mailBox);
        return await connector.GetByUniqueId(baseUrl, uniqueId, mailBox);
    }

    public async Task<CalendarEvent> CreateEvent(string mailBox, string calendarName, Uri baseUrl, CalendarEvent calendarEvent)
    {
        using var connector = _ewsContextFactory.BuildContextByPrincipalName(mailBox);
        return await connector.Create(baseUrl, mailBox, calendarEvent);
    }

    public async Task EditEvent(string mailBox, string calendarName, string uniqueId, CalendarEvent calendarEvent)
    {
        using var ewsConnector = _ewsContextFactory.BuildContextByPrincipalName(mailBox);
        await ewsConnector.Modify(uniqueId, calendarEvent);
    }

    public async Task CancelEvent(string mailBox, string calendarName, string uniqueId, string cancellationReason)
    {
        using var connector = _ewsContextFactory.BuildContextByPrincipalName(mailBox);
        await connector.Remove(uniqueId, cancellationReason);
    }
}
