// Stand-in for XNA's Microsoft.Xna.Framework.Storage, which MonoGame lacks: a plain replacement written from the
// game's calls. The one storage device is a save folder under the user's local data folder, chosen at once.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        private readonly string folder;

        private StorageDevice(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// There is nothing to choose: the selection is complete when this returns, and the callback runs at once.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(state, null);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "OreSome");
            Directory.CreateDirectory(folder);
            return new StorageDevice(folder);
        }

        /// <summary>
        /// The device stays connected while its folder exists.
        /// </summary>
        public bool IsConnected
        {
            get { return Directory.Exists(folder); }
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(state, new StorageContainer(Path.Combine(folder, displayName)));
            if (callback != null)
                callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }

        private sealed class CompletedResult : IAsyncResult
        {
            public readonly object Value;

            public CompletedResult(object state, object value)
            {
                AsyncState = state;
                Value = value;
            }

            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    /// <summary>
    /// A container is a subfolder of the device's folder, made when it is opened.
    /// </summary>
    public sealed class StorageContainer
    {
        private readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }
    }
}
