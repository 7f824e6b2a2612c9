/*
 * An enemy that keeps a running-away flag, reported through statusThrone. It attacks once as soon
 * as it may act, then now and then while facing a nearby player; reset clears its flags.
 */
using Microsoft.Xna.Framework;

namespace BriraVo.Sprites.Enemies {
    public class EnemyBaron : BaseEnemy {
        public bool isRunningAway;
        public int activelyRunning;
        public const int switchTime = 500;
        public int activelyTurning;

        public EnemyBaron ()
            : base ( BaseEnemy.BARON, 0.0025f ) {
                isBaron = true;
                radius = 33;
                attackSpeed = switchTime;
                baseScale = .75f;
                isRunningAway = false;
                activelyRunning = 0;
                activelyTurning = 0;
                alreadyOffThrone = false;
        }

        protected bool alreadyOffThrone;
        public override void reset ( ) {
            isRunningAway = false;
            activelyRunning = 0;
            alreadyOffThrone = false;
            activelyTurning = 0;
            base.reset ( );
        }

        public override bool statusThrone ( ) {
            return !isRunningAway;
        }
        public override void update ( float elapsedTime , bool freezeForDialog, BasePlayerCharacter [ ] players , BaseEnemy [ ] enemies ) {
            if ( !inUse ) {
                return;
            }
            if ( !isStatusEffected ( ) ) {
                int closestIndex = getClosestCharacter ( players );
                // With no player found, bearing stays at 500, which never passes the facing test
                // below.
                float bearing = switchTime;
                if ( closestIndex > -1 ) {
                    bearing = turn ( players [ closestIndex ].pos , false );
                }
                if ( !freezeForDialog && !isDying ( ) ) {
                    // Attacks when nearly facing the closest player (bearing under 0.025), within
                    // 750 units (562500 squared), and on a 1-in-60 roll, or unconditionally the
                    // first time. With no player the bearing test fails first, so players[-1] is
                    // never read.
                    if ( ( ( bearing < 0.025f ) && ( Vector2.DistanceSquared ( players [ closestIndex ].pos , pos ) < 562500f ) && ( localRnd.Next ( 60 ) == 0 ) ) ||
                        (!alreadyOffThrone) ) {
                        alreadyOffThrone = true;
                        attack ( );
                    }
                }
            }
            // The base update runs on every call, even while status effects or a dialog freeze
            // skip the attack logic.
            base.update ( elapsedTime , freezeForDialog , players , enemies );
        }

        public void runAway ( ) {
            isRunningAway = true;
        }

        public override void die ( bool playSound ) {
            base.die ( playSound );
        }
    }
}
