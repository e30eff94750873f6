using Calendars.Domain;

namespace Calendars;

/// <summary>
/// Provided methods for work with calendar contacts
/// </summary>
public interface ICalendarContactService
{
    /// <summary>
    /// Get Contact photo
    /// </summary>
    /// <param name="mailBox">Target mail box</param>
    /// <returns>Information about a contact photo</returns>
    Task<ContactAvatar> GetContactAvatar(string mailBox);
}
