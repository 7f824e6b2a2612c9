namespace DataTypes
{
    /// <summary>
    /// The kinds of extras rings, numbered as Ring.ICON_TYPE_CHARACTERS, ICON_TYPE_WEAPONS and
    /// ICON_TYPE_ESPIONAGE.
    /// </summary>
    public enum EspionageSelectTileType
    {
        CHARACTER_TILE = 0,
        WEAPON_TILE = 1,
        MISSION_TILE = 2
    }
}
