/*
 * Defines which Exchange Web Services (EWS) properties are requested when appointments are loaded.
 * There are three levels: a base array, a larger list that adds attendees and the organizer, and a
 * PropertySet that also requests the body as HTML.
 */
using System.Collections.Generic;
using Microsoft.Exchange.WebServices.Data;

namespace Ews.Connector;

internal static class EwsCalendarProperty
{
    public static readonly PropertyDefinitionBase[] AppointmentProperty =
    {
        ItemSchema.Id,
        ItemSchema.Subject,
        AppointmentSchema.Location,
        AppointmentSchema.IsRecurring,
        AppointmentSchema.IsMeeting,
        AppointmentSchema.IsCancelled,
        AppointmentSchema.IsAllDayEvent,
        AppointmentSchema.Start,
        AppointmentSchema.End,
        AppointmentSchema.LegacyFreeBusyStatus,
        AppointmentSchema.IsAllDayEvent,
        AppointmentSchema.ICalUid,
        AppointmentSchema.MyResponseType,
        AppointmentSchema.AppointmentType,
        ItemSchema.ReminderMinutesBeforeStart
    };

    /// <summary>
    /// Passing the base array to the List constructor copies it, and the collection initializer
    /// then appends three definitions to that copy, so the base array stays unchanged.
    /// </summary>
    public static readonly List<PropertyDefinitionBase> AppointmentPropertyWithDetails = new(AppointmentProperty)
    {
        AppointmentSchema.RequiredAttendees,
        AppointmentSchema.OptionalAttendees,
        AppointmentSchema.Organizer
    };

    /// <summary>
    /// This is an expression-bodied property, so every read builds a new PropertySet over a fresh
    /// copy of the list. A caller can change what it gets back without affecting the shared list.
    /// </summary>
    public static PropertySet AppointmentPropertySetDetailedWithBody => new(BasePropertySet.IdOnly, new List<PropertyDefinitionBase>(AppointmentPropertyWithDetails) { ItemSchema.Body })
    {
        // The body arrives as HTML; ToCalendarEvent later strips it to plain text through
        // RemoveHTMLTags.
        RequestedBodyType = BodyType.HTML
    };
}
