/*
 * Base for vertical text menus. A subclass passes its item labels up the constructor chain, which
 * ends in buildMenu creating one MenuItem per label and laying the block out around X = 640 and
 * the vertical centre of the screen. update moves the selection with up and down and plays a tick
 * sound. On a select press it calls the subclass's select with the first player index found
 * pressing it. Draw shows the demo screen when demoMessageDisplayed is set; otherwise it shows the
 * header and items, with the selected one highlighted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.MenuSystem
{
    public abstract class BaseMenu
    {

        protected bool demoMessageDisplayed;

        public static Color defaultMenuColor = new Color(127, 119, 106);
        public static Color defaultMenuColorSelected = Color.PapayaWhip;

        public static Buttons MENU_BACK = Buttons.B;
        public static Buttons MENU_SELECT = Buttons.A;
        public static Buttons MENU_UP = Buttons.DPadUp;
        public static Buttons MENU_DOWN = Buttons.DPadDown;
        public static Buttons MENU_LEFT = Buttons.DPadLeft;
        public static Buttons MENU_RIGHT = Buttons.DPadRight;
        public static Buttons MENU_DELETE = Buttons.Y;


        public BaseMenu previous;

        public MenuItem[] items;
        protected int selectedIndex;
        protected SpriteFontBase font;

        protected Vector2 centeredPos;
        protected Vector2 position;
        protected string header;
        protected Vector2 headerPos;
        protected Color headerColor = Color.White;

        /// <summary>
        /// When true, MenuItem.Draw gets the widest item's width, and buildMenu shifts the block's
        /// X left by half of it.
        /// </summary>
        public bool centeredX = true; // changed a lot of things, now only the item rows are centered

        /// <summary>
        /// Kept so buildMenu can recompute position whenever it is called again.
        /// </summary>
        private float vertOffset;
        private float horizOffset;

        /// <summary>
        /// Every constructor funnels into the seven-argument one, which builds the menu
        /// immediately.
        /// </summary>
        public BaseMenu(SpriteFontBase font) : this(font, 0, true, new string[] { }) { }
        public BaseMenu(SpriteFontBase font, string[] list) : this(font, 0, true, list) { }
        public BaseMenu(SpriteFontBase font, int vertOffset, string[] list) : this(font, vertOffset, true, list) { }
        public BaseMenu(SpriteFontBase font, int vertOffset, string[] list, Color deselectedColor, Color selectedColor)
            : this(font, (float)vertOffset, true, list, deselectedColor, selectedColor) { }

        public BaseMenu(SpriteFontBase font, int vertOffset, bool centered, string[] list)
            : this(font, (float)vertOffset, centered, list, defaultMenuColor, defaultMenuColorSelected) { }

        public BaseMenu(SpriteFontBase font, float verticalOffset, bool centered, string[] list, Color deselectedColor, Color selectedColor)
            : this(font, verticalOffset, 0, centered, list, deselectedColor, selectedColor) { }

        public BaseMenu(SpriteFontBase font, float vertOffset, float horizontalOffset, bool centered, string[] list, Color deselectedColor, Color selectedColor)
        {
            this.demoMessageDisplayed = false;
            // Y centres the item block vertically; e.g. a 40-pixel font, six items and a 720-high
            // screen give 240 + vertOffset. buildMenu then recomputes both coordinates.
            this.position = new Vector2(640, vertOffset + (Main.screenHeight - font.height * list.Length) / 2);
            this.centeredX = centered;
            this.vertOffset = vertOffset;
            this.horizOffset = horizontalOffset;
            this.font = font;
            this.buildMenu(this.font, list, list.Length, deselectedColor, selectedColor);
        }

        /// <summary>
        /// The base call has already built the menu, so assigning pos afterwards overrides that
        /// layout. A later buildMenu call recomputes position from the offsets and discards pos.
        /// </summary>
        public BaseMenu(SpriteFontBase font, Vector2 pos, bool centered, string[] list, Color deselectedColor, Color selectedColor)
            : this(font, 0, 0, centered, list, deselectedColor, selectedColor)
        {
            position = pos;
            horizOffset = 0;
        }

        /// <summary>
        /// does the work required for adding menu items
        /// </summary>
        public void buildMenu(SpriteFontBase font, string[] list, int count)
        {
            buildMenu(font, list, count, defaultMenuColor, defaultMenuColorSelected);
        }

        /// <summary>
        /// does the work required for adding menu items
        /// </summary>
        public void buildMenu(SpriteFontBase font, string[] list, int count, Color deselectedColor, Color selectedColor)
        {
            // Ends as the widest label's width.
            centeredPos.X = 0;
            // Starts at the fixed 640 plus horizOffset; e.g. with centring and a widest label of
            // 300 pixels, X = 640 - 150 = 490.
            position.X = 640 + horizOffset;

            // count sets the item count and must not exceed list.Length, since list[x] is read for
            // each item.
            items = new MenuItem[count];
            for (int x = 0; x < items.Length; x++)
            {
                items[x] = new MenuItem(list[x], x, deselectedColor, selectedColor);
                if (font.getStringWidth(list[x]) > centeredPos.X)
                    centeredPos.X = font.getStringWidth(list[x]);
            }

            if (this.centeredX)
                position.X -= centeredPos.X / 2;
            position.Y = vertOffset + (Main.screenHeight - font.height * items.Length) / 2f;
        }

        public virtual void reset()
        {
            demoMessageDisplayed = false;
            selectedIndex = 0;
        }

        public MenuItem getSelectedMenuItem()
        {
            // Uses the virtual accessor, so a subclass override of getSelectedIndex also decides
            // which item is returned.
            return items[this.getSelectedIndex()];
        }

        /// <summary>
        /// accessor
        /// </summary>
        /// <returns></returns>
        public virtual int getSelectedIndex()
        {
            return selectedIndex;
        }

        public virtual void Draw(SpriteBatch batch)
        {
            if (demoMessageDisplayed)
            {
                // The demo screen replaces the whole menu, header included.
                DemoScreen.getInstance().showDemoScreen(batch);
            }
            else
            {
                if (header != null)
                {
                    font.DrawString(batch, headerPos, 0, header, headerColor);
                }

                for (int x = 0; x < items.Length; x++)
                {
                    // Highlighting follows getSelectedIndex, so an override also changes what is
                    // drawn.
                    items[x].Draw(batch, font, this.position, this.centeredX ? (int)centeredPos.X : 0, x == getSelectedIndex());
                }
            }

        }

        public abstract void select(Main m, int whoSelectedIndex);

        public virtual void update(Main m, GameInput input)
        {

            bool menuUp = input.isMenuUp();
            bool menuDown = input.isMenuDown();
            bool menuSelect = false;
            int whoSelectedIndex = -1;

            // Scans players in order and stops at the first select press, so the lowest player
            // index wins a simultaneous press.
            for (int x = 0; x < Main.MAX_PLAYERS && (!menuSelect); ++x)
            {
                if (input.isButtonPress(x, MENU_SELECT))
                {
                    whoSelectedIndex = x;
                    menuSelect = true;
                }
            }

            // The else-if chain handles one action per update: up first, then down, then select.
            // The selection stops at the ends instead of wrapping.
            if (menuUp && getSelectedIndex() > 0)
            {
                selectedIndex--;
                SoundManager.getInstance().playSoundEffect("tick_menu");
            }
            else if (menuDown && getSelectedIndex() < items.Length - 1)
            {
                selectedIndex++;
                SoundManager.getInstance().playSoundEffect("tick_menu");
            }
            else if (menuSelect)
            {
                SoundManager.getInstance().playSoundEffect("tick_menu");
                // whoSelectedIndex is never -1 here, because menuSelect is only set together with
                // it.
                this.select(m, whoSelectedIndex);
            }
        }
    }
}
