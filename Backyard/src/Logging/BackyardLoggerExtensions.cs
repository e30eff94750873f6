/*
 * Builds Backyard's older level API on a single ILogger.Log call that takes a level, a message
 * factory, an exception and format parameters. A level counts as enabled when Log, called with a
 * null message factory, returns true; each write method asks that first and then calls Log again
 * with the real message. Plain strings are wrapped into factories through AsFunc, so every write
 * path reaches the same Log overload. Loggers are created by category name, taken from a type's
 * FullName or from the calling method's declaring type.
 */
using System;
using System.Diagnostics;

namespace Backyard.Logging
{
    [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
    public static partial class BackyardLoggerExtensions
    {
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static bool IsDebugEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            // The probe passes no message, and Log's return value is the answer. ConsoleLogger,
            // for example, writes nothing and returns true when both message and exception are
            // null, so with it every level counts as enabled.
            return logger.Log(LogLevel.Debug, null);
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static bool IsErrorEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            return logger.Log(LogLevel.Error, null);
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static bool IsFatalEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            // Fatal, Info and Warn are Backyard's own level names and go to Log unmapped.
            return logger.Log(LogLevel.Fatal, null);
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static bool IsInfoEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            return logger.Log(LogLevel.Info, null);
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static bool IsTraceEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            return logger.Log(LogLevel.Trace, null);
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static bool IsWarnEnabled(this ILogger logger)
        {
            GuardAgainstNullLogger(logger);
            return logger.Log(LogLevel.Warn, null);
        }

        #region Debug
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Debug(this ILogger logger, Func<string> messageFunc)
        {
            // The enabled probe is one Log call and the write is a second, so a logger sees two
            // Log calls for each message written.
            if (IsDebugEnabled(logger))
            {
                // The factory is passed on unchanged and may be null; no null check is made at
                // this level.
                logger.Log(LogLevel.Debug, messageFunc);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Debug(this ILogger logger, string message)
        {
            if (IsDebugEnabled(logger))
            {
                // AsFunc wraps the string to fit Log's Func<string> parameter; a null or empty
                // message is still passed on, with an explicitly null exception.
                logger.Log(LogLevel.Debug, message.AsFunc(), null);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void DebugFormat(this ILogger logger, string message, params object[] args)
        {
            if (IsDebugEnabled(logger))
            {
                // LogFormat passes args as Log's format parameters; with ConsoleLogger, named
                // placeholders such as {name} are replaced by args in order.
                LogFormat(logger, LogLevel.Debug, message, args);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void DebugException(this ILogger logger, string message, Exception exception)
        {
            if (IsDebugEnabled(logger))
            {
                // A null exception is forwarded as is; this overload differs from the next only in
                // having no format parameters.
                logger.Log(LogLevel.Debug, message.AsFunc(), exception);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void DebugException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (IsDebugEnabled(logger))
            {
                // formatParams travel with the wrapped message so the logger formats it.
                logger.Log(LogLevel.Debug, message.AsFunc(), exception, formatParams);
            }
        }
        #endregion

        #region Error
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Error(this ILogger logger, Func<string> messageFunc)
        {
            // The remaining levels repeat the Debug pattern with their own Backyard LogLevel
            // value.
            if (IsErrorEnabled(logger))
            {
                logger.Log(LogLevel.Error, messageFunc);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Error(this ILogger logger, string message)
        {
            if (IsErrorEnabled(logger))
            {
                logger.Log(LogLevel.Error, message.AsFunc(), null);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void ErrorFormat(this ILogger logger, string message, params object[] args)
        {
            if (IsErrorEnabled(logger))
            {
                // Routed through LogFormat with no exception, as in DebugFormat.
                LogFormat(logger, LogLevel.Error, message, args);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void ErrorException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (IsErrorEnabled(logger))
            {
                // Without extra arguments formatParams is an empty array, which ConsoleLogger
                // treats as no formatting.
                logger.Log(LogLevel.Error, message.AsFunc(), exception, formatParams);
            }
        }
        #endregion        

        #region Fatal
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Fatal(this ILogger logger, Func<string> messageFunc)
        {
            if (IsFatalEnabled(logger))
            {
                // The factory is forwarded unchanged, null included.
                logger.Log(LogLevel.Fatal, messageFunc);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Fatal(this ILogger logger, string message)
        {
            if (IsFatalEnabled(logger))
            {
                logger.Log(LogLevel.Fatal, message.AsFunc(), null);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void FatalFormat(this ILogger logger, string message, params object[] args)
        {
            if (IsFatalEnabled(logger))
            {
                // Routed through LogFormat with the Fatal level.
                LogFormat(logger, LogLevel.Fatal, message, args);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void FatalException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (IsFatalEnabled(logger))
            {
                logger.Log(LogLevel.Fatal, message.AsFunc(), exception, formatParams);
            }
        }
        #endregion

        #region Info
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Info(this ILogger logger, Func<string> messageFunc)
        {
            if (IsInfoEnabled(logger))
            {
                // The factory is forwarded unchanged, null included.
                logger.Log(LogLevel.Info, messageFunc);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Info(this ILogger logger, string message)
        {
            if (IsInfoEnabled(logger))
            {
                logger.Log(LogLevel.Info, message.AsFunc(), null);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void InfoFormat(this ILogger logger, string message, params object[] args)
        {
            if (IsInfoEnabled(logger))
            {
                // Routed through LogFormat with the Info level.
                LogFormat(logger, LogLevel.Info, message, args);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void InfoException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (IsInfoEnabled(logger))
            {
                logger.Log(LogLevel.Info, message.AsFunc(), exception, formatParams);
            }
        }
        #endregion

        #region Trace
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Trace(this ILogger logger, Func<string> messageFunc)
        {
            if (IsTraceEnabled(logger))
            {
                // The factory is forwarded unchanged, null included.
                logger.Log(LogLevel.Trace, messageFunc);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Trace(this ILogger logger, string message)
        {
            if (IsTraceEnabled(logger))
            {
                logger.Log(LogLevel.Trace, message.AsFunc(), null);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void TraceFormat(this ILogger logger, string message, params object[] args)
        {
            if (IsTraceEnabled(logger))
            {
                // Routed through LogFormat with the Trace level.
                LogFormat(logger, LogLevel.Trace, message, args);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void TraceException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (IsTraceEnabled(logger))
            {
                logger.Log(LogLevel.Trace, message.AsFunc(), exception, formatParams);
            }
        }
        #endregion

        #region Warning
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Warn(this ILogger logger, Func<string> messageFunc)
        {
            if (IsWarnEnabled(logger))
            {
                // The factory is forwarded unchanged, null included.
                logger.Log(LogLevel.Warn, messageFunc);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void Warn(this ILogger logger, string message)
        {
            if (IsWarnEnabled(logger))
            {
                logger.Log(LogLevel.Warn, message.AsFunc(), null);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void WarnFormat(this ILogger logger, string message, params object[] args)
        {
            if (IsWarnEnabled(logger))
            {
                // Routed through LogFormat with the Warn level.
                LogFormat(logger, LogLevel.Warn, message, args);
            }
        }

        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static void WarnException(this ILogger logger, string message, Exception exception, params object[] formatParams)
        {
            if (IsWarnEnabled(logger))
            {
                // The exception, null or not, is forwarded along with the wrapped message and its
                // parameters.
                logger.Log(LogLevel.Warn, message.AsFunc(), exception, formatParams);
            }
        }
        #endregion

        /// <summary>
        /// Создает регистратор для заданного типа
        /// </summary>
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static ILogger CreateLogger(this ILoggerFactory factory, Type type)
        {
            // The category is the full name including namespace; a null type throws
            // NullReferenceException before the factory is reached.
            return factory.CreateLogger(type.FullName);
        }

        /// <summary>
        /// Создает регистратор для полного имени типа T переданного вызову метода
        /// </summary>
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static ILogger CreateLogger<T>(this ILoggerFactory factory) where T : class
        {
            // The class constraint limits T to reference types; the category is built from
            // typeof(T).FullName, just as in the Type overload.
            return factory.CreateLogger(typeof(T).FullName);
        }

        /// <summary>
        /// Вернуть регистратор для вызывающего класса
        /// </summary>
        [Obsolete("Собственные абстракции логирования устарели, используйте ILogger от Microsoft")]
        public static ILogger CreateCurrentClassLogger(this ILoggerFactory factory)
        {
            // Frame 1 skips this method and lands on its caller; false skips reading file and line
            // information.
            var frame = new StackFrame(1, false);

            // Calls the Type overload above, so the category becomes the full name of the caller's
            // declaring type.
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

        /// <summary>
        /// Sends format calls through the same Log overload with a null exception; args become the
        /// format parameters.
        /// </summary>
        private static void LogFormat(this ILogger logger, LogLevel logLevel, string message, params object[] args)
        {
            logger.Log(logLevel, message.AsFunc(), null, args);
        }

        /// <summary>
        /// Identity helper; the closure built by AsFunc calls it to hand back the captured value.
        /// </summary>
        private static T Return<T>(this T value)
        {
            return value;
        }

        /// <summary>
        /// Captures the value in a lambda so a plain string fits a Func&lt;string&gt; parameter;
        /// the captured value is returned on every call, e.g. "a".AsFunc()() returns "a".
        /// </summary>
        private static Func<T> AsFunc<T>(this T value)
        {
            return () => value.Return();
        }
    }
}
