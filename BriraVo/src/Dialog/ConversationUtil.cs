/*
 * Static helpers that each seed their own Random from the given seed, so one seed always gives the
 * same speaker or opening role.
 */
using System;

namespace BriraVo.Dialog
{
    /// <summary>
    /// Helpers for picking speakers and opening roles of a conversation
    /// </summary>
    public class ConversationUtil
    {
        public static RolePlayer getRolePlayer(int seed)
        {
            Random rand = new Random(seed);
            Array players = new Enum[] { RolePlayer.Hero, RolePlayer.Enemy };
            return (RolePlayer)players.GetValue(rand.Next(players.Length));
        }

        public static int getInitialRole(int seed)
        {
            Random rand = new Random(seed);
            // Six outcomes: Opener for 0, 4 and 5 (3 in 6), and Provocation, Statement or Sympathy
            // for 1, 2 and 3 (1 in 6 each).
            switch (rand.Next(6))
            {
                case 0:
                    return Role.Opener;
                case 1:
                    return Role.Provocation;
                case 2:
                    return Role.Statement;
                case 3:
                    return Role.Sympathy;
                default:
                    return Role.Opener;
            }
        }
    }
}
