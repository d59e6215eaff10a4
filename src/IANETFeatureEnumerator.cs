using IANETLib;

namespace IANETExport
{
    /// <summary>
    /// An enumerator for the features of the IANET object model.
    /// </summary>
    internal class IANETFeatureEnumerator : IANETEnumerator
    {
        // The project with this collection of features
        IANETLib.Features features;

        /// <summary>
        /// Create an enumerator for the specified features.
        /// </summary>
        internal IANETFeatureEnumerator(IANETLib.Features features)
                                           : base(features.Count)
        {
            // The feature count is captured in the base constructor, so the collection must not
            // change while this enumerator is in use.
            this.features = features;            
        }

        /// <summary>
        /// Specialize the IANETEnumerator's contract for counts and item retrieval for the IANET
        /// Features collection.
        /// </summary>
        protected internal override int GetCurrentCount()    { return features.Count; }
        /// <summary>
        /// The index is a 1-based position passed by ref to the COM Item accessor.
        /// </summary>
        protected internal override object GetItem(object index) { return features.Item(ref index); }
    }
}
