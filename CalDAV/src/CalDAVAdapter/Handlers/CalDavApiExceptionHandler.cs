/*
 * Turns known calendar and access exceptions thrown by controller actions into an error object
 * result with a mapped HTTP status, and logs them as warnings. Other exceptions are left unhandled
 * for the rest of the pipeline.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Backyard.Logging;
using Calendars.Exception;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace CalDAVAdapter.Handlers;

public class CalDavApiExceptionHandler : IActionFilter
{
    private readonly IWebHostEnvironment _hostEnvironment;
    private readonly ILogger<CalDavApiExceptionHandler> _logger;

    public CalDavApiExceptionHandler(IWebHostEnvironment hostEnvironment, ILogger<CalDavApiExceptionHandler> logger)
    {
        _hostEnvironment = hostEnvironment;
        _logger = logger;
    }

    public int Order => int.MaxValue - 10;

    public void OnActionExecuting(ActionExecutingContext context)
    {
    }

    public void OnActionExecuted(ActionExecutedContext context)
    {
        if (context.Exception == null)
        {
            return;
        }
        // Lookup is by exact runtime type, so a subclass of a mapped exception that is not itself
        // listed is not handled here.
        if (!ExceptionTypeToErrorMapping.TryGetValue(context.Exception.GetType(), out Mapping mapping))
        {
            return;
        }
        var error = new Error(context.Exception, mapping, _hostEnvironment.IsDevelopment());
        context.Result = new ObjectResult(error)
        {
            StatusCode = (int?)mapping.Code
        };
        _logger.WarnException("Business logic error {mappingCode} in {path} - {errorMessage}", context.Exception, (int)mapping.Code,
            context.HttpContext.Request.Path.ToString(), error.ErrorMessage);
        // Marking the exception handled stops it from propagating, so the ObjectResult set above
        // becomes the response.
        context.ExceptionHandled = true;
    }

    /// <summary>
    /// Message defaults to null and no entry sets it, so ErrorMessage stays null in every response
    /// built from this table.
    /// </summary>
    private record Mapping(HttpStatusCode Code, string? Message = null);

    private static readonly Dictionary<Type, Mapping> ExceptionTypeToErrorMapping = new()
    {
        [typeof(UnauthorizedAccessException)] = new Mapping(HttpStatusCode.Forbidden),
        [typeof(CalendarBadRequestException)] = new Mapping(HttpStatusCode.BadRequest),
        [typeof(CalendarCommunicationException)] = new Mapping(HttpStatusCode.BadRequest),
        [typeof(CalendarException)] = new Mapping(HttpStatusCode.BadRequest),
        [typeof(CalendarImpersonateException)] = new Mapping(HttpStatusCode.Forbidden),
        [typeof(CalendarItemNotFoundException)] = new Mapping(HttpStatusCode.NotFound),
        [typeof(CalendarServerForbiddenException)] = new Mapping(HttpStatusCode.Forbidden),
    };

    private class Error
    {
        internal Error(Exception exception, Mapping mapping, bool includeDetails)
        {
            Type = mapping.Code.ToString();
            var subType = exception.GetType().Name;
            // Strips the trailing word Exception from the type name. For example,
            // CalendarItemNotFoundException has 29 characters; removing the last 9 gives
            // CalendarItemNotFound. Every mapped type name ends in Exception.
            SubType = subType[..(subType.Length - nameof(Exception).Length)];
            ErrorMessage = mapping.Message;
            if (includeDetails)
            {
                // The full exception text, with its stack trace, is included only in the
                // Development environment.
                Details = exception.ToString();
            }
        }

        public string Type { get; }
        public string? SubType { get; }
        public string? ErrorMessage { get; }
        public string? Details { get; }
    }
}
