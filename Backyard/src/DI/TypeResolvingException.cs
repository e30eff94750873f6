/*
 * Reports that a type could not be resolved from the container; the message names the type, and
 * the cause is kept if one is given.
 */
using System;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели")]
    public class TypeResolvingException : Exception
    {
        public TypeResolvingException(Type type, Exception e) :
            base($"Не удалось найти тип \"{type}\" в DI контейнере.", e)
        {
        }

        /// <summary>
        /// Passes a null inner exception.
        /// </summary>
        public TypeResolvingException(Type type) : this(type, null)
        {
        }
    }
}
