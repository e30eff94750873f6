/*
 * Checks the rules that map between iCalendar events and EWS appointments. These are the Base64
 * form of event ids, HTML removal from descriptions, the photo status mapping, change detection in
 * TryModify, refusal of empty credentials and the round trip of all-day events. EwsSettings
 * supplies a configuration with a new server URL on each call, so every service built from it
 * works on its own in-memory server. Meeting builds the same one-hour meeting each time, so a
 * fresh copy matches an appointment made from an earlier one.
 */
using System.Text;
using Calendars.Domain;
using Calendars.Exception;
using Ews;
using Ews.Extensions;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using Microsoft.Exchange.WebServices.Data;
using Xunit;

namespace Tests.Ews;

public record EwsSettings(string EwsName, string EwsPassword, ExchangeVersion ExchangeServerVersion, Uri ExchangeServerUri)
    : IEwsCalendarConfiguration
{
    /// <summary>
    /// A fresh GUID in the URL keeps the servers apart. The password can be overridden, which lets
    /// a test supply an empty one.
    /// </summary>
    public static EwsSettings ForNewServer(string password = "secret") =>
        new("service", password, ExchangeVersion.Exchange2013, new Uri($"https://exchange.test/{Guid.NewGuid():N}/EWS/Exchange.asmx"));
}

public class EwsRulesTests
{
    /// <summary>
    /// The alarm one hour before the start becomes 60 reminder minutes, and the single attendee is
    /// required.
    /// </summary>
    private static CalendarEvent Meeting(string summary = "Планёрка") => new()
    {
        Summary = summary,
        Description = "Повестка",
        Start = new CalDateTime(new DateTime(2026, 3, 2, 9, 0, 0, DateTimeKind.Utc)),
        End = new CalDateTime(new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc)),
        Alarms = { new Alarm { Trigger = new Trigger("-PT1H") } },
        Attendees = { new Ical.Net.DataTypes.Attendee("mailto:anna@example.org") { Role = "REQ-PARTICIPANT" } }
    };

    [Fact]
    public void Unique_id_is_base64_of_the_exchange_id_and_malformed_ids_are_refused()
    {
        var exchangeId = Guid.NewGuid().ToString("N");
        var uid = Convert.ToBase64String(Encoding.UTF8.GetBytes(exchangeId));

        // The UID is Base64 of the UTF-8 id, and ToUniqueId decodes it back to that id.
        Assert.False(uid.NotCorrect());
        Assert.Equal(exchangeId, uid.ToUniqueId());
        Assert.True("abc".NotCorrect());
        // Both the '+' and '/' Base64 characters are accepted and decode to the text shown.
        Assert.Equal("??>", "Pz8+".ToUniqueId());
        Assert.Equal("???", "Pz8/".ToUniqueId());
        // Text that is not valid Base64 is reported as incorrect. Decoding it throws
        // CalendarBadRequestException.
        Assert.True("new-event".NotCorrect());
        Assert.Throws<CalendarBadRequestException>(() => "new-event".ToUniqueId());
    }

    [Fact]
    public void Descriptions_lose_their_markup_and_scripts()
    {
        // Tags and their attributes are removed, script content is removed as well, and the text
        // between tags is kept.
        Assert.Equal("Привет, мир", CalendarHtmlSanitizer.RemoveHTMLTags("<p onclick=\"x()\">Привет, <b>мир</b><script>alert(1)</script></p>"));
        Assert.Equal("", CalendarHtmlSanitizer.RemoveHTMLTags(""));
        // Null passes through as null instead of throwing.
        Assert.Null(CalendarHtmlSanitizer.RemoveHTMLTags(null!));
    }

    [Fact]
    public void Photo_statuses_map_to_avatar_statuses()
    {
        Assert.Equal(ContactAvatarStatus.Success, GetUserPhotoStatus.PhotoReturned.ToContactAvatarStatus());
        Assert.Equal(ContactAvatarStatus.UnModified, GetUserPhotoStatus.PhotoUnchanged.ToContactAvatarStatus());
        Assert.Equal(ContactAvatarStatus.NotFound, GetUserPhotoStatus.PhotoOrUserNotFound.ToContactAvatarStatus());
        // PictureNotFound has no avatar status, so mapping it throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => GetUserPhotoStatus.PictureNotFound.ToContactAvatarStatus());
    }

    [Fact]
    public void TryModify_changes_the_appointment_only_when_the_event_differs()
    {
        var service = new ExchangeService(ExchangeVersion.Exchange2013, TimeZoneInfo.Utc);
        var appointment = Meeting().ToAppointment(service, TimeZoneInfo.Utc);

        // An event equal to the one the appointment came from reports no change.
        Assert.False(appointment.TryModify(Meeting()));

        var renamed = Meeting("Ретро");
        Assert.True(appointment.TryModify(renamed));
        Assert.Equal("Ретро", appointment.Subject);
        // The reminder stays at 60 after the rename, since the alarm did not change.
        Assert.Equal(60, appointment.ReminderMinutesBeforeStart);

        var withoutAttendees = Meeting("Ретро");
        withoutAttendees.Attendees.Clear();
        // Removing every attendee counts as a change and empties the required attendee list.
        Assert.True(appointment.TryModify(withoutAttendees));
        Assert.Empty(appointment.RequiredAttendees);

        var withoutAlarm = Meeting("Ретро");
        withoutAlarm.Attendees.Clear();
        withoutAlarm.Alarms.Clear();
        // Dropping the alarm is not counted as a change, and the reminder stays at 60. A new
        // location then does count as a change.
        Assert.False(appointment.TryModify(withoutAlarm));
        Assert.Equal(60, appointment.ReminderMinutesBeforeStart);

        withoutAlarm.Location = "Зал 2";
        Assert.True(appointment.TryModify(withoutAlarm));
        Assert.Equal("Зал 2", appointment.Location);
    }

    [Fact]
    public void Context_factory_refuses_an_empty_email_or_password()
    {
        // An empty principal name and an empty service password both fail with
        // CalendarBadRequestException.
        Assert.Throws<CalendarBadRequestException>(() => new EwsContextFactory(EwsSettings.ForNewServer()).BuildContextByPrincipalName(""));
        Assert.Throws<CalendarBadRequestException>(() => new EwsContextFactory(EwsSettings.ForNewServer("")).BuildContextByPrincipalName("anna@example.org"));
    }

    [Fact]
    public async Task All_day_events_come_back_as_dates()
    {
        var calendar = new EwsCalendarService(new EwsContextFactory(EwsSettings.ForNewServer()));
        // A date-only start and end one day apart make an all-day event.
        var holiday = new CalendarEvent
        {
            Summary = "Праздник",
            Start = new CalDateTime(new DateOnly(2026, 5, 1)),
            End = new CalDateTime(new DateOnly(2026, 5, 2))
        };

        var created = await calendar.CreateEvent("anna@example.org", "Calendar", new Uri("http://localhost"), holiday);
        // The query covers that same day in UTC and must return exactly one event.
        var found = Assert.Single(await calendar.GetEvents("anna@example.org", "Calendar", new Uri("http://localhost"),
            new DateTime(2026, 5, 1, 0, 0, 0, DateTimeKind.Utc), new DateTime(2026, 5, 2, 0, 0, 0, DateTimeKind.Utc), null));

        Assert.Equal(created.Uid, found.Uid);
        // The event read back is marked all-day, and its start keeps the original date.
        Assert.True(found.IsAllDay);
        Assert.Equal(new DateOnly(2026, 5, 1), found.Start.Date);
        Assert.Equal("Праздник", found.Summary);
    }
}
