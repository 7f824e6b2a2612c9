/*
 * Builds a castle arena from a seed as a stack of tile-map layers: background, floor spots,
 * carpet, walls and columns, plus a throne layer in the throne room. The carpet's bounds, taken
 * from the carpet layer, shape where the columns and the throne go, and carpet tiles are kept out
 * of emission. During play it sends the boss running once the final arena's normal enemies are all
 * gone.
 */
using System;
using Microsoft.Xna.Framework;
using BriraVo.Sprites;
using BriraVo.Levels.TileMaps;
using BriraVo.Sprites.ParticleEffects;

namespace BriraVo.Levels.Arenas
{
    public class CastleArena : Arena
    {
        public Vector2 thronePos;
        public CastleArena(int seed, TileSet tileSet, int arenaPosition, bool isThroneRoom)
            : base(seed, arenaPosition, CASTLE, isThroneRoom)
        {
            // Every layout choice draws from this one seeded generator, so a seed reproduces the
            // same arena; adding or reordering rand.Next() calls changes every layer built after
            // it.
            Random rand = new Random(seed);

            trailFx = new ParticleEffect("fx_rockdust", false, 64, Vector2.Zero, Vector2.Zero, 0, new Vector2(-1.5f, -1.5f), new Vector2(1.5f, 1.5f), 50, 100);


            // Four layers, or five with the throne; i fills them in order.
            maps = new TileMap[4 + (isThroneRoom ? 1 : 0)];

            CastleTileMap current;

            int i = 0;


            //background
            current = new CastleTileMap(tileSet, false, true, arenaPosition);
            current.buildBackground();
            maps[i++] = current;

            //wooden floor/background
            current = new CastleTileMap(tileSet, false, true, arenaPosition);
            current.buildBackgroundSpots(rand.Next());
            maps[i++] = current;

            //carpet
            current = new CastleTileMap(tileSet, false, true, arenaPosition);
            current.buildCarpet(rand.Next(), isThroneRoom);
            Rectangle carpetBounds = current.carpet;
            maps[i++] = current;

            //columns and walls
            current = new CastleTileMap(tileSet, true, false, arenaPosition);
            current.buildWalls(rand.Next(), items);
            current.buildColumns(rand.Next(), carpetBounds, isThroneRoom);
            maps[i++] = current;

            if (isThroneRoom)
            {
                //throne
                current = new CastleTileMap(tileSet, true, true, arenaPosition);
                current.pos = new Vector2(0, 36);
                thronePos = current.buildThrone(rand.Next(), carpetBounds);
                // buildThrone's result is turned into a world position: X moves 1.5 tiles and is
                // shifted by arenaPosition, and Y moves one tile. E.g. (10,2) becomes (11.5 tile
                // widths + arenaPosition, 3 tile heights).
                thronePos.X = (thronePos.X + 1.5f) * TileSet.DEFAULT_TILE_WIDTH_INT + arenaPosition;
                thronePos.Y = (thronePos.Y + 1.0f) * TileSet.DEFAULT_TILE_HEIGHT_INT;
                boss.pos = thronePos;
                maps[i++] = current;
            }

            setLocations(rand.Next());
        }
        /// <summary>
        /// A tile emits unless some layer reports it on the carpet, the exact negation of
        /// isOnCarpet.
        /// </summary>
        public override bool isEmitTile(int row, int col)
        {
            for (int i = 0; i < maps.Length; i++)
            {
                if (((CastleTileMap)maps[i]).isOnCarpet(row, col))
                {
                    return false;
                }
            }
            return true;
        }

        public override void update(float elapsedTime, BasePlayerCharacter[] players, Util.GameInput input)
        {
            base.update(elapsedTime, players, input);


            //boss fight
            if (finalArena && readyForBoss() && !boss.isRunningAway)
            {
                boss.runAway();
            }
        }

        /// <summary>
        /// Only the first normalEnemyCount slots are checked, so enemies beyond them never hold up
        /// the boss; with a count of 0 this returns true at once.
        /// </summary>
        protected bool readyForBoss()
        {
            for (int i = 0; i < normalEnemyCount; i++)
            {
                if (enemies[i].inUse == true)
                {
                    return false;
                }
            }
            return true;
        }

        public bool isOnCarpet(int row, int col)
        {
            for (int i = 0; i < maps.Length; i++)
            {
                if (((CastleTileMap)maps[i]).isOnCarpet(row, col))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
