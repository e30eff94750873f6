/*
 * Declares a source-generated Debug log message on ILogger, called as
 * logger.DependencyValidationCompleted() after dependency validation finishes.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace Backyard;

/// <summary>
/// Определения сообщений логгера для модулей.
/// </summary>
[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated")]
[SuppressMessage("ReSharper", "UnusedType.Global", Justification = "Generated")]
internal static partial class ModuleLoggerMessageDefinitions
{
    /// <summary>
    /// It appears only when the logger's minimum level allows Debug.
    /// </summary>
    [LoggerMessage(LogLevel.Debug, "Валидация контейнера зависимостей выполнена")]
    public static partial void DependencyValidationCompleted(this ILogger logger);
}
