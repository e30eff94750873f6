  using System.Runtime.CompilerServices;

  namespace Backyard.Collections;

  public enum CompareResult
  {
    /// <summary>
    /// Добавился
    /// </summary>
    Created,
    /// <summary>
    /// Обновился
    /// </summary>
    Updated,
    /// <summary>
    /// Удалился
    /// </summary>
    Deleted
  }

  /// <summary>
  /// Методы-расширения для сравнения IEnumerable
  /// </summary>
  public static partial class EnumerableExtensions
  {
    /// <summary>
    /// Сравнивает два IEnumerable
    /// </summary>
    /// <typeparam name="TSrc">Тип исходного IEnumerable</typeparam>
    /// <typeparam name="TDst">Тип принимающего IEnumerable</typeparam>
    /// <typeparam name="TKey">Тип ключа объектов</typeparam>
    /// <param name="src">Исходная коллекция</param>
    /// <param name="dst">Целевая коллекция</param>
    /// <param name="srcKeySelector">Выбор ключа для исходной коллекции</param>
    /// <param name="dstKeySelector">Выбор ключа для целевой коллекции</param>
    /// <returns>Кортежи[CompareResult, SrcObject?, DstObject?]</returns>
    public static IEnumerable<(CompareResult, TSrc?, TDst?)> Compare<TSrc, TDst, TKey>(this IEnumerable<TSrc> src, IEnumerable<TDst> dst, Func<TSrc, TKey> srcKeySelector, Func<TDst, TKey> dstKeySelector)
        where TKey : notnull
    {
      var dstDict = dst.ToDictionary(dstKeySelector);
      var srcKeySet = new HashSet<TKey>();

      foreach (var obj in src)
      {
        var key = srcKeySelector(obj);
        srcKeySet.Add(key);
        if (dstDict.TryGetValue(key, out var dstObj))
        {
          yield return (CompareResult.Updated, obj, dstObj);
        }
        else
        {
          yield return (CompareResult.Created, obj, default);
        }
      }
      foreach (var deletedObject in dstDict.Where(e => !srcKeySet.Contains(e.Key)))
      {
        yield return (CompareResult.Deleted, default, deletedObject.Value);
      }
    }
  }
