/*
 * Draws an information panel for the extras section: a centred header, a wrapped body of text, an
 * optional image, and, for character entries, a decorative tile row above and below the image
 * area. All layout values are fixed at construction, and Draw only reads them. When toggle indices
 * are given, the body goes through the font overload that takes those indices and the header
 * color. Otherwise it is drawn in white with a shadow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.MenuSystem.ExtraScreens
{
    public class InfoPopup
    {
        protected SpriteFontBase font;
        protected SpriteFontBase smallFont;

        /// <summary>
        /// Loaded once for all popups when the class is first used, so ResourceManager must be able
        /// to supply this sprite by then.
        /// </summary>
        protected static Sprite borderTiles = ResourceManager.getInstance().getSprite("extras_tiles");
        
        protected string header;
        protected string text;
        
        protected Color headerTextColor;

        protected Sprite backgroundImage;
        protected int backgroundImageFrame;
        protected Vector2 backgroundImagePos;

        protected Vector2 headerPos;
        protected Vector2 textPos;
        protected int textWidth;

        public bool isCharType;

        private int[] toggleColorIndeces;

        /// <summary>
        /// Same as the full constructor, with no toggle indices.
        /// </summary>
        public InfoPopup(
            bool isCharType,
            SpriteFontBase font,
            SpriteFontBase smallFont,
            string header,
            string text,
            Vector2 textPos,
            int textWidth,
            Color headerTextColor,
            Sprite backgroundImage,
            int backgroundImageFrame,
            Vector2 backgroundImagePos)
            :this(isCharType, font, smallFont, header, text, textPos, 
            textWidth, headerTextColor, backgroundImage, 
            backgroundImageFrame, backgroundImagePos, null)
        {}

        public InfoPopup(
            bool isCharType,
            SpriteFontBase font,
            SpriteFontBase smallFont,
            string header,
            string text,
            Vector2 textPos,
            int textWidth,
            Color headerTextColor,
            Sprite backgroundImage,
            int backgroundImageFrame,
            Vector2 backgroundImagePos,
            int[] toggleColorIndeces)
        {
            this.toggleColorIndeces = toggleColorIndeces;

            this.isCharType = isCharType;

            // The header is centred horizontally on screen at y 75.
            this.headerPos = new Vector2((Main.screenWidth - font.getStringWidth(header)) / 2f, 75f);
            this.textPos = textPos;
            this.textWidth = textWidth;
            this.backgroundImagePos = backgroundImagePos;
            this.backgroundImageFrame = backgroundImageFrame;
            this.backgroundImage = backgroundImage;

            this.headerTextColor = headerTextColor;

            this.font = font;
            this.smallFont = smallFont;
            this.header = header;
            this.text = text;
        }

        public void Draw(SpriteBatch batch)
        {
            if (isCharType)
            {
                drawImageBorder(batch, backgroundImagePos);
            }
            if (backgroundImage != null)
            {
                backgroundImage.Draw(batch, backgroundImagePos, backgroundImageFrame, 0f, 1f, Color.White);
            }
            font.DrawString(batch, headerPos, 1080, header, headerTextColor);
            if (toggleColorIndeces == null)
            {
                smallFont.DrawShadowString(batch, textPos, textWidth, text, Color.White);
            }
            else
            {
                smallFont.DrawString(batch, textPos, textWidth, text, Color.White, toggleColorIndeces, headerTextColor);
            }
        }

        public void drawImageBorder(SpriteBatch batch, Vector2 pos)
        {
            // The top row sits just under the header and the bottom row at y 617. Both start one
            // tile right of x 114 and stop one tile short of the matching right margin. For
            // example, a 1280-pixel screen with 32-pixel tiles gives 32 minus 1, or 31, tiles per
            // row. Each tile's group is the character code of a body text character modulo the
            // group count. The top row reads the text forwards and the bottom row reads it
            // backwards with a stride of three, so each text gets its own fixed pattern.
            float top = headerPos.Y + font.height;
            float bottom = 617f;
            Vector2 target = new Vector2(114f, top);
            int tileCount = (Main.screenWidth - ((int)target.X * 2)) / borderTiles.width - 1;
            for (int i = 0; i < tileCount; i++)
            {
                target.X += borderTiles.width;
                target.Y = top;
                borderTiles.DrawAtPosition(batch, target, headerTextColor, text[i % text.Length] % borderTiles.groups.Length);
                target.Y = bottom;
                borderTiles.DrawAtPosition(batch, target, headerTextColor, text[(tileCount - i - 1) * 3 % text.Length] % borderTiles.groups.Length);
            }
        }
    }
}
