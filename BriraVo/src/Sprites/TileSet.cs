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
        /// <summary>
        /// Sheet grids, eight tiles to a row (the W values are the rows, the H values the
        /// columns, as Zone passes them): nature 22 x 8, town 21 x 8, castle 11 x 8.
        /// </summary>
        public const int LITTLE_TILE_W_NATURE = 22, LITTLE_TILE_H_NATURE = 8;
        public const int LITTLE_TILE_W_TOWN = 21, LITTLE_TILE_H_TOWN = 8;
        public const int LITTLE_TILE_W_CASTLE = 11, LITTLE_TILE_H_CASTLE = 8;
        /// <summary>
        /// Tile counts: BIG_TILE_NUM for the nature set, SMALL_TILE_NUM_TOWN for the town set
        /// (Zone sizes the town flags with it) and SMALL_TILE_NUM_CASTLE for the castle set.
        /// </summary>
        public const int BIG_TILE_NUM = LITTLE_TILE_W_NATURE * LITTLE_TILE_H_NATURE;
        public const int SMALL_TILE_NUM_TOWN = LITTLE_TILE_W_TOWN * LITTLE_TILE_H_TOWN;
        public const int SMALL_TILE_NUM_CASTLE = LITTLE_TILE_W_CASTLE * LITTLE_TILE_H_CASTLE;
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
