using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.MenuSystem
{
    //a simple information screen that is shown while the program is loading something
    //or the process is hanging up on a windows call for a long time
    public class PleaseWaitScreen
    {
        private static Sprites.Sprite image = ResourceManager.getInstance().getSprite("loading_image");
        /// <summary>
        /// Fixed spot on the 1280 by 720 layout; it is drawn only for the centered form.
        /// </summary>
        public static Vector2 imagePos = new Vector2(344.5f, 224);
        public bool active;
        private SpriteFontBase font;
        private Vector2 pos;
        private bool centered;

        public PleaseWaitScreen(SpriteFontBase font, String message) : 
            this(font, message, new Vector2((Main.screenWidth - font.getStringWidth(message)) / 2f, (Main.screenHeight - font.height) / 2f))
        {
            // Set after the chained constructor finishes, so only this form shows the loading
            // image.
            this.centered = true;
        }
        
        public PleaseWaitScreen(SpriteFontBase font, String message, Vector2 pos)
        {
            this.message = message;
            this.active = false;
            this.font = font;
            this.pos = pos;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so this default is always
        /// replaced by the message argument.
        /// </summary>
        private String message = "Please wait...";

        public void Draw(SpriteBatch batch)
        {
            if (this.centered)
            {
                image.DrawAtPosition(batch, imagePos);
            }
            font.DrawString(batch, pos, 0, message, Color.White);
        }
    }
}
