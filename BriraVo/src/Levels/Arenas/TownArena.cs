/*
 * Builds a town arena. It draws from its own Random on the same seed to build, in order, a cloud
 * background, a street map with rocks, the side buildings with cracked roofs, an optional nature
 * edge and a castle edge; then it places entrances and enemies. The base constructor has already
 * created the items, which the roof cracks receive.
 */
using System;
using Microsoft.Xna.Framework;

namespace BriraVo.Levels.Arenas
{
    public class TownArena : Arena
    {
        public TownArena(int seed, 
                         Sprites.TileSet[] sets, 
                         int arenaPosition, 
                         bool isNatureEdge)
            : base(seed,arenaPosition,TOWN)
        {
            Random rand = new Random(seed);

            trailFx = new Sprites.ParticleEffects.ParticleEffect("fx_dirtdust", false, 200,
                Vector2.Zero, Vector2.Zero, 0.2f, new Vector2(-1.5f, -1.5f), new Vector2(1.5f, 1.5f), 100, 200);
            int index = 0;
            // One background map plus street, side and castle maps, and one more when a nature
            // edge is requested.
            maps = new TileMaps.TileMap[1 + 3 + (isNatureEdge ? 1 : 0)];
            TileMaps.TownTileMap townMap;
            //background - clouds
            townMap = new TileMaps.TownTileMap(sets[TOWN],false,true,arenaPosition);
            townMap.buildBackground();
            maps[index++] = townMap;
            
            //main map - roads, grass, cracked blobs
            townMap = new TileMaps.TownTileMap(sets[TOWN],false,true,arenaPosition);
            townMap.buildStreetRocks(rand.Next());
            maps[index++] = townMap;

            //side buildings
            townMap = new TileMaps.TownTileMap(sets[TOWN], true, false, arenaPosition);
            for (int i = 0; i < 2; i++) 
            { 
                townMap.buildBorderSide(rand.Next(), i == 0);
            }
            // Relies on items already built by the base constructor.
            townMap.addCracksToRooves(rand.Next(),items);
            maps[index++] = townMap;
            
            //nature edge - castle edge alternates
            TileMaps.NatureTileMap natureMap;
            if (isNatureEdge)
            {
                natureMap = new TileMaps.NatureTileMap(sets[NATURE], true, false, arenaPosition);
                natureMap.buildNatureEdge(rand.Next());
                maps[index++] = natureMap;
            }
            TileMaps.CastleTileMap castleMap = new TileMaps.CastleTileMap(sets[CASTLE], true, false, arenaPosition);
            // The castle edge is told whether it must fill the side the nature edge would
            // otherwise take.
            castleMap.buildCastleEdges(rand.Next(),!isNatureEdge);
            maps[index++] = castleMap;
            
            // Must come last, because placement reads the finished maps.
            setLocations(rand.Next());
        }

        public override bool isEmitTile(int row, int col)
        {
            // Every tile allows trail particles, so any entity moving fast enough leaves dust.
            return true;
        }

    }
}
