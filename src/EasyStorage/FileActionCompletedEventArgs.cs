/*
 * Carries the outcome of a file action to completed-event handlers: the base holds any exception,
 * and two derived types add a boolean result or an array of file names, each set only in its
 * constructor.
 */
using System;

namespace EasyStorage
{
    /// <summary>
    /// Error is null when the file action succeeded.
    /// </summary>
    public class FileActionCompletedEventArgs : EventArgs
    {
        public FileActionCompletedEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }
    }

    public class FileExistsCompletedEventArgs : FileActionCompletedEventArgs
    {
        public FileExistsCompletedEventArgs(Exception error, bool result)
            : base(error)
        {
            Result = result;
        }

        public bool Result { get; private set; }
    }

    public class GetFilesCompletedEventArgs : FileActionCompletedEventArgs
    {
        public GetFilesCompletedEventArgs(Exception error, string[] files)
            : base(error)
        {
            // The array reference is stored as given, not copied, so later changes to the caller's
            // array show through Files.
            Files = files;
        }

        public string[] Files { get; private set; }
    }
}
