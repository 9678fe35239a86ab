// Replacement for XNA's storage device (Microsoft.Xna.Framework.Storage): a connected device whose
// containers are folders on real files under the user's local application data.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        /// <summary>
        /// Always true in this stub; XNA's device reports false once it is removed.
        /// </summary>
        public bool IsConnected { get { return true; } }

        /// <summary>
        /// The device is chosen at once, but the callback runs off the calling thread, never
        /// inside this call.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            StorageResult result = new StorageResult(state);
            Task.Run(() =>
            {
                result.Complete(new StorageDevice());
                if (callback != null)
                    callback(result);
            });
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((StorageResult)result).Wait();
        }

        /// <summary>
        /// Completes before it returns, so waiting on the handle does not need the calling thread.
        /// </summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            StorageResult result = new StorageResult(state);
            string path = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(path);
            result.Complete(new StorageContainer(path));
            if (callback != null)
                callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((StorageResult)result).Wait();
        }

        sealed class StorageResult : IAsyncResult
        {
            readonly ManualResetEvent done = new ManualResetEvent(false);
            object value;

            public StorageResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return done; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get { return done.WaitOne(0); } }

            public void Complete(object value)
            {
                this.value = value;
                done.Set();
            }

            public object Wait()
            {
                done.WaitOne();
                return value;
            }
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string path;

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(path, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(path, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(path, file), mode);
        }

        public Stream OpenFile(string file, FileMode mode, FileAccess access)
        {
            return File.Open(Path.Combine(path, file), mode, access);
        }

        /// <summary>
        /// Empty here: the container's files stay usable after disposal, whereas XNA's container
        /// cannot be used once disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
