using IANETLib;

namespace IANETExport
{
    /// <summary>
    /// An enumerator for the files of the IANET object model.
    /// </summary>
    internal class IANETFileEnumerator : IANETEnumerator
    {
        // The project with this collection of files
        IANETLib.Files files;

        /// <summary>
        /// Create an enumerator for the specified files.
        /// </summary>
        internal IANETFileEnumerator(IANETLib.Files files)
                                         : base(files.Count)
        {
            // The file count is captured in the base constructor, so removing files during
            // enumeration invalidates this enumerator.
            this.files = files;            
        }

        /// <summary>
        /// Specialize the IANETEnumerator's contract for counts and item retrieval for the IANET
        /// Files collection.
        /// </summary>
        protected internal override int GetCurrentCount() { return files.Count; }
        /// <summary>
        /// The index is a 1-based position passed by ref to the COM Item accessor.
        /// </summary>
        protected internal override object GetItem(object index) { return files.Item(ref index); }
    }
}
