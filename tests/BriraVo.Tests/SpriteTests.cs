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
                Assert.Equal(TileSet.DEFAULT_TILE_WIDTH_INT, first.maps[0].set.sprite.width);

                SpriteBatch batch = new SpriteBatch(main.GraphicsDevice);
                Camera cam = new Camera(Vector2.Zero, Track.getArenaWidth());
                batch.Begin();
                first.Draw(batch, cam, true);
                first.Draw(batch, cam, false);
                batch.End();
                main.track.reset();
            });
        }
    }
}
