/*
 * Builds a quest from its name and draws its first arena into a SpriteBatch. It also measures and
 * draws a name holding a letter the small font lacks. Both tests pass when these calls complete
 * without throwing.
 */
using BriraVo.Levels;
using BriraVo.Sprites;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace BriraVo.Tests
{
    public class SpriteTests
    {
        [Fact]
        public void QuestFromANameDrawsItsFirstArena()
        {
            GameHost.Run(main =>
            {
                main.loadTrack("Sprites of the forest");
                Arena first = main.track.arenas[0];
                // The first map's tile sprite must be exactly one default tile wide.
                Assert.Equal(TileSet.DEFAULT_TILE_WIDTH_INT, first.maps[0].set.sprite.width);

                SpriteBatch batch = new SpriteBatch(main.GraphicsDevice);
                // Camera at the origin, one arena wide.
                Camera cam = new Camera(Vector2.Zero, Track.getArenaWidth());
                batch.Begin();
                // Drawn once with each value of the last argument so both paths run.
                first.Draw(batch, cam, true);
                first.Draw(batch, cam, false);
                batch.End();
                // Reset the track so its pooled objects are returned for later tests.
                main.track.reset();
            });
        }

        /// <summary>
        /// A letter the font lacks, after a space, is measured and drawn as a space.
        /// </summary>
        [Fact]
        public void TextWithALetterTheFontLacksIsMeasuredAndDrawn()
        {
            GameHost.Run(main =>
            {
                // A width of 2000 leaves room for the whole name, so any count other than 1 would
                // mean the missing letter upset measuring.
                Assert.Equal(1, Main.allAccessSmallFont.getStringLineCount("Sir Zo\u00eb", 2000));
                SpriteBatch batch = new SpriteBatch(main.GraphicsDevice);
                batch.Begin();
                Main.allAccessSmallFont.DrawString(batch, Vector2.Zero, 2000, "Sir Zo\u00eb", Color.White);
                batch.End();
            });
        }
    }
}
