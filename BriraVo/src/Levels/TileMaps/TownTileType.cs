namespace BriraVo.Levels.TileMaps
{
    /// <summary>
    /// Kinds of tile a town level is built from. No explicit values are given, so each member's
    /// number is its position, starting at 0; inserting or reordering members shifts every later
    /// number, which matters wherever these are stored or compared as integers.
    /// </summary>
    public enum TownTileType
    {
        /// <summary>
        /// Being first, this is the default value of the enum, so an unset tile reads as Empty.
        /// </summary>
        Empty,

        /// <summary> Standard, walkable cobblestone street </summary>
        DefaultStreet,

        /// <summary> Standard, solid building roof </summary>
        DefaultRoof,

        /// <summary> Standard building shadow tile </summary>
        DefaultShadow,

        /// <summary> Solid, small rock </summary>
        SmallRock,

        /// <summary> Solid, large rock </summary>
        LargeRock,

        /// <summary> The four roof outline tiles </summary>
        RoofNorthEdge, RoofEastEdge, RoofSouthEdge, RoofWestEdge,

        /// <summary> The four roof corner tiles </summary>
        RoofNorthWestOutsideCorner,
        /// <summary>
        /// These follow the roof order North, East, South, West only in part: outside corners run
        /// NorthWest, SouthWest, NorthEast, SouthEast.
        /// </summary>
        RoofSouthWestOutsideCorner,
        RoofNorthEastOutsideCorner,
        RoofSouthEastOutsideCorner,

        /// <summary> The four roof reverse-angle corner tiles </summary>
        RoofNorthWestInsideCorner,
        RoofSouthWestInsideCorner,
        RoofNorthEastInsideCorner,
        RoofSouthEastInsideCorner,

        /// <summary> The filler, outline, and corner tiles for the bushes </summary>
        BushFill,
        /// <summary>
        /// Bush corners pair each outside corner with its inside corner, unlike the roof groups.
        /// </summary>
        BushNorthEdge, BushEastEdge, BushSouthEdge, BushWestEdge,
        BushSouthWestOutsideCorner,
        BushSouthWestInsideCorner,
        BushNorthWestOutsideCorner,
        BushNorthWestInsideCorner,
        BushSouthEastOutsideCorner,
        BushSouthEastInsideCorner,
        BushNorthEastOutsideCorner,
        BushNorthEastInsideCorner,

        // shadowed versions of the roof edge tiles //

        RoofNorthEdgeShadow,
        RoofEastEdgeShadow,
        RoofSouthEdgeShadow,
        RoofWestEdgeShadow,
        RoofNorthWestOutsideCornerShadow,
        RoofSouthWestOutsideCornerShadow,
        RoofNorthEastOutsideCornerShadow,
        RoofSouthEastOutsideCornerShadow,

        // the eight bush side tiles, shadowed //

        BushNorthEdgeShadow,
        BushEastEdgeShadow,
        BushSouthEdgeShadow,
        BushWestEdgeShadow,
        BushSouthWestOutsideCornerShadow,
        BushNorthWestOutsideCornerShadow,
        BushSouthEastOutsideCornerShadow,
        BushNorthEastOutsideCornerShadow,
    }
}
