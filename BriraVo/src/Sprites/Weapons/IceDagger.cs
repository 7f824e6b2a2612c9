#region File Description
//-----------------------------------------------------------------------------
// IceDagger.cs
//
// Ice Dagger weapon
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
    /// weapon type light on effect
    /// </summary>
    public class IceDagger : BaseWeapon
    {


        /// <summary>
        /// A weapon whose only code passes the ICE_DAGGER type code to the BaseWeapon constructor.
        /// Everything else it does comes from BaseWeapon.
        /// </summary>
        public IceDagger()
            : base(ICE_DAGGER)
        {
        }
    }
}
