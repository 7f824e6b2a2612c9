/*
 * Defines the lance as a BaseWeapon configured only by LANCE.
 */
using BriraVo.Sprites.ParticleEffects;
using Microsoft.Xna.Framework;

namespace BriraVo.Sprites.Weapons
{
    public class Lance : BaseWeapon
    {
        public Lance()
            : base(LANCE)
        { }
    }
}
