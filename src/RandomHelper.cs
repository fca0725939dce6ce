using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Briletec {
    public class RandomHelper {
        static string WeightCountMustBeGreaterThanZero = "Weight count must be greater than zero.";
        static string ElementWeightMustBeGreaterThanOrEqualToZero = "Weight must be greater than or equal to zero";

        // Randomly select an element from `weights`
        // based on the weight of each element
        // The return value is the index of the selected element
        //
        // https://softwareengineering.stackexchange.com/questions/150616/return-random-list-item-by-its-weight
        public static int WeightedRandom(System.Random rnd, List<int> weights) {
            if ( weights == null ) {
                throw new ArgumentNullException("weights");
            }
            if ( weights.Count == 0 ) {
                throw new ArgumentOutOfRangeException("weights", WeightCountMustBeGreaterThanZero);
            }

            // Sum all weights
            // Note: we use `checked` to ensure an
            // OverflowException in case of integer
            // overflow
            var cumulativeWeight = new List<int>();
            for ( var i = 0; i < weights.Count; i++ ) {
                if ( weights[i] < 0 ) {
                    throw new ArgumentOutOfRangeException("weights", ElementWeightMustBeGreaterThanOrEqualToZero);
                }
                var x = (cumulativeWeight.Count > 0 ? cumulativeWeight[cumulativeWeight.Count - 1] : 0);
                checked {
                    x += weights[i];
                }
                cumulativeWeight.Add(x);
            }

            // Select a random number between zero and
            // the sum of all weights (exclusive)
            var randomWeight = rnd.Next(cumulativeWeight[cumulativeWeight.Count - 1]);

            // This is a naive search through the list
            // Faster algorithms can be used
            // for example, if you keep weights sorted
            // in descending order then on average they will be selected in
            // fewer iterations

            for ( var i = 0; i < weights.Count; i++ ) {
                if ( weights[i] > randomWeight ) {
                    return i;
                }
                randomWeight -= weights[i];
            }

            // Should not get here
            throw new Exception();
        }

        /// <summary>
        /// Only entries above relevantValue count as real. With one real entry, it gains value.
        /// With several, the first real entry loses value but stays at minValue or more, and each
        /// other real entry gains value / (count - 1). Example: [1, 20, 10, 10] with value 6 gives
        /// [1, 14, 13, 13].
        /// </summary>
        public static List<int> AddFactorToWeightList( List<int> weights, int value, int relevantValue = 1, int minValue = 5 ) {
            // Works on a copy, so the caller's list is never changed.
            var newWeights = new List<int>(weights);
            if ( value == 0 ) { // no change to weights
                return newWeights;
            }
            
            var realEnemyValues = weights.Count(weight => weight > relevantValue);
            if ( realEnemyValues == 0 ) {
            }
            else if ( realEnemyValues == 1 ) {
                for ( int i = 0; i < newWeights.Count; i++ ) {
                    if ( newWeights[i] > relevantValue ) {
                        newWeights[i] += value;
                        break;
                    }
                }
            }
            else {
                // RoundToInt rounds halves to even, so 2.5 becomes 2. Because of that rounding and
                // the minValue floor, the total weight can change.
                var absoluteValue = Mathf.RoundToInt((float)value / (realEnemyValues - 1)); // -1 to only decrease other enemy probabilities
                int enemyIndex = 0;
                for ( int i = 0; i < newWeights.Count; i++ ) {
                    if ( newWeights[i] > relevantValue ) {
                        if ( enemyIndex == 0 ) {
                            newWeights[i] = Mathf.Max(minValue, newWeights[i] - value);
                        }
                        else {
                            newWeights[i] += absoluteValue;
                        }
                        enemyIndex++;
                    }
                }
            }

            return newWeights;
        }

        public static T GetRandomListItem<T>(List<T> list){
            // An empty list gives default(T), which is null for reference types.
            if(list.Count == 0)
                return default(T);
            var random = new System.Random();
            return list[random.Next(0, list.Count)];
        }
    }

    public static class RandomExtensions {
        public static T GetRandomElement<T>(this IList<T> list, System.Random rng) {
            if ( list.Count > 0 ) {
                return list[rng.Next(0, list.Count)];
            }
            return default(T);
        }
        
        // https://stackoverflow.com/questions/273313/randomize-a-listt
        public static void Shuffle<T>(this IList<T> list, System.Random rng) {
            int n = list.Count;
            while ( n > 1 ) {
                n--;
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        public static void Shuffle<T>(this T[] array, System.Random rng) {
            int n = array.Length;
            while ( n > 1 ) {
                n--;
                int k = rng.Next(n + 1);
                T value = array[k];
                array[k] = array[n];
                array[n] = value;
            }
        }

        public static void  ShuffleCrypto<T>(this IList<T> list) {
            var provider = new System.Security.Cryptography.RNGCryptoServiceProvider();
            int n = list.Count;
            while ( n > 1 ) {
                byte[] box = new byte[4];
                // Only values below n * (uint.MaxValue / n) are kept, so value % n is uniform. Example:
                // with n = 10, values 0 to 4294967289 are kept.
                do provider.GetBytes(box);
                while ( !(BitConverter.ToUInt32(box, 0) < (uint)n * (uint.MaxValue / (uint)n)) );
                // k is taken before n is decremented, so it ranges over the whole unshuffled part,
                // including the slot it swaps into.
                int k = (int)(BitConverter.ToUInt32(box, 0) % (uint)n);
                n--;
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
