/*
 * Guards controller actions with a Basic-style credential check: the Authorization header value,
 * with the "Basic " text removed, must equal the Base64 of the configured "UserName:UserPassword".
 * A missing header, empty value or mismatch sets a 403 Forbidden result and logs a warning, and
 * the action does not run.
 */
using System.Data;
using System.Text;
using Backyard.Logging;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Primitives;

namespace CalDAV.Authorization;

public class AuthorizationByApiTokenAttribute : ActionFilterAttribute
{
    private const string ApplicationAuthHeader = "Authorization";

    private const string AuthPrefix = "Basic ";

    public override async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        var logger = context.HttpContext.RequestServices.GetService<ILogger<AuthorizationByApiTokenAttribute>>();
        // The header is checked before the configuration lookup, so a request without it gets 403
        // even when no configuration is registered.
        if (!context.HttpContext.Request.Headers.TryGetValue(ApplicationAuthHeader, out StringValues clientApiKey))
        {
            logger!.Warn("Header 'Authorization' not found");
            context.Result = new StatusCodeResult(StatusCodes.Status403Forbidden);
            return;
        }

        if (!(context.HttpContext.RequestServices.GetService(typeof(ICalDavConfiguration)) is ICalDavConfiguration configuration))
        {
            throw new InvalidConstraintException("IExecutionContext not registered");
        }

        // Replace removes every occurrence of "Basic ", not only a leading one, and the comparison
        // below is ordinal and case-sensitive.
        var clientBaseToken = clientApiKey.ToString().Replace(AuthPrefix, string.Empty);
        var serverBaseToken = ToBase64String(configuration);
        if (string.IsNullOrEmpty(clientApiKey) || clientBaseToken != serverBaseToken)
        {
            logger!.Warn("apiKey is not valid");
            context.Result = new StatusCodeResult(StatusCodes.Status403Forbidden);
            return;
        }

        // The base implementation calls next, so the action runs only after both checks pass.
        await base.OnActionExecutionAsync(context, next);
    }

    private static string ToBase64String(ICalDavConfiguration configuration)
    {
        // For user "a" and password "b" this encodes the ASCII bytes of "a:b" to "YTpi", so the
        // header must read "Basic YTpi".
        var bytes = Encoding.ASCII.GetBytes(configuration.UserName + ":" + configuration.UserPassword);
        return Convert.ToBase64String(bytes);
    }
}
