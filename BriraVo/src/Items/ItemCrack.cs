/*
 * Marks an item hidden under a tile at one grid cell. The constructor fixes a seeded rotation and
 * a position inside the arena. Draw shifts that position by the arena's offset and the camera.
 * releaseItem hands the item out into the world.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites;
using BriraVo.Util;

namespace BriraVo.Items {
    public class ItemCrack {
        private static Sprite itemCracks = ResourceManager.getInstance ( ).getSprite ( "item_crack" );
        public BriraVo.Sprites.Items.ItemBlob item;
        public int crackType;
        public Vector2 pos;
        public float rotation;

        public ItemCrack ( int row, int col, int crackType, BriraVo.Sprites.Items.ItemBlob item, int seed ) {
            Random localRnd = new Random(seed);
            this.item = item;
            this.crackType = crackType;
            // Next(4) gives 0 to 3, so the angle is 0, 45, 90 or 135 degrees, and the same seed
            // always gives the same angle.
            rotation = localRnd.Next(4) * (float)(Math.PI/4);
            // Cell (row 2, col 3) gives (3 * 72 + 36, 2 * 72 + 36) = (252, 180).
            pos = new Vector2(col * TileSet.DEFAULT_TILE_WIDTH_INT + 36, row * TileSet.DEFAULT_TILE_HEIGHT_INT + 36);
        }

        public void Draw ( SpriteBatch batch, Camera cam, float arenaPosition ) {
            itemCracks.Draw (batch, new Vector2(pos.X + arenaPosition, pos.Y) - cam.getPos(), crackType, rotation);
        }

        public void releaseItem ( Vector2 speedDirection , float arenaPosition ) {
            if ( !item.inUse && !item.collected ) {
                item.scale = .05f;
                item.growing = true;
                // Setting inUse makes any later call do nothing until the item is no longer in
                // use.
                item.inUse = true;
                item.pos = new Vector2(pos.X + arenaPosition, pos.Y);
                item.speedDirection = speedDirection;
            }
        }
    }
}
