/*
 * Defines the unicorn as a BaseWeapon configured only by UNICORN.
 */
using BriraVo.Sprites.ParticleEffects;
using Microsoft.Xna.Framework;

namespace BriraVo.Sprites.Weapons
{
    public class Unicorn : BaseWeapon
    {
        public Unicorn()
            : base(UNICORN)
        { }
    }
}
