using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites.Enemies
{
    /// <summary>
    /// The EnemyKnight class represents the most 
    /// basic monster and the most numerous 
    /// in the game.
    /// </summary>
    public class EnemyKnight : BaseEnemy
    {

        /// <summary>
        /// Constructor for the EnemyKnight
        /// </summary>
        public EnemyKnight()
            : base (BaseEnemy.KNIGHT, 0.025f)
        {
            mass = 2f;
            radius = 32f;
            attackSpeed = 350f;
            weaponOffset = new Vector2(-20, 0);
        }

        /// <summary>
        /// Updates the EnemyKnight's state and moves the enemy according to the
        /// physics engine. This overriden version of this method
        /// allows for rotation based on turning speed and attack frequency.
        /// </summary>
        /// <param name="elapsedTime">the elapsed game time</param>
        /// <param name="freezeForDialog">monster freeze condition regardless of alive/dead state</param>
        /// <param name="players">the current list of player characters in the game</param>
        /// <param name="enemies">the current list of enemies in the game</param>
        public override void update (float elapsedTime, bool freezeForDialog, BasePlayerCharacter [] players, BaseEnemy [] enemies)
        {
            if (!inUse)
                return;
            
            if (!isStatusEffected())
            {
                int closestPlayerIndex = getClosestCharacter(players);
                // 500 is a sentinel that fails the facing test below, so no attack happens when no
                // player is found.
                float turn = 500;
                if (closestPlayerIndex > -1) turn = this.turn(players [closestPlayerIndex].pos, true);
                // Attacks only when nearly facing the target and within 750 units (750 squared =
                // 562500).
                if (!freezeForDialog && !isDying() && turn < 0.025f && Vector2.DistanceSquared(players[closestPlayerIndex].pos, pos) < 562500f)
                {
                    // Gives roughly a 1 in 60 chance per update, so attacks stay irregular instead
                    // of firing every frame.
                    if (localRnd.Next(60) == 0)
                        attack();
                }
            }

            base.update (elapsedTime, freezeForDialog, players, enemies);
        }

        public override void die(bool playSound)
        {
            base.die(playSound);
        }
    }
}
