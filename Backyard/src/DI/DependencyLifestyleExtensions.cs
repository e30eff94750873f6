/*
 * Converts between the lifestyle enum and ServiceLifetime in both directions. Members are paired
 * by name in explicit switches, so the numeric values play no part. For example,
 * DependencyLifestyle.Scoped maps to ServiceLifetime.Scoped, and back again. Any value outside the
 * three known members throws instead of getting a default.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.DI
{
    internal static class DependencyLifestyleExtensions
    {
        public static ServiceLifetime ToAspNetCoreLifetime(this DependencyLifestyle lifestyle)
        {
            switch (lifestyle)
            {
                case DependencyLifestyle.Singleton:
                    return ServiceLifetime.Singleton;
                case DependencyLifestyle.Scoped:
                    return ServiceLifetime.Scoped;
                case DependencyLifestyle.Transient:
                    return ServiceLifetime.Transient;
                // Reached for any value that is not a declared member, such as a cast integer 5;
                // it throws IndexOutOfRangeException.
                default:
                    throw new IndexOutOfRangeException("Неизвестное время жизни зависимости");
            }
        }

        public static DependencyLifestyle ToBackyardLifestyle(this ServiceLifetime lifetime)
        {
            switch (lifetime)
            {
                case ServiceLifetime.Singleton:
                    return DependencyLifestyle.Singleton;
                case ServiceLifetime.Scoped:
                    return DependencyLifestyle.Scoped;
                case ServiceLifetime.Transient:
                    return DependencyLifestyle.Transient;
                // Same rule for an undeclared ServiceLifetime value.
                default:
                    throw new IndexOutOfRangeException("Неизвестное время жизни зависимости");
            }
        }
    }
}
