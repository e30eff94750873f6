/*
 * Gives Microsoft's ILogger the older level API: Debug, Info, Warn, Error, Fatal and Trace, each
 * with Format and Exception variants. Each level check maps to a Microsoft LogLevel, with Fatal
 * mapped to Critical, Info to Information and Warn to Warning. Each write method first asks its
 * level check, then drops the call when the message factory is null, the message is null or empty,
 * or, for Exception variants, the exception is null. A null logger throws ArgumentNullException
 * through the shared guard. CreateCurrentClassLogger names a logger after the calling method's
 * declaring type by reading the stack.
 */
using System;
using System.Diagnostics;

namespace Backyard.Logging.BackwardCompatibility
{
    using Microsoft.Extensions.Logging;
    using ILogger = Microsoft.Extensions.Logging.ILogger;

    /// <summary>
    /// The ILogger alias in the usings is resolved ahead of the ILogger in the enclosing
    /// Backyard.Logging namespace, so every method here extends
    /// Microsoft.Extensions.Logging.ILogger.
    /// </summary>
    [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
    public static class MicrosoftLoggerExtensions
    {
        #region ILog

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static bool IsDebugEnabled(this ILogger logger)
        {
            // Each level check runs the null guard first, and every write method starts with a
            // level check, so a null logger throws ArgumentNullException from all of them.
            GuardAgainstNullLogger(logger);
            return logger.IsEnabled(LogLevel.Debug);
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static bool IsErrorEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            return logger.IsEnabled(LogLevel.Error);
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static bool IsFatalEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            // Fatal has no Microsoft level of that name and is mapped to Critical.
            return logger.IsEnabled(LogLevel.Critical);
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static bool IsInfoEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            // Info is mapped to Microsoft's Information level.
            return logger.IsEnabled(LogLevel.Information);
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static bool IsTraceEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            // Trace maps directly to Microsoft's Trace level.
            return logger.IsEnabled(LogLevel.Trace);
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static bool IsWarnEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            // Warn is mapped to Microsoft's Warning level.
            return logger.IsEnabled(LogLevel.Warning);
        }

        #region Debug

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Debug(this ILogger logger, Func<string> messageFunc)
        {
            // The level is checked before the null test, so a null logger still throws, and the
            // factory runs only when Debug is enabled; a null factory logs nothing.
            if (logger.IsDebugEnabled() && messageFunc != null)
            {
                logger.LogDebug(messageFunc());
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Debug(this ILogger logger, string message)
        {
            // A null or empty message is dropped silently instead of reaching LogDebug.
            if (logger.IsDebugEnabled() && string.IsNullOrEmpty(message) == false)
            {
                logger.LogDebug(message);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void DebugFormat(this ILogger logger, string message, params object[] args)
        {
            // The message goes to LogDebug as a message template whose placeholders are filled
            // from args by position, e.g. "User {Id} saved" with args {42} logs "User 42 saved".
            if (logger.IsDebugEnabled() && string.IsNullOrEmpty(message) == false)
            {
                logger.LogDebug(message, args);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void DebugException(this ILogger logger, string message, Exception exception)
        {
            // Requires both a non-empty message and a non-null exception; without an exception
            // nothing is logged, not even the message.
            if (logger.IsDebugEnabled() && string.IsNullOrEmpty(message) == false && exception != null)
            {
                logger.LogDebug(exception, message);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void DebugException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (logger.IsDebugEnabled() && string.IsNullOrEmpty(message) == false && exception != null)
            {
                // Same checks as the overload above; formatParams fill the template placeholders.
                logger.LogDebug(exception, message, formatParams);
            }
        }

        #endregion

        #region Error

        /// <summary>
        /// The Error group follows the Debug pattern: level check first, then null or empty input
        /// is skipped.
        /// </summary>
        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Error(this ILogger logger, Func<string> messageFunc)
        {
            if (logger.IsErrorEnabled() && messageFunc != null)
            {
                logger.LogError(messageFunc());
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Error(this ILogger logger, string message)
        {
            // An empty message is skipped here as in Debug.
            if (logger.IsErrorEnabled() && string.IsNullOrEmpty(message) == false)
            {
                logger.LogError(message);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void ErrorFormat(this ILogger logger, string message, params object[] args)
        {
            if (logger.IsErrorEnabled() && string.IsNullOrEmpty(message) == false)
            {
                logger.LogError(message, args);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void ErrorException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            // With no extra arguments formatParams is an empty array, so this overload also serves
            // plain message-and-exception calls; Debug has a separate overload for that case.
            if (logger.IsErrorEnabled() && string.IsNullOrEmpty(message) == false && exception != null)
            {
                logger.LogError(exception, message, formatParams);
            }
        }

        #endregion

        #region Fatal

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Fatal(this ILogger logger, Func<string> messageFunc)
        {
            if (logger.IsFatalEnabled() && messageFunc != null)
            {
                // Fatal writes go through LogCritical, matching the Critical level checked just
                // before.
                logger.LogCritical(messageFunc());
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Fatal(this ILogger logger, string message)
        {
            // Null or empty messages are skipped before LogCritical is reached.
            if (logger.IsFatalEnabled() && string.IsNullOrEmpty(message) == false)
            {
                logger.LogCritical(message);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void FatalFormat(this ILogger logger, string message, params object[] args)
        {
            if (logger.IsFatalEnabled() && string.IsNullOrEmpty(message) == false)
            {
                // Placeholders in the template are filled from args as in DebugFormat.
                logger.LogCritical(message, args);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void FatalException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (logger.IsFatalEnabled() && string.IsNullOrEmpty(message) == false && exception != null)
            {
                logger.LogCritical(exception, message, formatParams);
            }
        }

        #endregion

        #region Info

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Info(this ILogger logger, Func<string> messageFunc)
        {
            if (logger.IsInfoEnabled() && messageFunc != null)
            {
                // Info writes go through LogInformation; the factory runs only after the check
                // passes.
                logger.LogInformation(messageFunc());
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Info(this ILogger logger, string message)
        {
            if (logger.IsInfoEnabled() && string.IsNullOrEmpty(message) == false)
            {
                // Null or empty messages are skipped before LogInformation is reached.
                logger.LogInformation(message);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void InfoFormat(this ILogger logger, string message, params object[] args)
        {
            if (logger.IsInfoEnabled() && string.IsNullOrEmpty(message) == false)
            {
                logger.LogInformation(message, args);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void InfoException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (logger.IsInfoEnabled() && string.IsNullOrEmpty(message) == false && exception != null)
            {
                logger.LogInformation(exception, message, formatParams);
            }
        }

        #endregion

        #region Trace

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Trace(this ILogger logger, Func<string> messageFunc)
        {
            if (logger.IsTraceEnabled() && messageFunc != null)
            {
                // Trace writes go through LogTrace; while Trace is disabled the factory is never
                // invoked.
                logger.LogTrace(messageFunc());
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Trace(this ILogger logger, string message)
        {
            if (logger.IsTraceEnabled() && string.IsNullOrEmpty(message) == false)
            {
                // Null or empty messages are skipped before LogTrace is reached.
                logger.LogTrace(message);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void TraceFormat(this ILogger logger, string message, params object[] args)
        {
            if (logger.IsTraceEnabled() && string.IsNullOrEmpty(message) == false)
            {
                logger.LogTrace(message, args);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void TraceException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (logger.IsTraceEnabled() && string.IsNullOrEmpty(message) == false && exception != null)
            {
                logger.LogTrace(exception, message, formatParams);
            }
        }

        #endregion

        #region Warning

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Warn(this ILogger logger, Func<string> messageFunc)
        {
            if (logger.IsWarnEnabled() && messageFunc != null)
            {
                // Warn writes go through LogWarning.
                logger.LogWarning(messageFunc());
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void Warn(this ILogger logger, string message)
        {
            if (logger.IsWarnEnabled() && string.IsNullOrEmpty(message) == false)
            {
                // Null or empty messages are skipped before LogWarning is reached.
                logger.LogWarning(message);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void WarnFormat(this ILogger logger, string message, params object[] args)
        {
            if (logger.IsWarnEnabled() && string.IsNullOrEmpty(message) == false)
            {
                logger.LogWarning(message, args);
            }
        }

        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static void WarnException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (logger.IsWarnEnabled() && string.IsNullOrEmpty(message) == false && exception != null)
            {
                // The exception comes first in Microsoft's overload, followed by the template and
                // its arguments.
                logger.LogWarning(exception, message, formatParams);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Вернуть логгер для вызывающего класса - только для обратной совместимости
        /// </summary>
        [Obsolete("Методы обратной совместимости для упрощения перехода на Microsoft.ILogger. Будут удалены в Backyard 3.0")]
        public static ILogger CreateCurrentClassLogger(this ILoggerFactory factory)
        {
            // Frame 1 skips this method and lands on its caller; false skips reading file and line
            // information.
            var frame = new StackFrame(1, false);
            // Microsoft's CreateLogger(Type) builds the category from the declaring type of that
            // calling method.
            return factory.CreateLogger(frame.GetMethod().DeclaringType);
        }

        /// <summary>
        /// Shared by the six level checks; the write methods reach it only through them.
        /// </summary>
        private static void GuardAgainstNullLogger(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
        }
    }
}
