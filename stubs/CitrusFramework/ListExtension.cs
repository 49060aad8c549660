// Stand-in for CitrusFramework's List<T> extensions: SubstractList and RandomSelectList.

using System.Collections.Generic;

namespace CitrusFramework
{
    public static class ListExtension
    {
        // Removes from the list, in place, every element that the other list contains.
        public static void SubstractList<T>(this List<T> self, List<T> other)
        {
            if (other == null)
            {
                return;
            }
            self.RemoveAll(item => other.Contains(item));
        }

        // A new list of up to `count` elements taken at random, none taken twice.
        public static List<T> RandomSelectList<T>(this List<T> self, int count)
        {
            List<T> pool = new List<T>(self);
            List<T> result = new List<T>();
            while (result.Count < count && pool.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, pool.Count);
                result.Add(pool[index]);
                pool.RemoveAt(index);
            }
            return result;
        }
    }
}
