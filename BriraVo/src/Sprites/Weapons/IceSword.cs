#region File Description
//-----------------------------------------------------------------------------
// IceSword.cs
//
// Ice Sword, one of the new types of weapons
//-----------------------------------------------------------------------------
#endregion

using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using BriraVo.Sprites;
using BriraVo.Util;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites.Weapons
{
    /// <summary>
    /// A weapon class that only passes the ICE_SWORD type code to the BaseWeapon constructor and
    /// relies on BaseWeapon for everything else.
    /// </summary>
    public class IceSword : BaseWeapon
    {


        /// <summary>
        /// Its only work is choosing the type code handed to BaseWeapon.
        /// </summary>
        public IceSword()
            : base(ICE_SWORD)
        {
        }
    }
}
