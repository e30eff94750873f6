/*
 * Generic module base that adds only IModule<TConfig>, for a config class with a public
 * parameterless constructor.
 */
using System; 
using Backyard.Logging; 

namespace Backyard.Modules
{ 
    [Obsolete] 
    public abstract class Module<TConfig> : Module, IModule<TConfig> where TConfig : class, new()
    {
    }
}
