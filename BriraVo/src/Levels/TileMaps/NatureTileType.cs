/*
 * Lists the nature tile kinds: ground, shadow and cover fills, plus brush fill, corner, edge and
 * edge-shadow pieces.
 */
using System;

namespace BriraVo.Levels.TileMaps
{
    /// <summary>
    /// Enum for every relevant nature tile
    /// </summary>
    public enum NatureTileType
    {
        /// <summary>
        /// Values follow declaration order from zero, so Empty is 0, the enum default.
        /// </summary>
        Empty, DefaultGround, DefaultShadow, GroundCover, BrushFill,
        BrushNorthWestInsideCorner, BrushNorthEastInsideCorner, BrushSouthWestInsideCorner,
        BrushSouthEastInsideCorner, BrushNorthWestOutsideCorner, BrushNorthEastOutsideCorner,
        BrushSouthWestOutsideCorner, BrushSouthEastOutsideCorner, BrushNorthEdge, BrushEastEdge,
        BrushSouthEdge, BrushWestEdge, BrushNorthEdgeShadow, BrushEastEdgeShadow,
        BrushSouthEdgeShadow, BrushWestEdgeShadow, BrushSouthWestCornerShadow,
        BrushNorthWestCornerShadow, BrushSouthEastCornerShadow, BrushNorthEastCornerShadow
    }
}
