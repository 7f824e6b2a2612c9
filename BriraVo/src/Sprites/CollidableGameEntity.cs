#region File Description
//-----------------------------------------------------------------------------
// CollidableGameEntity.cs
//
// GameEntity abstraction that supports collidable GameEntities (no fit articleation!)
//-----------------------------------------------------------------------------
#endregion

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BriraVo.Levels;
using BriraVo.Sprites.ParticleEffects;
using BriraVo.Sprites.Items;
using BriraVo.Sprites.Weapons;
using BriraVo.Util;
using BriraVo.Sprites.Enemies;
using BriraVo.Collisions;
using BriraVo.Items;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites
{
    /// <summary>
    /// Abstracts out the commonalities of our PlayerCharacters and Enemies, the two major types of GameEntities.
    /// </summary>
    public abstract class CollidableGameEntity : GameEntity
    {
        /// <summary>
        /// Shared collision, status-effect and damage logic for moving circular game entities:
        /// players, enemies and item blobs. Each frame the owner calls update, which counts down
        /// the status timers, applies their health drain and speed overrides, updates the weapon,
        /// moves the entity through the base class and calls die once health reaches zero. Tile
        /// hits reach the entity through checkIntersectingTiles and handleTileCollision, entity
        /// contacts through isColliding and speedSwap, and weapon hits through
        /// isCollidingWithWeapon followed by takeDamage. Draw picks one look by priority: frozen,
        /// burning, inked, flickering while immune, then normal.
        /// </summary>
        public BaseWeapon weapon;
        public bool readyToCollide;
        /// <summary>
        /// Constructor value of readyToCollide, which reset restores.
        /// </summary>
        private bool initReadyToCollide; // for resets
        protected Vector2 weaponOffset;
        public int id;
        public bool isPlayableCharacter;
        /// <summary>
        /// Set through the constructor; when true, update casts this to ItemBlob and bounces it off
        /// the screen edges.
        /// </summary>
        private bool isItem; //while we could technically just instanceof test this for item
        //but we can't tell directly from an arena what its type is
        protected BasePlayerCharacter statusCause;
        public const int deathCounterValue = 180;
        public bool weaponBrandished;
        public Sprite frozenIce;

        public const int statusLength = 200;
        public const int speedUpLength = 300;
        public const float speedUpValue = 750;

        /// <summary>
        /// Collision circle radius used by every tile, entity, weapon and crack test in this class.
        /// </summary>
        public float radius;
        /// <summary>
        /// Counts down once per update. While above zero, takeDamage, freeze, burn and ink have no
        /// effect and Draw flickers the sprite.
        /// </summary>
        public int temporaryImmunity;
        protected int immuneFlicker;

        public Vector2 prevPos;

        public bool alreadyCollidingWithEntity;
        public Color statusColor;
        /// <summary>
        /// Indexed by getStatusIndex: 0 none, 1 frozen, 2 on fire, 3 inked.
        /// </summary>
        public static Color[] statusColors = new Color[]{Color.White, new Color(0,0,255), new Color(255, 184, 135), Color.Black};
        /// <summary>
        /// The four status fields are frame countdowns, decremented once per update. A value above
        /// zero means the effect is active.
        /// </summary>
        public int statusSpeedUp;
        public int statusFrozen;
        public int statusOnFire;
        public int statusInked;
        public float mass;

        /// <summary>
        /// Snapshot taken by freeze so that Draw can show the frozen pose and a chosen ice frame.
        /// </summary>
        protected int frozenFrame, frozenGroup, iceBergFrame;
        protected float frozenRotation;
        protected ParticleEffect fire;
        /// <summary>
        /// Stays true after statusOnFire runs out, so the flame particles keep updating until the
        /// effect reports they are finished.
        /// </summary>
        protected bool fireStillBurning;

        public float health;

        public bool isBaron;
        private bool currentTileCollision;
        /// <summary>
        /// Weapon-hit history shifted on each isCollidingWithWeapon call. takeDamage refuses damage
        /// when prevPrevHit is set.
        /// </summary>
        public bool currHit;
        public bool prevHit;
        public bool prevPrevHit;
        public float damageMultiplier;
        /// <summary>
        /// Above zero means the entity is dying. Subclasses set and count it down.
        /// </summary>
        public int isDyingCounter;

        /// <summary>
        /// inits the dude
        /// </summary>
        /// <param name="textureName">name of texture asset to use in contentmanager</param>
        public CollidableGameEntity(string textureName, float damageMultiplier, bool readyToCollide, bool isPlayableCharacter, bool isItem) : base(textureName)
        {
            this.damageMultiplier = damageMultiplier;

            weaponOffset = Vector2.Zero;

            this.isItem = isItem;
            this.isPlayableCharacter = isPlayableCharacter;

            isDyingCounter = 0;

            mass = 1;
            initReadyToCollide = readyToCollide;
            // An entity that starts with readyToCollide false ignores tile crossings until
            // checkIntersectingTiles finds it clear of every tile.
            this.readyToCollide = initReadyToCollide;

            prevPos = Vector2.Zero;

            // Shared ice overlay sprite. freeze picks one of its frames at random.
            frozenIce = ResourceManager.getInstance().getSprite("frozen");

            if (fire == null)
            {
                fire = new ParticleEffect("fx_flames", true, 256, Vector2.Zero, Vector2.Zero, 0.05f, new Vector2(-0.8f, -0.8f), new Vector2(0.8f, 0.8f), 50, 120);
            }

            alreadyCollidingWithEntity = false;
            health = 1;
            temporaryImmunity = 0;
            immuneFlicker = 0;
            statusFrozen = 0;
            statusOnFire = 0;
            statusInked = 0; 
            statusSpeedUp = 0;
        }

        public abstract void die(bool playSound);

        /// <summary>
        /// Extra status hook. A subclass override that returns true makes isStatusEffected report
        /// an effect.
        /// </summary>
        public virtual bool statusThrone()
        {
            return false;
        }
        public bool isStatusEffected()
        {
            return statusOnFire > 0 || statusFrozen > 0 || statusInked > 0 || statusThrone();
        }

        /// <summary>
        /// Priority when several timers run: frozen, then fire, then ink. The result indexes
        /// statusColors.
        /// </summary>
        public int getStatusIndex()
        {
            if (statusFrozen > 0)
            {
                return 1;
            }
            if (statusOnFire > 0)
            {
                return 2;
            }
            if (statusInked > 0)
            {
                return 3;
            }
            return 0; // default is nothing
        }

        /// <summary>
        /// Turns collision on only once the circle no longer overlaps any tile. This keeps an
        /// entity that spawns inside a tile from being pushed out by handleTileCollision. The call
        /// does nothing once collision is on.
        /// </summary>
        public void checkIntersectingTiles(List<Rectangle> tiles)
        {

            if (!readyToCollide)
            {
                readyToCollide = !isIntersectingAnything(tiles);
            }


        }

        /// <summary>
        /// Circle-rectangle test: clamps the centre into each rectangle to find its nearest point,
        /// then compares the squared distance with radius squared. Example: tile (0,0,10,10), pos
        /// (13,5), radius 4 gives nearest point (10,5) and 9 ≤ 16, so true. Returns false for an
        /// empty list.
        /// </summary>
        public bool isIntersectingAnything(List<Rectangle> tiles)
        {
            float right, left, top, bottom, x, y, dx, dy, radiusSquared;

            foreach (Rectangle tile in tiles)
            {
                left = tile.X;
                top = tile.Y;
                right = tile.X + tile.Width;
                bottom = tile.Y + tile.Height;
                x = (pos.X < left) ? left : ((pos.X > right) ? right : pos.X);
                y = (pos.Y < top) ? top : ((pos.Y > bottom) ? bottom : pos.Y);
                dx = x - pos.X;
                dy = y - pos.Y;
                radiusSquared = radius * radius;
                if (dx * dx + dy * dy <= radiusSquared)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Circles touch when the distance between centres is at most the sum of the radii.
        /// Example: radii 30 and 31 with centres 60 apart gives true.
        /// </summary>
        public bool isColliding(CollidableGameEntity other)
        {
            float sum = this.radius + other.radius;
            Vector2 diff = this.pos - other.pos;
            return diff.Length() <= sum;
        }

        /// <summary>
        /// Exchanges speed and heading between the two entities, vibrates the pads of any players
        /// involved, separates the pair and plays a bounce sound panned by this entity's place in
        /// the arena.
        /// </summary>
        public void speedSwap(CollidableGameEntity other, float elapsedTime)
        {
            if (isPlayableCharacter)
            {
                VibrationManager.getInstance().vibrate(((BasePlayerCharacter)this).playerIndex);
            }
            if (other.isPlayableCharacter)
            {
                VibrationManager.getInstance().vibrate(((BasePlayerCharacter)other).playerIndex);
            }
            float tempSpeed = this.speed;
            this.speed = other.speed;
            other.speed = tempSpeed;

            tempSpeed = this.speedDirection.X;
            this.speedDirection.X = other.speedDirection.X;
            other.speedDirection.X = tempSpeed;

            tempSpeed = this.speedDirection.Y;
            this.speedDirection.Y = other.speedDirection.Y;
            other.speedDirection.Y = tempSpeed;

            // Maps x from the arena's left edge to its right edge onto -1 to 1. Example: arena at
            // 0, width 1280, x 960 gives 2*960/1280-1 = 0.5. A NaN result becomes 0 and the value
            // is clamped.
            float panning = 2 * (this.pos.X - Track.getCurrentArena().arenaPosition) / Track.getArenaWidth() - 1.0f;
            if (float.IsNaN(panning)) { panning = 0; }
            if (panning < -1.0f) { panning = -1.0f; }
            if (panning > 1.0f) { panning = 1.0f; }
            moveApart(other, elapsedTime);
            SoundManager.getInstance().playSoundEffect("bounce_0", panning);
        }

        /// <summary>
        /// Steps both entities along their current velocities until they stop overlapping. The
        /// 100-step cap ends the loop even when both are stationary and still overlapping.
        /// </summary>
        private void moveApart(CollidableGameEntity other, float elapsedTime)
        {
            int count = 100;
            while (isColliding(other) && count > 0)
            {
                this.pos.X += (speedDirection.X * speed * elapsedTime);
                this.pos.Y += (speedDirection.Y * speed * elapsedTime);
                other.pos.X += (other.speedDirection.X * other.speed * elapsedTime);
                other.pos.Y += (other.speedDirection.Y * other.speed * elapsedTime);
                count--;
            }
        }

        /// <summary>
        /// applies damage to dude
        /// </summary>
        /// <returns>returns true if dude is now dead</returns>
        public virtual Boolean takeDamage(float damage)
        {
            // Damage is refused during immunity and when prevPrevHit records a weapon hit two
            // checks back.
            if (!isImmune() && !prevPrevHit)
            {
                // Example: health 1, damage 0.4, multiplier 1.545 leaves 1 - 0.618 = 0.382.
                health -= damage * damageMultiplier;
                temporaryImmunity = 24;
                // Returns true only when health drops below zero. A result of exactly 0 returns
                // false, but the health check in update still kills the entity.
                if (health < 0)
                {
                    health = 0;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// updates dude
        /// </summary>
        /// <param name="elapsedTime"></param>
        /// <param name="arenaPosition"></param>
        public override void update(float elapsedTime, float arenaPosition)
        {
            // Forwards to the three-argument overload with checkCollisions set to true.
            this.update(elapsedTime, true, arenaPosition);
        }

        public void setPrevPos()
        {
            prevPos = pos;
        }

        private int outOfBoundsCounter;

        /// <summary>
        /// updates dude's status effects, weapon and position
        /// </summary>
        /// <param name="elapsedTime"></param>
        /// <param name="checkCollisions"></param>
        /// <param name="arenaPosition"></param>
        public virtual void update(float elapsedTime, bool checkCollisions, float arenaPosition)
        {
            // if it is dying don't respawn
            // if it's not in use has been garbage collected recently.
            if (!isDying() && inUse && (float.IsNaN(pos.X) || float.IsNaN(pos.Y)))
            {
                // An entity whose position stays NaN is killed without sound on the 18th update in
                // a row. Any update with a valid position sets the count back to 0.
                if (outOfBoundsCounter > 16)
                {
                    this.die(false);
                }
                else
                {
                    outOfBoundsCounter++;
                }
            }
            else
            {
                outOfBoundsCounter = 0;
            }


            if (!isDying() && inUse && !isLeaping() && Track.getCurrentArena().hasGamePlayStarted())
            {

                // Runs only after gameplay has started and never while leaping, so entities placed
                // outside the arena before the start survive.
                killIfOutOfBounds(arenaPosition);

            }
            
            // Records the start-of-frame position before base.update moves the entity.
            setPrevPos();

            // A weapon swing lasts until the entity comes to a stop.
            if (weaponBrandished && speed <= 0)
            {
                weaponBrandished = false;
            }
            // Cleared each frame. handleTileCollision sets it, and isColliding(ItemCrack) reads
            // it, so the crack check only works after the tile collision of the same frame.
            currentTileCollision = false;


            //item immunity!
            if (temporaryImmunity > 0)
            {
                temporaryImmunity--;
                // Keeps the flicker counter that Draw increments from growing without bound.
                if (immuneFlicker > 1000000)
                {
                    immuneFlicker = 0;
                }
            }

            if (statusSpeedUp > 0)
            {
                // Speed is forced to 750 every frame for the 300-frame boost, which overrides any
                // slowdown.
                speed = CollidableGameEntity.speedUpValue;
                statusSpeedUp--;
                if (statusSpeedUp <= 0)
                {
                    statusSpeedUp = 0;
                }
            }

            if (statusFrozen > 0)
            {
                statusFrozen--;
                // Over the full 200 frames, freezing drains 0.2 health.
                health -= 0.001f;
            }

            if (statusOnFire > 0)
            {
                // Emits one flame particle per frame at the current position. Burning drains
                // 0.0012 per frame, 0.24 over 200 frames, and pins speed to 600.
                fire.emit(1, pos);
                statusOnFire--;
                health -= 0.0012f;
                speed = 600;
                if (statusOnFire <= 0 && statusOnFire < 0)
                {
                    statusOnFire = 0;
                }
            }

            if (fireStillBurning)
            {
                fireStillBurning = fire.update(elapsedTime);
            }

            if (statusInked > 0)
            {
                statusInked--;
            }

            // While any status is active the weapon is not updated and keeps its last state.
            if (weapon != null && !isStatusEffected())
            {
                weapon.update(pos, getRotation(), elapsedTime);
                weapon.brandished = weaponBrandished;
            }

            base.update(elapsedTime, arenaPosition);



            // Runs after base.update so the health drain of this frame counts. The isDying guard
            // makes die(true) and the kill credit happen once per death.
            if (health <= 0)
            {
                health = 0;

                if (!isDying())
                {
                    if (statusCause != null)
                    {
                        statusCause.incrementKillCount();
                        if (isBaron)
                        {
                            statusCause.setKilledTheBaron();
                        }
                    }


                    this.die(true);
                }
            }

            // Items that are done growing bounce off the visible screen. The horizontal edges are
            // measured from arenaPosition and the vertical ones from 0. Left and right are
            // exclusive, as are top and bottom, so at most one reflection per axis happens each
            // frame.
            if (this.isItem && !((ItemBlob)this).growing)
            {
                bool leftBound = pos.X - radius <= arenaPosition;
                bool rightBound = pos.X + radius >= arenaPosition + Main.screenWidth;
                bool topBound = pos.Y - radius < 0;
                bool bottomBound = pos.Y + radius > Main.screenHeight;
                if (leftBound || rightBound || topBound || bottomBound)
                {
                    if (leftBound)
                    {
                        speedDirection = Vector2.Reflect(speedDirection, Intersection.horizontal);
                    }
                    else if (rightBound)
                    {
                        speedDirection = Vector2.Reflect(speedDirection, -Intersection.horizontal);
                    }

                    if (topBound)
                    {
                        speedDirection = Vector2.Reflect(speedDirection, Intersection.vertical);
                    }
                    else if (bottomBound)
                    {
                        speedDirection = Vector2.Reflect(speedDirection, -Intersection.vertical);
                    }

                    faceForward();
                }
            }


        }


        /// <summary>
        /// Also called from update. Any NaN coordinate or a centre outside the arena rectangle
        /// kills the entity without sound.
        /// </summary>
        protected void killIfOutOfBounds(float arenaPosition)
        {
            if (float.IsNaN(pos.X) || float.IsNaN(pos.Y) || (pos.X < arenaPosition)
                || (pos.X > arenaPosition + Track.getArenaWidth()) || pos.Y < 0
                || pos.Y > Track.getArenaHeight())
            {
                this.die(false);
            }
        }

        public void handleTileCollision(Intersection crossing)
        {
            // Crossings are ignored until checkIntersectingTiles has enabled collision.
            if (crossing != null && readyToCollide)
            {
                setPrevPos();
                this.pos = crossing.newCoor;
                // The new heading points from the contact point to the corrected position, away
                // from the tile. A hit at the very end of the move leaves them the same point, so
                // the heading is then reflected off the surface's normal instead.
                if (crossing.newCoor == new Vector2(crossing.collisionX, crossing.collisionY))
                {
                    speedDirection = Vector2.Reflect(speedDirection, new Vector2(crossing.normalX, crossing.normalY));
                }
                else
                {
                    speedDirection = Vector2.Normalize(crossing.newCoor - new Vector2(crossing.collisionX, crossing.collisionY));
                }
                // Lets isColliding(ItemCrack) know that this entity hit a tile this frame.
                currentTileCollision = true;
                faceForward();
            }


        }



        /// <summary>
        /// checks whether the dude is temporarily immune
        /// </summary>
        /// <returns>true if you've recently been hit by a hammer</returns>
        public bool isImmune()
        {
            return temporaryImmunity > 0;
        }



        /// <summary>
        /// Statuses do not stack: freeze fails during immunity or while another status is active,
        /// and returns whether it took hold. It snapshots rotation and animation frame so Draw
        /// keeps showing that pose.
        /// </summary>
        public bool freeze()
        {
            if (!isImmune() && !isStatusEffected())
            {
                iceBergFrame = Distributions.getRandomGenerator().Next(frozenIce.columns * frozenIce.rows);
                frozenRotation = getRotation();
                frozenFrame = frameIndex;
                frozenGroup = groupIndex;
                statusFrozen = statusLength;
                SoundManager.getInstance().playSoundEffect("status_ice");
                return true;
            }
            return false;
        }

        /// <summary>
        /// The boost is not counted by isStatusEffected, so it combines with other statuses and is
        /// never blocked by immunity.
        /// </summary>
        public void speedUp()
        {
            speed = speedUpValue;
            statusSpeedUp = speedUpLength;
        }

        /// <summary>
        /// Same guards as freeze. Also starts the flame particle updates that run until the effect
        /// finishes.
        /// </summary>
        public bool burn()
        {
            if (!isImmune() && !isStatusEffected())
            {
                fireStillBurning = true;
                statusOnFire = statusLength;
                SoundManager.getInstance().playSoundEffect("status_fire");
                return true;
            }
            return false;
        }

        public void ink()
        {
            if (!isImmune() && !isStatusEffected())
            {
                statusInked = statusLength;
                SoundManager.getInstance().playSoundEffect("status_ink");
            }
        }

        public virtual bool isLeaping() { return false; }

        /// <summary>
        /// Restores collision readiness to its constructor value, clears every status and ends
        /// dying before the base reset.
        /// </summary>
        public override void reset()
        {
            outOfBoundsCounter = 0;
            alreadyCollidingWithEntity = false;
            readyToCollide = initReadyToCollide;
            clearStatusEffects();
            isDyingCounter = 0;

            base.reset();
            
        }

        public bool isDying()
        {
            return isDyingCounter > 0;
        }

        /// <summary>
        /// Shifts the hit history on every call, so the history counts calls, not frames. A hit
        /// needs a brandished weapon on a holder that has no status and is not dying, and no hit on
        /// the previous call. This keeps one swing from landing on consecutive checks.
        /// </summary>
        public bool isCollidingWithWeapon(CollidableGameEntity weaponHaver)
        {
            prevPrevHit = prevHit;
            prevHit = currHit;
            currHit = false;
            if (weaponHaver.weapon == null)
            {
                return false;
            }
            if (weaponHaver.weapon.brandished && !weaponHaver.isStatusEffected() && !weaponHaver.isDying() && !prevHit)
            {
                int length = weaponHaver.weapon.reach;
                // Reach covers both radii plus the weapon length. Example: 30 + 50 + 31 = 111
                // pixels.
                bool withinReach = (this.pos - weaponHaver.pos).Length() <= (this.radius + length + weaponHaver.radius);
                float angleFromHold = (float)Math.Atan2(this.pos.Y - weaponHaver.pos.Y, this.pos.X - weaponHaver.pos.X);
                if (angleFromHold < 0)
                {
                    // Moves atan2's range of -π to π into 0 to 2π.
                    angleFromHold = (float)(2.0 * Math.PI) + angleFromHold;
                }

                // Gives the shorter gap between the two angles when they are less than one turn
                // apart. The target must be within 0.5 radians of the holder's facing. Example:
                // 0.1 against 6.2 gives π - |6.1 - π| ≈ 0.18, a hit.
                bool withinArc = (float)Math.PI - Math.Abs(Math.Abs(angleFromHold - weaponHaver.getRotation()) - (float)Math.PI) < 0.5f;

                currHit = withinReach && withinArc;
            }
            
            return currHit;

        }

        /// <summary>
        /// The crack position is offset by arenaPosition before the distance is measured. Returns
        /// the current heading when the entity is within 120 pixels of the crack and hit a tile
        /// this frame, otherwise Vector2.Zero.
        /// </summary>
        public Vector2 isColliding(ItemCrack crack, float arenaPosition)
        {
            if (Vector2.Distance(new Vector2(crack.pos.X + arenaPosition, crack.pos.Y), this.pos) < 120.0f
                && currentTileCollision)
            {
                return new Vector2(speedDirection.X, speedDirection.Y);
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Returns the gap between this entity's rotation and the direction to point as a fraction
        /// of a full turn. With repel set, point is first mirrored through the entity's position,
        /// which gives the direction away from it.
        /// </summary>
        public float getRotationalMagnitude(Vector2 point, bool repel)
        {
            if (repel)
            {
                point = this.pos + (this.pos - point);
            }

            float dxZeroCorrection = 0;
            if (0 == point.X - this.pos.X)
            {
                dxZeroCorrection = 0.000001f;
            }

            // atan plus the quadrant corrections below turns the slope into a direction from 0 to
            // 2π. Example: point at (+1,+1) gives π/4+π+π-2π = π/4. A rotation of π/2 then yields
            // (π/2-π/4)/2π = 0.125.
            float angleFromPoint = (float)Math.Atan((point.Y - this.pos.Y) / (dxZeroCorrection + point.X - this.pos.X));
            if (point.X > this.pos.X)
            {
                angleFromPoint += (float)(Math.PI);
            }
            else if (point.Y > this.pos.Y)
            {
                angleFromPoint += (float)(2 * Math.PI);
            }

            angleFromPoint += (float)(Math.PI);


            if (angleFromPoint >= 2 * Math.PI)
            {
                angleFromPoint -= (float)(2 * Math.PI);
            }
            return (this.getRotation() - angleFromPoint) / (float)(2 * Math.PI);
        }

        /// <summary>
        /// draws this GameEntity
        /// </summary>
        /// <param name="batch"></param>
        public override void Draw(SpriteBatch batch, Camera cam)
        {
            // Only one status look is drawn, and none of them shows the weapon. Frozen draws the
            // snapshot frame with the ice overlay on top.
            if (statusFrozen > 0)
            {
                sprite.Draw(batch, pos - cam.getPos(), sprite.groups[frozenGroup].frames[frozenFrame],frozenRotation, scale);
                frozenIce.Draw(batch, pos - cam.getPos(), iceBergFrame, 0, 1);
                return;
            }
            if (statusOnFire > 0)
            {
                base.Draw(batch, cam, CollidableGameEntity.statusColors[getStatusIndex()]);
                fire.Draw(batch, cam);
                return;
            }

            if (statusInked > 0)
            {
                base.Draw(batch, cam, CollidableGameEntity.statusColors[getStatusIndex()]);
                return;
            }

            // While immune, the entity and weapon are drawn on one frame in three.
            if (temporaryImmunity > 0)
            {
                immuneFlicker++;
                if (immuneFlicker % 3 == 0)
                {
                    DrawEntityAndWeapon(batch, cam);
                }
                
            }
            else
            {
                DrawEntityAndWeapon(batch, cam);
            }
        }

        private void DrawEntityAndWeapon(SpriteBatch batch, Camera cam)
        {
            if (weapon != null && !isStatusEffected() && !isLeaping())
            {
                weapon.Draw(batch, cam, Color.White, weaponOffset);
            }
            base.Draw(batch, cam);
        }

        /// <summary>
        /// Zeroes immunity, the flicker counter and all four status timers, speed boost included.
        /// </summary>
        public void clearStatusEffects()
        {
            temporaryImmunity = 0;
            immuneFlicker = 0;
            statusFrozen = 0;
            statusOnFire = 0;
            statusInked = 0;

            statusSpeedUp = 0;
        }

        /// <summary>
        /// Ends a boost early and sets speed to 200.
        /// </summary>
        public void killSpeedUp()
        {
            statusSpeedUp = 0;
            speed = 200;
        }
    }
}
