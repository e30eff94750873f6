namespace Calendars.Domain;

/// <summary>
/// Response about a contact photo
/// </summary>
/// <param name="Version">Hash of photo</param>
/// <param name="ContentType">Contact content type</param>
/// <param name="Image">Contact Avatar bytes</param>
/// <param name="Status">Status about photo</param>
public record ContactAvatar(string Version, string ContentType, byte[] Image, ContactAvatarStatus Status)
{
    /// <summary>
    /// Response with a status only, without a photo
    /// </summary>
    /// <param name="statusCode">Status about photo</param>
    public ContactAvatar(ContactAvatarStatus statusCode) : this(string.Empty, string.Empty, [], statusCode)
    {
    }

    /// <summary>
    /// Hash of photo
    /// </summary>
    public string Version { get; init; } = Version;
    /// <summary>
    /// Contact content type
    /// </summary>
    public string ContentType { get; init; } = ContentType;
    /// <summary>
    /// Contact Avatar bytes
    /// </summary>
    public byte[] Image { get; init; } = Image;
    /// <summary>
    /// Status about photo
    /// </summary>
    public ContactAvatarStatus Status { get; init; } = Status;
}
