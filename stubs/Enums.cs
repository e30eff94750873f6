// Stand-in for the EWS Managed API and the Exchange server: the enumerations, with the members the project names.
namespace Microsoft.Exchange.WebServices.Data;

/// <summary>
/// The library also defines Exchange2010_SP1 between Exchange2010 and Exchange2010_SP2. This stub
/// leaves it out, so later members sit one lower as numbers.
/// </summary>
public enum ExchangeVersion
{
    Exchange2007_SP1,
    Exchange2010,
    Exchange2010_SP2,
    Exchange2013,
    Exchange2013_SP1,
    Exchange2015,
    Exchange2016,
    V2015_10_05
}

public enum ConnectingIdType
{
    SmtpAddress
}

public enum WellKnownFolderName
{
    Calendar
}

public enum BasePropertySet
{
    IdOnly
}

public enum BodyType
{
    HTML
}

public enum Importance
{
    Normal
}

public enum LegacyFreeBusyStatus
{
    Busy
}

public enum AppointmentType
{
    Single
}

public enum SendInvitationsMode
{
    SendOnlyToAll
}

public enum SendInvitationsOrCancellationsMode
{
    SendOnlyToAll,
    SendOnlyToChanged
}

public enum SendCancellationsMode
{
    SendToNone
}

public enum ConflictResolutionMode
{
    AutoResolve
}

public enum DeleteMode
{
    MoveToDeletedItems
}

public enum ServiceResult
{
    Success,
    Error
}

public enum ServiceError
{
    NoError,
    ErrorItemNotFound,
    ErrorMailRecipientNotFound,
    ErrorImpersonateUserDenied,
    ErrorNonExistentMailbox,
    ErrorAccessDenied,
    ErrorAccountDisabled,
    ErrorAccountIsArchived
}

public enum AvailabilityData
{
    FreeBusyAndSuggestions
}

public enum FreeBusyViewType
{
    Detailed
}

public enum GetUserPhotoStatus
{
    PhotoReturned,
    PhotoUnchanged,
    PhotoOrUserNotFound,
    PictureNotFound
}
