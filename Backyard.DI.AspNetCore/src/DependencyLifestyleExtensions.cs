/*
 * Maps lifetimes both ways between DependencyLifestyle and ServiceLifetime, one to one for
 * Singleton, Scoped and Transient. Any other value, such as an undefined integer cast to either
 * enum, throws IndexOutOfRangeException.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.DI.AspNetCore
{
	internal static class DependencyLifestyleExtensions
	{
		public static ServiceLifetime ToAspNetCoreLifetime(this DependencyLifestyle lifestyle)
		{
			return lifestyle switch
			{
				DependencyLifestyle.Singleton => ServiceLifetime.Singleton, 
				DependencyLifestyle.Scoped => ServiceLifetime.Scoped, 
				DependencyLifestyle.Transient => ServiceLifetime.Transient, 
				_ => throw new IndexOutOfRangeException("Неизвестное время жизни зависимости"), 
			};
		}

		public static DependencyLifestyle ToBackyardLifestyle(this ServiceLifetime lifetime)
		{
			return lifetime switch
			{
				ServiceLifetime.Singleton => DependencyLifestyle.Singleton, 
				ServiceLifetime.Scoped => DependencyLifestyle.Scoped, 
				ServiceLifetime.Transient => DependencyLifestyle.Transient, 
				_ => throw new IndexOutOfRangeException("Неизвестное время жизни зависимости"), 
			};
		}
	}
}
