using System;
using System.Reflection;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace PixelEngine
{
    /// <summary>
    /// A component that provides simple save-game operations.
    /// </summary>
    /// <remarks>
    /// You can create a StorageManager object anywhere you need access
    /// to the save game directory, which works well for storing high score
    /// data and so on. However, it is better to store player preferences
    /// in a GameComponent so they can have save and load methods that are
    /// called with the rest of your game's player data.
    /// </remarks>
    public class StorageManager
    {
        // The name of our data save folder.
        public static string ContainerName;

        /// <summary>
        /// True if storage initialization failed.
        /// This is checked in Update to avoid further attempts
        /// to select a storage device.
        /// </summary>
        private bool isDisabled = false;

        /// <summary>
        /// False until a storage device selection has completed.
        /// </summary>
        private bool isResolved = false;

        /// <summary>
        /// False if we have not started the device selector.
        /// </summary>
        private bool inShowStorageDeviceSelector = false;

        /// <summary>
        /// The cached StorageDevice.
        /// </summary>
        private StorageDevice storageDevice = null;

        /// <summary>
        /// The current active (open) container.
        /// </summary>
        private StorageContainer activeContainer = null;


        /// <summary>
        /// Returns false if there is no connected StorageDevice.
        /// </summary>
        public bool IsAvailable
        {
            // A device chosen earlier can be removed later, so connection is rechecked on every
            // read.
            get { return storageDevice != null && storageDevice.IsConnected; }
        }

        /// <summary>
        /// Returns true once a storage device selection has completed.
        /// </summary>
        public bool IsResolved
        {
            get { return isResolved; }
        }

        public StorageManager()
        {
            // set a default container name if none was specified
            if (String.IsNullOrEmpty(ContainerName))
            {
                // Falls back to the executing assembly name, so every manager created without a
                // name shares one container. Being static, the first constructor call fixes it for
                // all later instances.
                ContainerName = Assembly.GetExecutingAssembly().GetName().Name;
            }
        }


        /// <summary>
        /// Checks for a specified file on the active StorageDevice.
        /// </summary>
        /// <param name="filename">Target file name.</param>
        /// <returns>True if the specified file exists, false if not.</returns>
        public bool FileExists(string filename)
        {
            // Any failure, including no device having been selected yet, is reported as the file
            // not existing.
            try
            {
                using (StorageContainer container = OpenContainer(ContainerName))
                {
                    return container.FileExists(filename);
                }
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Deletes a specified data file on the active StorageDevice.
        /// </summary>
        /// <param name="filename">Target file name.</param>
        public void DeleteFile(string filename)
        {
            // Failures are swallowed, so callers cannot tell whether the file was deleted.
            try
            {
                using (StorageContainer container = OpenContainer(ContainerName))
                {
                    container.DeleteFile(filename);
                }
            }
            catch
            {
                // consider logging an error here, if you're interested in such things
            }
        }


        /// <summary>
        /// Opens a specified data file on the active StorageDevice for reading or writing.
        /// </summary>
        /// <param name="filename">Target file name.</param>
        /// <param name="readOnly">If true, the file is opened for reading; if false, the file is opened for writing.</param>
        /// <param name="truncate">If true, and the file is opened for writing, then the file is overwritten with a new (empty) file; if false, the file's old content is preserved.</param>
        /// <returns>If the file is opened for reading, and the file exists, a Stream attached to the file contents; if the file is opened for reading, and the file does not exist, null; if the file is opened for writing, a Stream attached to the file. If an exception occurs, then null is returned.</returns>
        public Stream OpenSaveFile(string filename, bool readOnly, bool truncate)
        {
            try
            {
                // The container stays open in activeContainer until CloseSaveFile, because the
                // returned stream needs it. Opening a second file before closing the first
                // overwrites the field and leaves the earlier container undisposed.
                activeContainer = OpenContainer(ContainerName);

                // Read-only opens with FileMode.Open, so a missing file throws and null comes back
                // through the catch.
                if (readOnly)
                    return activeContainer.OpenFile(filename, System.IO.FileMode.Open, FileAccess.Read);
                else if (truncate)
                    return activeContainer.OpenFile(filename, System.IO.FileMode.Create);
                else
                {
                    // if file exists, open it
                    return activeContainer.OpenFile(filename, System.IO.FileMode.OpenOrCreate);
                }
            }
            catch
            {
                // On failure nothing is left open, so CloseSaveFile must not be called with the
                // null stream.
                if (activeContainer != null)
                    activeContainer.Dispose();
                activeContainer = null;
                return null;
            }
        }


        /// <summary>
        /// Must follow a successful OpenSaveFile; the stream is closed before the container that
        /// owns it is disposed.
        /// </summary>
        public void CloseSaveFile(Stream stream)
        {
            stream.Close();
            activeContainer.Dispose();
            activeContainer = null;
        }


        // synchronously opens a container on the current storage device
        private StorageContainer OpenContainer(string saveGameName)
        {
            // Blocks the calling thread until the container opens; storageDevice must already be
            // resolved or this throws.
            IAsyncResult r = storageDevice.BeginOpenContainer(saveGameName, null, null);

            // Wait for the WaitHandle to become signaled.
            r.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(r);

            // Close the wait handle.
            r.AsyncWaitHandle.Close();

            return container;
        }


        /// <summary>
        /// If the StorageDevice was disposed or unset, clear all values
        /// and start over again.
        /// </summary>
        public void Reset()
        {
            // The next Update sees a null device and shows the selector again, unless a cancelled
            // selection has set isDisabled, which Reset does not clear.
            isResolved = false;
            storageDevice = null;
        }


        /// <summary>
        /// Call every frame; while no connected device exists and no selector is open, it starts
        /// the device selector.
        /// </summary>
        public void Update(float msElapsed)
        {
            if (isDisabled)
                return;

            // The inShowStorageDeviceSelector flag stops a second selector from starting while the
            // first callback is pending.
            if (!inShowStorageDeviceSelector && (storageDevice == null || !storageDevice.IsConnected))
            {
                // Reset everything
                storageDevice = null;
                isResolved = false;

                // With gamer services in use, the selector is not started while the Guide is
                // visible; it is retried on a later Update.
                if (!PixGame.Instance.GameHost.UseGamerServices || !Guide.IsVisible)
                {
                    try
                    {
                        // Set before the selector starts, since its callback, which clears it, can
                        // run on another thread before BeginShowSelector returns.
                        inShowStorageDeviceSelector = true;
                        // Begin trying to get the new device
                        StorageDevice.BeginShowSelector(ShowStorageDeviceCallback, null);
                    }
                    catch (GuideAlreadyVisibleException)
                    {
                        // this will happen if the user opens Guide while we were
                        // just trying to enter here, but a moment before we did;
                        // the attempt is retried next frame
                        inShowStorageDeviceSelector = false;
                    }
                }

            }
        }


        /// <summary>
        /// Runs on completion of the selector, which may be off the game thread.
        /// </summary>
        private void ShowStorageDeviceCallback(IAsyncResult ar)
        {
            // Null means the player cancelled; isDisabled then stops all further selector
            // attempts.
            storageDevice = StorageDevice.EndShowSelector(ar);
            // Disable further selection attempts if no device was chosen
            isDisabled = (storageDevice == null);
            inShowStorageDeviceSelector = false;
            isResolved = true;
        }
    }
}
