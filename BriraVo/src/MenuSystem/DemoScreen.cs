/*
 * Shows a fixed pink notice, through a single lazily created instance, saying that the content is
 * locked in this demonstration build. The text wraps within 1080 pixels, starting at a fixed
 * position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites;
using BriraVo.Util;

namespace BriraVo.MenuSystem
{
    class DemoScreen
    {
        private const int width = 1080;
        private static Vector2 pos = new Vector2(120f, 75f);
        private static string text = "             LOCKED CONTENT!\n" +
                                     "This version of BriraVo is only a demonistration. In the full version " +
                                     "you will have the power to discover and replay a nearly infinite number of " +
                                     "procedurally generated quests. Please purchase the whole game to experience all " +
                                     "the hidden awesomeness that is BriraVo!";

        private static DemoScreen onlyOne;

        protected DemoScreen()
        {
        }
        /// <summary>
        /// The instance is created on the first call and reused afterward.
        /// </summary>
        public static DemoScreen getInstance()
        {
            if (onlyOne == null)
            {
                onlyOne = new DemoScreen();
            }
            return onlyOne;
        }

        public void showDemoScreen(SpriteBatch batch)
        {
            Main.allAccessFont.DrawString(batch, pos, width, text, Color.Pink);
        }
    }
}
