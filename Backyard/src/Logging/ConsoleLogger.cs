/*
 * Writes log entries to standard output: a timestamped line with level and category, then the
 * indented message and the exception text. Named placeholders such as {id} are turned into
 * positional ones before string.Format is applied. The generic subclass only fixes the category to
 * the type's full name.
 */
using System;
using System.Text.RegularExpressions;

namespace Backyard.Logging
{
    internal class ConsoleLogger<T> : ConsoleLogger, ILogger<T> where T : class
    {
        public ConsoleLogger() : base(typeof(T).FullName)
        {
            
        }
    }
    
    internal class ConsoleLogger : ILogger
    {
        private static readonly Regex NamedFormatTokensRegex = new Regex(@"\{[^}]*\}", RegexOptions.Compiled);
        
        private readonly string _logContext;

        public ConsoleLogger(string logContext)
        {
            _logContext = logContext;
        }
        
        public bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
        {
            if (messageFunc == null && exception == null)
            {
                // With neither message nor exception nothing is written, yet true is still
                // returned; the extension level checks read this as enabled.
                return true;
            }
            var message = GetFormattedString(messageFunc, formatParameters);
            Console.WriteLine($"[{DateTime.Now}] {logLevel}: {_logContext}\n\t{message}\n{exception}");
            return true;
        }
        
        private static string GetFormattedString(Func<string> messageFunc, params object[] formatParameters)
        {
            if (messageFunc == null)
            {
                return string.Empty;
            }
            var message = messageFunc();

            if (formatParameters == null || formatParameters.Length == 0)
            {
                return message;
            }

            var namedFormatTokensMatch = NamedFormatTokensRegex.Matches(message);
            if (namedFormatTokensMatch.Count <= 0)
            {
                return message;
            }
            // Tokens are numbered in order of appearance, e.g. "{user} did {act}" becomes "{0} did
            // {1}"; Replace swaps every copy, so a repeated name keeps the index of its first
            // occurrence.
            for (var i = 0; i < namedFormatTokensMatch.Count; i++)
            {
                message = message.Replace(namedFormatTokensMatch[i].Value, $"{{{i}}}");
            }

            // string.Format throws FormatException when an index reaches past the supplied
            // parameters, e.g. "{a} {b}" with one argument.
            return string.Format(message, formatParameters);
        }
    }
}
