/*
 * Tests of the title screen's main and options menus on the one shared game. They feed the menus
 * single-button inputs from pad one and check Main.saveData afterwards. restart waits for any
 * pending save, drops the save data, and runs frames until it is loaded back, so each check reads
 * what reached storage. Each test puts back the recent quests, options, demo flag and menu state
 * it changed, because later tests run on the same game and save.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BriraVo.MenuSystem;
using BriraVo.Util;
using DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BriraVo.Tests
{
    public class MainMenuTests
    {
        /// <summary>
        /// The save data is present and the save manager has no load or save in progress.
        /// </summary>
        private static bool loaded()
        {
            return Main.saveData != null && SaveManager.getInstance().isDoingNothing();
        }

        private static void restart(Main main)
        {
            // A save still in flight must land before the data is dropped, or the reload could
            // read the older file.
            GameHost.RunFramesUntil(main, () => SaveManager.getInstance().isDoingNothing());
            // Frames run after this should reload the save; loaded waits until it is back and
            // storage is idle.
            Main.saveData = null;
            GameHost.RunFramesUntil(main, loaded);
        }

        private static void press(Main main, params Buttons[] buttons)
        {
            TitleScreen title = main.titleScreen;
            // Resetting and selecting the main menu makes every button sequence start from its
            // first item. Each button then goes to update as a separate, newly pressed input.
            title.menus[TitleScreen.MENU_INDEX_MAIN].reset();
            title.menuActive = true;
            title.menuIndex = TitleScreen.MENU_INDEX_MAIN;
            foreach (Buttons b in buttons)
            {
                title.update(main, GameHost.Press(b));
            }
        }

        [Fact]
        public void RecentQuestsListedNewestFirstFromSave()
        {
            GameHost.Run(main =>
            {
                GameHost.RunFramesUntil(main, loaded);
                // A copy is taken because clearQuests and addNewQuest change the array in place.
                string[] before = (string[])Main.saveData.recentQuests.Clone();
                Main.saveData.clearQuests();
                Main.saveData.addNewQuest("Older Quest");
                Main.saveData.addNewQuest("Newer Quest");
                SaveManager.getInstance().save();
                restart(main);

                // One step down from the first item and A opens the recent quests. "Newer Quest"
                // was added last, so it must be listed first.
                press(main, Buttons.DPadDown, Buttons.A);
                BaseMenu recent = main.titleScreen.menus[TitleScreen.MENU_INDEX_RECENT_QUEST];
                Assert.Equal(new[] { "Newer Quest", "Older Quest" }, recent.items.Select(i => i.label));

                main.titleScreen.update(main, GameHost.Press(Buttons.B));
                // CopyTo writes the old entries back into the existing array.
                before.CopyTo(Main.saveData.recentQuests, 0);
                SaveManager.getInstance().save();
                GameHost.RunFramesUntil(main, loaded);
            });
        }

        [Fact]
        public void OptionsAreSavedOnLeavingAndReloaded()
        {
            GameHost.Run(main =>
            {
                GameHost.RunFramesUntil(main, loaded);
                SaveData before = new SaveData();
                before.deepCopy(Main.saveData);
                // A quest is added so that clearing the list has something to remove; every entry
                // must be null after the reload.
                Main.saveData.addNewQuest("Cleared Quest");
                OptionsMenu options = (OptionsMenu)main.titleScreen.menus[TitleScreen.MENU_INDEX_OPTIONS];
                options.reset();
                // Reset and exitModification give the options menu a known starting item, with no
                // setting being edited.
                options.exitModification();
                // Invert up, vibration down, SFX up (left), music down (right), clear the list, leave.
                press(main, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A,
                    Buttons.A, Buttons.DPadDown, Buttons.A, Buttons.DPadDown, Buttons.A, Buttons.DPadDown, Buttons.A,
                    Buttons.DPadDown, Buttons.A, Buttons.DPadLeft, Buttons.A, Buttons.DPadDown, Buttons.A, Buttons.DPadRight, Buttons.A,
                    Buttons.DPadDown, Buttons.DPadDown, Buttons.A, Buttons.B);
                restart(main);
                Assert.Equal(1, Main.saveData.invertControllers[0]);
                // Vibration went down one step, so the reloaded value is one below the snapshot.
                Assert.Equal(before.vibration[0] - 1, Main.saveData.vibration[0]);
                Assert.Equal(before.sfxVolume + 1, Main.saveData.sfxVolume);
                Assert.Equal(before.musicVolume - 1, Main.saveData.musicVolume);
                Assert.All(Main.saveData.recentQuests, Assert.Null);

                // An unsaved change is dropped when "Select Storage Device" reloads the save.
                Main.saveData.sfxVolume = 0;
                main.titleScreen.update(main, GameHost.Press(Buttons.A));
                main.titleScreen.update(main, GameHost.Press(Buttons.DPadUp));
                main.titleScreen.update(main, GameHost.Press(Buttons.A));
                // The reload puts the saved value back into the menu. Waiting for a non-zero
                // sfxIndex tells the reload apart from the unsaved 0.
                GameHost.RunFramesUntil(main, () => !options.isCurrentlyModifying() && options.sfxIndex != 0);
                Assert.Equal(before.sfxVolume + 1, options.sfxIndex);

                Main.saveData.deepCopy(before);
                SaveManager.getInstance().save();
                GameHost.RunFramesUntil(main, loaded);
                // After the snapshot is saved and reloaded, loadMenuData makes the options menu
                // show the restored values before B leaves it.
                options.loadMenuData();
                main.titleScreen.update(main, GameHost.Press(Buttons.B));
            });
        }

        [Fact]
        public void QuitInTrialAsksMarketplaceAndExits()
        {
            GameHost.Run(main =>
            {
                bool demo = Main.isDemo;
                // With the demo flag off, Quit takes the trial path that opens the marketplace;
                // the flag is put back in the finally block.
                Main.isDemo = false;
                // Five steps down from the first item reach the sixth, Quit.
                press(main, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
                // The exit is called off before a frame runs, so the shared game lives on; the
                // loop's OnExiting is run by hand.
                FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.True((bool)shouldExit.GetValue(main));
                shouldExit.SetValue(main, false);
                // Both Game fields are cleared so the shared game can go on running and drawing
                // frames.
                typeof(Game).GetField("_suppressDraw", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, false);
                StringWriter console = new StringWriter();
                TextWriter stdout = Console.Out;
                // The marketplace request is seen only as console output, so the console is
                // captured while OnExiting runs. In trial mode that request writes "Marketplace
                // requested".
                Console.SetOut(console);
                try
                {
                    typeof(Main).GetMethod("OnExiting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
                }
                finally
                {
                    Console.SetOut(stdout);
                    Main.isDemo = demo;
                }
                Assert.Contains("Marketplace requested", console.ToString());
                // The main menu is reset so the next test does not start inside the quit path.
                main.titleScreen.menus[TitleScreen.MENU_INDEX_MAIN].reset();
            });
        }
    }
}
