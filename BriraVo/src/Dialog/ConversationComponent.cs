/*
 * Builds one generated line of a conversation. The first constructor picks the opening speaker and
 * role, and the second derives the next line from the previous one, so a conversation is a chain
 * in which each component is given the one before it. Every decision comes from a Random seeded
 * with the caller's seed, so the same seed and flags reproduce the same line. The first
 * constructor also hands fresh draws on to ConversationUtil as seeds.
 */
using System;

namespace BriraVo.Dialog
{
    /// <summary>
    /// A single line of a conversation, with its speaker and role
    /// </summary>
    public class ConversationComponent
    {
        /// <summary>
        /// Who speaks this line; Hero whenever no enemies are left.
        /// </summary>
        public RolePlayer player;
        /// <summary>
        /// Holds one of the Role constants, not an enum, so any int can be stored here.
        /// </summary>
        public int role;
        public int tones;
        public bool switchSpeaker;

        /// <summary>
        /// Creates the first line of a conversation
        /// </summary>
        public ConversationComponent(int seed, bool enemiesStillAlive)
        {
            Random rand = new Random(seed);
            // Next(3) yields 0, 1 or 2, so switchSpeaker is true two times in three.
            switchSpeaker = rand.Next(3) > 0;

            if (enemiesStillAlive)
            {
                // rand.Next() becomes the seed of a second Random inside getRolePlayer, so the
                // choice between Hero and Enemy is still fixed by this constructor's seed.
                player = ConversationUtil.getRolePlayer(rand.Next());
            }
            else
            {
                player = RolePlayer.Hero;
            }

            // Victory when no enemies are left; otherwise Opener half the time, and the other half
            // comes from getInitialRole, which can also give Opener, so Opener overall comes up 3
            // times in 4 (1/2 + 1/2 × 3/6).
            if (!enemiesStillAlive)
            {
                role = Role.Victory;
            }
            else if (rand.Next(2) == 0)
            {
                role = Role.Opener;
            }
            else
            {
                role = ConversationUtil.getInitialRole(rand.Next());
            }
        }

        /// <summary>
        /// Creates a line that follows the previous one
        /// </summary>
        public ConversationComponent(int seed, ConversationComponent prev, bool enemiesStillAlive, bool endOfDiscussion)
        {
            // Next(4) > 0 holds for 1, 2 or 3, so switchSpeaker is true three times in four.
            Random rand = new Random(seed);
            switchSpeaker = rand.Next(4) > 0;

            // prev must not be null. Speakers alternate between Hero and Enemy, except that with
            // no enemies left the hero speaks.
            if (!enemiesStillAlive || prev.player == RolePlayer.Enemy)
            {
                player = RolePlayer.Hero;
            }
            else
            {
                player = RolePlayer.Enemy;
            }

            // The Victory check comes before endOfDiscussion, so a finished fight gives Victory
            // even on the last line; both early returns skip the transition table below.
            if (!enemiesStillAlive)
            {
                role = Role.Victory;
                return;
            }

            if (endOfDiscussion)
            {
                role = Role.Closer;
                return;
            }

            switch (prev.role)
            {
                case Role.Opener:
                    // Provocation is chosen for both 1 and 3, giving it 2 chances in 4, against 1
                    // each for Statement and Response.
                    int pick = rand.Next(4);
                    if (pick == 0)
                    {
                        role = Role.Statement;
                    }
                    else if (pick == 1)
                    {
                        role = Role.Provocation;
                    }
                    else if (pick == 2)
                    {
                        role = Role.Response;
                    }
                    else
                    {
                        role = Role.Provocation;
                    }
                    break;
                case Role.Provocation:
                    // Two separate draws: Response with 1/2, then Dumbfounded and CounterResponse
                    // with 1/4 each.
                    if (rand.Next(2) == 0)
                    {
                        role = Role.Response;
                    }
                    else if (rand.Next(2) == 0)
                    {
                        role = Role.Dumbfounded;
                    }
                    else
                    {
                        role = Role.CounterResponse;
                    }
                    break;
                case Role.Response:
                    role = Role.CounterResponse;
                    break;
                case Role.Sympathy:
                    role = Role.Provocation;
                    break;
                case Role.Statement:
                    role = (rand.Next(3) == 0) ? Role.Provocation : Role.Dumbfounded;
                    break;
                // Closer and Victory map to themselves, so once reached they repeat on every later
                // line.
                case Role.Closer:
                    role = Role.Closer;
                    break;
                case Role.CounterResponse:
                    role = (rand.Next(3) == 0) ? Role.CounterResponse : Role.Dumbfounded;
                    break;
                case Role.Dumbfounded:
                    role = (rand.Next(4) == 0) ? Role.Sympathy : Role.Provocation;
                    break;
                case Role.Victory:
                    role = Role.Victory;
                    break;
                // Any role value outside the listed cases falls back to Dumbfounded.
                default:
                    role = Role.Dumbfounded;
                    break;
            }
        }
    }
}
