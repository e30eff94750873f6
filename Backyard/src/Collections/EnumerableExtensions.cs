  /*
   * Adds left, right and full outer joins over in-memory sequences, each pairing elements whose
   * selected keys are equal and passing default for a missing partner. LeftJoin and RightJoin
   * build on GroupJoin and DefaultIfEmpty and stay deferred. FullJoin is an iterator that buffers
   * both inputs into lookups on first enumeration.
   */
  using System.Runtime.CompilerServices;

  namespace Backyard.Collections;

  public static partial class EnumerableExtensions
  {
    /// <summary>
    /// Аналог IEnumerable.Join для LEFT JOIN
    /// </summary>
    [Obsolete("Стоит использовать аналогичный метод из System.Linq после обновления на .net10. Будет убрано в v4")]

    public static IEnumerable<TResult> LeftJoin<TOuter, TInner, TKey, TResult>(
        this IEnumerable<TOuter> outer,
        IEnumerable<TInner> inner,
        Func<TOuter, TKey> outerKeySelector,
        Func<TInner, TKey> innerKeySelector,
        Func<TOuter, TInner, TResult> resultSelector)
    {
      // GroupJoin keeps every outer element with its possibly empty match group. DefaultIfEmpty
      // turns an empty group into one default, so an unmatched outer still yields one row: an
      // outer with key 3 and no inner gives resultSelector(o3, default).
      return outer.GroupJoin(inner,
          outerKeySelector,
          innerKeySelector,
          (o, i) => new { Outer = o, Inners = i.DefaultIfEmpty() })
          .SelectMany(
              x => x.Inners,
              (x, i) => resultSelector(x.Outer, i));
    }

    /// <summary>
    /// Аналог IEnumerable.Join для RIGHT JOIN
    /// </summary>
    [Obsolete("Стоит использовать аналогичный метод из System.Linq после обновления на .net10. Будет убрано в v4")]

    public static IEnumerable<TResult> RightJoin<TOuter, TInner, TKey, TResult>(
        this IEnumerable<TOuter> outer,
        IEnumerable<TInner> inner,
        Func<TOuter, TKey> outerKeySelector,
        Func<TInner, TKey> innerKeySelector,
        Func<TOuter, TInner, TResult> resultSelector)
    {
      // This mirrors LeftJoin with inner driving the grouping, so every inner appears at least
      // once. The selector is still called in (outer, inner) order.
      return inner.GroupJoin(outer,
          innerKeySelector,
          outerKeySelector,
          (i, o) => new { Inner = i, Outers = o.DefaultIfEmpty() })
          .SelectMany(
              x => x.Outers,
              (x, o) => resultSelector(o, x.Inner));
    }

    /// <summary>
    /// Аналог IEnumerable.Join для FULL JOIN
    /// </summary>
    public static IEnumerable<TResult> FullJoin<TOuter, TInner, TKey, TResult>(
        this IEnumerable<TOuter> outer,
        IEnumerable<TInner> inner,
        Func<TOuter, TKey> outerKeySelector,
        Func<TInner, TKey> innerKeySelector,
        Func<TOuter, TInner, TResult> resultSelector)
    {
      // Indexing a lookup with an absent key returns an empty sequence rather than throwing, which
      // the loops below rely on.
      var outerLookup = outer.ToLookup(outerKeySelector);
      var innerLookup = inner.ToLookup(innerKeySelector);

      foreach (var outerGrouping in outerLookup)
      {
        // The pairing is a cross product within a key. Two outers and three inners sharing a key
        // give six results.
        foreach (var innerItem in innerLookup[outerGrouping.Key].DefaultIfEmpty())
        {
          foreach (var r in outerGrouping)
          {
            yield return resultSelector(r, innerItem);
          }
        }
      }
      // This second pass emits only inner groups whose key never occurred in outer, since matched
      // keys were already emitted above.
      foreach (var innerGrouping in innerLookup)
      {
        if (outerLookup.Contains(innerGrouping.Key))
          continue;

        foreach (var r in innerGrouping)
        {
          yield return resultSelector(default, r);
        }
      }
    }
  }
