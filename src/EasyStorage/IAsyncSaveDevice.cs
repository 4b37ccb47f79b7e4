namespace EasyStorage
{
    /// <summary>
    /// A device that saves and loads files in named containers and reports the outcome through the completed events.
    /// </summary>
    public interface IAsyncSaveDevice
    {
        event SaveCompletedEventHandler SaveCompleted;
        event LoadCompletedEventHandler LoadCompleted;

        void SaveAsync(string containerName, string fileName, FileAction saveAction);
        void LoadAsync(string containerName, string fileName, FileAction loadAction);
    }
}
