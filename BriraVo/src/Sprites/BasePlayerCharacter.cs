/*
 * Drives one player's character through joining, leaping into an arena, charging by holding the
 * left stick past half tilt, attacking on release, switching weapons and dying. update is the
 * per-frame entry: an unused character only waits for a join press, a leaping one follows the
 * vertical arc set up by leap, and otherwise stick input feeds charge, which attack turns into
 * speed. charge, zPos and the packed weapon slots are shared by these methods, and reset(true)
 * after a death keeps the player slot and stats but sets inUse false, so the player must press
 * again to return.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BriraVo.Util;
using BriraVo.Levels;
using BriraVo.Sprites.ParticleEffects;
using BriraVo.Sprites.Weapons;

namespace BriraVo.Sprites
{
    public class BasePlayerCharacter : CollidableGameEntity
    {
        public const int SPRING = 0;
        public const int PIERCE = 1;
        public const int APPEL = 2;
        public const int THUD = 3;
        public const int MAX_NUMBER_OF_WEAPONS = 6;
        /// <summary>
        /// Vertical acceleration for leaps in z units per second squared; the negative sign pulls
        /// zPos back to 0.
        /// </summary>
        public const float zAcc = -150;

        //stats
        public int continues;
        private bool baronKilled;
        protected int killCount;
        protected int deathCount;
        public bool drawChargeSparks;
        public ParticleEffect chargeSparks;

        public BaseWeapon[] weaponCollection;
        public int weaponIndex;
        public float charge;
        public bool isCharging;
        public Sprite deathFrame;
        public float zPos;
        public float zVel;
        public int characterIndex;
        public int playerIndex;
        /// <summary>
        /// playerIndex is -1 while no player owns the character; isAlive and the gamepad lookups in
        /// update depend on it.
        /// </summary>
        public static int DEFAULT_CONTINUES = 2;

        protected bool isWalking;
        protected float walkingSpeed = 100;

        public static string[] characterNames = { "Spring", "Pierce", "Appel", "Thud" };
        public static string[] characterNamesCaps = { "SPRING", "PIERCE", "APPEL", "THUD" };
        public static Color[] characterColors = new Color[] { new Color(150, 219, 83), new Color(254, 237, 50), new Color(229, 57, 20), new Color(153, 248, 255)};
        /// <summary>
        /// Indexed by characterIndex in the constructor, as are characterColors, so characterIndex
        /// must be 0 to 3.
        /// </summary>
        private static float[] damageMultipliers = { 1.75f, 1.76f, 1.73f, 1.79f };

        public bool isAlive() {
            return inUse && playerIndex > -1;
        }

        public void incrementKillCount() {
            killCount++;
        }

        public int getKillCount() {
            return killCount;
        }

        public int getDeathCount() {
            return deathCount;
        }

        public int getTotalCount() {
            // Kills minus deaths, so it can be negative: 2 kills and 5 deaths give -3.
            return getKillCount() - getDeathCount();
        }

        public int getPowerLevel() {
            // Thresholds are strict: charge 0.333 is level 0, 0.5 is level 1 and 0.7 is level 2.
            if(charge > 0.666) {
                return 2;
            } else if(charge > 0.333) {
                return 1;
            }
            return 0;
        }

        public float getPower() {
            // Launch speed falls with weapon weight; with a weight of 24, full charge gives 7200 /
            // 24 + 300 = 600 and no charge gives 300.
            return (charge * 7200 / weapon.getWeight()) + 300;
        }

        public BasePlayerCharacter(string textureName, int characterIndex) : base(textureName, damageMultipliers[characterIndex], true, true, false) {
            this.characterIndex = characterIndex;
            continues = DEFAULT_CONTINUES;
            baronKilled = false;
            drawChargeSparks = false;
            killCount = 0;
            deathCount = 0;
            playerIndex = -1;
            weaponCollection = new BaseWeapon[MAX_NUMBER_OF_WEAPONS];
            weaponIndex = 0;
            charge = 0;
            inUse = false;
            chargeSparks = new ParticleEffect("fx_charge", false, 50, Vector2.Zero, Vector2.Zero, 0.2f, new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f), 2, 10, 0.025f, characterColors[characterIndex]);
            health = 1;
            baseScale = 0.5f;
            deathFrame = ResourceManager.getInstance().getSprite("hero_death");
        }

        protected bool hasWeapon(int weaponIndex) {
            for(int i = 0; i < weaponCollection.Length; i++) {
                if(weaponCollection[i] != null && weaponCollection[i].groupIndex == weaponIndex) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the first empty slot, keeping carried weapons packed from index 0; returns false
        /// if the group is already carried before that slot or every slot is full.
        /// </summary>
        public bool addWeapon(int weaponIndex) {
            for(int i = 0; i < weaponCollection.Length; i++) {
                if(weaponCollection[i] == null) {
                    weaponCollection[i] = EntityManager.getWeapon(weaponIndex);
                    return true;
                } else if(weaponIndex == weaponCollection[i].groupIndex) {
                    return false;
                }
            }
            return false;
        }

        public void changeWeapon(bool forward) {
            int numWeapons = 0;
            // Determine how many weapons the character is actually carrying
            for(int i = 0; i < weaponCollection.Length; i++) {
                if(weaponCollection[i] == null) {
                    // Counting stops at the first empty slot, which relies on addWeapon and reset
                    // keeping weapons packed.
                    break;
                }
                numWeapons++;
            }
            // Switch to new weapon
            weapon.putAway();
            if(forward) {
                // Wraps both ways: with 3 weapons, forward from index 2 gives 0 and backward from
                // 0 gives 2. Slot 0 must hold a weapon, as PlayerSpring's constructor ensures.
                weaponIndex = (weaponIndex + 1) % numWeapons;
                weapon = weaponCollection[weaponIndex];
            } else {
                weaponIndex = weaponIndex > 0 ? weaponIndex - 1 : numWeapons - 1;
                weapon = weaponCollection[weaponIndex];
            }
            weaponBrandished = false;
            weapon.brandished = false;
        }

        public void leap(Vector2 leapTo) {
            leap(leapTo, 1.4f);
        }

        public void leap(Vector2 leapTo, float timeInAir) {
            leap(pos, leapTo, timeInAir);
        }

        public void attack() {
            // Group 1 is the group update uses while the character is moving.
            groupIndex = 1;
            speed = getPower();
            speedDirection.X = (float)Math.Cos(getRotation());
            speedDirection.Y = (float)Math.Sin(getRotation());

            // Determine panning for charge sound
            float soundPan = 2f * (pos.X - Track.getArenaOffset()) / Track.getArenaWidth() - 1f;
            // The pan maps the x position across the arena to -1..1: the left edge gives -1, the
            // middle 0, the right edge 1; NaN becomes centred and values past the edges are
            // clamped.
            if (float.IsNaN(soundPan)) {
                soundPan = 0;
            } else if (soundPan < -1) {
                soundPan = -1;
            } else if (soundPan > 1) {
                soundPan = 1;
            }

            // Volume is the charge above one half, so the sound plays only above 0.25 charge and
            // stays silent up to 0.5; charge 0.8 plays at 0.3.
            float volume = charge - 0.5f;
            if (volume < 0) {
                volume = 0;
            }

            if (charge > 0.25f) {
                SoundManager.getInstance().playSoundEffectWithVolume("draw_weapon", volume, soundPan);
            }
            // Consuming the charge also stops update from firing attack again on the next frame.
            charge = 0;
            weaponBrandished = true;
        }

        public void leap(Vector2 leapFrom, Vector2 leapTo, float timeInAir) {
            pos = leapFrom;
            float distance = Vector2.Distance(leapTo, pos);
            // Set so the arc lands after exactly timeInAir: with zAcc -150 and 1.4 s, zVel starts
            // at 105, peaks at 105² / 300 = 36.75 and is back at 0 after 2 * 105 / 150 = 1.4 s.
            zVel = -timeInAir * zAcc / 2;
            // Horizontal speed covers the whole distance in the same time, so the character lands
            // on leapTo.
            speed = distance / timeInAir;
            // Atan2 keeps the sign of the x difference, so a leap to the left heads left; a leap
            // to the same point gives angle 0 and speed 0.
            setRotation((float)Math.Atan2(leapTo.Y - pos.Y, leapTo.X - pos.X));
            speedDirection.X = (float)Math.Cos(getRotation());
            speedDirection.Y = (float)Math.Sin(getRotation());
            // A tiny positive height makes isLeaping true at once, so the next update runs the
            // airborne branch.
            zPos = 0.01f;
        }

        public override bool isLeaping() {
            return zPos > 0;
        }

        public void addCharge(float additionalCharge) {
            charge += additionalCharge;
            // Caps at 1; isCharging is set only below the cap and update clears it every frame, so
            // at full charge it stays false.
            if(charge > 1) {
                charge = 1;
            }
            else {
                isCharging = true;
            }

            // Determine panning for charge sound
            float soundPan = 2f * (pos.X - Track.getArenaOffset()) / Track.getArenaWidth() - 1f;
            if (float.IsNaN(soundPan)) {
                soundPan = 0;
            } else if (soundPan < -1) {
                soundPan = -1;
            } else if (soundPan > 1) {
                soundPan = 1;
            }

            SoundManager.getInstance().playChargeSound(charge, soundPan);
            // Vibration setting 2 shakes with the full charge; setting 1 only past half charge,
            // e.g. charge 0.8 gives 0.3; each pulse fades over 0.1 s.
            if(Main.saveData.vibration[playerIndex] == 2) {
                VibrationManager.getInstance().vibrate(playerIndex, charge, 0.1f);
            } else if(Main.saveData.vibration[playerIndex] == 1 && charge > 0.5f) {
                VibrationManager.getInstance().vibrate(playerIndex, charge - 0.5f, 0.1f);
            }
        }

        public void enterArena() {
            // A NaN or out-of-arena position is moved 256 left of the arena position, with y
            // spread by playerIndex: index 0 sits one full sprite height (2 × 0.5 scale) before
            // the middle, index 2 on it.
            if(float.IsNaN(pos.X) || float.IsNaN(pos.Y) || pos.X > Track.getCurrentArena().arenaPosition ||
                pos.X < Track.getCurrentArena().arenaPosition - Track.getArenaWidth() ||
                pos.Y < 0 || pos.Y > Track.getArenaHeight()) {
                pos.X = Track.getCurrentArena().arenaPosition - 256;
                pos.Y = Track.getArenaHeight() / 2 + (playerIndex - 2) * sprite.height * baseScale;
            }
            enterArena(Track.getCurrentArena());
        }

        public void enterArena(Arena a) {
            // The entrance depends on characterIndex and is reached with the default 1.4 s leap.
            leap(a.getEntrance(characterIndex));
        }

        protected bool isBraking() {
            return brakeFrictionModifier > 1.0f;
        }

        public void update(float elapsedTime, bool freezeForDialog, GameInput input, BasePlayerCharacter[] players, float arenaPosition) {
            // playerIndex must already hold a valid pad index, since even the join branch below
            // reads the pad.
            GamePadState currentState = input.currentGamePads[playerIndex];
            GamePadState previousState = input.previousGamePads[playerIndex];
            isCharging = false;
            isWalking = false;

            if(!inUse) {
                // Edge-triggered: the button must be down now and up last frame, so holding it
                // joins once; the method returns either way, so a joining player does nothing else
                // that frame.
                if((currentState.IsButtonDown(MenuSystem.BaseMenu.MENU_SELECT) && !previousState.IsButtonDown(MenuSystem.BaseMenu.MENU_SELECT))
                    || (currentState.IsButtonDown(Buttons.Start) && !previousState.IsButtonDown(Buttons.Start))) {
                    inUse = true;
                    enterArena();
                }
                return;
            }

            if(isLeaping()) {
                // Step of the arc; scale grows with height, from 0.5 on the ground to about 1.32
                // at the 36.75 peak of a 1.4 s leap.
                zVel += zAcc * elapsedTime;
                zPos += zVel * elapsedTime;

                scale = (zPos / 45) + 0.5f;

                pos += speedDirection * speed * elapsedTime;

                // On landing, speed drops to an eighth, the landing spot becomes the previous
                // position and the pad pulses with the vibration setting as strength and a quarter
                // of it in seconds.
                if(zPos < 0) {
                    zPos = 0;
                    scale = 0.5f;
                    speed /= 8;
                    setPrevPos();
                    VibrationManager.getInstance().vibrate(playerIndex, Main.saveData.vibration[playerIndex]*1f, Main.saveData.vibration[playerIndex]*0.25f);
                }
                return;
            }

            Vector2 directionAndSpeed = currentState.ThumbSticks.Left;
            //Animate
            if(Vector2.Zero.Equals(getVel())) {
                // Only groups 0 and 1 are swapped, so any other animation group is left alone.
                if(groupIndex == 1) {
                    groupIndex = 0;
                }
            } else {
                if(groupIndex == 0) {
                    groupIndex = 1;
                }
            }

            if(!freezeForDialog)
                if(!isLeaping() && !isStatusEffected() && !isDying()) {
                    if(directionAndSpeed.Length() > 0.5f) {
                        if(!isBraking()) {
                            if(zPos == 0) {
                                // Charge grows per frame, not per second, and slower at each
                                // level: at full tilt 1/75, 1/150 then 1/225, so full charge takes
                                // about 25 + 50 + 75 = 150 frames. Speed left from an attack also
                                // drops by 8 per frame meanwhile.
                                addCharge(directionAndSpeed.Length() / ((1 + getPowerLevel()) * 75));
                                if(speed > 0) {
                                    speed -= 8;
                                    if(speed < 0) {
                                        speed = 0;
                                    }
                                }
                            }
                        }
                        // Adding π faces the character away from the stick, so with a positive
                        // control direction pushing right aims left; Y is negated for screen
                        // coordinates, and a negative control direction would turn the aim by half
                        // a turn.
                        setRotation((float)Math.Atan2(-directionAndSpeed.Y * Main.saveData.getPlayerControlDirection(playerIndex), directionAndSpeed.X * Main.saveData.getPlayerControlDirection(playerIndex)) + (float)Math.PI);
                    }
                    //If key is released attack in direction moving
                    if(directionAndSpeed.Length() <= 0.5f && charge > 0) {
                        if(isBraking()) {
                            charge = 0;
                        } else {
                            attack();
                        }
                    }
                }

            if(!freezeForDialog)
                if(!isCharging && !isDying()) {
                    if(currentState.IsButtonDown(Buttons.RightShoulder) && !previousState.IsButtonDown(Buttons.RightShoulder)) {
                        changeWeapon(true);
                    }
                    else if(currentState.IsButtonDown(Buttons.LeftShoulder) && !previousState.IsButtonDown(Buttons.LeftShoulder)) {
                        changeWeapon(false);
                    }
                }

            if(isDying()) {
                isDyingCounter--;
                // reset(true) keeps the player's slot and stats but sets inUse false, so the
                // character waits for another join press.
                if(isDyingCounter <= 0) {
                    reset(true);
                }
            }

            if(charge > 0.25f) {
                // Spark count scales with charge: 0.8 emits 4 per frame. Sparks keep updating
                // after charging stops until the effect reports it has finished.
                chargeSparks.emit((int)(charge * 5), pos);
                drawChargeSparks = true;
            }
            if(drawChargeSparks) {
                drawChargeSparks = chargeSparks.update(elapsedTime);
            }
            base.update(elapsedTime, true, arenaPosition);
        }
            
        public override void Draw(SpriteBatch batch, Camera cam) {
            if(!inUse) {
                return;
            }
            // Sparks are drawn first so the character appears over them.
            if(drawChargeSparks) {
                chargeSparks.Draw(batch, cam);
            }

            if(isDying()) {
                // characterIndex picks the frame, so one death sprite serves all four characters.
                deathFrame.Draw(batch, pos - cam.getPos(), characterIndex, getRotation(), scale);
            } else {
                base.Draw(batch, cam);
            }
        }

        public bool isCollidingWithItem(Items.ItemBlob item) {
            if(!item.inUse || item.collected)
            {
                return false;
            }
            // Circle overlap test; circles that exactly touch do not count.
            return item.radius + radius > (item.pos - pos).Length();
        }

        public override void die(bool playSound) {
            // Repeat calls during the countdown are ignored, so deathCount rises once per death.
            if(isDying()) {
                return;
            }

            if(playSound) {
                SoundManager.getInstance().playSoundEffect("death_hero");
            }
            deathCount++;
            isDyingCounter = deathCounterValue;
        }

        public void reset() {
            reset(false);
        }

        public void reset(bool stillPlaying) {
            // A full reset also frees the player slot and clears stats and continues; reset(true)
            // after a death skips this.
            if(!stillPlaying) {
                playerIndex = -1;
                killCount = 0;
                deathCount = 0;
                baronKilled = false;
                continues = DEFAULT_CONTINUES;
            }
            drawChargeSparks = false;
            inUse = false;
            health = 1;
            zVel = 0;
            isWalking = false;
            frameIndex = 0;
            groupIndex = 0;
            weaponIndex = 0;
            // Starts at 1 so slot 0, the starting weapon, survives and the collection stays packed
            // for addWeapon and changeWeapon.
            for(int i = 1; i < weaponCollection.Length; i++) {
                if(weaponCollection[i] != null) {
                    weaponCollection[i].reset();
                    weaponCollection[i] = null;
                }
            }
            weapon = weaponCollection[weaponIndex];
            zPos = 0;
            resetCharge();
            base.reset();
        }

        public void addHealth(float health) {
            this.health += health;
            if(this.health > 1f) {
                this.health = 1;
            }
        }

        public void resetCharge() {
            charge = 0;
            isCharging = false;
        }

        public void setKilledTheBaron() {
            baronKilled = true;
        }

        public bool killedTheBaron() {
            return baronKilled;
        }

    }
}
