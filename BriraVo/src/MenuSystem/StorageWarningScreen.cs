/*
 * Shows a pink notice and an image, through one lazily created instance, explaining that no
 * storage device was chosen, so extras, options and recent quest names will not be saved.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites;
using BriraVo.Util;

namespace BriraVo.MenuSystem
{
    class StorageWarningScreen
    {
        private const int width = 1080;
        private static Vector2 pos = new Vector2(120f, 75f);
        private static Vector2 imgPos = new Vector2(640f, 420f);
        private static string text = "No storage device was selected. Extras, options, and         " +
                                     "recently played quest names will not be saved.";
        /// <summary>
        /// The static sprite is fetched when the class is first used, so resources must be loaded
        /// before then.
        /// </summary>
        private static Sprite piggy = ResourceManager.getInstance().getSprite("storage_warning");

        private static StorageWarningScreen onlyOne;

        protected StorageWarningScreen()
        {
        }
        public static StorageWarningScreen getInstance()
        {
            if (onlyOne == null)
            {
                onlyOne = new StorageWarningScreen();
            }
            return onlyOne;
        }

        public void showStorageWarningScreen(SpriteBatch batch)
        {
            piggy.DrawAtPosition(batch, imgPos);

            Main.allAccessSmallFont.DrawShadowString(batch, pos, width, text, Color.Pink);
        }
    }
}
