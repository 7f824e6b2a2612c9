/*
 * Holds a grid of tiles from one tile set and uses it for both drawing and collision. Every
 * constructor forwards to the fullest one, which fills in default size, collidability and position
 * and seeds each cell with tile index 0; setTile replaces cells afterwards. animate advances tile
 * frames and Update drives the attached particle effects. Draw paints an optional pre-rendered
 * shadow, then the tiles, then any cracks, while DrawEffects paints the particles in a separate
 * call. getNearbyTiles turns the cells around an entity into collision rectangles, trimming some
 * tile types when containsThrone is set, and subclasses supply RenderShadows.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using BriraVo.Sprites.ParticleEffects;
using BriraVo.Sprites;
using BriraVo.Util;
using Microsoft.Xna.Framework.Audio;
using DataTypes;

namespace BriraVo.Levels.TileMaps
{
    public abstract class TileMap
    {
        // default level size
        public static int defaultRows = 10, defaultColumns = 18;

        public bool isBackground;
        public RenderTarget2D shadow;
        protected const int shadowOffsetX = 16, shadowOffsetY = 16;
        /// <summary>
        /// White RGB leaves the shadow texture's colours as they are, and the 0.2 alpha makes it
        /// faint.
        /// </summary>
        private static Color shadowTransparency = new Color(1f, 1f, 1f, 0.2f);

        /// <summary>
        /// Drawn over the tiles at the end of Draw; null means no cracks are drawn.
        /// </summary>
        public BriraVo.Items.ItemCrack[] cracks;
        /// <summary>
        /// The constructor sets it to false; while it stays false, getNearbyTiles gives every
        /// collidable tile a full-size rectangle.
        /// </summary>
        protected bool containsThrone;
        // the tileset that makes up the tilemap
        public TileSet set;
        // the map represented by numbers corresponding to each tile's index in the set
        public Tile[,] map;
        /// <summary>
        /// Stays null until initShadowMap builds it with the same dimensions as map.
        /// </summary>
        public Tile[,] shadowMap;

        public int rows, cols;
        public bool collidable;
        public Vector2 pos;

        protected Random localRnd;
        // this is 0 if we're on the left-side, and
        // 24 * Tile.WIDTH if we're on the right
        // used when drawing tileMaps
        protected int arenaPosition;

        protected int shadowXDirection, shadowYDirection;

        protected List<ParticleEffect> mapFx;

        public TileMap(TileSet set, bool isBackground, int arenaPosition)
            : this(set, TileMap.defaultRows, TileMap.defaultColumns, isBackground, arenaPosition)
        {
        }

        public TileMap(TileSet set, bool isCollidable, bool isBackground, int arenaPosition)
            : this(set, isCollidable, TileMap.defaultRows, TileMap.defaultColumns, isBackground, arenaPosition)
        {
        }

        public TileMap(TileSet set, int rows, int cols, bool isBackground, int arenaPosition)
            : this(set, true, rows, cols, isBackground, arenaPosition)
        {
        }
        public TileMap(TileSet set, bool collidable, int rows, int cols, bool isBackground, int arenaPosition)
            : this(set, collidable, rows, cols, Vector2.Zero, isBackground, arenaPosition)
        {
        }
        /// <summary>
        /// The other four constructors reach this one with defaults of 10 rows, 18 columns,
        /// collidable true and a zero position.
        /// </summary>
        public TileMap(TileSet set, bool collidable, int rows, int cols, Vector2 pos, bool isBackground, int arenaPosition)
        {
            containsThrone = false;
            localRnd = Distributions.getRandomGenerator();
            this.arenaPosition = arenaPosition;
            this.isBackground = isBackground;
            this.collidable = collidable;
            this.mapFx = new List<ParticleEffect>();
            this.pos = pos;

            this.set = set;
            this.rows = rows;
            this.cols = cols;
            this.map = new Tile[rows, cols];

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    // Each cell starts as tile index 0 and walkable, so the grid has no null
                    // entries before any setTile call.
                    this.map[row, col] = new Tile(this.set, 0, true);
                }
            }
        }

        public void animate()
        {
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    map[r, c].animate();
                }
            }
        }

        /// <summary>
        /// One vector reused by every Draw call and overwritten for each tile, instead of a new
        /// vector per tile.
        /// </summary>
        protected Vector2 position = new Vector2();
        public void Update(float elapsedTime)
        {
            for (int x = 0; x < mapFx.Count; x++)
            {
                // Emitting before update lets particles created this step be advanced in the same
                // step.
                if (mapFx[x].autoEmit)
                    mapFx[x].emit();
                mapFx[x].update(elapsedTime);
            }
        }
        /// <summary>
        /// The arenaPosition parameter hides the field of the same name, so the caller's value is
        /// the one used here.
        /// </summary>
        public void Draw(SpriteBatch batch, Camera cam, float arenaPosition)
        {
            // draw tileset shadow if set
            if (shadow != null)
            {
                // The shadow is drawn first, at the map origin in screen space, so the tiles
                // painted after it cover it.
                position.X = pos.X - cam.getPos().X + arenaPosition;
                position.Y = pos.Y - cam.getPos().Y;
                batch.Draw(shadow, position, shadowTransparency);
            }
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    // Screen X is map origin minus camera plus column offset plus arena shift,
                    // e.g. col 3 with 64-pixel sprites, pos.X 0, camera X 10 and arena 0 gives
                    // 182.
                    position.X = pos.X - cam.getPos().X
                            + col * set.sprite.width + arenaPosition;
                    position.Y = pos.Y - cam.getPos().Y
                            + row * set.sprite.height;

                    set.Draw(batch, position,
                            map[row, col].getFrameIndex());
                }
            }

            if (cracks != null)
                for (int x = 0; x < cracks.Length; x++)
                {
                    cracks[x].Draw(batch, cam, arenaPosition);
                }
        }

        public void DrawEffects(SpriteBatch batch, Camera cam, float arenaPosition)
        {
            for (int x = 0; x < mapFx.Count; x++)
            {
                mapFx[x].Draw(batch, cam, arenaPosition);
            }
        }

        public abstract void RenderShadows(SpriteBatch batch, GraphicsDevice device);

        /// <summary>
        /// Both checks always run, so if min exceeds max the result is max.
        /// </summary>
        protected int clamp(int value, int min, int max)
        {
            if (value < min)
                value = min;
            if (value > max)
                value = max;
            return value;
        }

        public void getNearbyTiles(CollidableGameEntity guy, float arenaPosition, List<Rectangle> tiles)
        {
            // Covers a 3x3 block centred one cell up and left of the entity's cell, e.g. a Y
            // offset of 150 with 64-pixel tiles gives row 2, so rows 1 to 3.
            int startRow = (int)((guy.pos.Y - pos.Y) / set.sprite.height) - 1;
            int endRow = startRow + 2;
            int startCol = (int)((guy.pos.X - arenaPosition - pos.X) / set.sprite.width) - 1;
            int endCol = startCol + 2;

            // Clamping keeps indices inside the grid; at an edge the block shrinks, e.g. startRow
            // -1 becomes 0 while endRow stays 1, giving two rows instead of three.
            startRow = clamp(startRow, 0, rows - 1);
            endRow = clamp(endRow, 0, rows - 1);
            startCol = clamp(startCol, 0, cols - 1);
            endCol = clamp(endCol, 0, cols - 1);

            // Adding the arena shift back puts the rectangles in the same arena-shifted space as
            // guy.pos.
            int offset = (int)arenaPosition;

            int xOffset = (int)pos.X;
            int yOffset = (int)pos.Y;

            for (int x = startRow; x <= endRow; x++)
            {
                for (int y = startCol; y <= endCol; y++)
                {
                    // Collision is decided by the tile's group index, not by the animation frame
                    // that Draw uses.
                    int type = map[x, y].getGroupIndex();
                    if (set.collidable[type])
                    {
                        if (containsThrone)
                        {
                            switch (type)
                            {
                                // fully up 'collidable' tile types
                                // set to half height
                                case 73:
                                    // Uses full width but is pushed down by 36 and is 36 high.
                                    tiles.Add(new Rectangle(y * TileSet.DEFAULT_TILE_WIDTH_INT + offset + xOffset, x * TileSet.DEFAULT_TILE_HEIGHT_INT + yOffset + 36, TileSet.DEFAULT_TILE_WIDTH_INT, 36));
                                    break;
                                case 74:
                                    // A 36 by 36 square pushed down by 36.
                                    tiles.Add(new Rectangle(y * TileSet.DEFAULT_TILE_WIDTH_INT + offset + xOffset, x * TileSet.DEFAULT_TILE_HEIGHT_INT + yOffset + 36, 36, 36));
                                    break;
                                case 76:
                                    // Full height, but only 36 wide.
                                    tiles.Add(new Rectangle(y * TileSet.DEFAULT_TILE_WIDTH_INT + offset + xOffset, x * TileSet.DEFAULT_TILE_HEIGHT_INT + yOffset, 36, TileSet.DEFAULT_TILE_HEIGHT_INT));
                                    break;
                                case 78:
                                    // Full width from the tile's top edge, but only 36 high.
                                    tiles.Add(new Rectangle(y * TileSet.DEFAULT_TILE_WIDTH_INT + offset + xOffset, x * TileSet.DEFAULT_TILE_HEIGHT_INT + yOffset, TileSet.DEFAULT_TILE_WIDTH_INT, 36));
                                    break;
                                case 79:
                                    // A 36 by 36 square at the tile's top-left corner.
                                    tiles.Add(new Rectangle(y * TileSet.DEFAULT_TILE_WIDTH_INT + offset + xOffset, x * TileSet.DEFAULT_TILE_HEIGHT_INT + yOffset, 36, 36));
                                    break;
                                default:
                                    // Any other collidable type in a throne map still gets a
                                    // full-size rectangle.
                                    tiles.Add(new Rectangle(y * TileSet.DEFAULT_TILE_WIDTH_INT + offset + xOffset, x * TileSet.DEFAULT_TILE_HEIGHT_INT + yOffset, TileSet.DEFAULT_TILE_WIDTH_INT, TileSet.DEFAULT_TILE_HEIGHT_INT));
                                    break;
                            }
                        }
                        else
                            //add 'nearby' tiles if they're set to be collidable in the tileset
                            tiles.Add(new Rectangle(y * TileSet.DEFAULT_TILE_WIDTH_INT + offset + xOffset, x * TileSet.DEFAULT_TILE_HEIGHT_INT + yOffset, TileSet.DEFAULT_TILE_WIDTH_INT, TileSet.DEFAULT_TILE_HEIGHT_INT));
                    }
                }
            }
        }

        public void setTile(int tileIndex, int row, int col)
        {
            setTile(tileIndex, row, col, true);
        }

        /// <summary>
        /// Replaces the cell with a new Tile object; row and col are not checked, so they must lie
        /// inside the grid.
        /// </summary>
        public void setTile(int tileIndex, int row, int col, bool walkable)
        {
            map[row, col] = new Tile(set, tileIndex, walkable);
        }

        protected void initShadowMap()
        {
            // Because of this guard, repeated calls keep the existing shadow tiles instead of
            // rebuilding them.
            if (shadowMap == null)
            {
                shadowMap = new Tile[rows, cols];
                for (int row = 0; row < rows; row++)
                {
                    for (int col = 0; col < cols; col++)
                    {
                        this.shadowMap[row, col] = new Tile(this.set, 0, true);
                    }
                }
            }
        }
    }
}
