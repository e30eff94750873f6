using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Formatters;

namespace CalDAV;

public class WebDavInputFormatter : TextInputFormatter
{
    // инициализация поддерживаемых кодировок: UTF-8 и Unicode, и типа данных: text/calendar
    public WebDavInputFormatter()
    {
        SupportedEncodings.Add(Encoding.UTF8);
        SupportedEncodings.Add(Encoding.Unicode);
        SupportedMediaTypes.Add("text/calendar");
    }

    // Читает сообщение и возвращает содержимое в InputFormatterResult.SuccessAsync без доп. обработки
    public override async Task<InputFormatterResult> ReadRequestBodyAsync(
        InputFormatterContext context, Encoding encoding)
    {
        string content;
        // ReSharper disable once UsingStatementResourceInitialization
        using (var streamReader = context.ReaderFactory(context.HttpContext.Request.Body, encoding))
        {
            content = await streamReader.ReadToEndAsync();
        }

        return await InputFormatterResult.SuccessAsync(content);
    }
}
