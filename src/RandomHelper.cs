/*
 * Shares one Random seeded from a new Guid's hash. GetRandomIndex returns a value from min up to
 * but excluding max, and GetRandomItem picks a uniformly random element of the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class RandomHelper
{
    static readonly Random _rnd = new Random(Guid.NewGuid().GetHashCode());

    public static int GetRandomIndex(int min, int max)
    {
        return _rnd.Next(min, max);
    }

    public static T GetRandomItem<T>(this IList<T> collection)
    {
        var randIndex = GetRandomIndex(0, collection.Count);
        return collection[randIndex];
    }
}
