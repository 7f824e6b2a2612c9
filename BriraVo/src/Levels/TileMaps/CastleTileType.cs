/*
 * Lists the castle tile kinds: plain fills, a floor spot, and edge, inside-corner and
 * outside-corner pieces for carpet, wall and shadow areas.
 */
using System;

namespace BriraVo.Levels.TileMaps
{
    /// <summary>
    /// Enum for every relevant castle tile
    /// </summary>
    public enum CastleTileType
    {
       /// <summary>
       /// No member has an explicit value, so each takes its zero-based position; Empty is 0, the
       /// enum default, and inserting or reordering members renumbers every later one.
       /// </summary>
       Empty, FloorFill, WallFill, ShadowFill, FloorSpot, CarpetFill,
       CarpetNorthEdge, CarpetEastEdge, CarpetSouthEdge, CarpetWestEdge,
       CarpetSouthWestOutsideCorner, CarpetNorthWestOutsideCorner, CarpetSouthEastOutsideCorner,
       CarpetNorthEastOutsideCorner, CarpetNorthEastInsideCorner, CarpetSouthEastInsideCorner,
       CarpetNorthWestInsideCorner, CarpetSouthWestInsideCorner, WallSouthEdge,
       WallEastEdge, WallNorthEdge, WallWestEdge, WallNorthEastInsideCorner,
       WallSouthEastInsideCorner, WallNorthWestInsideCorner, WallSouthWestInsideCorner,
       WallNorthEastOutsideCorner, WallSouthEastOutsideCorner, WallNorthWestOutsideCorner,
       WallSouthWestOutsideCorner, ShadowSouth, ShadowEast, ShadowNorth, ShadowWest,
       ShadowNorthEast, ShadowSouthEast, ShadowNorthWest, ShadowSouthWest
    }
}
