/*
 * Walks the title menus with pad presses to change the music volume in Options. It then checks
 * that both the menu's index and the playing music's volume follow.
 */
using BriraVo.MenuSystem;
using BriraVo.Util;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BriraVo.Tests
{
    public class SoundTests
    {
        [Fact]
        public void OptionsMusicVolumeReachesPlayingTrack()
        {
            GameHost.Run(main =>
            {
                // Wait for music, so the volume change has a playing track to reach.
                GameHost.RunFramesUntil(main, () => !SoundManager.getInstance().noMusicPlaying());
                TitleScreen title = main.titleScreen;
                // Both menus are reset so the presses below count from their reset cursor
                // positions.
                title.menus[TitleScreen.MENU_INDEX_MAIN].reset();
                title.menus[TitleScreen.MENU_INDEX_OPTIONS].reset();
                title.menuActive = true;
                title.menuIndex = TitleScreen.MENU_INDEX_MAIN;
                // Main menu down to "Options", then down to "Music Volume", select it and raise it.
                foreach (Buttons b in new[] { Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A,
                    Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A, Buttons.DPadLeft })
                {
                    title.update(main, GameHost.Press(b));
                }
                // The index ends one above the saved musicVolume, and the music plays at that
                // index over ten. For example, a saved 5 gives index 6 and volume 0.6, compared to
                // three decimals.
                Assert.Equal(Main.saveData.musicVolume + 1, ((OptionsMenu)title.menus[TitleScreen.MENU_INDEX_OPTIONS]).musicIndex);
                Assert.Equal((Main.saveData.musicVolume + 1) / 10f, GameHost.Music().Volume, 3);
            });
        }
    }
}
