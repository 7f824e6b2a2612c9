/*
 * Weapon type that only passes SPEAR to its base class and adds nothing else.
 */
using Microsoft.Xna.Framework;
using BriraVo.Sprites;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites.Weapons
{
    public class Spear : BaseWeapon
    {
        public Spear() : base(SPEAR)
        {
        }
    }
}
