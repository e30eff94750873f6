namespace Backyard.Modules;

/// <summary>
/// Атрибут для указания зависимостей для модуля Backyard.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class DependsOnAttribute : Attribute
{
    /// <summary>
    /// Типы зависимых модулей.
    /// </summary>
    public Type[] DependedModuleTypes { get; private set; }

    /// <summary>
    /// Создает экземпляр атрибута.
    /// </summary>
    /// <param name="dependedModuleTypes">Типы зависимых модулей.</param>
    public DependsOnAttribute(params Type[] dependedModuleTypes)
    {
        DependedModuleTypes = dependedModuleTypes;
    }
}
