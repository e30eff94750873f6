/*
 * Holds a service provider that can be built on demand or replaced through the setter.
 */
using System;

namespace Backyard.DI
{
    internal interface ILazyServiceProvider
    {
        public IServiceProvider Value { get; set; }
    }
}
