/*
 * Defines the flame sword from FLAME_SWORD and attaches a flame particle effect as its fx.
 */
using BriraVo.Sprites.ParticleEffects;
using Microsoft.Xna.Framework;

namespace BriraVo.Sprites.Weapons
{
    public class FlameSword : BaseWeapon
    {
        public FlameSword() : 
            base(FLAME_SWORD)
        {
            // Assigned after the base constructor runs, so it replaces any fx set there.
            this.fx = new ParticleEffect("fx_flames", true, 256, Vector2.Zero, Vector2.Zero, 0.05f,
                new Vector2(-0.2f, -0.2f), new Vector2(0.2f, 0.2f), 5, 10);
        }
    }
}
