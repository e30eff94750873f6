/*
 * Dependency lifetimes, mapped one-to-one onto ServiceLifetime by DependencyLifestyleExtensions.
 */
using System;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели")]
    public enum DependencyLifestyle
    {
        Singleton = 0,
        Scoped = 1,
        Transient = 2
    }
}
