// Stand-in for the EWS Managed API and the Exchange server: the service that the project calls. Every call is
// answered by the in-memory server of the service's Url; photos come from the folder a file: Url names.
using System.Net;
using System.Security.Cryptography;

namespace Microsoft.Exchange.WebServices.Data;

public abstract class ExchangeServiceBase
{
    public IDictionary<string, string> HttpHeaders { get; } = new Dictionary<string, string>();

    public ICredentials? Credentials { get; set; }

    public int Timeout { get; set; }
}

public sealed class ExchangeService(ExchangeVersion requestedServerVersion, TimeZoneInfo timeZone) : ExchangeServiceBase
{
    private static readonly Dictionary<string, string> PhotoContentTypes = new()
    {
        [".jpg"] = "image/jpeg",
        [".png"] = "image/png"
    };

    public ExchangeVersion RequestedServerVersion { get; } = requestedServerVersion;

    public TimeZoneInfo TimeZone { get; } = timeZone;

    public Uri? Url { get; set; }

    public ImpersonatedUserId? ImpersonatedUserId { get; set; }

    internal ExchangeServer Server => ExchangeServer.For(Url);

    public Task<FindItemsResults<Appointment>> FindAppointments(FolderId parentFolderId, CalendarView calendarView)
    {
        var appointments = Server.Find(parentFolderId.Mailbox, calendarView.StartDate, calendarView.EndDate, calendarView.MaxItemsReturned)
            .Select(id => Server.Load(new Appointment(this), id, calendarView.PropertySet))
            .OfType<Appointment>()
            .ToList();
        return Task.FromResult(new FindItemsResults<Appointment>(appointments));
    }

    public Task<ServiceResponseCollection<ServiceResponse>> LoadPropertiesForItems(IEnumerable<Item> items, PropertySet propertySet)
    {
        var responses = items
            .Select(item => Server.Load(item, item.Id, propertySet) is null
                ? new ServiceResponse(ServiceError.ErrorItemNotFound)
                : new ServiceResponse())
            .ToList();
        return Task.FromResult(new ServiceResponseCollection<ServiceResponse>(responses));
    }

    public Task<ServiceResponseCollection<GetItemResponse>> BindToItems(IEnumerable<ItemId> itemIds, PropertySet propertySet)
    {
        var responses = itemIds
            .Select(id => Server.Load(new Appointment(this), id, propertySet) is { } item
                ? new GetItemResponse(item)
                : new GetItemResponse(ServiceError.ErrorItemNotFound))
            .ToList();
        return Task.FromResult(new ServiceResponseCollection<GetItemResponse>(responses));
    }

    /// <summary>Every attendee works in the service's time zone.</summary>
    public Task<GetUserAvailabilityResults> GetUserAvailability(IEnumerable<AttendeeInfo> attendees, TimeWindow timeWindow,
        AvailabilityData requestedData, AvailabilityOptions options)
    {
        // Unlike the Exchange service, this stub ignores timeWindow, requestedData and options,
        // which the real service uses to choose the data it returns.
        var availability = attendees.Select(_ => new AttendeeAvailability(new WorkingHours(TimeZone))).ToList();
        return Task.FromResult(new GetUserAvailabilityResults(availability));
    }

    /// <summary>The photo is the file &lt;mailbox&gt;.jpg or .png in the folder that a file: Url names.</summary>
    public Task<GetUserPhotoResults> GetUserPhoto(string emailAddress, string userPhotoSize, string entityTag)
    {
        // userPhotoSize is ignored, so the whole file comes back whatever size is asked for,
        // whereas Exchange returns the photo at the requested size.
        var folder = Url is { IsAbsoluteUri: true, IsFile: true } ? Url.LocalPath : null;
        var file = folder is null
            ? null
            : PhotoContentTypes.Keys.Select(ending => Path.Combine(folder, emailAddress + ending)).FirstOrDefault(File.Exists);
        if (file is null)
        {
            return Task.FromResult(new GetUserPhotoResults { Status = GetUserPhotoStatus.PictureNotFound });
        }

        var photo = File.ReadAllBytes(file);
        var tag = Convert.ToHexString(SHA256.HashData(photo));
        return Task.FromResult(tag == entityTag
            ? new GetUserPhotoResults { Status = GetUserPhotoStatus.PhotoUnchanged, EntityTag = tag }
            : new GetUserPhotoResults
            {
                Status = GetUserPhotoStatus.PhotoReturned,
                Photo = photo,
                ContentType = PhotoContentTypes[Path.GetExtension(file)],
                EntityTag = tag
            });
    }
}
