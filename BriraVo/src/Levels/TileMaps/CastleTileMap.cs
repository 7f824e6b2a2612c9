/*
 * Generates a castle arena from integer seeds, filling the inherited tile grid with frame indices
 * for floor, carpet, wall, column and throne pieces, and filling a parallel shadow grid for the
 * same cells. getTile turns a tile kind into a frame index on the sprite sheet. It draws any
 * variant from a Random seeded by its argument, so equal seeds give equal frames. buildCarpet
 * stores the carpet rectangle and carpetType. buildColumns and buildThrone take such a rectangle
 * to place pieces around it, and isOnCarpet reads carpetType later. Each builder that writes
 * shadow tiles calls initShadowMap first, and RenderShadows draws that shadow grid into an
 * arena-sized render target.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using BriraVo.Sprites;
using BriraVo.Items;
using BriraVo.Sprites.Items;
using BriraVo.Sprites.ParticleEffects;

namespace BriraVo.Levels.TileMaps
{
    /// <summary>
    /// A TileMap whose grid is filled by the build methods below. Each build method creates its own
    /// Random from its seed argument, so repeating a call with the same seed and inputs repeats its
    /// random choices.
    /// </summary>
    public class CastleTileMap : TileMap
    {
        /// <summary>
        /// Compass direction codes numbered clockwise from north, available to subclasses.
        /// </summary>
        protected const int NORTH = 0;
        protected const int EAST = 1;
        protected const int SOUTH = 2;
        protected const int WEST = 3;
        /// <summary>
        /// Carpet kinds stored in carpetType. The literal case labels 1 to 4 in buildCarpet match
        /// Center, Horiz, Vert and Throne, and 0 leaves the map without carpet.
        /// </summary>
        private static int carpetTypeNone = 0;
        private static int carpetTypeCenter = 1;
        private static int carpetTypeHoriz = 2;
        private static int carpetTypeVert = 3;
        private static int carpetTypeThrone = 4;
        /// <summary>
        /// Carpet bounds in tile units, with X as the start column and Y as the start row, written
        /// at the end of buildCarpet. It is all zeros until then, and again after a carpetType of
        /// 0.
        /// </summary>
        public Rectangle carpet;
        /// <summary>
        /// One of the carpetType constants. It is 0 by default, and while it stays 0, isOnCarpet
        /// reports false for every cell.
        /// </summary>
        public int carpetType;
        /// <summary>
        /// For the throne carpet, the column where the two-row runner ends and the carpet block
        /// reaching the bottom row begins; picked in buildCarpet case 4.
        /// </summary>
        private int split;

        /// <summary>
        /// Starts with carpetType 0 and an empty carpet rectangle, so isOnCarpet returns false
        /// until buildCarpet runs.
        /// </summary>
        public CastleTileMap(TileSet set, bool isCollidable, bool isBackground, int arenaPosition)
            : base(set, isBackground, arenaPosition)
        {
        }

        /// <summary>
        /// Maps a tile kind to a frame index in the tile set's sprite sheet. Fixed kinds ignore the
        /// seed. Variant kinds add rand.Next(n) to a base frame, so the same seed always picks the
        /// same variant. Unlisted kinds fall back to frame 0, the same as Empty.
        /// </summary>
        public static int getTile(int seed, CastleTileType type)
        {
            int frameIndex;
            // A new Random on every call, so the seed alone decides the variant, independent of
            // any earlier call.
            Random rand = new Random(seed);
            // These locals only size the variant ranges (rows 8, cols 4, stacks 2); they are not
            // the map's dimensions.
            int rows = 8;
            int cols = rows >> 1;
            int stacks = cols >> 1;
            switch (type)
            {
                case CastleTileType.Empty:
                    frameIndex = 0;
                    break;
                case CastleTileType.FloorFill:
                    frameIndex = 1;
                    break;
                case CastleTileType.WallFill:
                    frameIndex = 2;
                    break;
                case CastleTileType.ShadowFill:
                    frameIndex = 3;
                    break;
                case CastleTileType.FloorSpot:
                    // 4 + Next(12) gives one of frames 4 to 15.
                    frameIndex = cols + rand.Next(rows + cols);
                    break;
                case CastleTileType.CarpetFill:
                    // 16 + Next(2) gives frame 16 or 17.
                    frameIndex = 2 * rows + rand.Next(stacks);
                    break;
                case CastleTileType.CarpetNorthEdge:
                    // Carpet edges and corners have a single frame each, numbered 20 to 31.
                    frameIndex = 20;
                    break;
                case CastleTileType.CarpetEastEdge:
                    frameIndex = 21;
                    break;
                case CastleTileType.CarpetSouthEdge:
                    frameIndex = 22;
                    break;
                case CastleTileType.CarpetWestEdge:
                    frameIndex = 23;
                    break;
                case CastleTileType.CarpetSouthWestOutsideCorner:
                    frameIndex = 24;
                    break;
                case CastleTileType.CarpetNorthWestOutsideCorner:
                    frameIndex = 25;
                    break;
                case CastleTileType.CarpetSouthEastOutsideCorner:
                    frameIndex = 26;
                    break;
                case CastleTileType.CarpetNorthEastOutsideCorner:
                    frameIndex = 27;
                    break;
                case CastleTileType.CarpetNorthEastInsideCorner:
                    frameIndex = 28;
                    break;
                case CastleTileType.CarpetSouthEastInsideCorner:
                    frameIndex = 29;
                    break;
                case CastleTileType.CarpetNorthWestInsideCorner:
                    frameIndex = 30;
                    break;
                case CastleTileType.CarpetSouthWestInsideCorner:
                    frameIndex = 31;
                    break;
                case CastleTileType.WallSouthEdge:
                    // Each wall edge has four variants: base 32, 36, 40 or 44 plus Next(4). For
                    // example, a south edge whose seed makes Next(4) return 2 gets frame 34.
                    frameIndex = 32 + rand.Next(cols);
                    break;
                case CastleTileType.WallEastEdge:
                    frameIndex = 36 + rand.Next(cols);
                    break;
                case CastleTileType.WallNorthEdge:
                    frameIndex = 40 + rand.Next(cols);
                    break;
                case CastleTileType.WallWestEdge:
                    frameIndex = 44 + rand.Next(cols);
                    break;
                case CastleTileType.WallNorthEastInsideCorner:
                    // Wall corners have two variants each: a base from 48 to 62 in steps of 2,
                    // plus Next(2).
                    frameIndex = 48 + rand.Next(stacks);
                    break;
                case CastleTileType.WallSouthEastInsideCorner:
                    frameIndex = 50 + rand.Next(stacks);
                    break;
                case CastleTileType.WallNorthWestInsideCorner:
                    frameIndex = 52 + rand.Next(stacks);
                    break;
                case CastleTileType.WallSouthWestInsideCorner:
                    frameIndex = 54 + rand.Next(stacks);
                    break;
                case CastleTileType.WallNorthEastOutsideCorner:
                    frameIndex = 56 + rand.Next(stacks);
                    break;
                case CastleTileType.WallSouthEastOutsideCorner:
                    frameIndex = 58 + rand.Next(stacks);
                    break;
                case CastleTileType.WallNorthWestOutsideCorner:
                    frameIndex = 60 + rand.Next(stacks);
                    break;
                case CastleTileType.WallSouthWestOutsideCorner:
                    frameIndex = 62 + rand.Next(stacks);
                    break;
                case CastleTileType.ShadowSouth:
                    // Shadow edge and corner frames are fixed, 64 to 71, which lets RenderShadows
                    // compare frames against getTile(0, kind).
                    frameIndex = 64;
                    break;
                case CastleTileType.ShadowEast:
                    frameIndex = 65;
                    break;
                case CastleTileType.ShadowNorth:
                    frameIndex = 66;
                    break;
                case CastleTileType.ShadowWest:
                    frameIndex = 67;
                    break;
                case CastleTileType.ShadowNorthEast:
                    frameIndex = 68;
                    break;
                case CastleTileType.ShadowSouthEast:
                    frameIndex = 69;
                    break;
                case CastleTileType.ShadowNorthWest:
                    frameIndex = 70;
                    break;
                case CastleTileType.ShadowSouthWest:
                    frameIndex = 71;
                    break;
                default:
                    frameIndex = 0;
                    break;
            }
            return frameIndex;
        }

        /// <summary>
        /// True when a carpet kind is set and the cell holds any non-zero frame. Cells outside
        /// defaultRows by defaultColumns return false without touching map.
        /// </summary>
        public bool isOnCarpet(int row, int col)
        {
            // carpetType 0 means no carpet was laid, so every cell counts as off carpet.
            if (this.carpetType == CastleTileMap.carpetTypeNone)
            {
                return false;
            }
            else if (row < 0 || row > defaultRows - 1
                || col < 0 || col > defaultColumns - 1)
            {
                return false;
            }
            else
            {
                // Frame 0 is what getTile returns for Empty, so only cells with some other frame
                // count.
                if (map[row, col].getFrameIndex() == 0)
                { return false; }
                else { return true; }
            }
        }

        /// <summary>
        /// Draws every shadow tile into a new arena-sized render target held in shadow, then
        /// restores the back buffer. Each tile's frame picks a direction of -1, 0 or 1 per axis.
        /// The tile is drawn shifted by that direction times shadowOffsetX and shadowOffsetY, and
        /// again unshifted at its own cell.
        /// </summary>
        public override void RenderShadows(SpriteBatch batch, GraphicsDevice graphicsDevice)
        {
            // Without a shadow map nothing is drawn, and shadow keeps whatever it held before.
            if (shadowMap == null)
            {
                return;
            }
            // A fresh target is created on every call and replaces the reference held in shadow.
            shadow = new RenderTarget2D(graphicsDevice, Track.getArenaWidth(), Track.getArenaHeight());
            // Sends the following draws to the target. SetRenderTarget(null) at the end returns
            // drawing to the back buffer.
            graphicsDevice.SetRenderTarget(shadow);
            // Clears to transparent so that only the drawn shadow frames carry colour.
            graphicsDevice.Clear(Color.Transparent);
            batch.Begin();
            // rows and cols are the inherited map dimensions. shadowMap is indexed directly with
            // them, so it must be at least that large.
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // Wall shadow frames 64 to 71 set the shift direction. The south shadow moves
                    // up (y -1), north moves down, west moves right and east moves left, and the
                    // diagonal kinds combine the two axes.
                    if (shadowMap[i, j].getFrameIndex() == getTile(0, CastleTileType.ShadowSouth))
                    {
                        shadowXDirection = 0;
                        shadowYDirection = -1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == getTile(0, CastleTileType.ShadowWest))
                    {
                        shadowXDirection = 1;
                        shadowYDirection = 0;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == getTile(0, CastleTileType.ShadowNorth))
                    {
                        shadowXDirection = 0;
                        shadowYDirection = 1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == getTile(0, CastleTileType.ShadowEast))
                    {
                        shadowXDirection = -1;
                        shadowYDirection = 0;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == getTile(0, CastleTileType.ShadowSouthEast))
                    {
                        shadowXDirection = -1;
                        shadowYDirection = -1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == getTile(0, CastleTileType.ShadowNorthEast))
                    {
                        shadowXDirection = -1;
                        shadowYDirection = 1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == getTile(0, CastleTileType.ShadowSouthWest))
                    {
                        shadowXDirection = 1;
                        shadowYDirection = -1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == getTile(0, CastleTileType.ShadowNorthWest))
                    {
                        shadowXDirection = 1;
                        shadowYDirection = 1;
                    }

                    else if (shadowMap[i, j].getFrameIndex() == 80)
                    {
                        // Frames 80 to 87 are the throne's shadow tiles from buildThrone. 80, 81
                        // and 82 on the throne's top row shift up, and 85, 86 and 87 on its bottom
                        // row shift down, with left cells also shifting left and right cells
                        // shifting right.
                        shadowXDirection = -1;
                        shadowYDirection = -1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == 85)
                    {
                        shadowXDirection = -1;
                        shadowYDirection = 1;
                    }

                    else if (shadowMap[i, j].getFrameIndex() == 81)
                    {
                        shadowXDirection = 0;
                        shadowYDirection = -1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == 86)
                    {
                        shadowXDirection = 0;
                        shadowYDirection = 1;
                    }

                    else if (shadowMap[i, j].getFrameIndex() == 82)
                    {
                        shadowXDirection = 1;
                        shadowYDirection = -1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == 87)
                    {
                        shadowXDirection = 1;
                        shadowYDirection = 1;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == 83)
                    {
                        // Middle-row throne shadows: 83 in the centre column shifts left, and 84
                        // in the right column shifts right.
                        shadowXDirection = -1;
                        shadowYDirection = 0;
                    }
                    else if (shadowMap[i, j].getFrameIndex() == 84)
                    {
                        shadowXDirection = 1;
                        shadowYDirection = 0;
                    }
                    else
                    {
                        // ShadowFill and any other frame are drawn in place with no shift.
                        shadowXDirection = 0;
                        shadowYDirection = 0;
                    }
                    // Pixel position of the shifted copy. For example, if the sprite were 32
                    // pixels wide and shadowOffsetX were 4, a tile with x direction 1 in column 2
                    // would land at X = 64 + 4 = 68.
                    position.X = j * set.sprite.width + shadowXDirection * shadowOffsetX;
                    position.Y = i * set.sprite.height + shadowYDirection * shadowOffsetY;
                    Texture2D texture = set.sprite.getTexture();
                    Rectangle sourceRectangle = set.sprite.getDrawRect(shadowMap[i, j].getFrameIndex());
                    batch.Draw(texture, position, sourceRectangle, Color.White);
                    // Diagonal shadows also get one copy shifted only horizontally and one shifted
                    // only vertically. These cover the two strips that a single copy offset on
                    // both axes leaves uncovered beside the cell.
                    if (shadowXDirection != 0 && shadowYDirection != 0)
                    {
                        batch.Draw(texture,
                            new Vector2(position.X, i * set.sprite.height),
                            sourceRectangle,
                            Color.White);
                        batch.Draw(texture,
                            new Vector2(j * set.sprite.width, position.Y),
                            sourceRectangle,
                            Color.White);
                    }
                    // The unshifted copy keeps the tile's own cell covered whatever its offset.
                    batch.Draw(texture,
                        new Vector2(j * set.sprite.width, i * set.sprite.height),
                        sourceRectangle,
                        Color.White);
                    // Frame 83, the throne's centre shadow, is also stamped 26 pixels (16 + 10)
                    // above and below its shifted position, stretching it vertically.
                    if (shadowMap[i, j].getFrameIndex() == 83)
                    {
                        batch.Draw(texture,
                            new Vector2(position.X, position.Y - 16f - 10f),
                            sourceRectangle,
                            Color.White);
                        batch.Draw(texture,
                            new Vector2(position.X, position.Y + 16f + 10f),
                            sourceRectangle,
                            Color.White);
                    }


                }
            }
            // SpriteBatch draws are flushed at End, so End must come before the render target is
            // reset for the drawing to land in shadow.
            batch.End();
            graphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Fills the whole grid with frame 1, passing true as setTile's last argument.
        /// </summary>
        public void buildBackground()
        {
            // Frame 1 is what getTile returns for FloorFill.
            int index = 1;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    setTile(index, i, j, true);
                }
            }
        }

        /// <summary>
        /// Scatters floor spots. Each cell independently has a one-in-three chance (Next(3) == 0)
        /// of a FloorSpot frame from 4 to 15, and otherwise gets frame 0, so every cell is
        /// rewritten.
        /// </summary>
        public void buildBackgroundSpots(int seed)
        {
            Random rand = new Random(seed);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // The spot's variant comes from getTile seeded by rand.Next(), so it still
                    // follows from the one seed.
                    setTile(rand.Next(3) == 0 ? CastleTileMap.getTile(rand.Next(), CastleTileType.FloorSpot) : 0, i, j, true);
                }
            }
        }

        /// <summary>
        /// With even odds, places a pair of columns in rows 3 and 7 that share one column index;
        /// otherwise it places none.
        /// </summary>
        private void buildThroneRoom(int seed, Rectangle carpet)
        {
            Random rand = new Random(seed);
            int carpetsize = carpet.X;
            if (rand.Next(2) == 0)
            {
                // Next(carpet.X - 2) + 1 picks a column from 1 to carpet.X - 2; with carpet.X = 5
                // that is 1, 2 or 3. The 2x2 column spans col and col + 1, so it stays left of
                // column carpet.X. carpet.X must be at least 2, because Random.Next throws on a
                // negative bound; the throne carpet's X is at least 3.
                int col = rand.Next(carpetsize - 2) + 1;
                buildColumn(rand.Next(), 3, col);
                buildColumn(rand.Next(), 7, col);
            }
        }

        /// <summary>
        /// Picks a carpet kind, paints its tiles with edge and corner frames on the border, and
        /// records its bounds in carpet. The kind is always 4 when isThroneRoom is set, and
        /// otherwise 0 to 3 from the seed. Kind 0 paints nothing and stores an all-zero rectangle.
        /// </summary>
        public void buildCarpet(int seed, bool isThroneRoom)
        {
            Random rand = new Random(seed);
            int colStart = 0;
            int rowStart = 0;
            int realWidth = 0;
            int realHeight = 0;

            if (isThroneRoom)
            {
                carpetType = CastleTileMap.carpetTypeThrone;
            }
            else
            {
                // Next(4) gives 0 to 3, so within this method the throne kind 4 only comes from
                // isThroneRoom.
                carpetType = rand.Next(4);
            }
            switch (carpetType)
            {
                case 1:
                    // Width is 4 to 12, then forced even by dropping odd values by one. This gives
                    // 4, 6, 8, 10 or 12, with 4 to 10 each twice as likely as 12.
                    realWidth = rand.Next(9) + 4;
                    if (realWidth % 2 == 1)
                    {
                        realWidth--;
                    }
                    // A two-row carpet starts at row 5 and covers rows 5 and 6; a four-row carpet
                    // starts at row 4 and covers rows 4 to 7.
                    realHeight = rand.Next(2) == 0 ? 2 : 4;
                    // Centres the carpet horizontally. For example, if cols were 17, width 8 gives
                    // colStart (17 - 8) / 2 = 4, covering columns 4 to 11.
                    colStart = (cols - realWidth) / 2;
                    if (realHeight == 2)
                    { rowStart = 5; }
                    else if (realHeight == 4)
                    { rowStart = 4; }
                    else { rowStart = 2 + (rows - realHeight) / 2; }
                    // The loop bounds also stop at rows and cols, so a carpet cannot write past
                    // the grid.
                    for (int i = rowStart; i < rowStart + realHeight && i < rows; i++)
                    {
                        for (int j = colStart; j < colStart + realWidth && j < cols; j++)
                        {

                            // Border cells take frames by position: the first row gets north
                            // edges, the last row south edges, the first column west edges and the
                            // last column east edges, with corners where two meet. Interior cells
                            // get CarpetFill.
                            if (i == rowStart)
                            {
                                if (j == colStart)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetNorthWestOutsideCorner), i, j);
                                }
                                else if (j == colStart + realWidth - 1)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetNorthEastOutsideCorner), i, j);
                                }
                                else
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetNorthEdge), i, j);
                                }
                            }
                            else if (i == rowStart + realHeight - 1)
                            {
                                if (j == colStart)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetSouthWestOutsideCorner), i, j);
                                }
                                else if (j == colStart + realWidth - 1)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetSouthEastOutsideCorner), i, j);
                                }
                                else
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetSouthEdge), i, j);
                                }
                            }
                            else if (j == colStart)
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetWestEdge), i, j);
                            }
                            else if (j == colStart + realWidth - 1)
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetEastEdge), i, j);
                            }
                            else
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetFill), i, j);
                            }
                        }
                    }
                    break;
                // Full-width horizontal band with no side edges or corners, only north and south
                // edges. With height 2 both rows are edges and no fill is drawn.
                case 2:
                    colStart = 0;
                    realWidth = cols;
                    realHeight = rand.Next(2) == 0 ? 2 : 4;
                    if (realHeight == 2)
                    { rowStart = 5; }
                    else if (realHeight == 4)
                    { rowStart = 4; }
                    else { rowStart = 2 + (rows - realHeight) / 2; }
                    for (int i = rowStart; i < rowStart + realHeight && i < rows; i++)
                    {
                        // j starts at 0 because colStart is 0, so the band runs across every
                        // column.
                        for (int j = 0; j < colStart + realWidth; j++)
                        {

                            if (i == rowStart)
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetNorthEdge), i, j);
                            }
                            else if (i == rowStart + realHeight - 1)
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetSouthEdge), i, j);
                            }
                            else
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetFill), i, j);
                            }
                        }
                    }
                    break;
                // Full-height vertical band, sized and centred like case 1. rowStart stays 0 in
                // the stored rectangle, but painting starts at row 2, leaving rows 0 and 1
                // untouched.
                case 3:
                    rowStart = 0;
                    realHeight = rows;
                    realWidth = rand.Next(9) + 4;
                    if (realWidth % 2 == 1)
                    {
                        realWidth--;
                    }
                    colStart = (cols - realWidth) / 2;
                    for (int i = 2; i < rowStart + realHeight; i++)
                    {
                        for (int j = colStart; j < colStart + realWidth && j < cols; j++)
                        {
                            if (j == colStart)
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetWestEdge), i, j);
                            }
                            else if (j == colStart + realWidth - 1)
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetEastEdge), i, j);
                            }
                            else
                            {
                                setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetFill), i, j);
                            }
                        }
                    }
                    break;
                // Throne carpet: a two-row runner in rows 5 and 6 from column 0 up to split, then
                // from split rightwards a block covering rows 2 to the last row. The stored
                // rectangle has X split, Y 5, width cols and height 2.
                case 4:
                    realWidth = cols;                    
                    realHeight = 2;
                    rowStart = 5;
                    // split = 3 + Next(cols - 6) lies between 3 and cols - 4. So the runner is at
                    // least three columns long and at least four columns remain for the block.
                    // cols must be at least 6, or the bound is negative and Random.Next throws.
                    split = 3 + rand.Next(realWidth - 6);
                    colStart = split;
                    // In this case i walks columns and j walks rows, so setTile still receives
                    // (row, column) as (j, i).
                    for (int i = 0; i < realWidth; i++)
                    {
                        if (i < split)
                        {
                            for (int j = rowStart; j < rowStart + realHeight && j < rows; j++)
                            {
                                if (j == rowStart)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetNorthEdge), j, i);
                                }
                                else if (j == rowStart + realHeight - 1)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetSouthEdge), j, i);
                                }
                                else
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetFill), j, i);
                                }
                            }
                        }
                        else if (i >= split)
                        {
                            // The block covers rows 2 to rows - 1 in every column from split
                            // rightwards.
                            for (int j = 2; j < rows && j < rows; j++)
                            {
                                // Columns right of split are plain fill. The split column itself
                                // is the block's west side: a west edge in every row except 5 and
                                // 6, where inside corners join it to the runner.
                                if (i > split)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetFill), j, i);
                                }
                                else if (j == rowStart)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetSouthEastInsideCorner), j, i);
                                }
                                else if (j == rowStart + realHeight - 1)
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetNorthEastInsideCorner), j, i);
                                }
                                else
                                {
                                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.CarpetWestEdge), j, i);
                                }
                            }
                        }
                        
                    }
                    break;
                default:
                    break;
            }
            // Stored in tile units as (column, row, width, height). Kind 0 leaves all four at 0,
            // so carpet.IsEmpty is true, which buildColumns tests.
            this.carpet = new Rectangle(colStart, rowStart, realWidth, realHeight);
        }

        /// <summary>
        /// Places 2x2 columns. Throne rooms are handed to buildThroneRoom. Without carpet, one of
        /// 15 fixed patterns is drawn from the seed. With carpet, one column is centred in each
        /// large enough free band north, south, west and east of it, inside margins of 3 rows at
        /// the top and 1 tile on the other sides.
        /// </summary>
        public void buildColumns(int seed, Rectangle carpet, bool isThroneRoom)
        {
            // topFix matches the three wall rows 0 to 2 that buildWalls paints; the other margins
            // match its one-tile side and bottom walls.
            const int topFix = 3;
            const int rightFix = 1;
            const int bottomFix = 1;
            const int leftFix = 1;
            Random rand = new Random(seed);

            if (isThroneRoom)
            {
                buildThroneRoom(rand.Next(), carpet);
            }
            else
            {
                // Width and height of the free area inside the margins. For example, if cols were
                // 17 and rows 11, it would be 15 wide and 7 tall.
                int columnWidth = cols - leftFix - rightFix;
                int columnHeight = rows - bottomFix - topFix;
                int columnRow, columnCol, offset;

                if (carpet.IsEmpty)
                {
                    // Patterns 0 to 14 are equally likely. 11 and 12 share a layout, so the
                    // three-column row comes up twice as often as the others.
                    int columnPattern = rand.Next(15);
                    if (columnPattern == 0)
                    {
                        return;
                    }
                    else if (columnPattern == 1)
                    {
                        buildColumn(rand.Next(), 4, 7);
                        buildColumn(rand.Next(), 6, 7);
                        buildColumn(rand.Next(), 4, 9);
                        buildColumn(rand.Next(), 6, 9);
                    }
                    else if (columnPattern == 2 || columnPattern == 3 || columnPattern == 4 || columnPattern == 5 || columnPattern == 6)
                    {
                        // Patterns 2 to 6 choose among four corner columns at (3,1), (7,1), (3,15)
                        // and (7,15). Pattern 2 keeps all four, 3 only row 7, 4 only row 3, 5 only
                        // column 15 and 6 only column 1.
                        if (columnPattern != 3 && columnPattern != 5)
                        {
                            buildColumn(rand.Next(), 3, 1);
                        }
                        if (columnPattern != 4 && columnPattern != 5)
                        {
                            buildColumn(rand.Next(), 7, 1);
                        }
                        if (columnPattern != 3 && columnPattern != 6)
                        {
                            buildColumn(rand.Next(), 3, 15);
                        }
                        if (columnPattern != 4 && columnPattern != 6)
                        {
                            buildColumn(rand.Next(), 7, 15);
                        }

                    }
                    else if (columnPattern == 7)
                    {
                        buildColumn(rand.Next(), 3, 1);
                        buildColumn(rand.Next(), 7, 15);
                    }
                    else if (columnPattern == 8)
                    {
                        buildColumn(rand.Next(), 7, 1);
                        buildColumn(rand.Next(), 3, 15);
                    }
                    else if (columnPattern == 9)
                    {
                        // A single central column at row columnHeight / 2 + 2; for example, a
                        // columnHeight of 7 gives row 7 / 2 + 2 = 5.
                        buildColumn(rand.Next(), columnHeight / 2 + 2, columnWidth / 2);
                    }
                    else if (columnPattern == 10)
                    {
                        // offset 0 to 2 pushes the pair outwards symmetrically: columns 4 and 12
                        // at offset 0, and 2 and 14 at offset 2.
                        offset = rand.Next(3);
                        buildColumn(rand.Next(), columnHeight / 2 + 2, 4 - offset);
                        buildColumn(rand.Next(), columnHeight / 2 + 2, 12 + offset);
                    }
                    else if (columnPattern == 11 || columnPattern == 12)
                    {
                        // Three columns in one row, with the outer two moved out by offset from
                        // columns 3 and 13, as in pattern 10.
                        offset = rand.Next(3);
                        buildColumn(rand.Next(), columnHeight / 2 + 2, 3 - offset);
                        buildColumn(rand.Next(), columnHeight / 2 + 2, columnWidth / 2);
                        buildColumn(rand.Next(), columnHeight / 2 + 2, 13 + offset);
                    }
                    else if (columnPattern == 13)
                    {
                        // Two columns stacked in column 8, either in rows 3 and 7 or, with offset
                        // 1, in rows 4 and 6.
                        offset = rand.Next(2);
                        buildColumn(rand.Next(), 3 + offset, 8);
                        buildColumn(rand.Next(), 7 - offset, 8);
                    }
                    else if (columnPattern == 14)
                    {
                        // A diagonal pair whose row and column offsets move both columns toward
                        // the centre together.
                        int rowOffset = rand.Next(2);
                        int colOffset = rand.Next(3);
                        buildColumn(rand.Next(), 3 + rowOffset, 4 + colOffset);
                        buildColumn(rand.Next(), 7 - rowOffset, 12 - colOffset);
                    }
                }
                else
                {
                    // Free bands around the carpet, clipped by the margins. A band with width or
                    // height of 1 or less gets no column. A full-width carpet (X 0, width cols)
                    // gives the west and east bands a width of -1. A full-height one (Y 0, height
                    // rows) gives north a height of -3 and south -1.
                    Rectangle northOfCarpet = new Rectangle(leftFix, topFix, columnWidth, carpet.Y - topFix);
                    Rectangle westOfCarpet = new Rectangle(leftFix, topFix, carpet.X - leftFix, columnHeight);
                    Rectangle southOfCarpet = new Rectangle(leftFix, carpet.Y + carpet.Height, columnWidth, rows - carpet.Y - carpet.Height - bottomFix);
                    Rectangle eastOfCarpet = new Rectangle(carpet.X + carpet.Width, topFix, cols - carpet.X - carpet.Width - rightFix, columnHeight);

                    if (northOfCarpet.Height > 1 && northOfCarpet.Width > 1)
                    {
                        // Offset -1 makes (columnRow, columnCol) the top-left of a 2x2 column
                        // centred on the band's midpoint. For example, a band starting at row 3
                        // with height 2 gives row 3 + 1 - 1 = 3, so the column spans rows 3 and 4.
                        offset = -1;
                        columnRow = northOfCarpet.Y + northOfCarpet.Height / 2 + offset;
                        columnCol = northOfCarpet.X + northOfCarpet.Width / 2 + offset;
                        buildColumn(rand.Next(), columnRow, columnCol);
                    }
                    if (southOfCarpet.Height > 1 && southOfCarpet.Width > 1)
                    {
                        offset = -1;
                        columnRow = southOfCarpet.Y + southOfCarpet.Height / 2 + offset;
                        columnCol = southOfCarpet.X + southOfCarpet.Width / 2 + offset;
                        buildColumn(rand.Next(), columnRow, columnCol);
                    }
                    if (westOfCarpet.Width > 1 && westOfCarpet.Height > 1)
                    {
                        offset = -1;
                        columnRow = westOfCarpet.Y + westOfCarpet.Height / 2 + offset;
                        columnCol = westOfCarpet.X + westOfCarpet.Width / 2 + offset;
                        buildColumn(rand.Next(), columnRow, columnCol);
                    }
                    if (eastOfCarpet.Width > 1 && eastOfCarpet.Height > 1)
                    {
                        offset = -1;
                        columnRow = eastOfCarpet.Y + eastOfCarpet.Height / 2 + offset;
                        // On the east band only, an odd width sets the column offset to 0. For
                        // example, a band 5 wide starting at column 12 puts the column at 12 + 2 =
                        // 14, spanning columns 14 and 15.
                        if (eastOfCarpet.Width % 2 == 1)
                        {
                            offset = 0;
                        }
                        columnCol = eastOfCarpet.X + eastOfCarpet.Width / 2 + offset;
                        buildColumn(rand.Next(), columnRow, columnCol);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a 2x2 column from (row, col) to (row + 1, col + 1): four inside-corner wall
        /// frames, the matching diagonal shadows, and a particle effect where the four tiles meet.
        /// shadowMap is indexed directly here, so row + 1 and col + 1 must lie inside it.
        /// </summary>
        private void buildColumn(int seed, int row, int col)
        {
            Random rand = new Random(seed);

            // Runs before this method writes any shadowMap entry.
            initShadowMap();

            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthEastInsideCorner), row, col, false);
            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthWestInsideCorner), row, col + 1, false);
            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallNorthEastInsideCorner), row + 1, col, false);
            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallNorthWestInsideCorner), row + 1, col + 1, false);

            shadowMap[row, col] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowSouthEast), true);
            shadowMap[row, col + 1] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowSouthWest), true);
            shadowMap[row + 1, col] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowNorthEast), true);
            shadowMap[row + 1, col + 1] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowNorthWest), true);

            // (col + 1, row + 1) times the sprite size is the pixel corner shared by the four
            // tiles, which is the column's centre.
            mapFx.Add(new ParticleEffect("fx_flames", true, 256, new Vector2((col+1)*set.sprite.width, (row+1)*set.sprite.height), Vector2.Zero, 0.05f, new Vector2(-0.8f, -0.8f), new Vector2(0.8f, 0.8f), 50, 120));
        }

        /// <summary>
        /// Builds the room's walls and one crack per item, rewriting every cell. Rows 0 and 1 take
        /// a repeating six-column wall pattern, and row 2 and the last row are the two wall runs.
        /// Columns 0 and cols - 1 are side walls, and the interior is set to frame 0, replacing
        /// anything placed on this map earlier.
        /// </summary>
        public void buildWalls(int seed, ItemBlob[] items)
        {
            Random rand = new Random(seed);

            initShadowMap();

            int wallNumber;
            int row = 0, col = 0;
            // One crack per entry of items, in the same order; an empty array gives no cracks.
            cracks = new ItemCrack[items.Length];
            for (int i = 0; i < cracks.Length; i++)
            {
                // Each crack picks its wall and position independently, so two cracks can land on
                // the same cell.
                wallNumber = rand.Next(4);
                // on bottom wall
                if (wallNumber == 0)
                {
                    row = 2;
                    // Next(cols - 3) + 1 gives columns 1 to cols - 3, keeping the crack away from
                    // the corner columns.
                    col = rand.Next(cols - 3) + 1;

                }
                // on right wall
                else if (wallNumber == 1)
                {
                    // Next(rows - 4) + 3 gives rows 3 to rows - 2, strictly between wall row 2 and
                    // the last row.
                    row = rand.Next(rows - 4) + 3;
                    col = cols - 1;

                }
                // on the top wall
                else if (wallNumber == 2)
                {
                    row = rows - 1;
                    col = rand.Next(cols - 3) + 1;

                }
                // on the left wall
                else if (wallNumber == 3)
                {
                    row = rand.Next(rows - 4) + 3;
                    col = 0;

                }
                // Each crack gets its own seed from this Random, so its state also follows from
                // the one seed.
                cracks[i] = new ItemCrack(row, col, 2, items[i], rand.Next());
            }
            int index = 5;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // Row 0 repeats every six columns by j % 6. Remainder 0 is a south edge, 1 and
                    // 5 are inside corners facing each other, and 2 to 4 are Empty with no shadow
                    // tile set. For example, column 7 gives 7 % 6 = 1, a south-west inside corner.
                    if (i == 0)
                    {
                        index = j % 6;
                        if (index == 0 || index == 6)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthEdge), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowSouth), true);
                        }
                        else if (index == 1)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthWestInsideCorner), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(0, CastleTileType.ShadowSouthWest), true);
                        }
                        else if (index == 5)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthEastInsideCorner), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(0, CastleTileType.ShadowSouthEast), true);
                        }
                        else
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.Empty), i, j, false);
                        }
                    }
                    else if (i == 1)
                    {
                        // Row 1 continues the same six-column cycle below row 0: solid fill at
                        // remainder 0, outside corners at 1 and 5, and south edges at 2 to 4 under
                        // row 0's empty cells.
                        index = j % 6;
                        if (index == 0)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallFill), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(0, CastleTileType.ShadowFill), true);
                        }
                        else if (index == 1)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthWestOutsideCorner), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(0, CastleTileType.ShadowFill), true);
                        }
                        else if (index == 2 || index == 3 || index == 4)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthEdge), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowSouth), true);
                        }
                        else if (index == 5)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthEastOutsideCorner), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowFill), true);
                        }
                        else
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallFill), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowFill), true);
                        }
                    }
                    else if (i == 2)
                    {
                        // Row 2 is a full wall run facing into the room, with outside corners at
                        // both end columns.
                        if (j == 0)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallNorthWestOutsideCorner), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowFill), true);
                        }
                        else if (j == cols - 1)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallNorthEastOutsideCorner), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowFill), true);
                        }
                        else
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallNorthEdge), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowNorth), true);
                        }
                    }
                    else if (i == rows - 1)
                    {
                        // The last row is the opposite wall run, also with outside corners at both
                        // ends.
                        if (j == 0)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthWestOutsideCorner), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowFill), true);
                        }
                        else if (j == cols - 1)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthEastOutsideCorner), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowFill), true);
                        }
                        else
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthEdge), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowSouth), true);
                        }
                    }
                    else
                    {
                        // Rows 3 to rows - 2 have side walls at the two edge columns, and an Empty
                        // floor cell, flagged true, in between.
                        if (j == 0)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallWestEdge), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowWest), true);
                        }
                        else if (j == cols - 1)
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallEastEdge), i, j, false);
                            shadowMap[i, j] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowEast), true);
                        }
                        else
                        {
                            setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.Empty), i, j, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places a 3x3 throne with its top-left at row 4 and column end, sets containsThrone, and
        /// returns (end, 5) as a Vector2 of column and row. end is chosen from carpet.X to cols -
        /// 5, so the throne reaches at most column cols - 3. cols - carpet.X - 4 must not be
        /// negative for Random.Next; the throne carpet's split keeps it at 0 or more.
        /// </summary>
        public Vector2 buildThrone(int seed, Rectangle carpet)
        {
            this.containsThrone = true;
            Random rand = new Random(seed);
            initShadowMap();
            int begin = carpet.X;
            int end = begin + rand.Next(cols - begin - 4);
            int row = 4;
            // Frames 72 to 79 are the throne's eight tiles, and 80 to 87 are their shadows, which
            // RenderShadows gives their own offsets.
            setTile(72, row, end, false);
            setTile(73, (row), (end + 1), false);
            setTile(74, (row), (end + 2), false);

            shadowMap[row, end] = new Tile(set, 80, true);
            shadowMap[row, (end+1)] = new Tile(set, 81, true);
            shadowMap[row, (end+2)] = new Tile(set, 82, true);

            // The middle row has no tile or shadow at column end, only at end + 1 and end + 2.
            setTile(75, (row+1), (end + 1), false);
            setTile(76, (row+1), (end + 2), false);

            shadowMap[row+1, (end+1)] = new Tile(set, 83, true);
            shadowMap[row+1, (end+2)] = new Tile(set, 84, true);

            setTile(77, (row+2), (end), false);
            setTile(78, (row+2), (end + 1), false);
            setTile(79, (row+2), (end + 2), false);

            shadowMap[row+2, (end)] = new Tile(set, 85, true);
            shadowMap[row+2, (end+1)] = new Tile(set, 86, true);
            shadowMap[row+2, (end+2)] = new Tile(set, 87, true);
            // The returned position is in tiles: X is column end and Y is the middle row, 5.
            return new Vector2(end, row + 1);            
        }

        /// <summary>
        /// Adds a wall down the right column, and down the left column too when left is true. Each
        /// has an inside corner in row 0 and edge tiles below, each with its matching shadow. It
        /// uses the three-argument setTile overload, unlike the other wall builders.
        /// </summary>
        public void buildCastleEdges(int seed, bool left)
        {
            Random rand = new Random(seed);
            initShadowMap();
            for (int i = 0; i < rows; i++)
            {
                if (i == 0)
                {
                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthEastInsideCorner), i, cols - 1);
                    shadowMap[i, cols - 1] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowSouthEast), true);

                    if (left)
                    {
                        setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallSouthWestInsideCorner), i, 0);
                        shadowMap[i, 0] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowSouthWest), true);
                    }

                }
                else
                {
                    setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallEastEdge), i, cols - 1);
                    shadowMap[i, cols - 1] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowEast), true);

                    if (left)
                    {
                        setTile(CastleTileMap.getTile(rand.Next(), CastleTileType.WallWestEdge), i, 0);
                        shadowMap[i, 0] = new Tile(set, CastleTileMap.getTile(rand.Next(), CastleTileType.ShadowWest), true);
                    }

                }
            }
        }
    }
}
