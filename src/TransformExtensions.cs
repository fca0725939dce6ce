/*
 * Finds a Transform by exact name with depth-first, pre-order recursion. It checks the target
 * itself first, then each child subtree in index order, and returns the first match or null.
 */
using UnityEngine;

namespace Briletec {
    public static class TransformExtensions {
        public static Transform Search( this Transform target, string name ) {
            if ( target.name == name ) {
                return target;
            }
            for ( int i = 0; i < target.childCount; ++i ) {
                var result = Search(target.GetChild(i), name);
                if ( result != null ) {
                    return result;
                }
            }
            return null;
        }
    }
}
