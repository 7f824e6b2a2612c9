/*
 * Builds the tile layers of a town arena: a street background, a rock layer, and rows of buildings
 * and bushes along the top and bottom borders with matching shadow tiles, plus roof cracks that
 * hold items. getTile turns a tile kind and a seed into a sprite frame index by picking a random
 * variant inside that kind's block of frames. The build methods write those indices into the tile
 * grid through setTile and into shadowMap. buildBorderSide fills the roof rectangle lists, and
 * addCracksToRooves later reads and blanks them. RenderShadows reads the shadow frame indices
 * back, works out a direction from the block each one falls in, and draws the shadows into an
 * arena-sized render target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites;

namespace BriraVo.Levels.TileMaps
{
    /// <summary>
    /// Every builder makes its own Random from the seed it is given, so the same seeds and the same
    /// call order reproduce the same layout.
    /// </summary>
    public class TownTileMap : TileMap
    {
        protected const int NORTH = 0;
        protected const int EAST = 1;
        protected const int SOUTH = 2;
        protected const int WEST = 3;

        /// <summary>
        /// Building footprints on the top border, in grid cells: X is the left column and Y the top
        /// row, and Width and Height are inclusive extents, so the building covers X..X+Width and
        /// Y..Y+Height. buildBorderSide(seed, true) fills this list, and addCracksToRooves
        /// overwrites each entry it uses with an empty Rectangle.
        /// </summary>
        private List<Rectangle> topRooves;
        /// <summary>
        /// Bottom-border counterpart of topRooves. addCracksToRooves reads both lists, so
        /// buildBorderSide must have run for both sides first.
        /// </summary>
        private List<Rectangle> botRooves;

        /// <summary>
        /// Maps a tile kind to a frame index. The seed only matters for kinds that have several
        /// variants, and the same seed and kind always give the same frame.
        /// </summary>
        public static int getTile(int seed, TownTileType type)
        {
            Random rand = new Random(seed);

            // Frame blocks are laid out in multiples of 8. tilesHalf (4) is the variant count for
            // bush corners, and shadowSpots (2) is the variant count for each shadow kind.
            int tilesWide = 8;
            int tilesHalf = tilesWide >> 1;
            int shadowSpots = tilesHalf >> 1;

            switch (type)
            {
                // Any kind not listed below, including Empty, maps to frame 0.
                default: //Empty
                    return 0;
                case TownTileType.DefaultStreet:
                    return 1;
                case TownTileType.DefaultRoof:
                    return 2;
                case TownTileType.DefaultShadow:
                    return 3;
                case TownTileType.SmallRock:
                    // 4 + Next(4) gives frames 4..7.
                    return 4 + rand.Next(tilesWide / 2);
                case TownTileType.LargeRock:
                    // Large rocks span two blocks: 8 + Next(16) gives frames 8..23.
                    return tilesWide + rand.Next(tilesWide * 2);
                case TownTileType.RoofNorthEdge:
                    // Roof edges take one block of 8 each: north 24..31, east 32..39, south
                    // 40..47, west 48..55.
                    return (tilesWide * 3) + rand.Next(tilesWide);
                case TownTileType.RoofEastEdge:
                    return (tilesWide * 4) + rand.Next(tilesWide);
                case TownTileType.RoofSouthEdge:
                    return (tilesWide * 5) + rand.Next(tilesWide);
                case TownTileType.RoofWestEdge:
                    return (tilesWide * 6) + rand.Next(tilesWide);
                case TownTileType.RoofNorthWestOutsideCorner:
                    // The eight roof corners have a single fixed frame each, 56..63, and never use
                    // the seed.
                    return 56;
                case TownTileType.RoofSouthWestOutsideCorner:
                    return 57;
                case TownTileType.RoofNorthEastOutsideCorner:
                    return 58;
                case TownTileType.RoofSouthEastOutsideCorner:
                    return 59;
                case TownTileType.RoofNorthWestInsideCorner:
                    return 60;
                case TownTileType.RoofSouthWestInsideCorner:
                    return 61;
                case TownTileType.RoofNorthEastInsideCorner:
                    return 62;
                case TownTileType.RoofSouthEastInsideCorner:
                    return 63;
                case TownTileType.BushFill:
                    // Bush fill and the four bush edges take blocks 64..71, 72..79, 80..87, 88..95
                    // and 96..103.
                    return (tilesWide * 8) + rand.Next(tilesWide);
                case TownTileType.BushNorthEdge:
                    return (tilesWide * 9) + rand.Next(tilesWide);
                case TownTileType.BushEastEdge:
                    return (tilesWide * 10) + rand.Next(tilesWide);
                case TownTileType.BushSouthEdge:
                    return (tilesWide * 11) + rand.Next(tilesWide);
                case TownTileType.BushWestEdge:
                    return (tilesWide * 12) + rand.Next(tilesWide);
                case TownTileType.BushSouthWestOutsideCorner:
                    // Each bush corner block is split into outside and inside halves. 8 * 13.5 is
                    // exactly 108, so the cast loses nothing: south-west outside is 104..107 and
                    // inside is 108..111, and so on up to north-east inside at 132..135.
                    return (tilesWide * 13) + rand.Next(tilesHalf);
                case TownTileType.BushSouthWestInsideCorner:
                    return (int)((tilesWide * 13.5) + (rand.Next(tilesHalf)));
                case TownTileType.BushNorthWestOutsideCorner:
                    return (tilesWide * 14) + rand.Next(tilesHalf);
                case TownTileType.BushNorthWestInsideCorner:
                    return (int)((tilesWide * 14.5) + (rand.Next(tilesHalf)));
                case TownTileType.BushSouthEastOutsideCorner:
                    return (tilesWide * 15) + rand.Next(tilesHalf);
                case TownTileType.BushSouthEastInsideCorner:
                    return (int)((tilesWide * 15.5) + (rand.Next(tilesHalf)));
                case TownTileType.BushNorthEastOutsideCorner:
                    return (tilesWide * 16) + rand.Next(tilesHalf);
                case TownTileType.BushNorthEastInsideCorner:
                    return (int)((tilesWide * 16.5) + (rand.Next(tilesHalf)));
                case TownTileType.RoofNorthEdgeShadow:
                    // Shadow blocks are split into quarters of 2 frames. Roof shadows take
                    // 136..151 and bush shadows take 152..167, for example the roof east shadow is
                    // 8 * 17.25 = 138, giving 138..139. RenderShadows decodes direction from
                    // exactly these ranges, so the two must be changed together.
                    return (tilesWide * 17) + rand.Next(shadowSpots);
                case TownTileType.RoofEastEdgeShadow:
                    return (int)((tilesWide * 17.25) + rand.Next(shadowSpots));
                case TownTileType.RoofSouthEdgeShadow:
                    return (int)((tilesWide * 17.5) + rand.Next(shadowSpots));
                case TownTileType.RoofWestEdgeShadow:
                    return (int)((tilesWide * 17.75) + rand.Next(shadowSpots));
                case TownTileType.RoofNorthWestOutsideCornerShadow:
                    return (tilesWide * 18) + rand.Next(shadowSpots);
                case TownTileType.RoofSouthWestOutsideCornerShadow:
                    return (int)((tilesWide * 18.25) + rand.Next(shadowSpots));
                case TownTileType.RoofNorthEastOutsideCornerShadow:
                    return (int)((tilesWide * 18.5) + rand.Next(shadowSpots));
                case TownTileType.RoofSouthEastOutsideCornerShadow:
                    return (int)((tilesWide * 18.75) + rand.Next(shadowSpots));
                case TownTileType.BushNorthEdgeShadow:
                    return (tilesWide * 19) + rand.Next(shadowSpots);
                case TownTileType.BushEastEdgeShadow:
                    return (int)((tilesWide * 19.25) + rand.Next(shadowSpots));
                case TownTileType.BushSouthEdgeShadow:
                    return (int)((tilesWide * 19.5) + rand.Next(shadowSpots));
                case TownTileType.BushWestEdgeShadow:
                    return (int)((tilesWide * 19.75) + rand.Next(shadowSpots));
                case TownTileType.BushNorthWestOutsideCornerShadow:
                    return (tilesWide * 20) + rand.Next(shadowSpots);
                case TownTileType.BushSouthWestOutsideCornerShadow:
                    return (int)((tilesWide * 20.25) + rand.Next(shadowSpots));
                case TownTileType.BushNorthEastOutsideCornerShadow:
                    return (int)((tilesWide * 20.5) + rand.Next(shadowSpots));
                case TownTileType.BushSouthEastOutsideCornerShadow:
                    return (int)((tilesWide * 20.75) + rand.Next(shadowSpots));
            }
        }

        /// <summary>
        /// Forwards to the full constructor with isNatureEdge set to false.
        /// </summary>
        public TownTileMap(TileSet set, bool isCollidable, bool isBackground, int arenaPosition) : this(set, isCollidable, isBackground, false, arenaPosition) { }

        public TownTileMap(TileSet set, bool isCollidable, bool isBackground, bool isNatureEdge, int arenaPosition)
            : base(set, isCollidable, isBackground, arenaPosition)
        {
        }

        /// <summary>
        /// Draws shadowMap into a new render target. Each shadow frame is drawn at its cell and
        /// again shifted by shadowOffsetX/shadowOffsetY in the direction its frame range implies.
        /// </summary>
        public override void RenderShadows(SpriteBatch batch, GraphicsDevice graphicsDevice)
        {
            // Nothing is drawn until a builder has created shadowMap.
            if (shadowMap != null)
            {
                // The render target is sized to the whole arena and replaced on every call.
                shadow = new RenderTarget2D(graphicsDevice, Track.getArenaWidth(), Track.getArenaHeight());
                graphicsDevice.SetRenderTarget(shadow);
                // Clearing to transparent keeps cells with no shadow see-through when the target
                // is composited.
                graphicsDevice.Clear(Color.Transparent);
                batch.Begin();
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        // Each if tests one roof quarter and the matching bush quarter 16 frames
                        // later. For example, 136..137 and 152..153 are the north edge shadows,
                        // which shift up (0, -1).
                        if ((shadowMap[i, j].getFrameIndex() >= 136 && shadowMap[i, j].getFrameIndex() < 138) || (shadowMap[i, j].getFrameIndex() >= 152 && shadowMap[i, j].getFrameIndex() < 154))
                        {
                            shadowXDirection = 0;
                            shadowYDirection = -1;
                        }
                        else if ((shadowMap[i, j].getFrameIndex() >= 138 && shadowMap[i, j].getFrameIndex() < 140) || (shadowMap[i, j].getFrameIndex() >= 154 && shadowMap[i, j].getFrameIndex() < 156))
                        {
                            shadowXDirection = 1;
                            shadowYDirection = 0;
                        }
                        else if ((shadowMap[i, j].getFrameIndex() >= 140 && shadowMap[i, j].getFrameIndex() < 142) || (shadowMap[i, j].getFrameIndex() >= 156 && shadowMap[i, j].getFrameIndex() < 158))
                        {
                            shadowXDirection = 0;
                            shadowYDirection = 1;
                        }
                        else if ((shadowMap[i, j].getFrameIndex() >= 142 && shadowMap[i, j].getFrameIndex() < 144) || (shadowMap[i, j].getFrameIndex() >= 158 && shadowMap[i, j].getFrameIndex() < 160))
                        {
                            shadowXDirection = -1;
                            shadowYDirection = 0;
                        }
                        else if ((shadowMap[i, j].getFrameIndex() >= 144 && shadowMap[i, j].getFrameIndex() < 146) || (shadowMap[i, j].getFrameIndex() >= 160 && shadowMap[i, j].getFrameIndex() < 162))
                        {
                            // Outside-corner shadows shift diagonally: north-west goes to (-1,
                            // -1), south-west to (-1, 1), north-east to (1, -1) and south-east to
                            // (1, 1).
                            shadowXDirection = -1;
                            shadowYDirection = -1;
                        }
                        else if ((shadowMap[i, j].getFrameIndex() >= 146 && shadowMap[i, j].getFrameIndex() < 148) || (shadowMap[i, j].getFrameIndex() >= 162 && shadowMap[i, j].getFrameIndex() < 164))
                        {
                            shadowXDirection = -1;
                            shadowYDirection = 1;
                        }
                        else if ((shadowMap[i, j].getFrameIndex() >= 148 && shadowMap[i, j].getFrameIndex() < 150) || (shadowMap[i, j].getFrameIndex() >= 164 && shadowMap[i, j].getFrameIndex() < 166))
                        {
                            shadowXDirection = 1;
                            shadowYDirection = -1;
                        }
                        else if ((shadowMap[i, j].getFrameIndex() >= 150 && shadowMap[i, j].getFrameIndex() < 152) || (shadowMap[i, j].getFrameIndex() >= 166 && shadowMap[i, j].getFrameIndex() < 168))
                        {
                            shadowXDirection = 1;
                            shadowYDirection = 1;
                        }
                        else
                        {
                            // Any other frame, such as DefaultShadow (3), gets no offset, so all
                            // of its draws below land on the cell itself.
                            shadowXDirection = 0;
                            shadowYDirection = 0;
                        }
                        // Cell origin plus the offset. For an east edge shadow in column j, this
                        // is j * width + shadowOffsetX.
                        position.X = j * set.sprite.width + (shadowXDirection * shadowOffsetX);
                        position.Y = i * set.sprite.height + (shadowYDirection * shadowOffsetY);
                        set.sprite.getTexture();
                        Rectangle shadowRect = set.sprite.getDrawRect(shadowMap[i, j].getFrameIndex());
                        batch.Draw(set.sprite.getTexture(), position, shadowRect, Color.White);

                        // For diagonal shadows, also draw copies shifted on only one axis, so the
                        // corner is filled in rather than leaving a notch between the cell and its
                        // diagonal copy.
                        if (shadowXDirection != 0 && shadowYDirection != 0)
                        {
                            batch.Draw(set.sprite.getTexture(), new Vector2(position.X, i * set.sprite.height), shadowRect, Color.White);
                            batch.Draw(set.sprite.getTexture(), new Vector2(j * set.sprite.width, position.Y), shadowRect, Color.White);
                        }

                        // Every cell is also drawn unshifted, so together with the offset draw the
                        // shadow spreads from the cell toward the offset.
                        batch.Draw(set.sprite.getTexture(), new Vector2(j * set.sprite.width, i * set.sprite.height), shadowRect, Color.White);
                    }
                }
                batch.End();
                // Restores the back buffer as the render target after the shadow pass.
                graphicsDevice.SetRenderTarget(null);
            }
        }

        /// <summary>
        /// Lays out a roof rectangle covering (width + 1) by (height + 1) cells, starting at column
        /// x and row y. Each cell gets a roof tile in the tile grid and a matching shadow frame in
        /// shadowMap.
        /// </summary>
        public void buildBuilding(int seed, int x, int y, int width, int height)
        {
            Random rand = new Random(seed);

            // shadowMap must exist before cells are written into it below.
            initShadowMap();

            int tile, shadow;
            // Both bounds are inclusive. For example, width 3 covers columns x..x+3.
            for (int i = y; i <= y + height; i++)
            {
                for (int j = x; j <= x + width; j++)
                {
                    // Cells outside 0..defaultRows-1 and 0..defaultColumns-1 are skipped.
                    // buildBorderSide relies on this: top buildings start at row -1, so their
                    // north edge row is clipped and the visible part begins with side edges.
                    if (i > -1 && i < TileMap.defaultRows && j > -1 && j < TileMap.defaultColumns)
                    {
                        // Rows are tested before columns, so corners win over edges. When height
                        // is 0, the single row is treated as the top row, and when width is 0 the
                        // single column is treated as the left column.
                        if (i == y)             //Top Row
                        {
                            if (j == x)         //left
                            {
                                // Each cell takes two values from rand, tile first and then
                                // shadow. Reordering these draws changes every later tile for the
                                // same seed.
                                tile = getTile(rand.Next(), TownTileType.RoofNorthWestOutsideCorner);
                                shadow = getTile(rand.Next(), TownTileType.RoofNorthWestOutsideCornerShadow);
                            }
                            else if (j == x + width)  //right
                            {
                                tile = getTile(rand.Next(), TownTileType.RoofNorthEastOutsideCorner);
                                shadow = getTile(rand.Next(), TownTileType.RoofNorthEastOutsideCornerShadow);
                            }
                            else                //middle
                            {
                                tile = getTile(rand.Next(), TownTileType.RoofNorthEdge);
                                shadow = getTile(rand.Next(), TownTileType.RoofNorthEdgeShadow);
                            }
                        }
                        else if (i == y + height) //Bottom Row
                        {
                            if (j == x)         //left
                            {
                                tile = getTile(rand.Next(), TownTileType.RoofSouthWestOutsideCorner);
                                shadow = getTile(rand.Next(), TownTileType.RoofSouthWestOutsideCornerShadow);
                            }
                            else if (j == x + width)  //right
                            {
                                tile = getTile(rand.Next(), TownTileType.RoofSouthEastOutsideCorner);
                                shadow = getTile(rand.Next(), TownTileType.RoofSouthEastOutsideCornerShadow);
                            }
                            else                //middle
                            {
                                tile = getTile(rand.Next(), TownTileType.RoofSouthEdge);
                                shadow = getTile(rand.Next(), TownTileType.RoofSouthEdgeShadow);
                            }
                        }
                        else
                        {
                            if (j == x)         //Left Column
                            {
                                tile = getTile(rand.Next(), TownTileType.RoofWestEdge);
                                shadow = getTile(rand.Next(), TownTileType.RoofWestEdgeShadow);
                            }
                            else if (j == x + width)  //Right Column
                            {
                                tile = getTile(rand.Next(), TownTileType.RoofEastEdge);
                                shadow = getTile(rand.Next(), TownTileType.RoofEastEdgeShadow);
                            }
                            else
                            {
                                // Interior cells use the plain roof frame 2 and plain shadow frame
                                // 3, which RenderShadows draws without any offset.
                                tile = getTile(rand.Next(), TownTileType.DefaultRoof);
                                shadow = getTile(rand.Next(), TownTileType.DefaultShadow);
                            }
                        }

                        // setTile writes the roof frame into the tile grid. The shadow frame is
                        // stored as a separate Tile in shadowMap at the same cell.
                        setTile(tile, i, j, false);
                        shadowMap[i, j] = new Tile(set, shadow, true);
                    }
                }
            }
        }

        /// <summary>
        /// Same layout and clipping as buildBuilding, but with bush frames. The corner shadows use
        /// the bush ranges 160..167.
        /// </summary>
        public void buildBush(int seed, int x, int y, int width, int height)
        {
            Random rand = new Random(seed);

            initShadowMap();

            int tile, shadow;
            for (int i = y; i <= y + height; i++)
            {
                for (int j = x; j <= x + width; j++)
                {
                    if (i > -1 && i < TileMap.defaultRows && j > -1 && j < TileMap.defaultColumns)
                    {
                        if (i == y)             //Top Row
                        {
                            if (j == x)         //left
                            {
                                tile = getTile(rand.Next(), TownTileType.BushNorthWestOutsideCorner);
                                shadow = getTile(rand.Next(), TownTileType.BushNorthWestOutsideCornerShadow);
                            }
                            else if (j == x + width)  //right
                            {
                                tile = getTile(rand.Next(), TownTileType.BushNorthEastOutsideCorner);
                                shadow = getTile(rand.Next(), TownTileType.BushNorthEastOutsideCornerShadow);
                            }
                            else                //middle
                            {
                                tile = getTile(rand.Next(), TownTileType.BushNorthEdge);
                                shadow = getTile(rand.Next(), TownTileType.BushNorthEdgeShadow);
                            }
                        }
                        else if (i == y + height) //Bottom Row
                        {
                            if (j == x)         //left
                            {
                                tile = getTile(rand.Next(), TownTileType.BushSouthWestOutsideCorner);
                                shadow = getTile(rand.Next(), TownTileType.BushSouthWestOutsideCornerShadow);
                            }
                            else if (j == x + width)  //right
                            {
                                tile = getTile(rand.Next(), TownTileType.BushSouthEastOutsideCorner);
                                shadow = getTile(rand.Next(), TownTileType.BushSouthEastOutsideCornerShadow);
                            }
                            else                //middle
                            {
                                tile = getTile(rand.Next(), TownTileType.BushSouthEdge);
                                shadow = getTile(rand.Next(), TownTileType.BushSouthEdgeShadow);
                            }
                        }
                        else
                        {
                            if (j == x)         //Left Column
                            {
                                tile = getTile(rand.Next(), TownTileType.BushWestEdge);
                                shadow = getTile(rand.Next(), TownTileType.BushWestEdgeShadow);
                            }
                            else if (j == x + width)  //Right Column
                            {
                                tile = getTile(rand.Next(), TownTileType.BushEastEdge);
                                shadow = getTile(rand.Next(), TownTileType.BushEastEdgeShadow);
                            }
                            else
                            {
                                // Bush interiors reuse the plain DefaultShadow, just as roof
                                // interiors do.
                                tile = getTile(rand.Next(), TownTileType.BushFill);
                                shadow = getTile(rand.Next(), TownTileType.DefaultShadow);
                            }
                        }

                        setTile(tile, i, j, false);
                        shadowMap[i, j] = new Tile(set, shadow, true);
                    }
                }
            }
        }

        /// <summary>
        /// Splits one border row across the full column width into 1 to 4 adjacent segments. Each
        /// segment becomes either a bush or a recorded building.
        /// </summary>
        public void buildBorderSide(int seed, bool top)
        {
            Random rand = new Random(seed);

            //Get the sections of building and bush on the board's edge.
            float[] edges = new float[rand.Next(4) + 2];
            // The array has Next(4) + 2 entries, 2 to 5 edges. The first edge is pinned at 0 and
            // the last at cols, and only the interior edges are random.
            edges[0] = 0;
            edges[edges.Length - 1] = cols;

            // One depth per segment. Top buildings are 3 or 4 deep and bottom ones 1 to 3 deep.
            int[] buildingDepth = new int[edges.Length - 1];

            for (int i = 0; i < buildingDepth.Length; i++)
            {
                buildingDepth[i] = top ? rand.Next(2) + 3 : rand.Next(3) + 1;
            }

            bool needCorrecting = true;
            while (needCorrecting)
            {
                needCorrecting = false;

                for (int i = 1; i < edges.Length - 1; i++)
                {
                    // An interior edge is a fractional column. For example, with cols 40 and
                    // Next(100) = 37, the edge is 0.37 * 40 = 14.8.
                    edges[i] = rand.Next(100);
                    edges[i] = edges[i] / 100 * cols;
                }

                // Bubble sort over all edges. The pinned ends stay in place because every interior
                // edge lies in 0..cols.
                bool swapped = true;
                int sorter = edges.Length;
                while (swapped)
                {
                    swapped = false;
                    for (int i = 1; i < sorter; i++)
                    {
                        if (edges[i - 1] > edges[i])
                        {
                            float temp = edges[i - 1];
                            edges[i - 1] = edges[i];
                            edges[i] = temp;
                            swapped = true;
                        }
                    }
                    sorter--;
                }

                // Any gap under 2 columns throws away the whole draw and repeats it. Because the
                // loop only ends once every gap is at least 2, cols must leave room for that many
                // segments.
                for (int i = 1; i < edges.Length; i++)
                {
                    if (edges[i] - edges[i - 1] < 2)
                    {
                        needCorrecting = true;
                        break;
                    }
                }
            }

            // Starts a fresh roof list for this side, replacing any earlier one.
            if (top)
            {
                topRooves = new List<Rectangle>();
            }
            else
            {
                botRooves = new List<Rectangle>();
            }

            for (int i = 0; i < edges.Length - 1; i++)
            {
                // Takes integer columns from the sorted edges. Width ends at (int)edges[i + 1] -
                // 1, so segments sit side by side without overlap. For example, edges 0, 14.8 and
                // 40 give columns 0..13 (x 0, w 13) and 14..39 (x 14, w 25).
                int edgeX = i == 0 ? 0 : (int)edges[i];
                // Top segments start at row -1, so their north edge row is clipped. Bottom
                // segments end at row rows, which is clipped whenever rows equals
                // TileMap.defaultRows.
                int edgeY = top ? -1 : rows - buildingDepth[i];
                int edgeW = (int)edges[i + 1] - (int)edges[i] - 1;
                int edgeH = buildingDepth[i];

                // About one segment in five becomes a bush, which is not added to the roof list
                // and so never gets a crack.
                if (rand.Next(5) == 0)
                {
                    buildBush(rand.Next(), edgeX, edgeY, edgeW, edgeH);
                }
                else
                {
                    if (top)
                    {
                        // The rectangle is recorded before building so that addCracksToRooves can
                        // later place a crack on it.
                        topRooves.Add(new Rectangle(edgeX, edgeY, edgeW, edgeH));
                    }
                    else
                    {
                        botRooves.Add(new Rectangle(edgeX, edgeY, edgeW, edgeH));
                    }

                    buildBuilding(rand.Next(), edgeX, edgeY, edgeW, edgeH);
                }
            }
        }

        /// <summary>
        /// Puts one crack item on each of up to items.Length distinct roofs, taken from both border
        /// lists. items[i] goes to cracks[i].
        /// </summary>
        public void addCracksToRooves(int seed, BriraVo.Sprites.Items.ItemBlob[] items)
        {
            Random rand = new Random(seed);
            // With no roofs on either side, the method returns early and cracks is left as it was.
            if (topRooves.Count + botRooves.Count <= 0)
            {
                return;
            }

            // The crack count is the smaller of the item count and the roof count. For example, 5
            // items and 3 roofs give 3 cracks.
            int crackCount = items.Length > topRooves.Count + botRooves.Count ? topRooves.Count + botRooves.Count : items.Length;
            cracks = new Items.ItemCrack[crackCount];

            int placeCount = 0;
            int place;
            bool placed = false;

            for (int i = 0; i < cracks.Length; i++)
            {
                // place is drawn from the total roof count, including roofs already used. The scan
                // below counts only unused roofs, top list first, and picks the first one where
                // the running count reaches place, so place 0 and place 1 both pick the first
                // unused roof.
                place = rand.Next(topRooves.Count + botRooves.Count);
                // If place is larger than the number of unused roofs, the count carries over into
                // another pass. For example, with one unused roof and place 2, the first pass
                // reaches a count of 1 and the second pass reaches 2 on the same roof.
                while (!placed)
                {
                    for (int j = 0; j < topRooves.Count && !placed; j++)
                    {
                        // Empty rectangles mark roofs that already hold a crack, so each roof gets
                        // at most one.
                        if (topRooves[j].Equals(new Rectangle()))
                        {
                            continue;
                        }
                        placeCount++;
                        if (placeCount >= place)
                        {
                            // A top roof's crack goes on its bottom row (Y + Height), at a column
                            // in X..X+Width-1. Next(Width) never reaches X+Width, the east edge
                            // column.
                            cracks[i] = new Items.ItemCrack(topRooves[j].Y + topRooves[j].Height, topRooves[j].X + rand.Next(topRooves[j].Width), 1, items[i], rand.Next());
                            // Blanking the entry removes this roof from later searches.
                            topRooves[j] = new Rectangle(0, 0, 0, 0);
                            placed = true;
                        }
                    }
                    for (int j = 0; j < botRooves.Count && !placed; j++)
                    {
                        if (botRooves[j].Equals(new Rectangle()))
                        {
                            continue;
                        }
                        placeCount++;
                        if (placeCount >= place)
                        {
                            // A bottom roof's crack goes on its top row Y, the building's north
                            // edge, at a column in X..X+Width-1.
                            cracks[i] = new Items.ItemCrack(botRooves[j].Y, botRooves[j].X + rand.Next(botRooves[j].Width), 1, items[i], rand.Next());
                            botRooves[j] = new Rectangle(0, 0, 0, 0);
                            placed = true;
                        }
                    }
                }
                // The flag and the count are reset so the next crack runs the search again.
                placed = false;
                placeCount = 0;
            }
        }

        /// <summary>
        /// Fills every cell with frame 1, the DefaultStreet frame, through the three-argument
        /// setTile.
        /// </summary>
        public void buildBackground()
        {
            int index = 1;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    this.setTile(index, i, j);
                }
            }
        }

        /// <summary>
        /// Gives every cell a rock frame. Both the variant seed and the rock size come from one
        /// seeded Random, so the pattern repeats for the same seed.
        /// </summary>
        public void buildStreetRocks(int seed)
        {
            Random rand = new Random(seed);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // Arguments are evaluated left to right: rand.Next() is drawn first as the
                    // variant seed, then rand.Next(2) picks SmallRock (4..7) or LargeRock (8..23)
                    // with equal odds.
                    setTile(getTile(rand.Next(), rand.Next(2) == 0 ? TownTileType.SmallRock : TownTileType.LargeRock), i, j, true);
                }
            }
        }
    }
}
