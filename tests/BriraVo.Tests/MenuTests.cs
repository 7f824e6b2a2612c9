using BriraVo.MenuSystem;
using BriraVo.MenuSystem.QuestSelection;
using BriraVo.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BriraVo.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// One update's input: the given key or pad 0 button goes down after a frame with nothing
        /// held.
        /// </summary>
        private static GameInput press(Keys key, params Buttons[] buttons)
        {
            GameInput input = new GameInput();
            input.previousKeyboard = new KeyboardState();
            input.currentKeyboard = new KeyboardState(key);
            input.previousGamePads = new GamePadState[Main.MAX_PLAYERS];
            input.currentGamePads = new GamePadState[Main.MAX_PLAYERS];
            input.currentGamePads[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            return input;
        }

        [Fact]
        public void TypedNameTakesAcceptedCompletion()
        {
            GameHost.Run(main =>
            {
                SelectQuestMenu menu = (SelectQuestMenu)main.titleScreen.menus[TitleScreen.MENU_INDEX_SELECT_QUEST];
                menu.reset();
                foreach (Keys k in new[] { Keys.K, Keys.N, Keys.I })
                {
                    menu.update(main, press(k));
                }
                Assert.Equal("Kni", menu.input.value);
                Assert.Equal("knight", menu.input.getAutoCompleteValue());
                menu.update(main, press(Keys.Tab));
                Assert.Equal("Knight", menu.input.value);
            });
        }

        [Fact]
        public void UnlockedWeaponRingPopupUnwindsOnBack()
        {
            GameHost.Run(main =>
            {
                for (int i = 0; i < 100 && Main.saveData == null; i++)
                {
                    main.RunOneFrame();
                }
                Main.saveData.setWeaponUnlock(0, true);
                TitleScreen title = main.titleScreen;
                ExtrasMenu extras = (ExtrasMenu)title.menus[TitleScreen.MENU_INDEX_EXTRAS];
                title.menuActive = true;
                title.menuIndex = TitleScreen.MENU_INDEX_EXTRAS;
                title.update(main, press(Keys.None, Buttons.DPadDown));
                title.update(main, press(Keys.None, Buttons.A));
                Assert.True(extras.blockTitleArt());
                title.update(main, press(Keys.None, Buttons.A));
                // The first back only closes the ring's popup, the second the weapon screen.
                title.update(main, press(Keys.None, Buttons.B));
                Assert.True(extras.blockTitleArt());
                title.update(main, press(Keys.None, Buttons.B));
                Assert.False(extras.blockTitleArt());
                Assert.Equal(TitleScreen.MENU_INDEX_EXTRAS, title.menuIndex);
                title.update(main, press(Keys.None, Buttons.B));
                Assert.Equal(TitleScreen.MENU_INDEX_MAIN, title.menuIndex);
                Main.saveData.setWeaponUnlock(0, false);
            });
        }
    }
}
