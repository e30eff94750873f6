/*
 * Static argument guards, each throwing its own exception type: ArgumentNullException for a null
 * argument, ArgumentException for a null object and NullReferenceException for a null or empty
 * string.
 */
using System;

namespace Backyard.Extentions
{
    /// <summary>
    /// DEPRECATED.
    /// </summary>
    [Obsolete("Стоит использовать статические методы ArgumentNullException и ArgumentException")]
    public static class Requires
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            ArgumentNullException.ThrowIfNull(argumentValue, argumentName);
        }

        public static void ObjectNotNull(object obj, string message)
        {
            if (obj == null)
            {
                throw new ArgumentException(message);
            }
        }

        public static void StringNotNullOrEmpty(string text, string message)
        {
            // An empty string fails the same way as null; whitespace-only text passes.
            if (string.IsNullOrEmpty(text))
            {
                throw new NullReferenceException(message);
            }
        }
    }
}
