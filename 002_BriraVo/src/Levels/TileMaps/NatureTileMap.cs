using BriraVo.Sprites;
using BriraVo.Sprites.Items;
using Microsoft.Xna.Framework.Graphics;
namespace BriraVo.Levels.TileMaps
{
    public class NatureTileMap : TileMap
    {
        public NatureTileMap(TileSet set, bool isCollidable, bool isBackground, int arenaPosition) : base(set, isCollidable, isBackground, arenaPosition) { }
        public void buildBackground(int seed) { }
        public void buildBackgroundSpots(int seed) { }
        public void buildNatureBorder(int seed, ItemBlob[] items) { }
        public void buildNatureEdge(int seed) { }
        public override void RenderShadows(SpriteBatch batch, GraphicsDevice device) { }
    }
}
