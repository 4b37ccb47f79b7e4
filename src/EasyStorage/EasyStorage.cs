using System.IO;

namespace EasyStorage
{
    /// <summary>
    /// Indicates whether a device with sufficient space was found.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        /// <summary>
        /// Nothing is attempted if the user fails to select a device with sufficient space.
        /// </summary>
        Nothing,

        /// <summary>
        /// Display a device selector until the user selects a device with sufficient space.
        /// </summary>
        Prompt,

        /// <summary>
        /// Force the user to select a device with sufficient space in the event that the 
        /// current device is disconnected or lacks enough space.
        /// </summary>
        Force,
    }

    /// <summary>
    /// Represents the possible save device prompt and force states.
    /// </summary>
    internal enum SaveDevicePromptState
    {
        /// <summary>
        /// None is 0, so an unassigned field of this type reads as None.
        /// </summary>
        None,
        ShowSelector,
        PromptForCanceled,
        ForceCanceledReselection,
        PromptForDisconnected,
        ForceDisconnectedReselection,
    }

    /// <summary>
    /// Supported languages.
    /// </summary>
    public enum Language
    {
        /// <summary>
        /// Values are numbered from 0 in declaration order, German 0 through English 5. Inserting
        /// or reordering entries changes the number each stored or compared value maps to.
        /// </summary>
        German,
        Spanish,
        French,
        Italian,
        Japanese,
        English,
    }

    /// <summary>
    /// Represents the current save operation.
    /// </summary>
    internal enum SaveOperation
    {
        /// <summary>
        /// Save is the only member, so a SaveOperation value is Save unless it is cast from another
        /// integer.
        /// </summary>
        Save,
    }

    /// <summary>
    /// This delegate is used to allow you to do your stuff during a Save or Load operation.
    /// </summary>
    public delegate void FileAction(Stream stream);

    /// <summary>
    /// Event handler which is called when the file has been saved.
    /// </summary>
    public delegate void SaveCompletedEventHandler(object sender, FileActionCompletedEventArgs args);

    /// <summary>
    /// Event handler which is called when the file exists check has completed.
    /// </summary>
    public delegate void FileExistsCompletedEventHandler(object sender, FileExistsCompletedEventArgs args);

    /// <summary>
    /// Event handler which is called when the directory file information listing has completed.
    /// </summary>
    public delegate void GetFilesCompletedEventHandler(object sender,GetFilesCompletedEventArgs args);

    /// <summary>
    /// Event handler which is called when the file have been loaded.
    /// </summary>
    public delegate void LoadCompletedEventHandler(object sender, FileActionCompletedEventArgs args);

    /// <summary>
    /// Event handler which is called when the file have been deleted.
    /// </summary>
    public delegate void DeleteCompletedEventHandler(object sender, FileActionCompletedEventArgs args);
}
