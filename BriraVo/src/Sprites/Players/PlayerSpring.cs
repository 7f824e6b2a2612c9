/*
 * Creates Spring with collision radius 31 and weapon group 0 in slot 0, equipped at once; reset
 * keeps that slot.
 */
using BriraVo.Sprites.Weapons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites.Players
{
    public class PlayerSpring : BasePlayerCharacter
    {
        public PlayerSpring() : base("char_spring", SPRING) {
            radius = 31;
            addWeapon(0);
            weapon = weaponCollection[weaponIndex];
        }
    }
}
