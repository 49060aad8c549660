// Stand-in for CitrusFramework's MathUtility: weighted random picks.

using System.Collections.Generic;

namespace CitrusFramework
{
    public static class MathUtility
    {
        // Picks a key with chance weight / total of the positive weights; default(T) when no weight is positive.
        public static T GetPercentListRandomFromDic<T>(Dictionary<T, int> weights)
        {
            int total = 0;
            if (weights != null)
            {
                foreach (int weight in weights.Values)
                {
                    total += weight > 0 ? weight : 0;
                }
            }
            if (total <= 0)
            {
                return default(T);
            }
            int roll = UnityEngine.Random.Range(0, total);
            foreach (KeyValuePair<T, int> pair in weights)
            {
                if (pair.Value <= 0)
                {
                    continue;
                }
                if (roll < pair.Value)
                {
                    return pair.Key;
                }
                roll -= pair.Value;
            }
            return default(T);
        }
    }
}
