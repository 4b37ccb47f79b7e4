/*
 * Holds three booleans in named fields of a struct, indexed 0 to 2 and enumerated in that order,
 * so copies of it are independent values. Contains, IndexOf and Clear(bool) all scan through the
 * indexer in index order.
 */
using System;
using System.Collections.Generic;
namespace Poly2Tri.Triangulation.Util
{
    public struct FixedBitArray3 : IEnumerable<bool>
    {
        public bool _0;
        public bool _1;
        public bool _2;

        /// <summary>
        /// Any index other than 0, 1 or 2 throws IndexOutOfRangeException for both get and set.
        /// </summary>
        public bool this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return _0;
                    case 1: return _1;
                    case 2: return _2;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (index)
                {
                    case 0: _0 = value; break;
                    case 1: _1 = value; break;
                    case 2: _2 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public IEnumerator<bool> GetEnumerator()
        {
            return Enumerate().GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Contains(bool value)
        {
            for (int i = 0; i < 3; i++)
                if (this[i] == value)
                    return true;
            return false;
        }
        /// <summary>
        /// Returns the first matching index, or -1 when none of the three matches.
        /// </summary>
        public int IndexOf(bool value)
        {
            for (int i = 0; i < 3; i++)
                if (this[i] == value)
                    return i;
            return -1;
        }
        public void Clear()
        {
            _0 = _1 = _2 = false;
        }
        /// <summary>
        /// Sets every slot equal to value to false, so Clear(true) acts like Clear() and
        /// Clear(false) changes nothing.
        /// </summary>
        public void Clear(bool value)
        {
            for (int i = 0; i < 3; i++)
                if (this[i] == value)
                    this[i] = false;
        }
        /// <summary>
        /// Lazily yields the three slots through the indexer, so it reads the struct's current
        /// values while the sequence is being walked.
        /// </summary>
        System.Collections.Generic.IEnumerable<bool> Enumerate()
        {
            for (int i = 0; i < 3; i++)
                yield return this[i];
        }
      
    }
}
