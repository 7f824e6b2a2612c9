/*
 * Checks saving and loading through the real file system. A save lands in briravo.xml in the
 * container under StorageDevice.RootFolder, and a file cut short loads as a new SaveData. Choosing
 * the device again reloads from disk, discarding unsaved changes. A third test walks the title
 * menus to the recent-quest list and checks that a quest starts loading only once
 * Guide.IsTrialMode is cleared. Each test waits for SaveManager to be idle before touching
 * Main.saveData, and setting that to null is how the tests make it load again.
 */
using System.IO;
using BriraVo.MenuSystem;
using BriraVo.Util;
using DataTypes;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace BriraVo.Tests
{
    public class StandInTests
    {
        [Fact]
        public void SaveIsWrittenToTheStorageFolderAndReadBack()
        {
            GameHost.Run(main =>
            {
                GameHost.RunFramesUntil(main, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());
                Assert.True(File.Exists(Path.Combine(StorageDevice.RootFolder, "BriraVoSaveContainer", "briravo.xml")));

                // addNewQuest puts the name first in recentQuests, which is what the assertion
                // after the reload reads.
                Main.saveData.addNewQuest("Saved Quest");
                SaveManager.getInstance().save();
                GameHost.RunFramesUntil(main, () => SaveManager.getInstance().isDoingNothing());
                // Dropping the in-memory data forces the wait below to see it read back from the
                // file.
                Main.saveData = null;
                GameHost.RunFramesUntil(main, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());

                Assert.Equal("Saved Quest", Main.saveData.recentQuests[0]);
            });
        }

        /// <summary>
        /// A save file cut short loads as defaults; choosing the device again after a save reads the
        /// file rather than writing over it.
        /// </summary>
        [Fact]
        public void DamagedSaveLoadsDefaultsAndAChosenDeviceIsReadAfterASave()
        {
            GameHost.Run(main =>
            {
                GameHost.RunFramesUntil(main, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());
                SaveData kept = Main.saveData;
                // The XML stops partway through an element, so it cannot be parsed.
                File.WriteAllText(Path.Combine(StorageDevice.RootFolder, "BriraVoSaveContainer", "briravo.xml"), "<?xml version=\"1.0\"?><SaveData><recent");
                Main.saveData = null;
                GameHost.RunFramesUntil(main, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());
                // A different object means the damaged file did not give back the old data.
                Assert.NotSame(kept, Main.saveData);

                // Put the kept data back so the following save writes a complete file over the
                // damaged one.
                Main.saveData = kept;
                Main.saveData.addNewQuest("Saved Quest");
                SaveManager.getInstance().save();
                GameHost.RunFramesUntil(main, () => SaveManager.getInstance().isDoingNothing());
                // This name exists only in memory; choosing the device again reloads the file and
                // drops it.
                Main.saveData.addNewQuest("Unsaved Quest");
                SaveManager.getInstance().selectStorageDevice();
                GameHost.RunFramesUntil(main, () => SaveManager.getInstance().isDoingNothing());
                Assert.Equal("Saved Quest", Main.saveData.recentQuests[0]);
            });
        }

        [Fact]
        public void TrialLocksRecentQuestsUntilBought()
        {
            GameHost.Run(main =>
            {
                GameHost.RunFramesUntil(main, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());
                // Gives the recent-quest menu an entry to choose.
                Main.saveData.addNewQuest("Recent Quest");
                main.titleScreen.reset();
                // From the reset title, B, A, DPadDown and A reach the recent-quest menu, as
                // asserted below.
                main.titleScreen.update(main, GameHost.Press(Buttons.B));
                main.titleScreen.update(main, GameHost.Press(Buttons.A));
                main.titleScreen.update(main, GameHost.Press(Buttons.DPadDown));
                main.titleScreen.update(main, GameHost.Press(Buttons.A));
                Assert.Equal(TitleScreen.MENU_INDEX_RECENT_QUEST, main.titleScreen.menuIndex);

                // While in trial mode, choosing the quest does not start loading it.
                main.titleScreen.update(main, GameHost.Press(Buttons.A));
                Assert.False(Main.loadingTrackScreen.active);
                main.titleScreen.update(main, GameHost.Press(Buttons.A));

                // Trial mode is cleared only inside the try, and the finally sets it back so later
                // tests run in trial mode again.
                Guide.IsTrialMode = false;
                try
                {
                    // B, A, A choose the recent quest again, and this time loading starts.
                    main.titleScreen.update(main, GameHost.Press(Buttons.B));
                    main.titleScreen.update(main, GameHost.Press(Buttons.A));
                    main.titleScreen.update(main, GameHost.Press(Buttons.A));
                    Assert.True(Main.loadingTrackScreen.active);
                }
                finally
                {
                    Guide.IsTrialMode = true;
                }
                // Let the load finish, then go back to the title so later tests start from there.
                GameHost.RunFramesUntil(main, () => !Main.loadingTrackScreen.active);
                main.reset();
                main.RunOneFrame();
            });
        }
    }
}
