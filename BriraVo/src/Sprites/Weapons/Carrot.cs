/*
 * Carrot weapon: BaseWeapon with the CARROT index and no other behaviour.
 */
using BriraVo.Sprites;
using Microsoft.Xna.Framework;
namespace BriraVo.Sprites.Weapons
{
    public class Carrot : BaseWeapon
    {
        public Carrot() : base(CARROT) { }
    }
}
