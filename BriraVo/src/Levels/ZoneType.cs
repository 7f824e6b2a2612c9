namespace BriraVo.Levels
{
    /// <summary>
    /// Used for the type of zone
    /// </summary>
    public enum ZoneType
    {
        /// <summary>
        /// Values count up from 0 in this order, so inserting one moves all those after it.
        /// </summary>
        Forest, Desert, Snow, Rock, Swamp, Grass, Candy, Fire, Death     
    }
}
