/*
 * Menu listing up to eight recent quests from the save data. setQuests copies them into the shared
 * static list and builds entries for the leading non-null names. Choosing one starts the quest
 * through Main. In a demo build, choosing instead shows a demo screen that stays until select or
 * back is pressed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.MenuSystem
{
    public class RecentQuestMenu : BaseMenu
    {
        /// <summary>
        /// Static and shared by every instance; it is handed to the base constructor before
        /// setQuests has filled it.
        /// </summary>
        public static string[] menuList = new string[8];

        private SpriteFontBase smallFont;

        public RecentQuestMenu(SpriteFontBase font, SpriteFontBase smallFont, int vertOffset) : base(font, 40, menuList)
        {
            this.smallFont = smallFont;
            header = "Select Recent Quest";
            headerPos = new Vector2((Main.screenWidth - font.getStringWidth(header)) / 2f, 100);
            headerColor = Color.Violet;
        }

        public void setQuests()
        {
            for (int i = 0; i < menuList.Length; i++)
            {
                menuList[i] = Main.saveData.recentQuests[i];
            }

            // Counts entries only up to the first null; if slots 0 to 2 hold quests and slot 3 is
            // null, three entries are built even if later slots are filled.
            int j = 0;
            for (int i = 0; i < menuList.Length; i++)
            {
                if (menuList[i] == null) { break; }
                j++;
            }

            buildMenu(smallFont, menuList, j);
        }

        public override void update(Main m, GameInput input)
        {
            // While the demo screen is up, normal menu navigation is suspended and only select or
            // back dismisses it.
            if (demoMessageDisplayed)
            {
                if (input.isButtonPress(MENU_SELECT) || input.isButtonPress(MENU_BACK))
                {
                    demoMessageDisplayed = false;
                }
            }
            else
            {
                base.update(m, input);
            }
        }

        //used to select from the quest menu
        public override void select(Main m, int whoSelectedIndex)
        {
            if (Main.isDemo)
            {
                // The error sound plays only on the press that opens the demo screen.
                if (!demoMessageDisplayed)
                {
                    SoundManager.getInstance().playSoundEffect("select_character_error");
                }
                demoMessageDisplayed = true;
                return;
            }

            // A selected index outside the built entries plays an error sound instead of starting
            // a quest.
            if (selectedIndex < items.Length)
            {
                m.transitionFromMenuToChar(items[selectedIndex].label, whoSelectedIndex);
            }
            else
            {
                SoundManager.getInstance().playSoundEffect("select_character_error");
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            if (demoMessageDisplayed)
            {
                DemoScreen.getInstance().showDemoScreen(batch);
            }
            else
            {

                if (header != null)
                {
                    font.DrawString(batch, headerPos, 0, header, headerColor);
                }
                for (int i = 0; i < items.Length; i++)
                {
                    // Entries use the small font, while the header uses the main font.
                    items[i].Draw(batch, smallFont, position, centeredX ? (int)centeredPos.X : 0, i == getSelectedIndex());
                }
            }
        }
    }
}
