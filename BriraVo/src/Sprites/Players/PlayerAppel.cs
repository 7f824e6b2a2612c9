/*
 * Player character with a collision radius of 26 that adds weapon 2 and then equips the weapon at
 * weaponIndex.
 */
using Microsoft.Xna.Framework;
using BriraVo.Sprites;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites.Players
{
    public class PlayerAppel : BasePlayerCharacter
    {

        public PlayerAppel() : base("char_appel", APPEL)
        {
            radius = 26;
            addWeapon(2);
            weapon = weaponCollection[weaponIndex];
        }

    }
}
