using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites {
    /// <summary>
    /// Sprite sheet of 72 by 72 tiles, with a collidable flag per tile index.
    /// </summary>
    public class TileSet : GameEntity {
        public const float DEFAULT_TILE_WIDTH = 72;
        public const float DEFAULT_TILE_HEIGHT = 72;
        public const int DEFAULT_TILE_WIDTH_INT = 72;
        public const int DEFAULT_TILE_HEIGHT_INT = 72;
        public bool[] collidable;

        public TileSet ( String textureName , int rows , int columns , bool[] collidable )
            : this ( textureName , rows , columns , null , collidable ) {
        }

        public TileSet ( String textureName , int rows , int columns , int[] startingCoordinates , bool[] collidable )
            : base ( textureName , rows , columns , startingCoordinates ) {
            // Tiles draw from their top-left corner rather than their center.
            sprite.center = Vector2.Zero;
            this.collidable = collidable;
        }

        public void Draw ( SpriteBatch batch , Vector2 position, int group ) {
            sprite.Draw ( batch , position , group );
        }

        public void Draw ( SpriteBatch batch , Vector2 position , int group, Color c ) {
            sprite.Draw ( batch , position , group , 0 , 1f, c );
        }

        /// <summary>
        /// Returns whether the tile is collidable; tileIndex must be within the collidable array.
        /// </summary>
        public bool getBounds ( int tileIndex ) {
            return collidable [ tileIndex ];
        }
    }
}
