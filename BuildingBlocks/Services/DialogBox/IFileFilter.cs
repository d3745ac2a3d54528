using System.Collections.Generic;

namespace BuildingBlocks.Services.DialogBox
{
    /// <summary>
    /// A file type offered in a file dialog.
    /// </summary>
    public interface IFileFilter
    {
        /// <summary>
        /// Name of the file type.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Extensions of the file type.
        /// </summary>
        IList<string> Extensions { get; }
    }
}
