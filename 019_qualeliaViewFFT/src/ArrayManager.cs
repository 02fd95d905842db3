/*
 * Keeps a pool of equally sized ReusableArray objects, each keyed by an integer id and held in one
 * of two dictionaries: available or in use. InitializeArrays empties both dictionaries, sets the
 * shared size to the next power of two at or above the requested minimum, and fills the available
 * set. NewArray moves one entry to the in-use set, and FreeArray moves it back by id. When the
 * pool is exhausted, NewArray hands out an untracked array with id -1, which FreeArray does not
 * take back.
 */
namespace qualelia.View.FFT
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ArrayManager
    {
        #region Private Fields

        /// <summary>
        /// A pooled array moves between this dictionary and usedArrays, so at any time it sits in
        /// only one of them.
        /// </summary>
        private Dictionary<int, ReusableArray> availableArrays;

        private Dictionary<int, ReusableArray> usedArrays;

        /// <summary>
        /// Size given to every pooled ReusableArray and to the untracked arrays from NewArray; set
        /// by UpdateInternalArraySize.
        /// </summary>
        private int arraySize;

        /// <summary>
        /// InitializeArrays and Dispose do not reset this, so ids keep counting up across
        /// initializations. For example, two calls with 4 arrays give ids 0–3 and then 4–7.
        /// </summary>
        private int nextArrayId;

        #endregion Private Fields

        #region Public Constructors

        public ArrayManager()
        {
            availableArrays = new Dictionary<int, ReusableArray>();
            usedArrays = new Dictionary<int, ReusableArray>();
            nextArrayId = 0;
        }

        #endregion Public Constructors

        #region Public Properties

        public int NrArrays
        {
            get
            {
                // Counts pooled arrays only; arrays handed out with id -1 are not included.
                return this.availableArrays.Count + this.usedArrays.Count;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return this.NrArrays == 0;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        public void Dispose()
        {
            availableArrays.Clear();
            usedArrays.Clear();
        }

        public void InitializeArrays(int nrArrays, int nrBytesMinimum)
        {
                //  dispose
                availableArrays.Clear();
                usedArrays.Clear();

                UpdateInternalArraySize(nrBytesMinimum);
            for (int i = 0; i < nrArrays; i++)
            {
                    availableArrays.Add(nextArrayId , new ReusableArray(nextArrayId, arraySize));
                    nextArrayId++;
            }
        }
        #endregion Public Methods and Operators

        #region Private Methods

        /// <summary>
        /// Rounds up to a power of two. For minimumSize 1000, log2 is about 9.97, the ceiling is
        /// 10, and the size becomes 1024. An exact power such as 512 stays 512.
        /// </summary>
        private void UpdateInternalArraySize(int minimumSize)
        {
            // Zero or negative requests give size 0, so Math.Log is never called on a non-positive
            // value.
            if (minimumSize <= 0)
            {
                this.arraySize = 0;
                return;
            }

            // minimum exponent to support "minimumsize", with arraysize = 2^logarithm
            this.arraySize = (int)Math.Pow(2, Math.Ceiling(Math.Log(minimumSize, 2)));
        }

        public ReusableArray NewArray()
        {
            if (availableArrays.Count>0)
            {
                // Takes whichever entry the dictionary enumerates first; any entry serves, since
                // all pooled arrays share one size.
                KeyValuePair<int, ReusableArray> first = availableArrays.First();
                ReusableArray result = first.Value;
                usedArrays[first.Key] = result;
                this.availableArrays.Remove(first.Key);
                return result;
            }
            else
            {
                // The pool is exhausted, so a fresh array of the current size is returned with id
                // -1 and is not tracked.
                return new ReusableArray(-1, this.arraySize);
            }
        }

        public void FreeArray(int arrayId)
        {
            ReusableArray array;
            // Unknown ids, including -1 and ids already freed, are ignored, so freeing the same id
            // twice cannot add a duplicate entry.
            if (usedArrays.TryGetValue(arrayId, out array) == true)
            {
                this.usedArrays.Remove(arrayId);
                this.availableArrays.Add(arrayId, array);
            }
        }

        #endregion Private Methods
    }
}
