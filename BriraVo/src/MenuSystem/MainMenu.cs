/*
 * Main menu whose select dispatches on selectedIndex, with the INDEX_ constants matching the
 * positions in menuList. Choosing an item does one of three things: starts character selection
 * with a random quest, prepares another title-screen menu and switches titleScreen.menuIndex to
 * it, or exits.
 */
using System;
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.MenuSystem.QuestSelection;
using BriraVo.Util;

namespace BriraVo.MenuSystem
{
    public class MainMenu : BaseMenu
    {

        public static string[] menuList =
        {
            "Play Random Quest",
            "Play Recent Quest",
            "Name Your Quest",
            "Extras",
            "Options",
            "Quit"
        };

        /// <summary>
        /// Must stay in the same order as menuList, since selectedIndex is the row position.
        /// </summary>
        protected const int INDEX_PLAY_RANDOM = 0;
        protected const int INDEX_PLAY_RECENT = 1;
        protected const int INDEX_PLAY_NAMED = 2;
        protected const int INDEX_EXTRAS = 3;
        protected const int INDEX_OPTIONS = 4;
        protected const int INDEX_QUIT = 5;

        public MainMenu(SpriteFontBase font, int vertOffset) : base(font, vertOffset, menuList) { }

        public override void select(Main m, int whoSelectedIndex)
        {
            if (selectedIndex == INDEX_PLAY_RANDOM)
            {
                m.characterScreen.reset();
                // Picks a quest uniformly from WordList.randomQuests and passes on which player
                // pressed select.
                m.transitionFromMenuToChar(WordList.randomQuests[Distributions.getRandomGenerator().Next(WordList.randomQuests.Length)], whoSelectedIndex);
            }
            else if (selectedIndex == INDEX_PLAY_RECENT)
            {
                Main.setDemo();
                RecentQuestMenu rM = (RecentQuestMenu)m.titleScreen.menus[TitleScreen.MENU_INDEX_RECENT_QUEST];
                // The quest list is loaded before reset and before the menu becomes current.
                rM.setQuests();
                rM.reset();
                m.titleScreen.menuIndex = TitleScreen.MENU_INDEX_RECENT_QUEST;
            }
            else if (selectedIndex == INDEX_PLAY_NAMED)
            {
                Main.setDemo();
                SelectQuestMenu sqM = (SelectQuestMenu)m.titleScreen.menus[TitleScreen.MENU_INDEX_SELECT_QUEST];
                sqM.reset();
                // The player who pressed select keeps control of the quest menu.
                sqM.playerInControl = whoSelectedIndex;
                m.titleScreen.menuIndex = TitleScreen.MENU_INDEX_SELECT_QUEST;
            }
            else if (selectedIndex == INDEX_EXTRAS)
            {
                m.titleScreen.menuIndex = TitleScreen.MENU_INDEX_EXTRAS;
            }
            else if (selectedIndex == INDEX_OPTIONS)
            {
                ((OptionsMenu)m.titleScreen.menus[TitleScreen.MENU_INDEX_OPTIONS]).loadMenuData();
                // Options data is loaded into the menu before it is shown.
                m.titleScreen.menuIndex = TitleScreen.MENU_INDEX_OPTIONS;
            }
            else if (selectedIndex == INDEX_QUIT)
            {
                Main.setDemo();
                m.Exit();
            }
        }
    }
}
