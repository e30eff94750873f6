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
    NotFound,
    /// <summary>
    /// Photo returned
    /// </summary>
    Success,
    /// <summary>
    /// Photo or user not found
    /// </summary>
    Err,
    /// <summary>
    /// Contact has no photo
    /// </summary>
    PictureNotFound
}
