using System.Reflection;
using BriraVo.MenuSystem;
using BriraVo.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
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
                for (int i = 0; i < 60 && SoundManager.getInstance().noMusicPlaying(); i++)
                {
                    main.RunOneFrame();
                }
                OptionsMenu options = (OptionsMenu)main.titleScreen.menus[TitleScreen.MENU_INDEX_OPTIONS];
                options.loadMenuData();
                GameInput input = new GameInput();
                input.currentGamePads = new GamePadState[Main.MAX_PLAYERS];
                input.previousGamePads = new GamePadState[Main.MAX_PLAYERS];
                // Down to "Music Volume", select it, then left raises it by one.
                foreach (Buttons b in new[] { Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A, Buttons.DPadLeft })
                {
                    input.currentGamePads[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, b);
                    options.update(main, input);
                }
                SoundEffectInstance music = (SoundEffectInstance)typeof(SoundManager)
                    .GetField("music", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundManager.getInstance());
                Assert.Equal(6, options.musicIndex);
                Assert.Equal(0.6f, music.Volume, 3);
            });
        }
    }
}
