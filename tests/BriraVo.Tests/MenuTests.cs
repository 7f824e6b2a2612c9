/*
 * Drives the title screen's menus by calling their update methods directly with hand-built
 * GameInput values, with no frames run in between. One test types letters into the quest-selection
 * menu and accepts the autocomplete with Tab; the other opens the Extras weapon screen and checks
 * that each back press closes one layer at a time.
 */
using BriraVo.MenuSystem;
using BriraVo.MenuSystem.QuestSelection;
using BriraVo.Util;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BriraVo.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Input in which the given key has just gone down.
        /// </summary>
        private static GameInput type(Keys key)
        {
            GameInput input = GameHost.Press();
            // The current keyboard holds only this key, so each loop step below is a separate
            // single-key press.
            input.currentKeyboard = new KeyboardState(key);
            return input;
        }

        [Fact]
        public void TypedNameTakesAcceptedCompletion()
        {
            GameHost.Run(main =>
            {
                SelectQuestMenu menu = (SelectQuestMenu)main.titleScreen.menus[TitleScreen.MENU_INDEX_SELECT_QUEST];
                // Reset before typing, so the value checked below comes only from the three keys.
                menu.reset();
                foreach (Keys k in new[] { Keys.K, Keys.N, Keys.I })
                {
                    menu.update(main, type(k));
                }
                Assert.Equal("Kni", menu.input.value);
                // The suggestion is lower case, yet accepting it with Tab gives a capitalised
                // value.
                Assert.Equal("knight", menu.input.getAutoCompleteValue());
                menu.update(main, type(Keys.Tab));
                Assert.Equal("Knight", menu.input.value);
            });
        }

        [Fact]
        public void UnlockedWeaponRingPopupUnwindsOnBack()
        {
            GameHost.Run(main =>
            {
                // Wait until the save is loaded and idle, because the next line writes into
                // Main.saveData.
                GameHost.RunFramesUntil(main, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());
                // Unlocking weapon 0 gives the weapon ring an entry to open a popup on.
                Main.saveData.setWeaponUnlock(0, true);
                TitleScreen title = main.titleScreen;
                ExtrasMenu extras = (ExtrasMenu)title.menus[TitleScreen.MENU_INDEX_EXTRAS];
                extras.reset();
                // Put the title straight into the Extras menu rather than walking there from the
                // main menu.
                title.menuActive = true;
                title.menuIndex = TitleScreen.MENU_INDEX_EXTRAS;
                title.update(main, GameHost.Press(Buttons.DPadDown));
                title.update(main, GameHost.Press(Buttons.A));
                Assert.True(extras.blockTitleArt());
                title.update(main, GameHost.Press(Buttons.A));
                // The first back only closes the ring's popup, the second the weapon screen.
                title.update(main, GameHost.Press(Buttons.B));
                Assert.True(extras.blockTitleArt());
                title.update(main, GameHost.Press(Buttons.B));
                Assert.False(extras.blockTitleArt());
                // Closing the weapon screen leaves the title on Extras; only the next back returns
                // to the main menu.
                Assert.Equal(TitleScreen.MENU_INDEX_EXTRAS, title.menuIndex);
                title.update(main, GameHost.Press(Buttons.B));
                Assert.Equal(TitleScreen.MENU_INDEX_MAIN, title.menuIndex);
                // Undo the unlock so later tests see the save data as before.
                Main.saveData.setWeaponUnlock(0, false);
            });
        }
    }
}
