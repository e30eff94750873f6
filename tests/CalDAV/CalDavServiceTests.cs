/*
 * Drives the running CalDAV service over HTTP the way a client would. It covers authentication,
 * OPTIONS, REPORT queries by time range and by UID, GET, PUT and DELETE of events, error bodies
 * and the contact photo route. Events are created through the service and read back by parsing the
 * iCalendar it returns, so each check covers both the request handling and the in-memory Exchange
 * server behind it. Each service test starts its own service and so sees an empty calendar. One
 * test deserializes a multistatus document directly to check how its numbers are parsed.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using System.Xml.Linq;
using System.Xml.Serialization;
using CalDAV.CalDAVContract;
using Backyard.DI.AspNetCore;
using Calendars;
using Ews;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Tests.CalDAV;

public class CalDavServiceTests
{
    private static readonly XNamespace Dav = "DAV:";

    /// <summary>
    /// Expects 207 Multi-Status, then takes the calendar-data of each DAV response in document
    /// order and returns the summary of the single event in each. An empty multistatus gives an
    /// empty array.
    /// </summary>
    private static async Task<string[]> Summaries(HttpResponseMessage response)
    {
        Assert.Equal(207, (int)response.StatusCode);
        var document = XDocument.Parse(await response.Content.ReadAsStringAsync());
        return document.Descendants(Dav + "response")
            .Select(x => Ical.Net.Calendar.Load(x.Descendants().Single(e => e.Name.LocalName == "calendar-data").Value)!.Events.Single().Summary!)
            .ToArray();
    }

    [Fact]
    public async Task Start_hosts_the_modules_and_logs_requests_through_serilog()
    {
        // A unique temporary file name keeps the log files of separate runs apart.
        var log = Path.Combine(Path.GetTempPath(), $"caldav-{Guid.NewGuid():N}.log");
        await using (var service = await CalDavService.StartAsync(logFile: log))
        {
            // The Backyard hosted service shows that the modules were started. ICalendarService
            // resolves to the Exchange-backed implementation.
            Assert.Contains(service.Services.GetServices<IHostedService>(), x => x is BackyardHostedService);
            Assert.IsType<EwsCalendarService>(service.Services.GetRequiredService<ICalendarService>());
            await service.Client.SendAsync(new HttpRequestMessage(HttpMethod.Options, "/calDAV/bob@example.org"));
        }

        // The file is read only after the block has disposed the service, so the host has stopped
        // before its log is checked. The expected line is the service's own text for a logged
        // request.
        Assert.Contains("Входящий HTTP запрос OPTIONS http localhost /calDAV/bob@example.org => 200", await File.ReadAllTextAsync(log));
    }

    [Fact]
    public async Task Every_route_refuses_missing_or_wrong_credentials()
    {
        await using var service = await CalDavService.StartAsync();
        // The u8 suffix gives the UTF-8 bytes of the wrong credentials directly.
        var wrong = new AuthenticationHeaderValue("Basic", Convert.ToBase64String("client:nope"u8.ToArray()));

        // Null sends no Authorization header at all. Both cases must get 403 on every route, the
        // photo route included.
        foreach (var auth in new AuthenticationHeaderValue?[] { null, wrong })
        {
            service.Client.DefaultRequestHeaders.Authorization = auth;
            Assert.Equal(HttpStatusCode.Forbidden, (await service.Client.SendAsync(new HttpRequestMessage(HttpMethod.Options, CalDavService.Calendar))).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await service.Client.GetAsync($"{CalDavService.Calendar}/x.ics")).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await service.Report(CalDavService.TimeRange())).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await service.Client.DeleteAsync($"{CalDavService.Calendar}/x.ics")).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await service.Client.GetAsync("/cardDAV/bob@example.org/photo")).StatusCode);
        }
    }

    [Fact]
    public async Task Options_answers_on_user_and_calendar_routes()
    {
        await using var service = await CalDavService.StartAsync();

        foreach (var route in new[] { "/calDAV/bob@example.org", CalDavService.Calendar })
        {
            var response = await service.Client.SendAsync(new HttpRequestMessage(HttpMethod.Options, route));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The Allow header must list the methods in exactly this order.
            Assert.Equal(["HEAD", "GET", "REPORT", "PUT", "DELETE"], response.Content.Headers.Allow);
            Assert.Equal("1, 2, access-control, calendar-access", response.Headers.GetValues("DAV").Single());
        }
    }

    [Fact]
    public async Task Report_lists_events_of_the_time_range_up_to_the_take_header()
    {
        await using var service = await CalDavService.StartAsync();
        // The 14:00 event is created before the 10:00 one. The third event falls on the next day,
        // outside the default range.
        await service.Create(CalDavService.Event("Ретро", "20260105T140000Z", "20260105T150000Z"));
        await service.Create(CalDavService.Event("Планёрка"));
        await service.Create(CalDavService.Event("Завтра", "20260106T100000Z", "20260106T110000Z"));

        // The report is ordered by start time, not by creation order, so the 10:00 event comes
        // first and the next-day event is left out.
        Assert.Equal(["Планёрка", "Ретро"], await Summaries(await service.Report(CalDavService.TimeRange())));
        // A take of 1 keeps only the earliest event. A take that is not a number is ignored, and
        // all matching events come back.
        Assert.Equal(["Планёрка"], await Summaries(await service.Report(CalDavService.TimeRange(), take: "1")));
        Assert.Equal(["Планёрка", "Ретро"], await Summaries(await service.Report(CalDavService.TimeRange(), take: "many")));
    }

    [Fact]
    public async Task Report_without_start_or_end_is_a_bad_request()
    {
        await using var service = await CalDavService.StartAsync();

        // A time range missing either bound is rejected with 400 instead of being treated as open.
        Assert.Equal(HttpStatusCode.BadRequest, (await service.Report(CalDavService.TimeRange(start: null))).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await service.Report(CalDavService.TimeRange(end: null))).StatusCode);
    }

    [Fact]
    public async Task Report_finds_one_event_by_uid()
    {
        await using var service = await CalDavService.StartAsync();
        var uid = await service.Create(CalDavService.Event("Планёрка"));
        await service.Create(CalDavService.Event("Ретро"));

        // Only the event with the matching UID is returned. A well-formed unknown id gives 404,
        // and an empty id gives 400.
        Assert.Equal(["Планёрка"], await Summaries(await service.Report(CalDavService.UidMatch(uid))));
        Assert.Equal(HttpStatusCode.NotFound, (await service.Report(CalDavService.UidMatch(CalDavService.UnknownId()))).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await service.Report(CalDavService.UidMatch(""))).StatusCode);
    }

    [Fact]
    public async Task Get_gives_the_event_as_icalendar()
    {
        await using var service = await CalDavService.StartAsync();
        // The description carries HTML tags, which the service strips and keeps only the text.
        var uid = await service.Create(CalDavService.Event("Планёрка", extra: "DESCRIPTION:Обсудить <b>план</b>\n"));

        var response = await service.Client.GetAsync($"{CalDavService.Calendar}/{uid}.ics");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("text/calendar", response.Content.Headers.ContentType!.MediaType);
        var calendarEvent = Ical.Net.Calendar.Load(await response.Content.ReadAsStringAsync())!.Events.Single();
        Assert.Equal(uid, calendarEvent.Uid);
        Assert.Equal("Обсудить план", calendarEvent.Description);
        // The organizer is the mailbox named in the route. Url is the event's own path on the
        // request host.
        Assert.Equal("mailto:bob@example.org", calendarEvent.Organizer!.Value.ToString());
        Assert.Equal($"http://localhost{CalDavService.Calendar}/{uid}.ics", calendarEvent.Url!.ToString());
        Assert.Equal(HttpStatusCode.NotFound, (await service.Client.GetAsync($"{CalDavService.Calendar}/{CalDavService.UnknownId()}.ics")).StatusCode);
    }

    [Fact]
    public async Task Put_creates_new_events_and_changes_existing_ones()
    {
        await using var service = await CalDavService.StartAsync();

        // A file name that is not in id form creates a new event and answers 201, returning the
        // event with its assigned UID.
        var created = await service.Put("client-file-name", CalDavService.Calendars(CalDavService.Event("Планёрка")));
        Assert.Equal(HttpStatusCode.Created, created.StatusCode);
        var uid = Ical.Net.Calendar.Load(await created.Content.ReadAsStringAsync())!.Events.Single().Uid!;

        // A PUT to the assigned UID changes that event and answers 204. The new start hour of 12
        // is read back afterwards.
        var changed = await service.Put(uid, CalDavService.Calendars(CalDavService.Event("Планёрка перенесена", "20260105T120000Z", "20260105T130000Z")));
        Assert.Equal(HttpStatusCode.NoContent, changed.StatusCode);

        var stored = Ical.Net.Calendar.Load(await service.Client.GetStringAsync($"{CalDavService.Calendar}/{uid}.ics"))!.Events.Single();
        Assert.Equal("Планёрка перенесена", stored.Summary);
        Assert.Equal(12, stored.Start!.Hour);
    }

    [Fact]
    public async Task Put_of_an_unknown_but_well_formed_id_creates_the_event()
    {
        await using var service = await CalDavService.StartAsync();

        // A well-formed id with no stored event is treated as a create, not as a 404.
        var response = await service.Put(CalDavService.UnknownId(), CalDavService.Calendars(CalDavService.Event("Новая")));

        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
    }

    [Fact]
    public async Task Put_with_two_events_or_none_is_a_bad_request()
    {
        await using var service = await CalDavService.StartAsync();

        // A PUT must carry exactly one event. Both the two-event calendar and the empty calendar
        // give 400, and the report shows that nothing was stored.
        Assert.Equal(HttpStatusCode.BadRequest, (await service.Put("x", CalDavService.Calendars(CalDavService.Event("a"), CalDavService.Event("b")))).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await service.Put("x", CalDavService.Calendars())).StatusCode);
        Assert.Empty(await Summaries(await service.Report(CalDavService.TimeRange())));
    }

    [Fact]
    public async Task Moving_a_meeting_sends_the_update_to_its_attendees()
    {
        var server = $"https://exchange.test/{Guid.NewGuid():N}/EWS/Exchange.asmx";
        // Passing the URL lets the test reach the same in-memory server afterwards through
        // ExchangeServer.For.
        await using var service = await CalDavService.StartAsync(server);
        const string anna = "ATTENDEE;ROLE=REQ-PARTICIPANT:mailto:anna@example.org\n";
        var uid = await service.Create(CalDavService.Event("Встреча", extra: anna));

        // Moving an event that has attendees sends an update, and the server records it once per
        // attendee.
        await service.Put(uid, CalDavService.Calendars(CalDavService.Event("Встреча", "20260105T120000Z", "20260105T130000Z", anna)));

        Assert.Equal(["anna@example.org"], ExchangeServer.For(new Uri(server)).SentUpdates);
    }

    [Fact]
    public async Task Delete_removes_an_appointment()
    {
        await using var service = await CalDavService.StartAsync();
        var uid = await service.Create(CalDavService.Event("Планёрка"));

        // An event without attendees is removed: DELETE gives 204 and a later GET gives 404.
        Assert.Equal(HttpStatusCode.NoContent, (await service.Client.DeleteAsync($"{CalDavService.Calendar}/{uid}.ics")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await service.Client.GetAsync($"{CalDavService.Calendar}/{uid}.ics")).StatusCode);
    }

    [Fact]
    public async Task Delete_cancels_a_meeting_instead_of_removing_it()
    {
        await using var service = await CalDavService.StartAsync();
        var uid = await service.Create(CalDavService.Event("Встреча", extra: "ATTENDEE;ROLE=REQ-PARTICIPANT:mailto:anna@example.org\n"));

        // With an attendee, DELETE still answers 204, but the event stays readable. It is marked
        // CANCELLED with its attendee kept, and it no longer appears in time-range reports.
        Assert.Equal(HttpStatusCode.NoContent, (await service.Client.DeleteAsync($"{CalDavService.Calendar}/{uid}.ics")).StatusCode);

        var meeting = Ical.Net.Calendar.Load(await service.Client.GetStringAsync($"{CalDavService.Calendar}/{uid}.ics"))!.Events.Single();
        Assert.Equal("CANCELLED", meeting.Status);
        Assert.Equal("mailto:anna@example.org", meeting.Attendees.Single().Value.ToString());
        Assert.Empty(await Summaries(await service.Report(CalDavService.TimeRange())));
    }

    [Fact]
    public async Task Calendar_errors_come_back_as_json_with_their_status()
    {
        await using var service = await CalDavService.StartAsync();

        var unknown = await service.Client.DeleteAsync($"{CalDavService.Calendar}/{CalDavService.UnknownId()}.ics");
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
        // Calendar errors come back as a JSON body with type, subType and a details field, which
        // is null here.
        var notFound = JsonDocument.Parse(await unknown.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal("NotFound", notFound.GetProperty("type").GetString());
        Assert.Equal("CalendarItemNotFound", notFound.GetProperty("subType").GetString());
        Assert.Equal(JsonValueKind.Null, notFound.GetProperty("details").ValueKind);

        // An id that is not in the service's form fails as a bad request.
        var malformed = await service.Client.DeleteAsync($"{CalDavService.Calendar}/not-an-id.ics");
        Assert.Equal(HttpStatusCode.BadRequest, malformed.StatusCode);
        Assert.Equal("CalendarBadRequest", JsonDocument.Parse(await malformed.Content.ReadAsStringAsync()).RootElement.GetProperty("subType").GetString());
    }

    [Fact]
    public void Multistatus_reads_content_lengths_and_quotas_of_ordinary_size()
    {
        const string xml = """
            <multistatus xmlns="DAV:"><response><href>/e.ics</href><propstat><prop>
            <getcontentlength>300</getcontentlength><quota-used-bytes>70000</quota-used-bytes>
            </prop></propstat></response></multistatus>
            """;

        // XmlSerializer maps the DAV multistatus onto CalDavCalendar. The propstat of the single
        // response holds the properties.
        var prop = ((CalDavCalendar)new XmlSerializer(typeof(CalDavCalendar)).Deserialize(new StringReader(xml))!).ItemList.Single().ItemState.Value;

        // ContentLength is a collection, so Assert.Single also checks that exactly one value was
        // read.
        Assert.Equal(300UL, Assert.Single(prop.ContentLength));
        Assert.Equal(70000UL, prop.QuotaUsedBytes);
    }

    [Fact]
    public async Task Photo_is_served_with_its_etag_and_missing_photos_are_not_found()
    {
        var folder = Directory.CreateTempSubdirectory();
        var photo = RandomNumberGenerator.GetBytes(64);
        await File.WriteAllBytesAsync(Path.Combine(folder.FullName, "bob@example.org.jpg"), photo);
        // The Exchange server setting points at the folder as a file URI. The service then finds a
        // photo file named after the user in the route.
        await using var service = await CalDavService.StartAsync(new Uri(folder.FullName + "/").AbsoluteUri);

        var response = await service.Client.GetAsync("/cardDAV/bob@example.org/photo");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("image/jpeg", response.Content.Headers.ContentType!.MediaType);
        Assert.Equal(photo, await response.Content.ReadAsByteArrayAsync());
        // The ETag is the uppercase hex of the photo's SHA-256 hash, in the form
        // Convert.ToHexString produces.
        Assert.Equal(Convert.ToHexString(SHA256.HashData(photo)), response.Headers.GetValues("ETag").Single());
        // No file exists for the other user, so that route answers 404.
        Assert.Equal(HttpStatusCode.NotFound, (await service.Client.GetAsync("/cardDAV/anna@example.org/photo")).StatusCode);
    }
}
