/*
 * Defines the pitchfork as a BaseWeapon configured only by PITCH_FORK.
 */
using BriraVo.Sprites.ParticleEffects;
using Microsoft.Xna.Framework;

namespace BriraVo.Sprites.Weapons
{
    public class PitchFork : BaseWeapon
    {
        public PitchFork()
            : base(PITCH_FORK)
        {}
    }
}
