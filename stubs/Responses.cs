// Stand-in for the EWS Managed API and the Exchange server: what the server answers.
using System.Collections;

namespace Microsoft.Exchange.WebServices.Data;

public class ServiceResponse
{
    internal ServiceResponse(ServiceError errorCode = ServiceError.NoError)
    {
        ErrorCode = errorCode;
        // The message is built from the error code alone, where EWS takes it from the server's
        // reply.
        ErrorMessage = errorCode == ServiceError.NoError ? null : $"{errorCode}: the request could not be done";
    }

    public ServiceResult Result => ErrorCode == ServiceError.NoError ? ServiceResult.Success : ServiceResult.Error;

    public ServiceError ErrorCode { get; }

    public string? ErrorMessage { get; }

    public override string ToString() => ErrorMessage ?? Result.ToString();
}

public sealed class GetItemResponse : ServiceResponse
{
    internal GetItemResponse(Item item) => Item = item;

    internal GetItemResponse(ServiceError errorCode) : base(errorCode)
    {
    }

    public Item? Item { get; }
}

public sealed class ServiceResponseCollection<TResponse>(IReadOnlyList<TResponse> responses) : IEnumerable<TResponse>
    where TResponse : ServiceResponse
{
    public ServiceResult OverallResult =>
        responses.All(x => x.Result == ServiceResult.Success) ? ServiceResult.Success : ServiceResult.Error;

    public IEnumerator<TResponse> GetEnumerator() => responses.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public sealed class FindItemsResults<TItem>(IReadOnlyList<TItem> items) : IEnumerable<TItem>
    where TItem : Item
{
    public IEnumerator<TItem> GetEnumerator() => items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public sealed class AttendeeInfo(string smtpAddress)
{
    internal string SmtpAddress { get; } = smtpAddress;
}

public sealed class TimeWindow(DateTime startTime, DateTime endTime);

public sealed class AvailabilityOptions
{
    public FreeBusyViewType RequestedFreeBusyView { get; set; }
}

public sealed class WorkingHours(TimeZoneInfo timeZone)
{
    public TimeZoneInfo TimeZone { get; } = timeZone;
}

public sealed class AttendeeAvailability(WorkingHours workingHours)
{
    public WorkingHours? WorkingHours { get; } = workingHours;
}

public sealed class GetUserAvailabilityResults(IReadOnlyList<AttendeeAvailability> attendeesAvailability)
{
    public IReadOnlyList<AttendeeAvailability> AttendeesAvailability { get; } = attendeesAvailability;
}

public sealed class GetUserPhotoResults
{
    public GetUserPhotoStatus Status { get; init; }

    public byte[] Photo { get; init; } = [];

    public string ContentType { get; init; } = string.Empty;

    public string EntityTag { get; init; } = string.Empty;
}
