using Microsoft.AspNetCore.Http;

namespace CalDAV.Extensions;

// Сервис по расширению httpContext
public static class HttpContextExtension
{
    // Имя заголовка, по которому сервис получает Take из запроса
    private const string TalkCalDavTakeHeader = "X-CalDav-Take";

    // Метод получения из http запроса тейка, по указанному в запросе имени заанных параметров
    public static int? GetTakeFromHeader(this HttpContext httpContext)
    {
        return httpContext.Request.Headers.TryGetValue(TalkCalDavTakeHeader, out var value)
               && int.TryParse(value, out var convertedValue)
            ? convertedValue
            : null;
    }
}
