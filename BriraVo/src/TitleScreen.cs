/*
 * A fading title screen holding five menus in an array indexed by the MENU_INDEX constants,
 * sending input to the selected one. Until Select is pressed only the title art shows; then
 * menuActive routes input to menus[menuIndex], and Back returns submenus to the main menu or
 * closes the main menu. A static storage-warning flag takes over drawing and input until Select or
 * Back dismisses it. Leaving the options menu copies its local settings into Main.saveData and
 * saves when something changed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BriraVo.Sprites;
using BriraVo.MenuSystem;
using BriraVo.Util;
using BriraVo.Sprites.Fonts;

namespace BriraVo
{
    public class TitleScreen : FadeScreen
    {

        public const int MENU_INDEX_MAIN = 0;
        public const int MENU_INDEX_RECENT_QUEST = 1;
        public const int MENU_INDEX_SELECT_QUEST = 2;
        public const int MENU_INDEX_EXTRAS = 3;
        public const int MENU_INDEX_OPTIONS = 4;

        protected Sprite titleImage;
        protected Sprite titleText;

        protected Vector2 titleImagePos;
        protected Vector2 titleTextPos;

        protected Vector2 screenDimensions;

        public BaseMenu[] menus;
        public int menuIndex;
        public bool menuActive;
		
		/// <summary>
		/// Static, so showStorageWarning can raise it without an instance; it hides the title and
		/// menus until dismissed.
		/// </summary>
		public static bool storageWarningDisplayed;

        public static void showStorageWarning()
        {
            storageWarningDisplayed = true;
        }

        public TitleScreen(GraphicsDevice gd, SpriteFontBase font, SpriteFontBase smallFont, int screenWidth, int screenHeight)
            : base()
        {

            screenDimensions = new Vector2(screenWidth, screenHeight);
            hold = true;
            storageWarningDisplayed = false;
            titleImage = new Sprite("title_image");
            titleText = new Sprite("title_text");


            // For 1280x720 the image sits at (640, 400) and the text 240 above it at (640, 160).
            titleImagePos = screenDimensions/2;
            titleImagePos.Y += 40;

            titleTextPos = titleImagePos;
            titleTextPos.Y -= 240;

            // The slots must match the MENU_INDEX constants, since update casts the options and
            // extras entries by index.
            menus = new BaseMenu[5];
            menus[MENU_INDEX_MAIN] = new MainMenu(font, titleText.height / 2);
            menus[MENU_INDEX_RECENT_QUEST] = new RecentQuestMenu(font,smallFont, titleText.height / 2);
            menus[MENU_INDEX_SELECT_QUEST] = new MenuSystem.QuestSelection.SelectQuestMenu(font);
            menus[MENU_INDEX_EXTRAS] = new ExtrasMenu(font,smallFont, titleText.height / 2);
            menus[MENU_INDEX_OPTIONS] = new OptionsMenu(font, titleText.height + 64, 240);
            menuIndex = MENU_INDEX_MAIN;
            menuActive = false;
            active = true;
        }

        public override void DrawScreen(SpriteBatch batch)
        {
			
			if (storageWarningDisplayed)
            {
                BriraVo.MenuSystem.StorageWarningScreen.getInstance().showStorageWarningScreen(batch);
            }
            else {
				ExtrasMenu extras = (ExtrasMenu)menus[TitleScreen.MENU_INDEX_EXTRAS];
				// Title art is hidden on both quest menus and whenever extras blocks it; it dims
				// to a quarter strength while any menu is open.
				if (menuIndex != TitleScreen.MENU_INDEX_RECENT_QUEST && menuIndex != TitleScreen.MENU_INDEX_SELECT_QUEST)
				{
					if (!extras.blockTitleArt())
					{
						titleImage.Draw(batch, titleImagePos, 0, 0.0f, 1.0f, menuActive ? Color.White * 0.25f : Color.White);
						titleText.Draw(batch, titleTextPos, 0);
					}
				}

				if (menuActive)
				{
					menus[menuIndex].Draw(batch);
				}
			}

        }

        public void update(Main main, GameInput input)
        {
            bool isMenuSelectPressed = input.isButtonPress(BaseMenu.MENU_SELECT);
            bool isMenuBackPressed = input.isButtonPress(BaseMenu.MENU_BACK);


            // While the warning shows, Select or Back only dismisses it and reaches no menu.
            if (storageWarningDisplayed)
            {
                if (isMenuSelectPressed || isMenuBackPressed)
                {
                    storageWarningDisplayed = false;
                }
            }
            else {
				if (menuActive)
				{
					if (isMenuBackPressed)
					{
						// The back sound plays on every Back, even when it only leaves an options
						// edit.
						BriraVo.Util.SoundManager.getInstance().playSoundEffect("tick_menu_back");
						if (menuIndex == TitleScreen.MENU_INDEX_MAIN)
						{
							menus[menuIndex].reset();
							menuActive = false;
						}
						else if (menuIndex == TitleScreen.MENU_INDEX_OPTIONS)
						{
							OptionsMenu opMenu = (OptionsMenu)menus[TitleScreen.MENU_INDEX_OPTIONS];
							// Back first leaves an edit in progress; a second Back saves any
							// changes and returns to the main menu.
							if (opMenu.isCurrentlyModifying())
							{
								opMenu.exitModification();
							}
							else
							{
								if (opMenu.changesWereMade())
								{
									Main.saveData.deepCopy(opMenu.getLocalSaveData());
									opMenu.resetDeleteIndicator();
									SaveManager.getInstance().save();
								}
								menuIndex = TitleScreen.MENU_INDEX_MAIN;
							}

						}
						else if (menuIndex == TitleScreen.MENU_INDEX_EXTRAS)
						{
							ExtrasMenu extrasMenu = (ExtrasMenu)menus[TitleScreen.MENU_INDEX_EXTRAS];
							// goBack returning false means extras has no inner level left, so
							// control returns to the main menu.
							if (!extrasMenu.goBack())
							{
								menuIndex = TitleScreen.MENU_INDEX_MAIN;
							}
						}
						else
						{
							// The two quest menus return straight to the main menu.
							menuIndex = TitleScreen.MENU_INDEX_MAIN;
						}
					}
					else
					{
						menus[menuIndex].update(main, input);

					}
				}
				else
				{

					if (isMenuSelectPressed)
					{
						menuIndex = TitleScreen.MENU_INDEX_MAIN;
						menuActive = true;
					}
				}
			}
        }

        /// <summary>
        /// Unlike the constructor, which starts with the menu closed, reset reopens the main menu
        /// directly.
        /// </summary>
        public void reset()
        {
            resetFade();
			storageWarningDisplayed = false;
            active = true;
            menuIndex = TitleScreen.MENU_INDEX_MAIN;
            menuActive = true;
        }

    }

}
