/*
 * Makes the dagger a BaseWeapon built from the DAGGER constant, adding nothing else.
 */
using Microsoft.Xna.Framework;
using BriraVo.Sprites.Items;
using BriraVo.Sprites;

namespace BriraVo.Sprites.Weapons
{
    public class Dagger : BaseWeapon
    {
        public Dagger() : base(DAGGER) {}
    }
}
