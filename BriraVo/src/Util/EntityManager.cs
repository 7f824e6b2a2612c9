/*
 * Preallocates fixed pools of weapon, enemy and player-character objects and hands them out, so
 * gameplay reuses instances instead of creating new ones. load() must run first, because it
 * creates every array and fills every slot that the getters read. Each pooled getter scans its
 * array from index 0 for the first entry whose inUse flag is false, calls reset() on it, marks it
 * in use and returns it. This class never clears inUse, so a slot is reused only after other code
 * releases it. getWeapon routes a weapon index to the matching getter, and the enemy getters also
 * arm each enemy and place it in the arena.
 */
using System;
using BriraVo.Sprites;
using BriraVo.Sprites.Enemies;
using BriraVo.Sprites.Players;
using BriraVo.Sprites.Weapons;

namespace BriraVo.Util
{
    public class EntityManager
    {

        /// <summary>
        /// Slots in each of the fourteen weapon pools. load() fills all 48 up front, so at most 48
        /// pooled instances of one weapon type can be in use at once.
        /// </summary>
        public const int DEFAULT_BATCH_SIZE = 48;
        /// <summary>
        /// Slots in each of the three enemy pools (doctors, knights, cronies). A 37th enemy of one
        /// type in use at the same time makes its getter throw.
        /// </summary>
        public const int DEFAULT_ENEMY_BATCH_SIZE = 36;

        /// <summary>
        /// Indexed by the BasePlayerCharacter constants and sized to Main.MAX_PLAYERS. load() fills
        /// only the four named character slots, so any further slots stay null.
        /// </summary>
        public static BasePlayerCharacter[] characters;

        /// <summary>
        /// The only baron. It is not pooled, and getBaron hands out this same object every time.
        /// </summary>
        protected static EnemyBaron baron;
        protected static EnemyDoctor[] doctors;
        protected static EnemyKnight[] knights;
        protected static EnemyCrony[] cronies;

        /// <summary>
        /// Weapon pools, one array per concrete type, so each getter returns its exact type.
        /// </summary>
        protected static Sword[] swords;
        protected static Halberd[] halberds;
        protected static Epee[] epees;
        protected static Lance[] lances;
        protected static Dagger[] daggers;
        protected static Spear[] spears;
        protected static PitchFork[] pitchForks;
        protected static Trident[] tridents;
        protected static Carrot[] carrots;
        protected static Unicorn[] unicorns;
        protected static IceSword[] iceSwords;
        protected static IceDagger[] iceDaggers;
        protected static FlameSword[] flameSwords;
        protected static Squid[] squids;

        /// <summary>
        /// Must be called before any getter or getBaron, because they read these arrays and the
        /// baron without null checks. Calling it again replaces every pool with fresh objects, and
        /// references handed out earlier are then no longer tracked.
        /// </summary>
        public static  void load()
        {
            characters = new BasePlayerCharacter[Main.MAX_PLAYERS];

            baron = new EnemyBaron();

            doctors = new EnemyDoctor[DEFAULT_ENEMY_BATCH_SIZE];
            knights = new EnemyKnight[DEFAULT_ENEMY_BATCH_SIZE];
            cronies = new EnemyCrony[DEFAULT_ENEMY_BATCH_SIZE];

            swords = new Sword[DEFAULT_BATCH_SIZE];
            halberds = new Halberd[DEFAULT_BATCH_SIZE];
            epees = new Epee[DEFAULT_BATCH_SIZE];
            lances = new Lance[DEFAULT_BATCH_SIZE];
            daggers = new Dagger[DEFAULT_BATCH_SIZE];
            spears = new Spear[DEFAULT_BATCH_SIZE];
            pitchForks = new PitchFork[DEFAULT_BATCH_SIZE];
            tridents = new Trident[DEFAULT_BATCH_SIZE];
            carrots = new Carrot[DEFAULT_BATCH_SIZE];
            unicorns = new Unicorn[DEFAULT_BATCH_SIZE];
            iceSwords = new IceSword[DEFAULT_BATCH_SIZE];
            iceDaggers = new IceDagger[DEFAULT_BATCH_SIZE];
            flameSwords = new FlameSword[DEFAULT_BATCH_SIZE];
            squids = new Squid[DEFAULT_BATCH_SIZE];

            // initialize
            for (int i = 0; i < DEFAULT_BATCH_SIZE; i++)
            {
                // Every slot is filled here so the getters can read inUse without a null check.
                // The pools never grow after this.
                swords[i] = new Sword();
                halberds[i] = new Halberd();
                epees[i] = new Epee();
                lances[i] = new Lance();
                daggers[i] = new Dagger();
                spears[i] = new Spear();
                pitchForks[i] = new PitchFork();
                tridents[i] = new Trident();
                carrots[i] = new Carrot();
                unicorns[i] = new Unicorn();
                iceSwords[i] = new IceSword();
                iceDaggers[i] = new IceDagger();
                flameSwords[i] = new FlameSword();
                squids[i] = new Squid();
            }

            // initialize
            for (int i = 0; i < DEFAULT_ENEMY_BATCH_SIZE; i++)
            {
                // The enemy pools are filled up front in the same way, using the smaller enemy
                // batch size.
                doctors[i] = new EnemyDoctor();
                knights[i] = new EnemyKnight();
                cronies[i] = new EnemyCrony();
            }

            // player characters
            characters[BasePlayerCharacter.SPRING] = new PlayerSpring();
            characters[BasePlayerCharacter.PIERCE] = new PlayerPierce();
            characters[BasePlayerCharacter.APPEL] = new PlayerAppel();
            characters[BasePlayerCharacter.THUD] = new PlayerThud();
        }
        
        /// <summary>
        /// Example: with slots 0 and 1 in use, the scan skips them and returns slot 2 after
        /// resetting it. Each call starts scanning at 0, so the cost grows with the number of
        /// occupied leading slots.
        /// </summary>
        public static Sword getSword()
        {
            int i;
            for (i = 0; i < swords.Length; i++)
            {
                if (!swords[i].inUse)
                {
                    // reset() is called before the slot is marked and returned, so every hand-out
                    // passes through it.
                    swords[i].reset();
                    swords[i].inUse = true;
                    return swords[i];
                }
            }
            // All 48 slots are in use. Every other weapon getter repeats this pattern of throwing
            // a plain Exception when its pool is full, except getTrident and getIceSword.
            throw new Exception();
        }

        public static Halberd getHalberd()
        {
            int i;
            for (i = 0; i < halberds.Length; i++)
            {
                if (!halberds[i].inUse)
                {
                    halberds[i].reset();
                    halberds[i].inUse = true;
                    return halberds[i];
                }
            }
            throw new Exception();
        }

        public static Epee getEpee()
        {
            int i;
            for (i = 0; i < epees.Length; i++)
            {
                if (!epees[i].inUse)
                {
                    epees[i].reset();
                    epees[i].inUse = true;
                    return epees[i];
                }
            }
            throw new Exception();
        }

        public static Lance getLance()
        {
            int i;
            for (i = 0; i < lances.Length; i++)
            {
                if (!lances[i].inUse)
                {
                    lances[i].reset();
                    lances[i].inUse = true;
                    return lances[i];
                }
            }
            throw new Exception();
        }

        public static Dagger getDagger()
        {
            int i;
            for (i = 0; i < daggers.Length; i++)
            {
                if (!daggers[i].inUse)
                {
                    daggers[i].reset();
                    daggers[i].inUse = true;
                    return daggers[i];
                }
            }
            throw new Exception();
        }

        public static Spear getSpear()
        {
            int i;
            for (i = 0; i < spears.Length; i++)
            {
                if (!spears[i].inUse)
                {
                    spears[i].reset();
                    spears[i].inUse = true;
                    return spears[i];
                }
            }
            throw new Exception();
        }

        public static PitchFork getPitchFork()
        {
            int i;
            for (i = 0; i < pitchForks.Length; i++)
            {
                if (!pitchForks[i].inUse)
                {
                    pitchForks[i].reset();
                    pitchForks[i].inUse = true;
                    return pitchForks[i];
                }
            }
            throw new Exception();
        }

        public static Trident getTrident()
        {
            int i;
            for (i = 0; i < tridents.Length; i++)
            {
                if (!tridents[i].inUse)
                {
                    tridents[i].reset();
                    tridents[i].inUse = true;
                    return tridents[i];
                }
            }
            // When the pool is full, this getter does not throw. It returns a new Trident that is
            // not stored in the array, and this method neither resets it nor sets its inUse flag.
            return new Trident();
        }

        public static Carrot getCarrot()
        {
            int i;
            for (i = 0; i < carrots.Length; i++)
            {
                if (!carrots[i].inUse)
                {
                    carrots[i].reset();
                    carrots[i].inUse = true;
                    return carrots[i];
                }
            }
            throw new Exception();
        }

        public static Unicorn getUnicorn()
        {
            int i;
            for (i = 0; i < unicorns.Length; i++)
            {
                if (!unicorns[i].inUse)
                {
                    unicorns[i].reset();
                    unicorns[i].inUse = true;
                    return unicorns[i];
                }
            }
            throw new Exception();
        }

        public static IceSword getIceSword()
        {
            int i;
            for (i = 0; i < iceSwords.Length; i++)
            {
                if (!iceSwords[i].inUse)
                {
                    iceSwords[i].reset();
                    iceSwords[i].inUse = true;
                    return iceSwords[i];
                }
            }
            // As with getTrident, a full pool yields a new IceSword that is not added to the pool.
            return new IceSword();
        }

        public static IceDagger getIceDagger()
        {
            int i;
            for (i = 0; i < iceDaggers.Length; i++)
            {
                if (!iceDaggers[i].inUse)
                {
                    iceDaggers[i].reset();
                    iceDaggers[i].inUse = true;
                    return iceDaggers[i];
                }
            }
            throw new Exception();
        }

        public static FlameSword getFlameSword()
        {
            int i;
            for (i = 0; i < flameSwords.Length; i++)
            {
                if (!flameSwords[i].inUse)
                {
                    flameSwords[i].reset();
                    flameSwords[i].inUse = true;
                    return flameSwords[i];
                }
            }
            throw new Exception();
        }

        public static Squid getSquid()
        {
            int i;
            for (i = 0; i < squids.Length; i++)
            {
                if (!squids[i].inUse)
                {
                    squids[i].reset();
                    squids[i].inUse = true;
                    return squids[i];
                }
            }
            throw new Exception();
        }



        /// <summary>
        /// The seed and the DOCTOR type go to Distributions.getWeapon to choose the weapon. The
        /// weapon and arenaPos are applied after reset(), and the doctor is marked in use last,
        /// just before it is returned. Throws once all 36 doctors are in use.
        /// </summary>
        public static EnemyDoctor getDoctor(int seed, int arenaPos)
        {
            int i;
            for (i = 0; i < doctors.Length; i++)
            {
                if (!doctors[i].inUse)
                {
                    doctors[i].reset();
                    doctors[i].weapon = Distributions.getWeapon(seed, BaseEnemy.DOCTOR);
                    doctors[i].setArenaPos(arenaPos);
                    doctors[i].inUse = true;
                    return doctors[i];
                }
            }
            throw new Exception();
        }

        public static EnemyKnight getKnight(int seed, int arenaPos)
        {
            int i;
            for (i = 0; i < knights.Length; i++)
            {
                if (!knights[i].inUse)
                {
                    knights[i].reset();

                    // Follows the same steps as getDoctor, passing the KNIGHT type for the weapon
                    // choice.
                    knights[i].weapon = Distributions.getWeapon(seed, BaseEnemy.KNIGHT);

                    knights[i].setArenaPos(arenaPos);
                    knights[i].inUse = true;
                    return knights[i];
                }
            }
            throw new Exception();
        }

        public static EnemyCrony getCrony(int seed, int arenaPos)
        {
            int i;
            for (i = 0; i < cronies.Length; i++)
            {
                if (!cronies[i].inUse)
                {
                    cronies[i].reset();

                    // Same steps, with the CRONY type.
                    cronies[i].weapon = Distributions.getWeapon(seed, BaseEnemy.CRONY);
                        
                    cronies[i].setArenaPos(arenaPos);
                    cronies[i].inUse = true;
                    return cronies[i];
                }
            }
            throw new Exception();
        }

        /// <summary>
        /// Maps a BaseWeapon index constant to its pool getter and returns the object as a
        /// BaseWeapon. Any index without a case reaches the throw below. Exceptions thrown by a
        /// full pool's getter propagate unchanged.
        /// </summary>
        public static BaseWeapon getWeapon(int weaponIndex)
        {
            switch (weaponIndex)
            {
                case BaseWeapon.SWORD:
                    return getSword();
                case BaseWeapon.HALBERD:
                    return getHalberd();
                case BaseWeapon.EPEE:
                    return getEpee();
                case BaseWeapon.LANCE:
                    return getLance();
                case BaseWeapon.DAGGER:
                    return getDagger();
                case BaseWeapon.SPEAR:
                    return getSpear();
                case BaseWeapon.PITCH_FORK:
                    return getPitchFork();
                case BaseWeapon.TRIDENT:
                    return getTrident();
                case BaseWeapon.CARROT:
                    return getCarrot();
                case BaseWeapon.UNICORN:
                    return getUnicorn();
                case BaseWeapon.ICE_SWORD:
                    return getIceSword();
                case BaseWeapon.ICE_DAGGER:
                    return getIceDagger();
                case BaseWeapon.FLAME_SWORD:
                    return getFlameSword();
                case BaseWeapon.SQUID:
                    return getSquid();
            }

            throw new Exception();
        }

        /// <summary>
        /// Every call resets and returns the one shared baron, so a second call reinitialises the
        /// baron handed out by the first. Its rotation is set to π after reset(), and arenaPos is
        /// applied after inUse is set, the reverse of the order used in the pooled enemy getters.
        /// </summary>
        public static EnemyBaron getBaron(int arenaPos)
        {
            baron.reset();

            baron.setRotation((float)Math.PI);

            baron.inUse = true;
            baron.setArenaPos(arenaPos);
            return baron;
        }

    }
}
