using IANETLib;

namespace IANETExport
{
    /// <summary>
    /// An enumerator for the directories of the IANET object model.
    /// </summary>
    internal class IANETDirectoryEnumerator : IANETEnumerator
    {
        // The project with this collection of directories
        IANETLib.Directories directories;

        /// <summary>
        /// Create an enumerator for the specified directories.
        /// </summary>
        internal IANETDirectoryEnumerator(IANETLib.Directories directories)
                                              : base(directories.Count)
        {
            // The base constructor has already captured directories.Count, so later changes to the
            // collection invalidate this enumerator.
            this.directories = directories;            
        }

        /// <summary>
        /// Specialize the IANETEnumerator's contract for counts and item retrieval for the IANET
        /// Directories collection.
        /// </summary>
        protected internal override int GetCurrentCount()    { return directories.Count; }

        /// <summary>
        /// Positions are 1-based, as supplied by IANETEnumerator, and are passed by ref as COM
        /// requires.
        /// </summary>
        protected internal override object GetItem(object index) { return directories.Item(ref index); }
    }
}
