/*
 * Struct of booleans that enumerates as an empty sequence.
 */
using System.Collections;
using System.Collections.Generic;
 
namespace Pathfinding.Poly2Tri
{
    public struct FixedBitArray3 : IEnumerable<bool>, IEnumerable
    {
        public IEnumerator<bool> GetEnumerator()
        {
            // Ends iteration at once, so a foreach over this struct runs zero times.
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
 
}
