/*
 * Loads the standard font sheet, using the texture with suffix 48 when small and 64 otherwise; the
 * small variant also scales every glyph width by 0.75.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;


namespace BriraVo.Sprites.Fonts
{
    public class StandardFont : SpriteFontBase
    {

        public StandardFont(GraphicsDevice device) : this(device, false)
        {
        }

        public StandardFont(GraphicsDevice device, bool small)
            : base(device, "standard_font_" + (small ? "48" : "64"),  (small? .75f : 1.0f))
        {

        }
    }
}
