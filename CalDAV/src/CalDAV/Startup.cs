using System.Text;
using CalDAV.Extensions;
using CalDAVAdapter.Handlers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Extensions.DependencyInjection;

namespace CalDAV;

public class Startup
{
    public void ConfigureServices(IServiceCollection services)
    {
        services.AddHttpClient()
            .AddMemoryCache()
            .AddControllers(options =>
            {
                options.MaxValidationDepth = 9999;
                options.Filters.Add<CalDavApiExceptionHandler>();
                // удаляем стандартную реализацию по обработке входных данных
                options.InputFormatters.Clear();
                /*
                 Добавлен дополнительный InputFormatter для обработки запросов от Outlook.
                 Outlook использует в заголовках запросов content-type="text/calendar",
                 что является невалидным для системы, .net ругается и не обрабатывает запросы.
                 Что бы обработать запрос используется новая реализация обработки запросов.
                 Обработанный ответ добавляется как ответ, без объекта или его модели.
                 */
                var xmlSerializerInputFormatter = new XmlSerializerInputFormatter(options)
                {
                    SupportedEncodings = {Encoding.UTF8, Encoding.Unicode}
                };
                options.InputFormatters.Add(xmlSerializerInputFormatter);
                options.InputFormatters.Add(new WebDavInputFormatter());
                options.OutputFormatters.Add(new XmlSerializerOutputFormatter());
            });
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        app.UseRouting()
            .UseTalkWebApiSerilogRequestLogging()
            .UseEndpoints(config => { config.MapControllers(); });
    }
}
