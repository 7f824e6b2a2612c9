/*
 * All weapons share one "weapons" sprite sheet, and each weapon's constant is both its animation
 * group and its index into the power, reach and weight tables. A weapon follows its holder through
 * update, which copies position and rotation. While the weapon is brandished with a particle
 * effect attached, update also emits particles along the blade. A weapon is drawn only while
 * brandished, regardless of inUse.
 */
using System;
using BriraVo.Sprites.ParticleEffects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites.Weapons
{
    public class BaseWeapon : GameEntity
    {
        public const int SWORD = 0;
        public const int HALBERD = 1;
        public const int EPEE = 2;
        public const int LANCE = 3;
        public const int DAGGER = 4;
        public const int SPEAR = 5;
        public const int PITCH_FORK = 6;
        public const int TRIDENT = 7;
        public const int CARROT = 8;
        public const int UNICORN = 9;
        public const int ICE_SWORD = 10;
        public const int ICE_DAGGER = 11;
        public const int FLAME_SWORD = 12;
        public const int SQUID = 13;

        /// <summary>
        /// Each table has 14 entries, one per constant from SWORD (0) to SQUID (13), in the same
        /// order.
        /// </summary>
        public static int[] weaponPower = { 25, 24, 23, 26, 11, 14, 13, 32, 10, 39, 30, 12, 26, 8 };
        public static int[] weaponReaches = { 228, 225, 210, 230, 107, 187, 206, 210, 206, 198, 212, 104, 153, 188 };
        public static int[] weaponWeight = { 13, 12, 10, 15, 6, 9, 10, 14, 8, 10, 20, 7, 8, 9 };
        public ParticleEffect fx;
        public float fx_counter;
        public float range = 0.5f;
        public int reach;
        public bool brandished;

        public BaseWeapon(int weaponIndex)
            : base("weapons")
        {
            setAnimationGroup(weaponIndex);
            baseScale = 0.5f;
            scale = baseScale;
            fx = null;
            // Half the scaled sprite width.
            fx_counter = (sprite.width * scale) / 2;

            // Stored at half scale, e.g. SWORD 228 * 0.5 = 114, while getReach returns the
            // unscaled table value.
            reach = (int)(weaponReaches[weaponIndex] * baseScale);
        }


        public void update(Vector2 pos, float rotation, float elapsedTime)
        {
            this.pos = pos;
            setRotation(rotation);
            animate(elapsedTime);
            if (fx != null)
            {
                if (brandished)
                {
                    speedDirection.X = (float)Math.Cos(rotation);
                    speedDirection.Y = (float)Math.Sin(rotation);
                    // One particle every 3 pixels from the middle to the tip of the scaled sprite;
                    // e.g. a 100-pixel width emits at 50, 53 ... 98, which is 17 particles. The
                    // offsets are relative, because DrawRelative draws them at pos.
                    for (int x = (int)(sprite.width * scale * 0.5f); x < sprite.width * scale; x += 3)
                    {
                        fx.emit(1, speedDirection * (0 + x));
                    }
                }
                fx.update(elapsedTime);
            }

        }

        public bool isCommonWeapon()
        {
            // SWORD, HALBERD, EPEE and LANCE fall in neither the common nor the rare list.
            return (groupIndex == DAGGER) || (groupIndex == SPEAR) || (groupIndex == PITCH_FORK) || (groupIndex == CARROT);

        }

        public bool isRareWeapon()
        {
            return (groupIndex == TRIDENT) || (groupIndex == UNICORN)
                || (groupIndex == ICE_SWORD) || (groupIndex == ICE_DAGGER)
                || (groupIndex == FLAME_SWORD) || (groupIndex == SQUID);
        }

        public void putAway()
        {
            if (fx != null)
                fx.kill();
        }

        public override void Draw(SpriteBatch batch, Camera cam, Color color)
        {
            Draw(batch, cam, color, Vector2.Zero);
        }

        public override void Draw(SpriteBatch batch, Camera cam, Color color, Vector2 additionalOffset)
        {
            // Brandished takes the place of the base class's inUse check.
            if (brandished)
            {
                sprite.Draw(batch, pos - cam.getPos(), sprite.groups[groupIndex].frames[frameIndex], getRotation(), scale, color, additionalOffset);
                if (fx != null)
                {
                    fx.DrawRelative(batch, cam, pos);
                }
            }
        }

        public override void reset()
        {
            // Cleared before base.reset, which also clears inUse.
            brandished = false;
            base.reset();
        }

        public int getType()
        {
            return groupIndex;
        }

        public int getPower()
        {
            return weaponPower[getType()];
        }

        public int getReach()
        {
            return weaponReaches[getType()];
        }
        public int getWeight()
        {
            return weaponWeight[getType()];
        }

        public static int getWeaponWeight(int i)
        {
            // Scaled by 1.5 and truncated, e.g. SWORD 13 gives 19.
            return (int)((float)weaponWeight[i] * 1.5f);
        }
    } // end of BaseWeapon class
} // end of BriraVo namespace
