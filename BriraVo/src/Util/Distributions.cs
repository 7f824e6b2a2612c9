/*
 * Holds the random helpers and weighted tables that decide level content: how many arenas, items,
 * weapons and enemies appear, which types they are, which weapon an enemy carries, and a tone
 * value per speaker. Each table is a list of {weight, value} rows. arbitraryDistValue expands a
 * table so each value appears weight times, then picks one slot uniformly with a Random built from
 * the caller's seed, so the same seed and table give the same value. The get methods choose a
 * table by arena or enemy type and fall back to a fixed value for any other type. A lazily created
 * shared Random serves draws that need not repeat, such as ScoreCard padding and isEspionageEvent.
 */
using System;
using BriraVo.Levels;
using BriraVo.Sprites.Enemies;
using BriraVo.Sprites.Items;
using BriraVo.Sprites.Weapons;

namespace BriraVo.Util
{
    public class Distributions
    {
        public static int seed = 39119;

        private static System.Random communalRnd;
        /// <summary>
        /// Created on first call with the parameterless constructor, so its sequence differs
        /// between runs. All callers share this one instance.
        /// </summary>
        public static System.Random getRandomGenerator()
        {
            if (communalRnd == null)
            {
                communalRnd = new Random();
            }
            return communalRnd;
        }

        /// <summary>
        /// percent is a fraction, not a value from 0 to 100. Because NextDouble lies in [0,1), 0.3
        /// succeeds about 30% of the time, 0 never succeeds and 1 or more always does.
        /// </summary>
        public static bool chance(System.Random rnd, float percent)
        {
            return rnd.NextDouble() < percent;
        }

        /// <summary>
        /// Box-Muller transform using the sine branch: two uniform values become one standard
        /// normal sample, which is scaled by stdDev and shifted by mean. The cast truncates toward
        /// zero; for example, mean 10, stdDev 2 and a sample of -1.3 give 7.4, returned as 7.
        /// </summary>
        public static int normalDistValue(System.Random rnd, float mean, float stdDev)
        {
            //Standard normal value
            double u1 = rnd.NextDouble();
            double u2 = rnd.NextDouble();

            double randomValue = Math.Sqrt(-2 * Math.Log(u1)) * Math.Sin(2f * Math.PI * u2);
            return (int)(mean + stdDev * randomValue);
        }


        /// <summary>
        /// With rows {3,0},{1,1} the expanded array is [0,0,0,1], so 0 comes back with probability
        /// 3/4. Weights are relative and rows with weight zero are never picked. The weights must
        /// add up to at least one, or the final pick has no element to index.
        /// </summary>
        public static int arbitraryDistValue(int seed, int[,] possibilities)
        {
            Random rnd = new Random(seed);
            int possibilityCount = 0;
            for (int i = 0; i < possibilities.GetLength(0); i++) possibilityCount += possibilities[i, 0];
            int index = 0;
            int[] fullPossibilities = new int[possibilityCount];
            for (int i = 0; i < possibilities.GetLength(0); i++)
                for (int j = 0; j < possibilities[i, 0]; j++)
                    fullPossibilities[index++] = possibilities[i, 1];

            // The seeded rnd is used for exactly one draw, so the result depends only on the seed
            // and the table.
            return arbitraryDistValue(rnd, fullPossibilities);
        }

        public static int arbitraryDistValue(System.Random rnd, int[] fullPossibilities)
        {
            // rnd.Next(n) returns 0 to n-1, so every slot is reachable with equal chance.
            return fullPossibilities[rnd.Next(fullPossibilities.Length)];
        }

        /// <summary>
        /// Eight tables, one per speakerIndex, each weighting the values 0 to 3. The weights need
        /// not total 100; the first row set totals 110.
        /// </summary>
        private static int[][,] toneDistribution = new int[][,]{
            new int[,]{
                {75, 0},
                {10, 1},
                {15, 2},
                {10, 3},
            },
            new int[,]{
                {6, 0},
                {63, 1},
                {6, 2},
                {25, 3},
            },
            new int[,]{
                {15, 0},
                {8, 1},
                {72, 2},
                {5, 3},
            },
            new int[,]{
                {6, 0},
                {15, 1},
                {7, 2},
                {75, 3},
            },
            new int[,]{
                {40, 0},
                {10, 1},
                {50, 2},
                {20, 3},
            },
            new int[,]{
                {20, 0},
                {10, 1},
                {75, 2},
                {7, 3},
            },
            new int[,]{
                {25, 0},
                {15, 1},
                {50, 2},
                {5, 3},
            },
            new int[,]{
                {25, 0},
                {10, 1},
                {25, 2},
                {40, 3},
            }
        };

        public static bool isEspionageEvent()
        {
            // True with probability 1/4. It reads communalRnd directly rather than through
            // getRandomGenerator, so the shared generator must already exist.
            return communalRnd.Next(4)==0;
        }
        public static int getTone(int seed, int speakerIndex)
        {
            // Seeding happens in two stages: Random(seed).Next() produces the seed actually passed
            // to arbitraryDistValue. speakerIndex must be 0 to 7 to index toneDistribution.
            Random rnd = new Random(seed);
            return arbitraryDistValue(rnd.Next(), toneDistribution[speakerIndex]);
        }

        #region ARENA DISTRIBUTIONS

        /// <summary>
        /// These weights total 99: nature arenas mostly number 3 (64 of 99) and only rarely 1 or 5.
        /// </summary>
        private static int[,] natureArenaCountDistribution = new int[,]
        {
            {1, 1},
            {9, 2},
            {64, 3},
            {24, 4},
            {1, 5},
        };
        private static int[,] townArenaCountDistribution = new int[,]
        {
            {1, 1},
            {9, 2},
            {65, 3},
            {20, 4},
            {4, 5},
        };
        /// <summary>
        /// Castle counts never fall below 2. The weights total 81 slots, and 4 takes 50 of them.
        /// </summary>
        private static int[,] castleArenaCountDistribution = new int[,]
        {
            {1, 2},
            {25, 3},
            {50, 4},
            {5, 5},
        };

        #endregion

        #region ITEM DISTRIBUTIONS
        /// <summary>
        /// Item counts for nature total 60 slots, and 1 takes 20 of them.
        /// </summary>
        private static int[,] natureItemCountDistribution = new int[,]
        {
            {10, 0},
            {20, 1},
            {10, 2},
            {10, 3},
            {10, 4},
        };
        /// <summary>
        /// The town table has no row for 2. Of its 50 slots, 1 takes 20, while 0, 3 and 4 take 10
        /// each.
        /// </summary>
        private static int[,] townItemCountDistribution = new int[,]
        {
            {10, 0},
            {20, 1},
            {10, 3},
            {10, 4},
        };
        private static int[,] castleItemCountDistribution = new int[,]
        {
            {20, 0},
            {20, 1},
            {20, 2},
            {10, 3}
        };
        /// <summary>
        /// Item types 0 and 1 are handed to ItemBlob. Nature favours 0 three to one, town is even,
        /// and castle favours 1 three to one.
        /// </summary>
        private static int[,] natureItemDistribution = new int[,]
        {
            {3, 0},
            {1, 1},
        };
        private static int[,] townItemDistribution = new int[,]
        {
            {2, 0},
            {2, 1},
        };
        private static int[,] castleItemDistribution = new int[,]
        {
            {1, 0},
            {3, 1},
        };

        #endregion

        #region WEAPON DISTRIBUTIONS

        private static int[,] natureWeaponCountDistribution = new int[,]
        {
            {40, 0},
            {35, 1},
            {25, 2}
        };
        private static int[,] townWeaponCountDistribution = new int[,]
        {
            {60, 0},
            {25, 1},
            {15, 2},
        };
        /// <summary>
        /// Castle arenas get no weapons in 90 of 100 draws.
        /// </summary>
        private static int[,] castleWeaponCountDistribution = new int[,]
        {
            {90, 0},
            {6, 1},
            {4, 2},
        };
        /// <summary>
        /// Weapon item types run from 2 to 15, and the nature weights total 1074, so type 11 comes
        /// up once in 1074. Unlike its neighbouring tables, this one is public.
        /// </summary>
        public static int[,] natureWeaponDistribution = new int[,]
        {
            {200, 2},
            {300, 3},
            {200, 4},
            {200, 5},
            {50, 6},
            {50, 7},
            {50, 8},
            {3, 9},
            {10, 10},
            {1, 11},
            {3, 12},
            {3, 13},
            {3, 14},
            {1, 15},
        };
        private static int[,] townWeaponDistribution = new int[,]
        {
            {300, 2},
            {200, 3},
            {300, 4},
            {200, 5},
            {100, 6},
            {100, 7},
            {30, 8},
            {5, 9},
            {8, 10},
            {1, 11},
            {5, 12},
            {5, 13},
            {20, 14},
            {25, 15},
        };
        /// <summary>
        /// The zero-weight rows mean types 6, 8, 11 and 13 never appear in castles. The rest total
        /// 1139.
        /// </summary>
        private static int[,] castleWeaponDistribution = new int[,]
        {
            {200, 2},
            {200, 3},
            {300, 4},
            {300, 5},
            {0, 6},
            {100, 7},
            {0, 8},
            {7, 9},
            {1, 10},
            {0, 11},
            {20, 12},
            {0, 13},
            {10, 14},
            {1, 15}
        };
        #endregion

        #region ENEMY DISTRIBUTIONS

        public static int getArenaCount(int seed, int arenaType)
        {
            // An unknown arena type gives one arena, whereas the item, weapon and enemy counters
            // fall back to zero.
            if (arenaType == Arena.NATURE) return arbitraryDistValue(seed, natureArenaCountDistribution);
            else if (arenaType == Arena.TOWN) return arbitraryDistValue(seed, townArenaCountDistribution);
            else if (arenaType == Arena.CASTLE) return arbitraryDistValue(seed, castleArenaCountDistribution);
            else return 1;
        }
        public static int getWeaponCount(int seed, int arenaType)
        {
            if (arenaType == Arena.NATURE) return arbitraryDistValue(seed, natureWeaponCountDistribution);
            else if (arenaType == Arena.TOWN) return arbitraryDistValue(seed, townWeaponCountDistribution);
            else if (arenaType == Arena.CASTLE) return arbitraryDistValue(seed, castleWeaponCountDistribution);
            else return 0;
        }
        public static int getItemCount(int seed, int arenaType)
        {
            if (arenaType == Arena.NATURE) return arbitraryDistValue(seed, natureItemCountDistribution);
            else if (arenaType == Arena.TOWN) return arbitraryDistValue(seed, townItemCountDistribution);
            else if (arenaType == Arena.CASTLE) return arbitraryDistValue(seed, castleItemCountDistribution);
            else return 0;
        }
        public static ItemBlob getItem(int seed, int arenaType, int arenaPos)
        {
            int type;
            // The caller's seed goes straight to arbitraryDistValue, so the same seed and arena
            // type always give the same item type. An unknown arena type yields type 0.
            if (arenaType == Arena.NATURE) type = arbitraryDistValue(seed, natureItemDistribution);
            else if (arenaType == Arena.TOWN) type = arbitraryDistValue(seed, townItemDistribution);
            else if (arenaType == Arena.CASTLE) type = arbitraryDistValue(seed, castleItemDistribution);
            else type = 0;
            return new ItemBlob(type, arenaPos);
        }
        public static ItemBlob getWeaponItem(int seed, int arenaType, int arenaPos)
        {
            int type;
            // Same pattern as getItem, but using the weapon-type tables.
            if (arenaType == Arena.NATURE) type = arbitraryDistValue(seed, natureWeaponDistribution);
            else if (arenaType == Arena.TOWN) type = arbitraryDistValue(seed, townWeaponDistribution);
            else if (arenaType == Arena.CASTLE) type = arbitraryDistValue(seed, castleWeaponDistribution);
            else type = 0;
            return new ItemBlob(type, arenaPos);
        }

        #endregion

        #region ENEMY DISTRIBUTIONS


        private static int[,] natureEnemyCountDistribution = new int[,]
        {
            {20, 1},
            {60, 2},
            {19, 3},
            {1, 4}
        };
        private static int[,] townEnemyCountDistribution = new int[,]
        {
            {10, 1},
            {60, 2},
            {28, 3},
            {2, 4}
        };
        private static int[,] castleEnemyCountDistribution = new int[,]
        {
            {5, 1},
            {50, 2},
            {40, 3},
            {5, 4}
        };
        
        public static int getEnemyCount(int seed, int arenaType)
        {
            // An unknown arena type gives zero enemies.
            if (arenaType == Arena.NATURE) return arbitraryDistValue(seed, natureEnemyCountDistribution);
            else if (arenaType == Arena.TOWN) return arbitraryDistValue(seed, townEnemyCountDistribution);
            else if (arenaType == Arena.CASTLE) return arbitraryDistValue(seed, castleEnemyCountDistribution);
            else return 0;
        }


        private static int[,] natureEnemyDistribution = new int[,]
        {
            {90, 0}, //Crony
            {9, 1}, //Knight
            {1, 2}  //Doctor
        };
        private static int[,] townEnemyDistribution = new int[,]
        {
            {25, 0}, //Crony
            {50, 1}, //Knight
            {25, 2} //Doctor
        };
        /// <summary>
        /// The weights total 101, so a crony appears in castles once in 101 draws.
        /// </summary>
        private static int[,] castleEnemyDistribution = new int[,]
        {
            {1, 0}, //Crony
            {80, 1}, //Knight
            {20, 2} //Doctor
        };




        public static BaseEnemy getEnemy(int seed, int arenaType, int arenaPos)
        {
            // One seeded generator drives both steps in a fixed order. Its first Next() seeds the
            // type draw and its second seeds the chosen enemy, so reordering these calls changes
            // every enemy for a given seed.
            Random seedbed = new Random(seed);
            int type;
            if (arenaType == Arena.NATURE) type = arbitraryDistValue(seedbed.Next(), natureEnemyDistribution);
            else if (arenaType == Arena.TOWN) type = arbitraryDistValue(seedbed.Next(), townEnemyDistribution);
            else if (arenaType == Arena.CASTLE) type = arbitraryDistValue(seedbed.Next(), castleEnemyDistribution);
            else type = 0;
            // Any type other than CRONY, DOCTOR or BARON reaches the default branch and becomes a
            // knight. The baron branch uses no seed.
            switch (type)
            {
                case BaseEnemy.CRONY:
                    return EntityManager.getCrony(seedbed.Next(), arenaPos);
                case BaseEnemy.DOCTOR:
                    return EntityManager.getDoctor(seedbed.Next(), arenaPos);
                case BaseEnemy.BARON:
                    return EntityManager.getBaron(arenaPos);
                default:
                    return EntityManager.getKnight(seedbed.Next(), arenaPos);
            }
        }


        #endregion

        #region Enemy Weapon Distribution
        /// <summary>
        /// Values are weapon types passed to EntityManager.getWeapon. The crony weights total 108,
        /// with types 4 and 5 at 35 each.
        /// </summary>
        private static int[,] cronyWeaponDistribution = new int[,]
        {
            {35, 4},
            {35, 5},
            {20, 6},
            {10, 8},
            {5, 11},
            {3, 13},
        };

        /// <summary>
        /// The knight weights total 229; 02 is simply the integer 2.
        /// </summary>
        private static int[,] knightWeaponDistribution = new int[,]
        {
            {100, 0},
            {90, 1},
            {10, 3},
            {25, 10},
            {02, 9},
            {2, 8},
        };
        /// <summary>
        /// The doctor weights total 115, and type 2 takes 75 of them.
        /// </summary>
        private static int[,] doctorWeaponDistribution = new int[,]
        {
            {75, 2},
            {20, 12},
            {10, 4},
            {8, 7},
            {1, 11},
            {1, 13},
        };

        public static BaseWeapon getWeapon(int seed, int enemyType)
        {
            // Uses the same two-stage seeding as getEnemy. Any enemy type without a table here
            // gets weapon type 0.
            Random seedbed = new Random(seed);
            int weaponType;
            if (enemyType == BaseEnemy.CRONY) weaponType = arbitraryDistValue(seedbed.Next(), cronyWeaponDistribution);
            else if (enemyType == BaseEnemy.KNIGHT) weaponType = arbitraryDistValue(seedbed.Next(), knightWeaponDistribution);
            else if (enemyType == BaseEnemy.DOCTOR) weaponType = arbitraryDistValue(seedbed.Next(), doctorWeaponDistribution);
            else weaponType = 0;
            return EntityManager.getWeapon(weaponType);
        }  

        #endregion
    }
}
