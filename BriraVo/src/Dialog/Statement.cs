/*
 * Holds one line of dialog, made of a speaker index and its TimedText. It draws the line over a
 * shared textbox with that speaker's portrait frame and text color. Timing, completion and reset
 * are handed straight to the TimedText. The static layout values are computed once, from the
 * portrait sprite and screen size, when the type initializes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Util;
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Sprites.Enemies;

namespace BriraVo.Dialog
{
    public class Statement
    {
        public const float textMargin = 100f;
        public const float textY = 360f;

        /// <summary>
        /// Indexed by speakerIndex, so there must be an entry for every speaker used; the last four
        /// entries reuse enemy colors.
        /// </summary>
        public static Color[] textColors = {Color.BlanchedAlmond/*briravo*/,

                                        Color.BlanchedAlmond/*Instructor Pabst*/,

                                        Color.BlanchedAlmond/*Bjornbear*/,

                                        Color.BlanchedAlmond/*Marvin*/,

                                        BaseEnemy.enemyColors[2]/*Fighter*/,

                                        BaseEnemy.enemyColors[2]/*Barkeep*/,

                                        BaseEnemy.enemyColors[2]/*High priest*/,

                                        BaseEnemy.enemyColors[3]/*Preacher*/
                                        };

        public static Sprite portraits = ResourceManager.getInstance().getSprite("dialog_portraits");
        public static Sprite textbox = ResourceManager.getInstance().getSprite("textbox");
        /// <summary>
        /// Both portrait spots sit flush with the bottom edge, one at each side of the screen.
        /// </summary>
        private static Vector2 leftPortraitPos = new Vector2(0, Main.screenHeight - portraits.height);
        private static Vector2 rightPortraitPos = new Vector2(Main.screenWidth - portraits.width, Main.screenHeight - portraits.height);
        /// <summary>
        /// Text for left speakers starts three quarters of a portrait width in, and text for right
        /// speakers starts at textMargin.
        /// </summary>
        public static Vector2 leftTextPos = new Vector2(portraits.width * 0.75f, textY);
        public static Vector2 rightTextPos = new Vector2(textMargin, textY);
        /// <summary>
        /// Example: a 1280-pixel screen with 400-pixel portraits gives 1280 - 200 - 200 = 880.
        /// </summary>
        public static int textWidth = (int)(Main.screenWidth - portraits.width / 2f - 200);
        public static Vector2 textboxPos = new Vector2(0, 345);

        public TimedText text;
        public int speakerIndex;

        public Statement(int speakerIndex, TimedText text)
        {
            this.text = text;
            this.speakerIndex = speakerIndex;
        }

        public void Draw(SpriteBatch batch, SpriteFontBase font)
        {
            textbox.DrawAtPosition(batch, textboxPos);
            // Speakers 0 to 3 appear on the left and higher indices on the right. speakerIndex
            // also picks the portrait frame, so the sprite needs one frame per speaker.
            bool left = speakerIndex < 4;
            portraits.DrawAtPosition(batch, left ? leftPortraitPos : rightPortraitPos, speakerIndex);
            text.Draw(batch, font, left ? leftTextPos : rightTextPos, textWidth, textColors[speakerIndex]);
            
        }
        public void update(float elapsedTime)
        {
            text.update(elapsedTime);
        }
        public bool isTextCompleted()
        {
            return text.isCompleted();
        }
        public void completeText()
        {
            text.complete();
        }
        public void reset()
        {
            text.reset();
        }
    }
}
