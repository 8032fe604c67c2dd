/*
 * Compares two sorted int-to-string dictionaries by content: the counts must match and each key of
 * the first must map to an equal string in the second.
 */
namespace NGSolutionGlobals
{
    using System.Collections.Generic;
    using System.Linq;

    public static class Extensions
    {
        public static bool EqualSortedDict(this SortedDictionary<int, string> first, SortedDictionary<int, string> second)
        {
            return first.Count == second.Count && first.All(p => second.TryGetValue(p.Key, out string v) && v == p.Value);
        }
    }
}
