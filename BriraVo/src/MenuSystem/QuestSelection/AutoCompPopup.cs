/*
 * Loads the two-frame popup sheet (two rows, one column) as a sprite whose zero center makes draw
 * positions its top-left corner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.MenuSystem.QuestSelection
{
    public class AutoCompPopup : Sprite
    {
        public AutoCompPopup(): base("auto_comp_popup", 2, 1)
        {
            center = Vector2.Zero;
        }        
    }
}
