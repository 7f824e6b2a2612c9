/*
 * Saves and loads the game's SaveData as an XML file in a storage container, using a state machine
 * that UpdateSaving advances one step per call. Callers only request work: selectStorageDevice,
 * save and load set the state, and save and load also raise Main's saving or loading screen.
 * Repeated UpdateSaving calls then pick a device, open the container, write Main.saveData or read
 * it back, and release the container. The single shared instance keeps the device, the pending
 * asynchronous result, the open container and the requested operation between calls, and goes back
 * to DoingNothing after each save or load.
 */
using System;
using Microsoft.Xna.Framework;
using System.IO;
using Microsoft.Xna.Framework.Input;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using DataTypes;
using Microsoft.Xna.Framework.GamerServices;

using System.Xml.Serialization;
 
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using BriraVo;

namespace BriraVo.Util
{
    public class SaveManager
    {
        /// <summary>
        /// Created when the class initializes. getInstance returns this shared instance.
        /// </summary>
        private static SaveManager onlyOne = new SaveManager();

        /// <summary>
        /// Records whether a save or a load is waiting while the container opens, so
        /// OpeningStorageContainer knows which state to resume.
        /// </summary>
        public const int OP_NONE = 0;
        public const int OP_SAVE = 1;
        public const int OP_LOAD = 2;

        private string filename = "briravo.xml";
        private string containerName = "BriraVoSaveContainer";
        
        /// <summary>
        /// Holds one of the OP_ constants. It is set only when a save or load finds no open
        /// container, and goes back to OP_NONE once the file work finishes.
        /// </summary>
        private int operation;
        private StorageDevice storageDevice;
        /// <summary>
        /// The pending result of whichever asynchronous selector or container-open call started
        /// last. Later updates check its IsCompleted.
        /// </summary>
        private IAsyncResult asyncResult;
        /// <summary>
        /// Open only from OpeningStorageContainer until the end of one save or load. It is disposed
        /// and nulled after each one, so every save or load opens it again.
        /// </summary>
        private StorageContainer storageContainer;

        private SavingState state;

        private SaveManager()
        {
            operation = OP_NONE;
            state = SavingState.DoingNothing;
        }

        /// <summary>
        /// onlyOne is already set by its initializer, so this normally returns that instance. The
        /// null check would create a new one if the field were ever null.
        /// </summary>
        public static SaveManager getInstance()
        {
            if (onlyOne == null)
                onlyOne = new SaveManager();

            return onlyOne;
        }

        // attempts to save
        public void save()
        {
            // With no device chosen, save is ignored without any message, and no saving screen
            // appears.
            if (state == SavingState.NoDeviceSelected)
                return;

            Main.savingScreen.active = true;
            // The file is written later, in UpdateSaving. If no container is open, UpdateSaving
            // first opens one.
            state = SavingState.ReadyToSave;
        }

        // attempts to load
        public void load()
        {
            if (state == SavingState.NoDeviceSelected)
            {
                // Without a device, load falls back to a default SaveData in memory, keeping the
                // existing one if there is one.
                if (Main.saveData == null)
                {
                    Main.saveData = new SaveData();
                }
                return;
            }

            Main.loadingScreen.active = true;
            state = SavingState.ReadyToLoadOrCreate;
        }

        public bool isGuideVisible()
        {
            return Guide.IsVisible;
        }
        /// <summary>
        /// Only requests the selector. UpdateSaving shows it once the guide is no longer visible.
        /// </summary>
        public void selectStorageDevice()
        {
            state = SavingState.ReadyToSelectStorageDevice;
        }
        public bool isCurrentlySelectingDevice()
        {
            return state == SavingState.ReadyToSelectStorageDevice || state == SavingState.SelectingStorageDevice;
        }

        /// <summary>
        /// Must be called repeatedly, and each call makes at most one transition. Example for
        /// save() before any device is chosen: ReadyToSave finds no container, sets OP_SAVE and
        /// moves to ReadyToOpenStorageContainer. There storageDevice is null, so it moves to
        /// ReadyToSelectStorageDevice. The selector runs, a device is chosen and the container
        /// opens, and OP_SAVE then leads back to ReadyToSave, which writes the file.
        /// </summary>
        public void UpdateSaving()
        {

            switch (state)
            {
                case SavingState.DoingNothing: // do nothing
                    break;
                case SavingState.ReadyToSelectStorageDevice: // begin select a storage device
                    
                    // While the guide is visible, this step waits and is retried on the next call.
                    if (isGuideVisible())
                        break;

                    asyncResult = StorageDevice.BeginShowSelector(null,null);

                    state = SavingState.SelectingStorageDevice;

                    break;
                case SavingState.SelectingStorageDevice: // finish select a storage device

                    // Polls instead of blocking, so frames keep running until the selector
                    // finishes.
                    if (!asyncResult.IsCompleted)
                        break;

                    storageDevice = Microsoft.Xna.Framework.Storage.StorageDevice.EndShowSelector(asyncResult);

                    // A null device means none was chosen. NoDeviceSelected makes later save, load
                    // and delete return early until selectStorageDevice is called again.
                    if (storageDevice == null)
                    {
                        state = SavingState.NoDeviceSelected;

                        TitleScreen.showStorageWarning();
                    }
                    else
                        state = SavingState.ReadyToOpenStorageContainer;

                    

                    break;
                case SavingState.ReadyToOpenStorageContainer: // begin opening storage container

                    // A device that was never chosen or has been disconnected sends the machine
                    // back to selection before any open is tried.
                    if (storageDevice == null || !storageDevice.IsConnected)
                    {
                        state = SavingState.ReadyToSelectStorageDevice;
                        break;
                    }

                    asyncResult = storageDevice.BeginOpenContainer(containerName, null, null);
                    state = SavingState.OpeningStorageContainer;

                    break;
                case SavingState.OpeningStorageContainer: // finish opening storage container

                    if (!asyncResult.IsCompleted)
                        break;

                    storageContainer = storageDevice.EndOpenContainer(asyncResult);

                    // Resumes the operation that caused the open. OP_NONE also leads to
                    // load-or-create.
                    if (operation == OP_SAVE)
                        state = SavingState.ReadyToSave;
                    else if (operation == OP_LOAD)
                        state = SavingState.ReadyToLoadOrCreate;
                    else
                        state = SavingState.ReadyToLoadOrCreate;

                    break;
                case SavingState.ReadyToSave: // perform save
                    
                    if (storageContainer == null)
                    {
                        operation = OP_SAVE;

                        state = SavingState.ReadyToOpenStorageContainer;
                        break;
                    }

                    #region saving
                    // An IOException from delete or the write is caught and ignored. The finally
                    // block still disposes the container, hides the saving screen and returns to
                    // DoingNothing, so the machine does not stay in ReadyToSave.
                    try
                    {
                        // Removes any existing file first, so CreateFile writes a fresh one.
                        delete();

                        // Create a file.
                        using (Stream stream = storageContainer.CreateFile(filename))
                        {
                            // Convert the object to XML data and put it in the stream.
                            XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                            serializer.Serialize(stream, Main.saveData);
                        }
                    }
                    catch (IOException)
                    {
                    }
                    finally
                    {
                        // release
                        storageContainer.Dispose();
                        storageContainer = null;

                        Main.savingScreen.active = false;
                        state = SavingState.DoingNothing;
                        operation = OP_NONE;
                    }
                    #endregion
                    break;
                case SavingState.ReadyToLoadOrCreate: // perform load or create

                    if (storageContainer == null)
                    {
                        operation = OP_LOAD;

                        state = SavingState.ReadyToOpenStorageContainer;
                        break;
                    }

                    #region loading
                    try
                    {

                        // A missing file is handled as a first run: a default SaveData is created,
                        // written out and made current.
                        if (storageContainer.FileExists(filename))
                        {
                            // Open the file
                            using (Stream stream = storageContainer.OpenFile(filename, FileMode.Open))
                            {
                                // Conver the XML data to an object
                                XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                                SaveData saveData = (SaveData)serializer.Deserialize(stream);

                                // initialize saveData is empty or nothing was read from the file
                                if (saveData == null)
                                {
                                    Main.saveData = new SaveData();
                                }
                                else
                                {
                                    Main.saveData = saveData;
                                }
                            }
                        }
                        // if the file does not exist
                        else
                        {
                            using (Stream stream = storageContainer.CreateFile(filename))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(SaveData));

                                Main.saveData = new SaveData();
                                serializer.Serialize(stream, Main.saveData);
                            }
                        }
                    }
                    catch (Exception error) when (error is IOException || error is InvalidOperationException)
                    {
                        // On an IOException, or a damaged file that XmlSerializer cannot read,
                        // Main.saveData keeps whatever value it had before this load, or defaults
                        // if it had none.
                        Console.WriteLine(error.StackTrace);
                        if (Main.saveData == null)
                        {
                            Main.saveData = new SaveData();
                        }
                    }
                    finally
                    {
                        // release
                        storageContainer.Dispose();
                        // Setting the field to null after Dispose makes the next save or load
                        // reopen the container instead of using the disposed one.
                        storageContainer = null;

                        Main.loadingScreen.active = false;
                        state = SavingState.DoingNothing;
                        operation = OP_NONE;
                    }
                    break;
                    #endregion
            }
        }

        /// <summary>
        /// Needs storageContainer to be open. UpdateSaving calls it only in ReadyToSave, after
        /// checking that the container is not null.
        /// </summary>
        public void delete()
        {
            if (state == SavingState.NoDeviceSelected)
                return;

            #region deleting
            // Delete the file.
            if (storageContainer.FileExists(filename))
            {
                storageContainer.DeleteFile(filename);
            }
            #endregion
        }
        
        private void LoadOrCreate()
        {

            // Open the file from the container
            if (!storageContainer.FileExists(filename))
            {
                using (Stream stream = storageContainer.CreateFile(filename))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveData));

                    serializer.Serialize(stream, Main.saveData);
                }
            }
            else
            {
                using (Stream stream = storageContainer.OpenFile(filename, FileMode.Open))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveData));

                    Main.saveData = (SaveData)serializer.Deserialize(stream);
                }
            }
        }
        
        /// <summary>
        /// Also true when no device was chosen, because nothing is pending then and callers need
        /// not wait.
        /// </summary>
        public bool isDoingNothing()
        {
            return (state == SavingState.DoingNothing || state == SavingState.NoDeviceSelected);
        }
    }
}
