using BriraVo.Sprites;
using BriraVo.Levels.TileMaps;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using BriraVo.Sprites.Items;
namespace BriraVo.Levels
{
    public class Zone
    {       
        //a bunch of tileset indecies for the couple types of zones
        public const int TILESET_INDEX_NATURE = 0;
        public const int TILESET_INDEX_TOWN = 1;
        public const int TILESET_INDEX_CASTLE = 2;

        //an array of tilesets then ones that are used when building the tile maps
        public TileSet[][] zoneSets;
        public ZoneType type;

        //these are the texture names for the tiles used in the tilemap
        private string[,] tileTextureNames = new string[,] { 
            {"tiles_forest_nature", "tiles_forest_town", "tiles_forest_castle"},
            };
            

        public Zone(ContentManager Content)
        {
            //a default way of making a tileset
            //first we need to obtain the tileset texture and form an array of ints for each tile id
            zoneSets = new TileSet[tileTextureNames.GetLength(0)][];

            for (int i = 0; i < zoneSets.Length; i++)
            {
                // Every row gets one TileSet slot per zone column, indexed by the TILESET_INDEX
                // constants.
                zoneSets[i] = new TileSet[tileTextureNames.GetLength(1)];
            }

            int[] ids = new int[TileSet.BIG_TILE_NUM];

            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = i;
            }

            //the forest tileset has a bunch of inactive tiles in it, just like the other ones
            //so we have to declare a list of inactive tiles ids for it
            bool[] noEmitNature = new bool[TileSet.BIG_TILE_NUM];
            bool[] townTileConfig = new bool[TileSet.SMALL_TILE_NUM_TOWN];
            bool[] castleInactiveTiles = new bool[TileSet.SMALL_TILE_NUM_CASTLE];

            for (int i = 0; i < noEmitNature.Length; i++)
            {
                // Ids 32 to 175 are flagged for the nature set and all other ids are left clear.
                noEmitNature[i] = i >= 32 && i < 176;
            }

            for (int i = 0; i < townTileConfig.Length; i++)
            {
                townTileConfig[i] = i >= 24 && i < 136 ||
                                    i == 2;
            }
            for (int i = 0; i < castleInactiveTiles.Length; i++)
            {
                // Castle flags are id 2, ids 32 to 62, 73 to 76 and 78 to 79.
                castleInactiveTiles[i] = i == 2 ||
                    i > 31 && i < 31 + 32 ||
                    i >= 72 + 1 && i <= 72 + 4 ||
                    i >= 72 + 6 && i <= 72 + 7;
            }
            for (int i = 0; i < tileTextureNames.GetLength(0); i++)
            {                            
                //the forest has a couple of inactive tile ids in it, so we use the last set of parameters
                zoneSets[i][TILESET_INDEX_NATURE] = new TileSet(tileTextureNames[i, 0], TileSet.LITTLE_TILE_W_NATURE, TileSet.LITTLE_TILE_H_NATURE, ids, noEmitNature);
                    
               //we can stack tiles a little bit on the intersection tiles so we must declare the tile config for intersection tiles
               zoneSets[i][TILESET_INDEX_TOWN] = new TileSet(tileTextureNames[i, 1], TileSet.LITTLE_TILE_W_TOWN, TileSet.LITTLE_TILE_H_TOWN, townTileConfig);
                
                zoneSets[i][TILESET_INDEX_CASTLE] = new TileSet(tileTextureNames[i, 2], TileSet.LITTLE_TILE_W_CASTLE, TileSet.LITTLE_TILE_H_CASTLE, castleInactiveTiles);

            }          
        }

        //this function returns a specified tileset type and in terms of the tile map that we need
        public TileSet[] getZoneTileSets(int z)
        {
            // z picks a row of tileTextureNames, and the result is indexed by the TILESET_INDEX
            // constants.
            return zoneSets[z];
        }
    }
}
