  namespace Backyard.Collections;

  public static partial class EnumerableExtensions
  {
    /// <summary>
    /// Преобразование enumerable в массив
    /// </summary>
    /// <typeparam name="T">Тип внутренних объектов enumerable</typeparam>
    /// <param name="enumerable">Enumerable объект</param>
    /// <returns>Массив полученный из enumerable</returns>
    public static T[] AsArray<T>(this IEnumerable<T> enumerable)
    {
      return enumerable as T[] ?? enumerable.ToArray();
    }
  }
