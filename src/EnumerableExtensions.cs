/*
 * Returns a sequence's elements in random order, with a shared or caller-given generator, using a
 * lazy Fisher-Yates shuffle over a copied list.
 */
using System.Collections.Generic;
using System.Linq;

public static class EnumerableExtensions
{
    // One generator for every call: time-seeded ones made in the same moment repeat one order.
    static readonly System.Random random = new System.Random();

    public static IEnumerable<T> Shuffle<T>(
        this IEnumerable<T> source)
    {
        return source.Shuffle(random);
    }

    public static IEnumerable<T> Shuffle<T>(
        this IEnumerable<T> source,
        System.Random rng)
    {
        if (source == null) throw new System.ArgumentNullException("source");
        if (rng == null) throw new System.ArgumentNullException("rng");

        return ShuffleIterator(source, rng);
    }

    static IEnumerable<T> ShuffleIterator<T>(
        this IEnumerable<T> source, System.Random rng)
    {
        var buffer = source.ToList();
        for (int i = 0; i < buffer.Count; i++)
        {
            int j = rng.Next(i, buffer.Count);
            yield return buffer[j];

            // Moves the element not yet yielded from slot i into the used slot j. For example,
            // [A,B,C] with j = 2 yields C and leaves [A,B,A], so later picks come only from B and
            // A.
            buffer[j] = buffer[i];
        }
    }
}
