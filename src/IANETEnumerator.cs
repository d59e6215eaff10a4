using System;
using System.Collections;
using IANETLib;

namespace IANETExport
{
    /// <summary>
    /// Implementation of IEnumerator that exposes the items of IANET collections. The various
    /// abstract method are specialized to represent the different types of collections.
    /// 
    /// This is a somewhat clunky appraoch for providing generic enumerators for collections
    /// in C#, but will work until something that is a bit more compelling can be developed.
    /// 
    /// This base IANETEnumerator clas is extended for each type of collections in the IANET API.
    /// </summary>
    abstract class IANETEnumerator : IEnumerable, IEnumerator
    {
        // current logical position (1-based index)
        int currentIndex;

        // the number of items in this enumerator
        int count;

        /// <summary>
        /// Methods to specialize for implementing each type of collection from the IANET API.
        /// </summary>
        protected internal abstract int    GetCurrentCount();
        /// <summary>
        /// The index is passed boxed as an object because the COM Item accessor takes it by ref. It
        /// is a 1-based position.
        /// </summary>
        protected internal abstract object GetItem(object index);

        /// <summary>
        /// Create an enumerator over the items in this collection.
        /// </summary>
        internal IANETEnumerator(int initialCount)
        {
            count = initialCount;
            currentIndex = 0;
        }

        // ---------------------------------------------------------- implement IEnumerable

        // To support foreach loops
        public IEnumerator GetEnumerator() { return this; }

        // ---------------------------------------------------------- implement IEnumerator

        // rewind this iterator
        public void Reset()
        {
            CheckCount();

            currentIndex = 0;
        }

        // fetch the next item in this iteration
        public bool MoveNext()
        {
            CheckCount();

            // The increment stops at count + 1, so repeated MoveNext calls past the end keep
            // returning false without overflowing.
            if (currentIndex <= count)
                currentIndex++;
            return currentIndex <= count;
        }

        // fetch the next item in this iteration
        public Object Current
        {
            get
            {
                CheckCount();

                // Valid positions run from 1 to count. A position of 0 means before the start, and
                // count + 1 means past the end.
                if (currentIndex < 1)
                    throw new InvalidOperationException("Positioned before the first element.");
                else if (currentIndex > count)
                    throw new InvalidOperationException("Positioned after the last element.");
                else
                {
                    return GetItem(currentIndex);
                }
            }
        }

        // this enumertor can become invalidated if the underlying collection is changed; check for
        // consistency here
        private void CheckCount()
        {
            // Compares the count captured at construction with the live count. Removing items
            // while enumerating therefore throws on the next step, which is why callers collect
            // IDs first and remove them afterwards.
            if (count != GetCurrentCount())
                throw new InvalidOperationException("This enumerator has been invalidated because the source collection has been modified after its creation.");
        }
    }
}
