/*
 * Defines the trident as a BaseWeapon configured only by TRIDENT.
 */
using BriraVo.Sprites.ParticleEffects;
using Microsoft.Xna.Framework;

namespace BriraVo.Sprites.Weapons
{
    public class Trident : BaseWeapon
    {

        public Trident()
            : base(TRIDENT)
        {}
    }
}
