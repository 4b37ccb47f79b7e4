using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace EasyStorage
{
    /// <summary>
    /// A game component that finds a storage device and saves and loads files in its containers. PromptForDevice asks
    /// for a device on the next Update, so handlers added right after the call still hear DeviceSelected. The file
    /// operations complete before they return and then raise their completed event.
    /// </summary>
    public abstract class SaveDevice : GameComponent, IAsyncSaveDevice
    {
        private StorageDevice storageDevice;
        private SaveDevicePromptState promptState;

        public event EventHandler<EventArgs> DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;
        public event SaveCompletedEventHandler SaveCompleted;
        public event LoadCompletedEventHandler LoadCompleted;

        protected SaveDevice()
            : base(null)
        {
        }

        /// <summary>
        /// Shows the device selector and hands the result to callback.
        /// </summary>
        protected abstract void GetStorageDevice(AsyncCallback callback);

        public void PromptForDevice()
        {
            promptState = SaveDevicePromptState.ShowSelector;
        }

        public override void Update(GameTime gameTime)
        {
            if (storageDevice != null && !storageDevice.IsConnected)
            {
                storageDevice = null;
                AskAgain(DeviceDisconnected);
            }

            if (promptState == SaveDevicePromptState.ShowSelector)
            {
                promptState = SaveDevicePromptState.None;
                GetStorageDevice(DeviceChosen);
            }
        }

        private void DeviceChosen(IAsyncResult result)
        {
            storageDevice = StorageDevice.EndShowSelector(result);
            if (storageDevice != null && storageDevice.IsConnected)
            {
                if (DeviceSelected != null)
                    DeviceSelected(this, EventArgs.Empty);
            }
            else
            {
                storageDevice = null;
                AskAgain(DeviceSelectorCanceled);
            }
        }

        /// <summary>
        /// Left without a device, the handlers' Response decides: Prompt and Force show the selector again.
        /// </summary>
        private void AskAgain(EventHandler<SaveDeviceEventArgs> handler)
        {
            SaveDeviceEventArgs args = new SaveDeviceEventArgs();
            if (handler != null)
                handler(this, args);
            if (args.Response != SaveDeviceEventResponse.Nothing)
                promptState = SaveDevicePromptState.ShowSelector;
        }

        private StorageContainer OpenContainer(string containerName)
        {
            if (storageDevice == null)
                throw new InvalidOperationException("No storage device has been selected.");
            return storageDevice.EndOpenContainer(storageDevice.BeginOpenContainer(containerName, null, null));
        }

        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            Exception error = null;
            try
            {
                using (Stream stream = OpenContainer(containerName).CreateFile(fileName))
                    saveAction(stream);
            }
            catch (Exception e)
            {
                error = e;
            }
            if (SaveCompleted != null)
                SaveCompleted(this, new FileActionCompletedEventArgs(error));
        }

        public void LoadAsync(string containerName, string fileName, FileAction loadAction)
        {
            Exception error = null;
            try
            {
                using (Stream stream = OpenContainer(containerName).OpenFile(fileName, FileMode.Open))
                    loadAction(stream);
            }
            catch (Exception e)
            {
                error = e;
            }
            if (LoadCompleted != null)
                LoadCompleted(this, new FileActionCompletedEventArgs(error));
        }
    }
}
