using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites;
using BriraVo.Items;
using BriraVo.Sprites.Items;

namespace BriraVo.Levels.TileMaps
{
    public class NatureTileMap : TileMap
    {
        protected const int NORTH = 0;
        protected const int EAST = 1;
        protected const int SOUTH = 2;
        protected const int WEST = 3;

        // Offsets for the shadow pairs 16..31, in the order of the shadow kinds in getTile.
        private static int[,] shadowDirections = new int[,] { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { -1, 1 }, { -1, -1 }, { 1, 1 }, { 1, -1 } };

        /// <summary>
        /// Maps a tile kind to a frame on the nature sheet, eight frames to a row, in the order of
        /// NatureTileType. Ground, cover and shadows take frames 0..31, which the set leaves
        /// walkable; brush takes 32..175, which it makes collidable. The seed only picks a variant.
        /// </summary>
        public static int getTile(int seed, NatureTileType type)
        {
            Random rand = new Random(seed);

            int tilesWide = 8;
            int shadowSpots = 2;

            switch (type)
            {
                default: //Empty
                    return 0;
                case NatureTileType.DefaultGround:
                    return 1;
                case NatureTileType.DefaultShadow:
                    return 2;
                case NatureTileType.GroundCover:
                    return 3 + rand.Next(tilesWide * 2 - 3);
                case NatureTileType.BrushNorthEdgeShadow:
                    return 16 + rand.Next(shadowSpots);
                case NatureTileType.BrushEastEdgeShadow:
                    return 18 + rand.Next(shadowSpots);
                case NatureTileType.BrushSouthEdgeShadow:
                    return 20 + rand.Next(shadowSpots);
                case NatureTileType.BrushWestEdgeShadow:
                    return 22 + rand.Next(shadowSpots);
                case NatureTileType.BrushSouthWestCornerShadow:
                    return 24 + rand.Next(shadowSpots);
                case NatureTileType.BrushNorthWestCornerShadow:
                    return 26 + rand.Next(shadowSpots);
                case NatureTileType.BrushSouthEastCornerShadow:
                    return 28 + rand.Next(shadowSpots);
                case NatureTileType.BrushNorthEastCornerShadow:
                    return 30 + rand.Next(shadowSpots);
                case NatureTileType.BrushFill:
                    return (tilesWide * 4) + rand.Next(tilesWide * 2);
                case NatureTileType.BrushNorthWestInsideCorner:
                    return (tilesWide * 6) + rand.Next(tilesWide);
                case NatureTileType.BrushNorthEastInsideCorner:
                    return (tilesWide * 7) + rand.Next(tilesWide);
                case NatureTileType.BrushSouthWestInsideCorner:
                    return (tilesWide * 8) + rand.Next(tilesWide);
                case NatureTileType.BrushSouthEastInsideCorner:
                    return (tilesWide * 9) + rand.Next(tilesWide);
                case NatureTileType.BrushNorthWestOutsideCorner:
                    return (tilesWide * 10) + rand.Next(tilesWide);
                case NatureTileType.BrushNorthEastOutsideCorner:
                    return (tilesWide * 11) + rand.Next(tilesWide);
                case NatureTileType.BrushSouthWestOutsideCorner:
                    return (tilesWide * 12) + rand.Next(tilesWide);
                case NatureTileType.BrushSouthEastOutsideCorner:
                    return (tilesWide * 13) + rand.Next(tilesWide);
                // Each edge has two sheet rows of variants: 112..127, 128..143, 144..159, 160..175.
                case NatureTileType.BrushNorthEdge:
                    return (tilesWide * 14) + rand.Next(tilesWide * 2);
                case NatureTileType.BrushEastEdge:
                    return (tilesWide * 16) + rand.Next(tilesWide * 2);
                case NatureTileType.BrushSouthEdge:
                    return (tilesWide * 18) + rand.Next(tilesWide * 2);
                case NatureTileType.BrushWestEdge:
                    return (tilesWide * 20) + rand.Next(tilesWide * 2);
            }
        }

        public NatureTileMap(TileSet set, bool isCollidable, bool isBackground, int arenaPosition)
            : base(set, isCollidable, isBackground, arenaPosition)
        {
        }

        public override void RenderShadows(SpriteBatch batch, GraphicsDevice graphicsDevice)
        {
            if (shadowMap == null)
            {
                return;
            }
            shadow = new RenderTarget2D(graphicsDevice, Track.getArenaWidth(), Track.getArenaHeight());
            graphicsDevice.SetRenderTarget(shadow);
            graphicsDevice.Clear(Color.Transparent);
            batch.Begin();
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // Edge and corner shadows fall away from the brush, onto the open ground.
                    int frame = shadowMap[i, j].getFrameIndex();
                    if (frame >= 16 && frame < 32)
                    {
                        shadowXDirection = shadowDirections[(frame - 16) / 2, 0];
                        shadowYDirection = shadowDirections[(frame - 16) / 2, 1];
                    }
                    else
                    {
                        shadowXDirection = 0;
                        shadowYDirection = 0;
                    }
                    position.X = j * set.sprite.width + shadowXDirection * shadowOffsetX;
                    position.Y = i * set.sprite.height + shadowYDirection * shadowOffsetY;
                    Texture2D texture = set.sprite.getTexture();
                    Rectangle shadowRect = set.sprite.getDrawRect(frame);
                    batch.Draw(texture, position, shadowRect, Color.White);

                    // As on the other maps, corner shadows are also drawn on each axis alone, and
                    // every shadow at its own cell.
                    if (shadowXDirection != 0 && shadowYDirection != 0)
                    {
                        batch.Draw(texture, new Vector2(position.X, i * set.sprite.height), shadowRect, Color.White);
                        batch.Draw(texture, new Vector2(j * set.sprite.width, position.Y), shadowRect, Color.White);
                    }
                    batch.Draw(texture, new Vector2(j * set.sprite.width, i * set.sprite.height), shadowRect, Color.White);
                }
            }
            batch.End();
            graphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Fills every cell with the walkable ground.
        /// </summary>
        public void buildBackground(int seed)
        {
            Random rand = new Random(seed);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    setTile(getTile(rand.Next(), NatureTileType.DefaultGround), i, j, true);
                }
            }
        }

        /// <summary>
        /// About one cell in three gets ground cover; the rest stay Empty (frame 0), so the ground
        /// under this layer shows through.
        /// </summary>
        public void buildBackgroundSpots(int seed)
        {
            Random rand = new Random(seed);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    setTile(rand.Next(3) == 0 ? getTile(rand.Next(), NatureTileType.GroundCover) : 0, i, j, true);
                }
            }
        }

        /// <summary>
        /// Brush on all four sides, one or two cells deep (the east side one deep, keeping the
        /// exit columns 15 and 16 open), with one ItemCrack per item on distinct brush cells that
        /// face the open ground.
        /// </summary>
        public void buildNatureBorder(int seed, ItemBlob[] items)
        {
            Random rand = new Random(seed);

            initShadowMap();

            bool[,] brush = new bool[rows, cols];
            addBrushSide(rand, brush, NORTH, 2);
            addBrushSide(rand, brush, EAST, 1);
            addBrushSide(rand, brush, SOUTH, 2);
            addBrushSide(rand, brush, WEST, 2);

            List<Point> faces = new List<Point>();
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (brush[i, j] && (!isBrush(brush, i - 1, j) || !isBrush(brush, i, j + 1) || !isBrush(brush, i + 1, j) || !isBrush(brush, i, j - 1)))
                    {
                        faces.Add(new Point(j, i));
                    }
                }
            }
            cracks = new ItemCrack[Math.Min(items.Length, faces.Count)];
            for (int i = 0; i < cracks.Length; i++)
            {
                int place = rand.Next(faces.Count);
                cracks[i] = new ItemCrack(faces[place].Y, faces[place].X, 0, items[i], rand.Next());
                faces.RemoveAt(place);
            }

            buildBrush(rand, brush);
        }

        /// <summary>
        /// Brush one or two cells deep down the west side, where a town arena meets the nature
        /// arenas before it.
        /// </summary>
        public void buildNatureEdge(int seed)
        {
            Random rand = new Random(seed);

            initShadowMap();

            bool[,] brush = new bool[rows, cols];
            addBrushSide(rand, brush, WEST, 2);
            buildBrush(rand, brush);
        }

        /// <summary>
        /// Marks brush along one side in sections of 2 to 5 cells, each 1 to maxDepth cells deep.
        /// A last section shorter than 2 is joined to the one before it, so no brush cell has open
        /// ground on two opposite sides.
        /// </summary>
        private void addBrushSide(Random rand, bool[,] brush, int side, int maxDepth)
        {
            int length = side == NORTH || side == SOUTH ? cols : rows;
            int start = 0;
            while (start < length)
            {
                int end = start + 2 + rand.Next(4);
                if (length - end < 2)
                {
                    end = length;
                }
                int depth = 1 + rand.Next(maxDepth);
                for (int k = start; k < end; k++)
                {
                    for (int d = 0; d < depth; d++)
                    {
                        if (side == NORTH)
                            brush[d, k] = true;
                        else if (side == EAST)
                            brush[k, cols - 1 - d] = true;
                        else if (side == SOUTH)
                            brush[rows - 1 - d, k] = true;
                        else
                            brush[k, d] = true;
                    }
                }
                start = end;
            }
        }

        /// <summary>
        /// Cells off the map count as brush, so the brush runs on past the map edge.
        /// </summary>
        private bool isBrush(bool[,] brush, int row, int col)
        {
            return row < 0 || row >= rows || col < 0 || col >= cols || brush[row, col];
        }

        /// <summary>
        /// Sets every marked cell to collidable brush, picking each tile and shadow from the open
        /// ground beside it: an edge faces one open side, an outside corner two, an inside corner
        /// only an open diagonal. Like the town maps, each cell draws its tile seed, then its shadow
        /// seed.
        /// </summary>
        private void buildBrush(Random rand, bool[,] brush)
        {
            NatureTileType tile, shade;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (!brush[i, j])
                    {
                        continue;
                    }
                    bool n = !isBrush(brush, i - 1, j), e = !isBrush(brush, i, j + 1);
                    bool s = !isBrush(brush, i + 1, j), w = !isBrush(brush, i, j - 1);
                    if (n && w)
                    {
                        tile = NatureTileType.BrushNorthWestOutsideCorner;
                        shade = NatureTileType.BrushNorthWestCornerShadow;
                    }
                    else if (n && e)
                    {
                        tile = NatureTileType.BrushNorthEastOutsideCorner;
                        shade = NatureTileType.BrushNorthEastCornerShadow;
                    }
                    else if (s && w)
                    {
                        tile = NatureTileType.BrushSouthWestOutsideCorner;
                        shade = NatureTileType.BrushSouthWestCornerShadow;
                    }
                    else if (s && e)
                    {
                        tile = NatureTileType.BrushSouthEastOutsideCorner;
                        shade = NatureTileType.BrushSouthEastCornerShadow;
                    }
                    else if (n)
                    {
                        tile = NatureTileType.BrushNorthEdge;
                        shade = NatureTileType.BrushNorthEdgeShadow;
                    }
                    else if (e)
                    {
                        tile = NatureTileType.BrushEastEdge;
                        shade = NatureTileType.BrushEastEdgeShadow;
                    }
                    else if (s)
                    {
                        tile = NatureTileType.BrushSouthEdge;
                        shade = NatureTileType.BrushSouthEdgeShadow;
                    }
                    else if (w)
                    {
                        tile = NatureTileType.BrushWestEdge;
                        shade = NatureTileType.BrushWestEdgeShadow;
                    }
                    else if (!isBrush(brush, i - 1, j - 1))
                    {
                        tile = NatureTileType.BrushNorthWestInsideCorner;
                        shade = NatureTileType.BrushNorthWestCornerShadow;
                    }
                    else if (!isBrush(brush, i - 1, j + 1))
                    {
                        tile = NatureTileType.BrushNorthEastInsideCorner;
                        shade = NatureTileType.BrushNorthEastCornerShadow;
                    }
                    else if (!isBrush(brush, i + 1, j - 1))
                    {
                        tile = NatureTileType.BrushSouthWestInsideCorner;
                        shade = NatureTileType.BrushSouthWestCornerShadow;
                    }
                    else if (!isBrush(brush, i + 1, j + 1))
                    {
                        tile = NatureTileType.BrushSouthEastInsideCorner;
                        shade = NatureTileType.BrushSouthEastCornerShadow;
                    }
                    else
                    {
                        tile = NatureTileType.BrushFill;
                        shade = NatureTileType.DefaultShadow;
                    }
                    setTile(getTile(rand.Next(), tile), i, j, false);
                    shadowMap[i, j] = new Tile(set, getTile(rand.Next(), shade), true);
                }
            }
        }
    }
}
