/*
 * Struct over reference types T that enumerates as an empty sequence.
 */
using System.Collections;
using System.Collections.Generic;
 
namespace Pathfinding.Poly2Tri
{
    public struct FixedArray3<T> : IEnumerable<T>, IEnumerable where T : class
    {
        public IEnumerator<T> GetEnumerator()
        {
            yield break;
        }

        /// <summary>
        /// Delegates to the generic iterator, so both enumeration paths yield nothing.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
