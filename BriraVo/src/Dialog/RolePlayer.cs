namespace BriraVo.Dialog
{
    /// <summary>
    /// Used to determine who is speaking
    /// </summary>
    public enum RolePlayer
    {
        /// <summary>
        /// Hero is 0 and Enemy is 1.
        /// </summary>
        Hero, Enemy    
    }
}
