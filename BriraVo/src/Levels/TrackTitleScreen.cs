/*
 * Shows the track name centred on screen in white, with opacity 1 - maskAmount, so the name is
 * invisible at mask 1 and solid at 0. The centre is computed once, in the constructor.
 */
using BriraVo.Sprites.Fonts;
using BriraVo.MenuSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Levels {
    public class TrackTitleScreen : FadeScreen {
        private const float scale = 1f;

        public SpriteFontBase font;
        public string trackName;
        public Vector2 center;

        public TrackTitleScreen ( SpriteFontBase font, string trackName) {
            active = true;
            this.font = font;
            // This is the fade step used by the FadeScreen base.
            fadeRate = 0.01f;
            this.trackName = trackName;
            center = new Vector2 ( ( Main.screenWidth - font.getStringWidth ( trackName ) * scale ) / 2 , ( Main.screenHeight - font.height * scale ) / 2 );
        }

        public override void DrawScreen ( SpriteBatch batch ) {
            font.DrawString ( batch , center , Main.screenWidth , trackName, Color.White * (1-maskAmount), scale );
        }
    }
}
