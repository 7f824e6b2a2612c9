/*
 * Pause screen offering Resume and Quit, with an animated control-help sprite and centred
 * instruction text under the menu. The text positions are worked out once in the constructor from
 * the small font's widths. update advances a frame counter that Draw uses to flip the sprite's
 * frame.
 */
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.MenuSystem.QuestSelection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Util;


namespace BriraVo.MenuSystem
{
    public class PauseMenu : BaseMenu
    {
        #region Fields
        protected static string[] itemStrings =
			{
				"Resume",
                "Quit"
			};
		protected static string[] instructionMessages =
			{
                "Hold back to charge up, ",
                "release to attack the opposite direction!",
                "LB and RB cycle through weapons."
			};

        protected Sprite instructions;
        protected Vector2 instructionsPos;

        protected int instructionCounter = 0;

        protected Vector2[] instructionMessagePos;

        protected SpriteFontBase smallFont;

        #endregion

        #region Constructor
        public PauseMenu(SpriteFontBase font, SpriteFontBase smallFont) : base(font, -130, itemStrings)
        {
            this.smallFont = smallFont;


            instructions = ResourceManager.getInstance().getSprite("demo");
            instructionsPos = new Vector2(Main.screenWidth / 2, 400);

            instructionMessagePos = new Vector2[instructionMessages.Length];
            for (int i = 0; i < instructionMessages.Length; i++)
            {
                // Each line is centred by its own width and stacked one small-font height apart,
                // starting at Y 510.
                instructionMessagePos[i] = new Vector2((Main.screenWidth - smallFont.getStringWidth(instructionMessages[i])) / 2f, 510 + smallFont.height * i);
            }

            headerColor = SelectQuestMenu.selectQuestColorA;
            headerPos = new Vector2(Main.screenWidth / 2, 90);

        }
        #endregion

        #region Logic
        public override void select(Main m, int whoSelectedIndex)
        {
            // Dispatches on the menu's selectedIndex, with 0 and 1 matching itemStrings. Quit
            // first puts the cursor back on Resume so the menu opens there next time, then calls
            // m.reset().
            if (selectedIndex == 0)
            {
                m.setPause(false);
            }
            else if (selectedIndex == 1)
            {
                //go back to main menu
                selectedIndex = 0;
                m.reset();
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);

            // Frame 0 shows for counter values 0 to 59 and frame 1 for 60 to 119, and so on, so
            // the sprite flips once every 60 updates.
            instructions.Draw(batch, instructionsPos, (instructionCounter / 60) % 2 == 0 ? 0 : 1);

            for (int i = 0; i < instructionMessages.Length; i++)
            {
                smallFont.DrawShadowString(batch, instructionMessagePos[i], 0, instructionMessages[i], Color.White);
            }
        }

        public override void update(Main m, GameInput input)
        {
            // Counting happens in update rather than Draw, so the flip rate follows update calls.
            instructionCounter++;
            base.update(m, input);

        }

        public void setHeader(string header)
        {

            this.header = header;
            // Recentres X for the new text; the constructor's headerPos.X of half the screen width
            // holds until this is called.
            this.headerPos.X = (Main.screenWidth - font.getStringWidth(header)) / 2f;
        }

        #endregion
    }
}
