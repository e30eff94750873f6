namespace Calendars.Domain;

public enum ContactAvatarStatus
{
    /// <summary>
    /// Contact un modified
    /// </summary>
    UnModified,
    /// <summary>
    /// Contact modified
    /// </summary>
    Modified,
    /// <summary>
    /// Contact not found
    /// </summary>
    NotFound
}
