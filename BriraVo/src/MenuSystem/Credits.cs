/*
 * Lays out a fixed list of credit lines centred on screen, each in a large or small font with its
 * own color, and draws them beside two character images at fixed spots. All positions are computed
 * once in the constructor, and Draw only replays them.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.MenuSystem
{
    public class Credits
    {
        private SpriteFontBase smallFont;
        private SpriteFontBase largeFont;
        /// <summary>
        /// text, useLarge and colors are parallel arrays and must have the same length, with each
        /// index describing one line.
        /// </summary>
        private string[] text =
        {
            "BriraVo",
            "",
            "A game by Alex Morrow",
            "Art by Jordan Pell",
            "Music and Sound by Casey Lund",
            "",
            "Sincere gratitude is extended to",
            "Robin Vale, master of collision resolution",
            "",
            "Thank you for playing.",
            "Please be watchful for barons in your life."
        };
        private bool[] useLarge = {
            true, 
            false, 
            true,
            true,
            true,
            false,
            false,
            false,
            false,
            true,
            true
        };
        private Color[] colors = {
            Color.Honeydew,
            Color.White,
            Color.White,
            Color.White,
            Color.White,
            Color.White,
            Color.Gray,
            Color.Gray,
            Color.Gray,
            Color.White,
            Color.White
        };
        private Vector2[] textPos;
        private Sprite creditsSpring;
        private Sprite creditsPierce;
        private Vector2 springPos = new Vector2(200, 225);
        private Vector2 piercePos = new Vector2(1100, 225);

        public Credits(SpriteFontBase smallFont, SpriteFontBase largeFont)
        {
            this.smallFont = smallFont;
            this.largeFont = largeFont;

            creditsSpring = ResourceManager.getInstance().getSprite("credits_spring");
            creditsPierce = ResourceManager.getInstance().getSprite("credits_pierce");

            // init positions
            textPos = new Vector2[text.Length];
            // The first pass sums the height of the whole block, counting each empty string as a
            // 20-pixel gap. The second pass starts at half the leftover screen height, so the
            // block is centred vertically. Example: a 400-pixel block on a 720-pixel screen starts
            // its first line at 160.
            float height = 0;
            for (int i = 0; i < useLarge.Length; i++)
            {
                if (text[i].Equals(""))
                {
                    height += 20;
                }
                else
                {
                    height += (useLarge[i]) ? largeFont.height : smallFont.height;
                }
            }
            height = (Main.screenHeight - height) / 2f;
            for (int i = 0; i < text.Length; i++)
            {
                // Each line is centred horizontally by its own width in the font it will be drawn
                // with.
                textPos[i] = new Vector2((Main.screenWidth - ((useLarge[i]) ? largeFont.getStringWidth(text[i]) : smallFont.getStringWidth(text[i]))) / 2f,
                    height);

                if (text[i].Equals(""))
                {
                    height += 20;
                }
                else
                {
                    height += (useLarge[i]) ? largeFont.height : smallFont.height;
                }
            }
        }

        public void Draw(SpriteBatch batch)
        {            
            // draw all credits
            for (int i = 0; i < text.Length; i++)
            {
                if (useLarge[i])
                {
                    largeFont.DrawString(batch, textPos[i], 0, text[i], colors[i]);
                }
                else
                {
                    smallFont.DrawString(batch, textPos[i], 0, text[i], colors[i]);
                }
            }

            creditsSpring.DrawAtPosition(batch, springPos);
            creditsPierce.DrawAtPosition(batch, piercePos);
        }
    }
}
