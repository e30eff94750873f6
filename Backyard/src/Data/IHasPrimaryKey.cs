  namespace Backyard.Data;

  /// <summary>
  /// Сущность с первичным ключом
  /// </summary>
  public interface IHasPrimaryKey<out TKey>
  {
    TKey Id { get; }
  }
