/*
 * Defines the epee as a BaseWeapon configured only by EPEE.
 */
using BriraVo.Sprites.ParticleEffects;
using Microsoft.Xna.Framework;

namespace BriraVo.Sprites.Weapons
{
    public class Epee : BaseWeapon
    {
        public Epee()
            : base(EPEE)
        {}
    }
}
