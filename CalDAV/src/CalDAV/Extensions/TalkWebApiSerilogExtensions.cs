/*
 * Adds Serilog's per-request logging middleware with a custom message template and extra host,
 * scheme, client IP and user agent properties.
 */
using Microsoft.AspNetCore.Builder;
using Serilog;
using Serilog.AspNetCore;
using Serilog.Events;

namespace CalDAV.Extensions;

public static class TalkWebApiSerilogExtensions
{
    public static IApplicationBuilder UseTalkWebApiSerilogRequestLogging(this IApplicationBuilder builder)
    {
        builder.UseSerilogRequestLogging(options =>
            {
                //Описано логирование запросов
                options.MessageTemplate =
                    "Входящий HTTP запрос {RequestMethod} {RequestScheme} {RequestHost} {RequestPath} => {StatusCode} обработан за {Elapsed} мс, пришёл с {ClientIp} {UserAgent}";
                // Every request is logged at Information level, whatever its status code or
                // exception.
                options.GetLevel = (_, _, _) => LogEventLevel.Information;
                // The middleware supplies RequestMethod, RequestPath, StatusCode and Elapsed. The
                // other properties in the template must be set here or they are left unfilled in
                // the message.
                options.EnrichDiagnosticContext = (diagnosticContext, httpContext) =>
                {
                    diagnosticContext.Set("RequestHost", httpContext.Request.Host.Value);
                    diagnosticContext.Set("RequestScheme", httpContext.Request.Scheme);
                    diagnosticContext.Set("ClientIp", httpContext.Request.HttpContext.Connection.RemoteIpAddress);
                    diagnosticContext.Set("UserAgent", httpContext.Request.Headers.UserAgent);
                };
            }
        );
        return builder;
    }
}
