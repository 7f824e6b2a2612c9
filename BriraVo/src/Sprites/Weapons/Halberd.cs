/*
 * Halberd weapon: BaseWeapon with the HALBERD index and no other behaviour.
 */
using BriraVo.Sprites;
using BriraVo.Sprites.ParticleEffects;
using Microsoft.Xna.Framework;
namespace BriraVo.Sprites.Weapons
{
    public class Halberd : BaseWeapon
    {
        public Halberd() : base(HALBERD) { }
    }
}
