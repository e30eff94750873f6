/*
 * Exposes calendar events through a CalDAV-style HTTP interface under the calDAV route. Each
 * request becomes a call on ICalendarService, and each result becomes an XML or iCalendar
 * response. REPORT reads an XML filter and either looks up one event by UID or lists events in a
 * time range, answering with a 207 multistatus body. GET, PUT and DELETE act on one event
 * addressed by an .ics path, and PUT creates or edits depending on the id and a lookup. Each
 * service call that needs it receives the request's scheme, host and port through BuildBaseUri.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Calendars;
using Ews.Extensions;
using CalDAV.Authorization;
using CalDAV.CalDAVContract;
using CalDAV.Extensions;
using Ical.Net;
using Ical.Net.DataTypes;
using Ical.Net.CalendarComponents;
using Microsoft.AspNetCore.Mvc;
using System.Xml.Linq;

namespace CalDAV.Controllers
{
    [ApiController]
    [Route("calDAV")]
    [AuthorizationByApiToken]
    public class CalDavController : ControllerBase
    {
        private readonly ICalendarService _calendarService;

        public CalDavController(ICalendarService calendarService)
        {
            _calendarService = calendarService;
        }

        [AcceptVerbs("OPTIONS")]
        [Route("{userName}")]
        [Route("{userName}/{calendarName}")]
        public Task<IActionResult> Options(string userName, string? calendarName)
        {
            // These headers advertise the allowed methods and capability classes. The route values
            // are not used, so every user or calendar path gets the same answer.
            Response.Headers.Add("Allow", "HEAD, GET, REPORT, PUT, DELETE");
            Response.Headers.Add("DAV", "1, 2, access-control, calendar-access");
            return Task.FromResult((IActionResult)StatusCode(StatusCodes.Status200OK));
        }
        
        [AcceptVerbs("REPORT")]
        [Route("{mailBox}/{calendarName}")]
        [ApiExplorerSettings(IgnoreApi = true)]
        public async Task<ActionResult<XDocument>> Report(string mailBox, string calendarName, [FromBody] XElement filter)
        {
            // An extension converts the filter body. The checks below inspect its component filter
            // to choose between a UID lookup and a time-range query.
            var filterObject = filter.ToCalDavCalendarFilter();

            //ищем встречу по uid
            if (!string.IsNullOrEmpty(filterObject.Filter.Query?.CompFilter?.PropertyFilter?.Name)
                && filterObject.Filter.Query.CompFilter.PropertyFilter.Name == CalDavFilterProperties.UidProperty)
            {
                // Reaching here means the property filter's name equals the UID property, so the
                // text-match value carries the UID being sought.
                var uid = filterObject.Filter.Query.CompFilter.PropertyFilter.TextMatch.Value;

                if (string.IsNullOrEmpty(uid))
                {
                    return BadRequest("Не указан uid встречи");
                }
                
                return await FindEventByUid(mailBox, calendarName, uid);
            }

            //ищем несколько встреч (стандартный запрос от календаря)
            if (string.IsNullOrEmpty(filterObject?.Filter?.Query?.CompFilter?.TimeRange?.Start))
            {
                return BadRequest("Неверный формат даты start");
            }

            if (string.IsNullOrEmpty(filterObject?.Filter?.Query?.CompFilter?.TimeRange?.End))
            {
                return BadRequest("Неверный формат даты end");
            }

            // The take value comes from a request header through GetTakeFromHeader and is passed
            // to the service unchanged.
            var take = HttpContext.GetTakeFromHeader();

            // Start and End arrive as iCalendar date-time strings and are converted to UTC by
            // ConvertToDateTime before the query.
            var events = await _calendarService.GetEvents(mailBox, calendarName, BuildBaseUri(),
                ConvertToDateTime(filterObject.Filter.Query.CompFilter.TimeRange.Start),
                ConvertToDateTime(filterObject.Filter.Query.CompFilter.TimeRange.End), take);

            // ToCalDavCalendarXDocument yields the serialized XML as a string for
            // ToXmlContentResult. A null result gives 400 rather than an empty multistatus.
            var result = events.ToCalDavCalendar().ToCalDavCalendarXDocument();
            
            if (result == null)
            {
                return BadRequest("Неудалось получить событие календаря");
            }
            
            // ContentResult converts implicitly to ActionResult<XDocument>, so the body sent is
            // the string, not an XDocument.
            return ToXmlContentResult(result);
        }

        [HttpGet]
        [Route("{mailBox}/{calendarName}/{uniqueId}.ics")]
        public async Task<ActionResult<string>> FindByFileName(string mailBox, string calendarName, string uniqueId)
        {
            var result = await _calendarService.GetEventByUniqueId(mailBox, calendarName, BuildBaseUri(), uniqueId);
            // The not-{} pattern is a null check, so a missing event gives 404.
            if (result is not { })
            {
                return NotFound();
            }

            return ToCalendarResult(result.Serialized());
        }

        [HttpDelete]
        [Route("{mailBox}/{calendarName}/{uniqueId}.ics")]
        public async Task<IActionResult> Remove(string mailBox, string calendarName, string uniqueId)
        {
            // The cancel is sent with an empty string as its last argument. The controller makes
            // no existence check of its own before answering 204.
            await _calendarService.CancelEvent(mailBox, calendarName, uniqueId, string.Empty);

            // A fresh Guid on each delete gives the CTag header a value unlike any earlier one.
            Response.Headers.Add(CalDavHeaders.CTag, Guid.NewGuid().ToString());
            
            return StatusCode(StatusCodes.Status204NoContent);
        }

        [HttpPut]
        [Consumes("text/calendar")]
        [Route("{mailBox}/{calendarName}/{uniqueId}.ics")]
        public async Task<IActionResult> Edit(string mailBox, string calendarName, string uniqueId,
            [FromBody] string content)
        {
            // The body is parsed as iCalendar text and must hold exactly one event: more than one
            // gives 400, and so does zero, via the check below.
            var calendar = Calendar.Load(content);
            if (calendar.Events.Count > 1)
            {
                return BadRequest("Неверный формат. Редактирование более одного события запрещено");
            }

            var calendarEvent = calendar.Events.FirstOrDefault();
            if (calendarEvent is not {})
            {
                return BadRequest("Неуказано событие календаря для редактирования");
            }

            // Set before the create or edit choice, so both the 201 and 204 answers carry it. The
            // value is a hash of the current UTC time, not of the event content.
            Response.Headers.Add(CalDavHeaders.ETag, DateTime.UtcNow.GetHashCode().ToString());
            
            // An id for which NotCorrect holds skips the lookup, and a new event is created.
            if (uniqueId.NotCorrect())
            {
                return await CreateAppointment(mailBox, calendarName, calendarEvent);
            }
            
            var result = await _calendarService.GetEventByUniqueId(mailBox, calendarName, BuildBaseUri(), uniqueId);
            if (result is not {})
            {
                // A well-formed id with no matching event is also created, so PUT acts as
                // create-or-update.
                return await CreateAppointment(mailBox, calendarName, calendarEvent);
            }
            
            await _calendarService.EditEvent(mailBox, calendarName, uniqueId, calendarEvent);

            return StatusCode(StatusCodes.Status204NoContent);
        }

        /// <summary>
        /// Answers 201 with the created event serialized as iCalendar. When the service returns
        /// null, the status stays 201 and the content is null.
        /// </summary>
        private async Task<IActionResult> CreateAppointment(string mailBox, string calendarName, CalendarEvent calendarEvent)
        {
            var result = await _calendarService.CreateEvent(mailBox, calendarName, BuildBaseUri(), calendarEvent);

            return new ContentResult
            {
                Content = result?.Serialized(),
                ContentType = CalDavContentType.ICalendar,
                StatusCode = StatusCodes.Status201Created
            };
        }
        /// <summary>
        /// Wraps the single event in an array to reuse the same multistatus conversion as the
        /// time-range query, so both REPORT paths answer with the same 207 shape.
        /// </summary>
        private async Task<ActionResult<XDocument>> FindEventByUid(string mailBox, string calendarName, string uniqueId)
        {
            var result = await _calendarService.GetEventByUniqueId(mailBox, calendarName, BuildBaseUri(), uniqueId);
            if (result is not { })
            {
                return NotFound();
            }

            return ToXmlContentResult(new[] {result}.ToCalDavCalendar().ToCalDavCalendarXDocument());
        }

        /// <summary>
        /// 207 Multi-Status is the WebDAV status for a multistatus XML body.
        /// </summary>
        private static ContentResult ToXmlContentResult(string content)
        {
            return new ContentResult
            {
                Content = content,
                ContentType = "text/xml",
                StatusCode = StatusCodes.Status207MultiStatus
            };
        }
        
        private static ContentResult ToCalendarResult(string content)
        {
            return new ContentResult
            {
                Content = content,
                ContentType = CalDavContentType.ICalendar,
                StatusCode = StatusCodes.Status200OK
            };
        }
        
        /// <summary>
        /// CalDateTime parses iCalendar date-time text, for example a UTC value in the form
        /// yyyyMMddTHHmmssZ, and AsUtc returns it as a UTC DateTime.
        /// </summary>
        private static DateTime ConvertToDateTime(string date)
        {
            return new CalDateTime(date).AsUtc;
        }

        private Uri BuildBaseUri()
        {
            // Only scheme, host and port are used, so the path is empty. A missing port becomes
            // -1, which tells UriBuilder to use the scheme's default, so a request without an
            // explicit port yields a URI with no port shown.
            return new UriBuilder(Request.Scheme, Request.Host.Host, Request.Host.Port ?? -1).Uri;
        }
    }
}
