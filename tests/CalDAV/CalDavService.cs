/*
 * Starts the CalDAV program's own host builder on an in-memory test server, with settings supplied
 * from a dictionary. It gives tests an HTTP client that already sends the credentials those
 * settings expect. Static helpers build iCalendar bodies and calendar-query XML, and the instance
 * methods send PUT and REPORT requests to the single calendar route. Each start gets a fresh
 * Exchange server URL unless one is passed, so events created in one test do not reach another.
 * Disposing stops the host before releasing it.
 */
using System.Net.Http.Headers;
using System.Text;
using CalDAV;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Tests.CalDAV;

/// <summary>The service as Program builds it, on a test server, over its own in-memory Exchange server.</summary>
public sealed class CalDavService : IAsyncDisposable
{
    public const string Calendar = "/calDAV/bob@example.org/Calendar";

    private readonly IHost _host;

    private CalDavService(IHost host)
    {
        _host = host;
        Client = host.GetTestClient();
        // These Basic credentials match the Name and Password settings below, so routes that check
        // them answer normally.
        Client.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("client:pa55")));
    }

    public HttpClient Client { get; }

    public IServiceProvider Services => _host.Services;

    public static async Task<CalDavService> StartAsync(string? exchangeServerUrl = null, string? logFile = null)
    {
        // Colons in the keys form nested configuration sections. A new GUID in the server URL
        // gives each start its own server unless the caller passes one to share. Passing a log
        // file switches the single Serilog sink from the console to a file at that path.
        var settings = new Dictionary<string, string?>
        {
            ["Name"] = "client",
            ["Password"] = "pa55",
            ["EWS:Name"] = "service",
            ["EWS:Password"] = "secret",
            ["EWS:ExchangeServerUrl"] = exchangeServerUrl ?? $"https://exchange.test/{Guid.NewGuid():N}/EWS/Exchange.asmx",
            ["EWS:ExchangeServerVersion"] = "Exchange2016",
            ["Serilog:WriteTo:0:Name"] = logFile is null ? "Console" : "File",
            ["Serilog:WriteTo:0:Args:path"] = logFile
        };
        // The in-memory settings are added after the program's own configuration sources, so their
        // values win. UseTestServer replaces the real web server.
        var host = Program.CreateHostBuilder([])
            .ConfigureAppConfiguration(x => x.AddInMemoryCollection(settings))
            .ConfigureWebHost(x => x.UseTestServer())
            .Build();
        await host.StartAsync();
        return new CalDavService(host);
    }

    /// <summary>An id of the form the service gives, that no event has.</summary>
    public static string UnknownId() => Convert.ToBase64String(Encoding.UTF8.GetBytes(Guid.NewGuid().ToString("N")));

    /// <summary>
    /// Each call gets a new client-side UID. The extra text is placed directly before END:VEVENT,
    /// so it must end with a line break to stay on its own line. The raw literal ends with an empty
    /// line, so the block ends in a newline and events can be concatenated.
    /// </summary>
    public static string Event(string summary, string start = "20260105T100000Z", string end = "20260105T110000Z",
        string extra = "") => $"""
        BEGIN:VEVENT
        UID:client-{Guid.NewGuid():N}
        DTSTAMP:20260101T000000Z
        DTSTART:{start}
        DTEND:{end}
        SUMMARY:{summary}
        {extra}END:VEVENT

        """;

    public static string Calendars(params string[] events) =>
        "BEGIN:VCALENDAR\nVERSION:2.0\nPRODID:-//tests//EN\n" + string.Concat(events) + "END:VCALENDAR\n";

    /// <summary>
    /// A null start or end leaves that attribute out, which lets tests send ranges with a missing
    /// bound.
    /// </summary>
    public static string TimeRange(string? start = "20260105T000000Z", string? end = "20260106T000000Z") =>
        Query($"""<C:time-range {(start is null ? "" : $"start=\"{start}\"")} {(end is null ? "" : $"end=\"{end}\"")}/>""");

    public static string UidMatch(string uid) =>
        Query($"""<C:prop-filter name="UID"><C:text-match collation="i;octet">{uid}</C:text-match></C:prop-filter>""");

    private static string Query(string condition) => $"""
        <?xml version="1.0" encoding="utf-8"?>
        <C:calendar-query xmlns:D="DAV:" xmlns:C="urn:ietf:params:xml:ns:caldav">
          <D:prop><D:getetag/><C:calendar-data/></D:prop>
          <C:filter><C:comp-filter name="VCALENDAR"><C:comp-filter name="VEVENT">{condition}</C:comp-filter></C:comp-filter></C:filter>
        </C:calendar-query>
        """;

    public Task<HttpResponseMessage> Put(string fileName, string calendar) =>
        Client.PutAsync($"{Calendar}/{fileName}.ics", new StringContent(calendar, Encoding.UTF8, "text/calendar"));

    /// <summary>Creates the event and answers the UID the service gave it.</summary>
    public async Task<string> Create(string eventText)
    {
        // The file name "new" is not in id form, so the PUT creates an event. The response body
        // returns that event with the UID the service assigned.
        var response = await Put("new", Calendars(eventText));
        var body = await response.Content.ReadAsStringAsync();
        return Ical.Net.Calendar.Load(body)!.Events.Single().Uid!;
    }

    public Task<HttpResponseMessage> Report(string query, string? take = null)
    {
        var request = new HttpRequestMessage(new HttpMethod("REPORT"), Calendar)
        {
            Content = new StringContent(query, Encoding.UTF8, "application/xml")
        };
        if (take is not null)
        {
            // The service reads this header as a cap on how many events a report returns.
            request.Headers.Add("X-CalDav-Take", take);
        }

        return Client.SendAsync(request);
    }

    public async ValueTask DisposeAsync()
    {
        // The host is stopped first so its hosted services finish before it is disposed.
        await _host.StopAsync();
        _host.Dispose();
    }
}
