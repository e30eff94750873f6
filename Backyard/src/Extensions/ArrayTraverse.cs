/*
 * Visits every index of an array of any rank. ForEach creates an ArrayTraverse and calls the
 * action with the current index tuple, then Step advances the tuple like an odometer, with
 * dimension 0 changing fastest.
 */
namespace Backyard.Extensions;

internal static class ArrayExtensions
{
	public static void ForEach(this Array array, Action<Array, int[]> action)
	{
		// Any zero-length dimension makes LongLength zero, so the action never runs.
		if (array.LongLength == 0) return;
		ArrayTraverse walker = new(array);
		// The same Position array is passed on every call and changed by Step, so an action that
		// keeps it must copy it.
		do action(array, walker.Position);
		while (walker.Step());
	}
}

internal class ArrayTraverse
{
	public readonly int[] Position;
	private readonly int[] _maxLengths;

	public ArrayTraverse(Array array)
	{
		_maxLengths = new int[array.Rank];
		for (var i = 0; i < array.Rank; ++i)
		{
			_maxLengths[i] = array.GetLength(i) - 1;
		}

		Position = new int[array.Rank];
	}

	public bool Step()
	{
		for (var i = 0; i < Position.Length; ++i)
		{
			if (Position[i] < _maxLengths[i])
			{
				Position[i]++;
				// Carry step: when dimension i advances, every lower dimension restarts at 0. For
				// a 2×3 array the order is [0,0],[1,0],[0,1],[1,1],[0,2],[1,2].
				for (var j = 0; j < i; j++)
				{
					Position[j] = 0;
				}

				return true;
			}
		}

		return false;
	}
}
