using System;
using Microsoft.Xna.Framework;

using BriraVo.Sprites;
using BriraVo.Levels.TileMaps;
using BriraVo.Util;
using BriraVo.Levels;
using BriraVo.Sprites.ParticleEffects;

namespace BriraVo.Levels.Arenas
{
    public class NatureArena : Arena
    {
        //I randomize the amount of background tile maps in the foundation
        //this way I can create a similar level but with different variations
        public NatureArena(int seed, TileSet tileSet, int arenaPosition)
            : base(seed, arenaPosition, NATURE)
        {
            // The same seed always rebuilds the same layout, as each map below takes its seed from
            // this generator in a fixed order.
            Random r = new Random(seed);
            trailFx = new ParticleEffect("fx_leaves", false, 64, Vector2.Zero, Vector2.Zero, 0.2f, new Vector2(-1.5f, -1.5f), new Vector2(1.5f, 1.5f), 50, 100);

            int mi = 0;
            int numBackgroundTileMaps = 3;
            // One base background, numBackgroundTileMaps spot layers and one border layer;
            // changing the count without changing this size breaks maps[mi++].
            maps = new TileMap[2 + numBackgroundTileMaps];

            NatureTileMap tileMap = new NatureTileMap(tileSet, false, true, arenaPosition);
            tileMap.buildBackground(r.Next());
            maps[mi++] = tileMap;

            for (int i = 0; i < numBackgroundTileMaps; i++)
            {
                tileMap = new NatureTileMap(tileSet, false, true, arenaPosition);
                tileMap.buildBackgroundSpots(r.Next());
                // Offsets of 0, 24 and 48 on both axes for three layers, so the spot layers do not
                // line up.
                tileMap.pos = new Vector2(i * TileSet.DEFAULT_TILE_WIDTH / numBackgroundTileMaps,
                    i * TileSet.DEFAULT_TILE_HEIGHT / numBackgroundTileMaps);
                maps[mi++] = tileMap;
            }


            //create another tile map
            tileMap = new NatureTileMap(tileSet, true, false, arenaPosition);
            //establish the tiles for the tile shaow map
            tileMap.buildNatureBorder(r.Next(), items);
            maps[mi++] = tileMap;

            // Drawn last from r, so adding or moving any r.Next() call above changes the locations
            // for a given seed.
            setLocations(r.Next());
        }

        public override bool isEmitTile(int row, int col)
        {
            // Every tile of this arena counts as an emit tile, whatever the row and column.
            return true;
        }
    }
}
