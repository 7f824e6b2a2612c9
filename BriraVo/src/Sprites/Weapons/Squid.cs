using BriraVo.Sprites;
using Microsoft.Xna.Framework;
namespace BriraVo.Sprites.Weapons
{
    public class Squid : BaseWeapon
    {
        /// <summary>
        /// Index 13 is SQUID; a hit with it inks the target.
        /// </summary>
        public Squid() : base(SQUID) { }
    }
}
