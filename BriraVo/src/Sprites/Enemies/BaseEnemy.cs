#region File Description
//-----------------------------------------------------------------------------
// BaseEnemy.cs
//
// Abstract base class for the different types of BaseEnemy
//-----------------------------------------------------------------------------
#endregion

using System;
using BriraVo.Sprites.ParticleEffects;
using BriraVo.Sprites.Weapons;
using Microsoft.Xna.Framework;
using BriraVo.Levels;
using BriraVo.Sprites.Items;
using BriraVo.Util;
using BriraVo.HUD;
using Microsoft.Xna.Framework.Graphics;


namespace BriraVo.Sprites.Enemies
{
    /// <summary>
    /// BaseEnemy is the foe which appears regularly to attack our player.
    /// BaseEnemy represents all the fellows the player will lock horns with in the arena's bloodbath.
    /// </summary>

    public abstract class BaseEnemy : CollidableGameEntity
    {
        /// <summary>
        /// Enemy behaviour built on CollidableGameEntity. enemyType indexes parallel tables for
        /// texture, colour and damage multiplier, and the Baron starts without tile collision. The
        /// subclasses pick the nearest live player, turn toward it or away, and at random launch an
        /// attack. They then call BaseEnemy.update, which counts down the hit display and the death
        /// animation before running the shared update with the stored arena position. die starts a
        /// 28-frame smoke animation, and reset runs when it ends.
        /// </summary>
        public const int CRONY = 0;
        public const int KNIGHT = 1;
        public const int DOCTOR = 2;
        public const int BARON = 3;

        /// <summary>
        /// Parallel arrays indexed by enemyType. A type outside 0 to 3 throws in the constructor.
        /// </summary>
        public static Color[] enemyColors = new Color[] { new Color(252, 234, 174), new Color(234, 238, 241), new Color(204, 182, 227), new Color(255, 117, 157) };
        private static string[] enemyTextures = new string[] { "enemy_crony", "enemy_knight", "enemy_doctor" , "enemy_baron"};
        private static float[] damageMultipliers = new float[] {1.545f, 1.49f, 1.512f, 1.75f};
        /// <summary>
        /// Frames the health pie stays visible after each takeDamage call.
        /// </summary>
        public static int fullJustHit = 100;

        protected ParticleEffect deathSmoke;
        protected bool deathSmokeActive;


        private int justHit;
        public float charge;
        protected HealthPieChart healthPie;

        protected System.Random localRnd = Distributions.getRandomGenerator();

        protected int holdTimer;

        protected float closeEnoughAngle;
        protected float attackSpeed;

        public int enemyType;

        /// <summary>
        /// Arena position passed to the shared update, which bounds-checks against it. Set by the
        /// owner through setArenaPos.
        /// </summary>
        private int arenaPos;
        public void setArenaPos(int arenaPos)
        {
            this.arenaPos = arenaPos;
        }

        protected float maxCharge = 10.0f;
        protected float chargeRate = 0.25f;
        protected float DEFAULT_ATTACK_SPEED = 500;

        /// <summary>
        /// sets up enemy...
        /// </summary>
        /// <param name="textureName"></param>
        public BaseEnemy(int enemyType, float closeEnoughAngle) : base(enemyTextures[enemyType], BaseEnemy.damageMultipliers[enemyType], enemyType != BARON, false, false)
        {

            justHit = 0;

            this.enemyType = enemyType;
            healthPie = new HealthPieChart(enemyColors[enemyType]);



            // mass is 1 from the base constructor, so this is 500. The subclasses overwrite it.
            attackSpeed = DEFAULT_ATTACK_SPEED / mass;
            this.closeEnoughAngle = closeEnoughAngle;
            baseScale = 0.5f;
            scale = baseScale;
            charge = 0;

            holdTimer = 0;
            deathSmoke = new ParticleEffect("fx_death_smoke", false, 20, Vector2.Zero, Vector2.Zero, 0.05f, new Vector2(-1f, -1f), new Vector2(1f, 1f), 40, 80, 0.05f, enemyColors[enemyType]);
            deathSmokeActive = false;
        }

        /// <summary>
        /// At the default rate of 0.25, 40 calls fill the charge to its cap of 10.
        /// </summary>
        public void addCharge()
        {
            addCharge(chargeRate);
        }

        public void addCharge(float charge)
        {
            this.charge += charge;
            if (this.charge > maxCharge)
            {
                this.charge = maxCharge;
            }
        }

        /// <summary>
        /// tells the enemy to turn to the desired point.
        /// </summary>
        /// <param name="point">point to aim for</param>
        /// <returns>the remaining rotational difference, or 500 if the enemy is moving too fast to turn</returns>
        public float turn(Vector2 point, bool toward)
        {
            // The 500 sentinel is returned while moving faster than 24. The callers' alignment
            // thresholds reject it, so no attack starts mid-move.
            float angleDiff = 500;
            if (speed <= 24)
            {
                // Passing !toward as repel makes the enemy turn away from the point when toward is
                // false.
                angleDiff = getRotationalMagnitude(point, !toward);
                if (Math.Abs(angleDiff) > closeEnoughAngle)
                {
                    // Each call rotates by a fifth of the remaining gap, so the facing closes in
                    // on the target over several frames.
                    addRotation(-angleDiff / 5);
                }
            }

            return angleDiff;
        }


        public void aim(Vector2 point)
        {
            if (speed == 0)
            {
                Vector2 diff = point - this.pos;
                // atan alone covers only -π/2 to π/2, so π is added for targets to the left.
                // Example: diff (-3,0) gives 0+π = π. A zero dx is replaced by 0.00001 to avoid
                // dividing by zero.
                float rot = (float)Math.Atan(diff.Y / (diff.X == 0 ? 0.00001 : diff.X));
                this.setRotation(rot);
                if (diff.X < 0)
                {
                    this.addRotation((float)Math.PI);
                }

            }
        }

        /// <summary>
        /// Launches along the current facing. The swing lasts until the shared update sees speed
        /// fall to 0.
        /// </summary>
        public void attack()
        {
            this.speed = attackSpeed;
            this.speedDirection.X = (float)Math.Cos(this.getRotation());
            this.speedDirection.Y = (float)Math.Sin(this.getRotation());
            this.weaponBrandished = true;
        }

        /// <summary>
        /// Compares squared distances and skips players that are not in use or are dying. Returns
        /// -1 when none are left.
        /// </summary>
        protected int getClosestCharacter(BasePlayerCharacter[] players)
        {
            int minIndex = -1;

            float minDist = float.MaxValue;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].inUse && !players[i].isDying())
                {
                    float distSquared = Vector2.DistanceSquared(players[i].pos, this.pos);
                    if (minIndex == -1 || distSquared < minDist)
                    {
                        minDist = distSquared;
                        minIndex = i;
                    }
                }
            }
            return minIndex;
        }

        public virtual void update(float elapsedTime, bool freezeForDialog, BasePlayerCharacter[] players, BaseEnemy[] enemies)
        {
            if (!inUse)
            {
                return;
            }

            if (justHit > 0)
            {
                justHit--;
            }

            // do some attack movements
            if (!isDying())
            {
                // Animation group 1 while moving, 0 while still. It changes only on a switch, so
                // the animation does not restart every frame.
                int newGroupIndex = speed > 0 ? 1 : 0;
                if (groupIndex != newGroupIndex)
                {
                    setAnimationGroup(newGroupIndex);
                }
            }

            if (isDying())
            {
                isDyingCounter--;

                if (isDyingCounter <= 0)
                {
                    // When the death countdown ends, the enemy's state is reset and its weapon is
                    // lowered.
                    this.reset();
                    if (this.weapon != null)
                    {
                        this.weapon.brandished = false;
                        weaponBrandished = false;
                    }
                }
            }

            if (deathSmokeActive)
            {
                deathSmokeActive = deathSmoke.update(elapsedTime);
            }

            // Calls the three-argument overload of the shared update.
            this.update(elapsedTime, true, (float)this.arenaPos);
        }

        public override bool takeDamage(float damage)
        {
            // The Baron takes damage only while running away. Otherwise the hit is ignored and no
            // health pie is shown.
            if (enemyType == BARON)
            {
                if (((EnemyBaron)this).isRunningAway)
                {
                    bool rtn = base.takeDamage(damage);
                    // justHit is set even when the base call refused the damage, so the pie still
                    // shows.
                    justHit = fullJustHit;


                    return rtn;
                }
                return false;
            }
            bool retVal = base.takeDamage(damage);
            justHit = fullJustHit;
            return retVal;
        }

        public override void Draw(SpriteBatch batch, Camera cam)
        {
            if (!inUse)
            {
                return;
            }
            // A dying enemy shows only its smoke.
            if (this.isDying())
            {
                this.deathSmoke.Draw(batch, cam);
            }
            else
            {
                base.Draw(batch, cam);
                if (this.justHit > 0)
                {
                    healthPie.Draw(batch, this.pos - cam.getPos(), this.health, justHit);
                }

            }

        }

        public override void die(bool playSound)
        {
            // Repeated calls while dying do nothing, so the sound and the smoke start once.
            if (isDying())
            {
                return;
            }
            if (playSound)
            {
                SoundManager.getInstance().playSoundEffect("death_enemy");
            }
            if (this.weapon != null)
            {
                this.weapon.brandished = false;
            }
            isDyingCounter = 28;
            deathSmoke.emit(20, pos);
            deathSmokeActive = true;
        }

        public override void reset()
        {
            justHit = 0;
            // Like the constructor, the Baron comes back without tile collision until it is clear
            // of tiles.
            readyToCollide =  enemyType != BARON;
            health = 1;
            holdTimer = 0;
            deathSmokeActive = false;
            if (weapon != null)
                weapon.reset();
            charge = 0;
            holdTimer = 0;
            speed = 0;
            // Clearing the cause means a later death gives no stale kill credit.
            statusCause = null;
            if (this.deathSmoke != null)
            {
                deathSmoke.kill();
            }

            base.reset();
        }

        /// <summary>
        /// The player set here gets the kill credit in the shared update, including the Baron flag.
        /// </summary>
        public void setStatusEffectCause(BasePlayerCharacter statusCause)
        {
            this.statusCause = statusCause;
        }

    }

    /// <summary>
    /// Keeps aiming at the nearest player with a tight tolerance and, when aligned, within reach
    /// and on a 1-in-60 roll per frame, charges.
    /// </summary>
    public class EnemyDoctor : BaseEnemy
    {
        public EnemyDoctor() : base(BaseEnemy.DOCTOR, 0.0025f)
        {
            radius = 29;

            attackSpeed = 600;
            baseScale = 0.75f;
            // Shift passed to the weapon when it is drawn.
            this.weaponOffset = new Vector2(-40, 0);
        }

        public override void update(float elapsedTime, bool freezeForDialog, BasePlayerCharacter[] players, BaseEnemy[] enemies)
        {
            if (!inUse)
            {
                return;
            }
            if (!isStatusEffected())
            {
                int closest = getClosestCharacter(players);
                float diff = 500;
                if (closest > -1)
                {
                    diff = turn(players[closest].pos, true);
                }
                // When no player is available, diff stays 500, which fails the angle test and so
                // never indexes players with -1. 562500 is 750 squared, so the reach is 750
                // pixels.
                if (!freezeForDialog && !isDying() && Math.Abs(diff) < 0.025
                    && Vector2.DistanceSquared(players[closest].pos, pos) < 562500f && localRnd.Next(60) == 0)
                {
                    attack();
                }
            }

            base.update(elapsedTime, freezeForDialog, players, enemies);
        } // update


        public override void die(bool playSound)
        {
            base.die(playSound);
        }
    }

    /// <summary>
    /// Turns toward the nearest player while above half health and away from it otherwise, with a
    /// looser aim, a 650-pixel reach and a 1-in-120 attack roll per frame.
    /// </summary>
    public class EnemyCrony : BaseEnemy
    {
        public EnemyCrony() : base(BaseEnemy.CRONY, 0.05f)
        {
            radius = 31;
            attackSpeed = 500;
        }

        public override void update(float elapsedTime, bool freezeForDialog, BasePlayerCharacter[] players, BaseEnemy[] enemies)
        {
            if (!inUse)
            {
                return;
            }
            if (!isStatusEffected())
            {
                int closest = getClosestCharacter(players);
                float diff = 500;
                if (closest > -1)
                {
                    // At or below half health the crony turns away. Since the same diff gates the
                    // attack, it can still attack while facing away.
                    diff = turn(players[closest].pos, health > 0.5);
                }
                // 422500 is 650 squared. The 500 sentinel again stops any attack when there is no
                // target.
                if (!freezeForDialog && !isDying() && Math.Abs(diff) < 0.075
                    && Vector2.DistanceSquared(players[closest].pos, pos) < 422500f && localRnd.Next(120) == 0)
                {
                    attack();
                }
            }

            base.update(elapsedTime, freezeForDialog, players, enemies);
        } // update

        public override void die(bool playSound)
        {
            base.die(playSound);
        }
    }
}
