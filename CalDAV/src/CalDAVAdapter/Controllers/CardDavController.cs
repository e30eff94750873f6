/*
 * Serves a mailbox's contact avatar over HTTP behind API-token authorization, fetching the image
 * from the calendar contact service.
 */
using System.Threading.Tasks;
using Calendars;
using CalDAV.Authorization;
using CalDAV.CalDAVContract;
using Microsoft.AspNetCore.Mvc;

namespace CalDAVAdapter.Controllers;

[ApiController]
[Route("cardDAV")]
[AuthorizationByApiToken]
// ReSharper disable once UnusedType.Global
public class CardDavController : ControllerBase
{
    private readonly ICalendarContactService _calendarContactService;

    public CardDavController(ICalendarContactService calendarContactService)
    {
        _calendarContactService = calendarContactService;
    }

    [HttpGet]
    [Route("{mailBox}/photo")]
    public async Task<IActionResult> DownloadAvatar(string mailBox)
    {
        var avatar = await _calendarContactService.GetContactAvatar(mailBox);
        // A null result and both not-found statuses give a 404. Any other status returns the
        // image, with its version sent in the ETag header.
        if (avatar == null || avatar.Status is Calendars.Domain.ContactAvatarStatus.PictureNotFound or Calendars.Domain.ContactAvatarStatus.NotFound)
        {
            return NotFound("Файл не найден");
        }
        Response.Headers.Add(CalDavHeaders.ETag, avatar.Version);
        return File(avatar.Image, avatar.ContentType);
    }
}
