#region File Description
//-----------------------------------------------------------------------------
// ItemBlob.cs
//
// ItemBlob objects which users descend upon.
//-----------------------------------------------------------------------------
#endregion

using System;
using BriraVo.Sprites.Weapons;
using BriraVo.Sprites.ParticleEffects;
using BriraVo.HUD;
using BriraVo.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Levels;
using BriraVo.Collisions;
namespace BriraVo.Sprites.Items
{
    /// <summary>
    /// ItemBlob is the reward for defeating a wave of enemies.
    /// </summary>
    public class ItemBlob : CollidableGameEntity
    {
        /// <summary>
        /// Pickup blobs that drift and bounce around the screen. itemType indexes BASE_COLOR and
        /// the icon frame. Types 0 and 1 are not weapons, and weapon types map to weapon indexes by
        /// subtracting NON_WEAPON_ITEM_COUNT. A blob grows in while growing is set, with collision
        /// checks off, then pulses in size. pickUp switches it to a splatter burst, and inUse is
        /// cleared once those particles finish. The base constructor is given a damage multiplier
        /// of 0, so takeDamage never changes its health.
        /// </summary>
        public const int HEALTH = 0;
        public const int SPEED = 1;
        public const int NON_WEAPON_ITEM_COUNT = 2;

        public const int SWORD = 2;
        public const int HALBERD = 3;
        public const int EPEE = 4;
        public const int LANCE = 5;
        public const int DAGGER = 6;
        public const int SPEAR = 7;
        public const int PITCH_FORK = 8;
        public const int TRIDENT = 9;
        public const int CARROT = 10;
        public const int UNICORN = 11;
        public const int ICE_SWORD = 12;
        public const int ICE_DAGGER = 13;
        public const int FLAME_SWORD = 14;
        public const int SQUID = 15;
        private static int itemAlpha = 128;
        private static Color normalWeaponColor = new Color(130, 170, 255, itemAlpha);
        private static Color specialWeaponColor = new Color(170, 120, 255, itemAlpha);
        /// <summary>
        /// 16 entries, indexed 0 to 15 by itemType: red for health, green for speed, then blue for
        /// common weapons and purple for the trident, unicorn and every type after it.
        /// </summary>
        public static Color[] BASE_COLOR = new Color[] { new Color(255, 0, 0, itemAlpha), new Color(0, 128, 0, itemAlpha) 
            , normalWeaponColor, normalWeaponColor, normalWeaponColor, normalWeaponColor, normalWeaponColor, normalWeaponColor, normalWeaponColor, specialWeaponColor,
             normalWeaponColor, specialWeaponColor, specialWeaponColor, specialWeaponColor, specialWeaponColor, specialWeaponColor};

       

        /// <summary>
        /// Running clock that drives the size pulse once growth has finished.
        /// </summary>
        public float time;
        public bool active;
        public bool collected;
        public float spriteRotation;
        public Sprite icons;
        public bool growing;
        public int itemType;
        public ParticleEffect splatter;

        public int arenaPos;


        public ItemBlob(int itemType, int arenaPos) : base("item_base", 0.0f, false, false, true)
        {
            radius = 35;
            this.itemType = itemType;
            this.arenaPos = arenaPos;
            icons = ResourceManager.getInstance().getSprite("item_icons");
            collected = false;
            splatter = new ParticleEffect("fx_item_splatter", false, 50, Vector2.Zero, Vector2.Zero, 0f, new Vector2(-5f, -5f), new Vector2(5f, 5f), 5, 16, 0, BASE_COLOR[itemType]);
            icons.localFrameIndex = itemType;
            baseScale = 0.98f;
            spriteRotation = (float)Distributions.getRandomGenerator().NextDouble();
            scale = baseScale;
            // Replaces the radius of 35 set above with half the sprite width.
            radius = sprite.width / 2;
            speed = 48;
            speedDirection.X = -1;
            speedDirection.Y = 1;

            // With no friction the blob keeps drifting, and the shared update bounces it off the
            // screen edges.
            friction = 0;
        }

        public bool isWeaponType()
        {
            return this.itemType >= NON_WEAPON_ITEM_COUNT;
        }

        public bool isCommonWeapon()
        {
            return this.itemType == DAGGER || this.itemType == SPEAR || this.itemType == PITCH_FORK || this.itemType == CARROT;
        }

        public override void update(float elapsedTime, float arenaPosition)
        {
            if (inUse)
            {
                if (collected)
                {
                    // Stays in use until the splatter particles are finished, then frees the blob.
                    if (!splatter.update(elapsedTime))
                    {
                        //time to respawn
                        inUse = false;
                    }
                }
                else
                {
                    if (growing)
                    {
                        // Growth slows in thirds. With baseScale 0.98: +0.02 per frame below about
                        // 0.327, +0.01 below about 0.653, then +0.005 until it clamps at 0.98.
                        if (scale < baseScale / 3)
                        {
                            scale += 0.02f;
                        }
                        else if (scale < 2 * baseScale / 3)
                        {
                            scale += 0.01f;
                        }
                        else
                        {
                            scale += 0.005f;
                        }

                        if (scale >= baseScale)
                        {
                            scale = baseScale;
                            growing = false;
                        }
                    }
                    else
                    {
                        time += elapsedTime;
                        // Pulses between baseScale ± 3*(1-baseScale), which is 0.92 to 1.04 for
                        // 0.98.
                        scale = baseScale + (float)Math.Sin(time) * 3 * (1 - baseScale);
                    }
                    
                    spriteRotation += 0.01f;
                    // Keeps the spin angle between 0 and 2π.
                    while(spriteRotation > 2*Math.PI)
                    {
                        spriteRotation -= (float)(2*Math.PI);
                    }
                    while (spriteRotation < 0)
                    {
                        spriteRotation += (float)(2 * Math.PI);
                    }
                    // checkCollisions is false while the blob is growing.
                    base.update(elapsedTime, !growing, arenaPosition); // do not detect collidions while growing 
                }
            }
        }

        public override void reset()
        {
            // A reset blob must clear every tile again through checkIntersectingTiles before it
            // collides.
            readyToCollide = false;
            time = 0;
            collected = false;
            scale = baseScale;
            active = false;
            spriteRotation = 0;

            base.reset();
        }

        public override void Draw(SpriteBatch batch, Camera cam)
        {
            if (inUse)
            {
                if (collected)
                {
                    splatter.Draw(batch, cam);
                }
                else
                {
                    // Three layers: the spinning base tinted by type, the unrotated type icon,
                    // then frame 1 of the base sprite as a scanline overlay.
                    sprite.Draw(batch, pos - cam.getPos(), 0, spriteRotation, scale, BASE_COLOR[itemType]); // base
                    icons.Draw(batch, pos - cam.getPos(), itemType, 0, scale, Color.White); // type icon
                    sprite.Draw(batch, pos - cam.getPos(), 1, 0, scale, Color.White); // Retro Scanline overlay.
                }
            }
        }

        /// <summary>
        /// Out-of-bounds and health deaths only reset the blob. They do not remove it.
        /// </summary>
        public override void die(bool playSound)
        {
            reset();
        }

        public int getWeaponType()
        {
            // Example: SWORD (2) gives weapon index 0.
            return itemType - NON_WEAPON_ITEM_COUNT;
        }

        public void pickUp()
        {
            // A pickup is ignored while the blob is still growing in.
            if (!growing)
            {
                SoundManager.getInstance().playSoundEffect("item_pop");
                splatter.emit(50, pos);
                collected = true;
            }
        }





    }

}
