using Microsoft.Xna.Framework.Graphics;
using BriraVo.MenuSystem.ExtraScreens;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.MenuSystem
{
    /// <summary>
    /// Lists the extras screens, then the credits. An opened screen takes update and draw until
    /// back closes it.
    /// </summary>
    public class ExtrasMenu : BaseMenu
    {
        /// <summary>
        /// The screens come first, in the order of screens; credits is last.
        /// </summary>
        public static string[] menuList =
        {
            "Characters",
            "Weapons",
            "Espionage",
            "Credits"
        };

        protected const int INDEX_CREDITS = 3;

        protected ExtrasBaseScreen[] screens;
        protected ExtrasBaseScreen openScreen = null;

        public ExtrasMenu(SpriteFontBase font, SpriteFontBase smallFont, int vertOffset) : base(font, vertOffset, menuList)
        {
            screens = new ExtrasBaseScreen[] { new CharacterScreen(font, smallFont), new WeaponScreen(font, smallFont), new EspionageScreen(font, smallFont) };
        }

        public override void select(Main m, int whoSelectedIndex)
        {
            if (selectedIndex == INDEX_CREDITS)
            {
                m.rollCredits();
            }
            else
            {
                openScreen = screens[selectedIndex];
            }
        }

        /// <summary>
        /// An open screen's ring grid covers the title art.
        /// </summary>
        public bool blockTitleArt()
        {
            return openScreen != null;
        }

        /// <summary>
        /// Closes the open screen's popup, else the screen; false when no screen was open, so the
        /// caller leaves extras.
        /// </summary>
        public bool goBack()
        {
            if (openScreen == null)
            {
                return false;
            }
            if (openScreen.goBack())
            {
                openScreen = null;
            }
            return true;
        }

        public override void update(Main m, GameInput input)
        {
            if (openScreen != null)
            {
                openScreen.update(m, input);
            }
            else
            {
                base.update(m, input);
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            if (openScreen != null)
            {
                openScreen.Draw(batch);
            }
            else
            {
                base.Draw(batch);
            }
        }
    }
}
