using System.Collections.Generic;

namespace Briletec
{
    public static class DictionaryHelper
    {
        /// <summary>
        /// Adds amount to the count of key, starting a missing key at 0.
        /// </summary>
        public static void CountToDictionary<TKey>(this Dictionary<TKey, int> dictionary, TKey key, int amount)
        {
            int count;
            dictionary.TryGetValue(key, out count);
            dictionary[key] = count + amount;
        }
    }
}
