/*
 * Equality comparer that compares elements by a selected key, using the key's own Equals and
 * GetHashCode.
 */
using System.Diagnostics.CodeAnalysis;

namespace Backyard.Extentions;

[ExcludeFromCodeCoverage]
[Obsolete("Стоит использовать аналогичный класс из пакета Backyard.Extensions. Будет убрано в v4")]
public class LambdaEqualityComparer<TElement, TKey> : IEqualityComparer<TElement>
{
    private readonly Func<TElement, TKey> _keySelector;

    public LambdaEqualityComparer(Func<TElement, TKey> keySelector)
    {
        _keySelector = keySelector;
    }

    public bool Equals(TElement? x, TElement? y)
    {
        var keyX = _keySelector!.Invoke(x!);
        var keyY = _keySelector!.Invoke(y!);

        // Two null keys are equal, and a null key is unequal to any non-null key.
        if (keyX is null && keyY is null)
        {
            return true;
        }

        if (keyX is null || keyY is null)
        {
            return false;
        }

        return keyX.Equals(keyY);
    }

    public int GetHashCode(TElement obj)
    {
        var key = _keySelector!.Invoke(obj);
        // Null keys hash to 0, which keeps hashing consistent with null keys being equal.
        return key?.GetHashCode() ?? 0;
    }
}
