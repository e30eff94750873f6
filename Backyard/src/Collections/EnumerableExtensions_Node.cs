  /*
   * Builds trees from a flat item list: items whose childKeySelector result is null become roots,
   * and an item is attached under every node whose parentKeySelector value equals its
   * childKeySelector value. Children are lazy Select queries over a lookup, so new Node objects
   * are created each time they are enumerated.
   */
  namespace Backyard.Collections;

  public class Node<T> : IEnumerable<Node<T>>
  {
    public Node(T value, IEnumerable<Node<T>> children)
    {
      Value = value;
      Children = children;
    }

    public T Value { get; }
    public IEnumerable<Node<T>> Children { get; }

    /// <summary>
    /// Enumeration is post-order, with descendants first and the node itself last. A root A with a
    /// single child B yields B, then A.
    /// </summary>
    public IEnumerator<Node<T>> GetEnumerator()
    {
      foreach (var child in Children)
      {
        foreach (var childChild in child)
        {
          yield return childChild;
        }
      }
      yield return this;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public static partial class EnumerableExtensions
  {
    public static Node<T> CreateTree<T, TKey>(this IEnumerable<T> enumerable,
        Func<T, TKey> parentKeySelector,
        Func<T, TKey?> childKeySelector)
    {
      // Single throws unless exactly one item has a null child key.
      return enumerable.CreateForest(parentKeySelector, childKeySelector).Single();
    }

    public static IEnumerable<Node<T>> CreateForest<T, TKey>(this IEnumerable<T> enumerable,
        Func<T, TKey> parentKeySelector,
        Func<T, TKey?> childKeySelector)
    {
      var enumerableArr = enumerable.AsArray();

      var roots = enumerableArr.Where(i => childKeySelector(i) == null);
      var children = enumerableArr
          .Where(i => childKeySelector(i) != null)
          .ToLookup(childKeySelector);

      return CreateForestInternal(roots, parentKeySelector, children!);
    }

    private static IEnumerable<Node<T>> CreateForestInternal<T, TKey>(IEnumerable<T> roots,
        Func<T, TKey> parentKeySelector,
        ILookup<TKey, T> children)
    {
      return roots.Select(i => new Node<T>(i, CreateForestInternal(children[parentKeySelector(i)], parentKeySelector, children)));
    }
  }
