  /*
   * Orders items so that every dependency precedes its dependents, using a depth-first search.
   */
  namespace Backyard.Collections;

  internal static class ListExtensions
  {
    public static List<T> SortByDependencies<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> getDependencies)
    {
      var sorted = new List<T>();
      var visited = new Dictionary<T, bool>();

      foreach (var item in source)
      {
        SortByDependenciesVisit(item, getDependencies, sorted, visited);
      }

      return sorted;
    }

    private static void SortByDependenciesVisit<T>(T item, Func<T, IEnumerable<T>> getDependencies, List<T> sorted, Dictionary<T, bool> visited)
    {
      // A true entry marks an item still on the current path, so meeting it again means a cycle. A
      // false entry means the item is finished and is skipped, so duplicates are added once.
      if (visited.TryGetValue(item, out var inProgress))
      {
        if (inProgress)
          throw new ArgumentException("Cyclic dependency found! Item: " + item);
      }
      else
      {
        visited[item] = true;

        var dependencies = getDependencies(item);
        // Dependencies absent from source are also added to the result, and a null result counts
        // as none.
        if (dependencies != null)
        {
          foreach (var dependency in dependencies)
          {
            SortByDependenciesVisit(dependency, getDependencies, sorted, visited);
          }
        }

        visited[item] = false;
        sorted.Add(item);
      }
    }
  }
