using System.Linq;

using Microsoft.Xna.Framework;

using BriraVo.Sprites;
using BriraVo.Util;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.MenuSystem.ExtraScreens
{
    public class Ring
    {
        //the type of icons inside the ring
        public const int ICON_TYPE_CHARACTERS = 0;
        public const int ICON_TYPE_WEAPONS = 1;
        public const int ICON_TYPE_ESPIONAGE = 2;
        
        //this is a borderColor of color that will be painted around a sprite if it is selected
        protected static Color borderColor = Color.Gold;
        protected static Color screenColor = Color.Violet;
        protected static Color selectedColor = Color.White;

        //the sprite of the hollow ring
        protected static Sprite ring = ResourceManager.getInstance().getSprite("extras_ring");
        //the sprite of the ring when selected
        protected static Sprite ringSelected = ResourceManager.getInstance().getSprite("extras_ring_selection");
        
        //the sprite of the icons
        public static Sprite[] icons = {
                                           ResourceManager.getInstance().getSprite("extras_icons_characters"),
                                           ResourceManager.getInstance().getSprite("extras_icons_weapons"),
                                           ResourceManager.getInstance().getSprite("extras_icons_espionage")
                                       };

        protected static float selectionRotation = 0;
        protected static float selectionScale = 0.97f;
        /// <summary>
        /// false means growing; update swings the scale between about 0.94 and 0.98.
        /// </summary>
        protected static bool selectionScaleDir = false;

        //the distance from one ring to another
        public const float spacing = 8;
        
        //we need to know what row and column they are apart of in the screen
        public int row, col;

        //the type of icon and the index of the icon this ring has
        protected int iconType;
        protected int iconIndex;
        /// <summary>
        /// Top-left of this ring in its grid; cells are one ring size plus spacing apart, so col 2
        /// sits at upperLeft.X + 2 * (width + 8).
        /// </summary>
        protected Vector2 ringPos;

        //the popup for this ring
        public InfoPopup popup;



        public Ring(InfoPopup popup, int iconType, int iconIndex, int row, int col, Vector2 upperLeft)
        {
            this.popup = popup;
            this.iconType = iconType;
            this.iconIndex = iconIndex;
            this.row = row;
            this.col = col;

            //form the position of the ring inner sprite based off the location of the screen
            ringPos.X = upperLeft.X + col * (ring.width + spacing);
            ringPos.Y = upperLeft.Y + row * (ring.height + spacing);
        }

        //update rotation and scale logic (for when the ones selected get some special effects)
        public static void update()
        {
            // One shared animation for all rings, so update should run once per frame, not once
            // per ring.
            selectionRotation += 0.01f;
            if (selectionScaleDir) //scale down
            {
                selectionScale -= 0.005f;
                if (selectionScale < 0.94f)
                {
                    selectionScaleDir = !selectionScaleDir;
                }
            }
            else //scale up
            {
                selectionScale += 0.005f;

                if (selectionScale > 0.98f)
                {
                    selectionScaleDir = !selectionScaleDir;
                }
            }
        }

        public bool isUnlocked()
        {
            return Main.saveData.isExtraUnlocked(this.iconType, this.iconIndex);
        }

        public static int getWidth()
        {
            return ring.width;
        }

        public static int getHeight()
        {
            return ring.height;
        }

        //draw this ring
        public void Draw(SpriteBatch batch, bool selected)
        {
            // Frame 0 is the ring fill under the icon and frame 1 at the end is the border on top;
            // swapping them would cover the icon.
            ring.DrawAtPosition(batch, ringPos, screenColor, 0);
            if (Main.saveData.isExtraUnlocked(iconType, iconIndex))
            {
                // Locked rings draw with no icon, only the empty ring.
                icons[this.iconType].DrawAtPosition(batch, ringPos, iconIndex);
            }

            if (selected)
            {
                ringSelected.DrawAtPosition(batch, ringPos, Color.Gold, 0, selectionRotation, selectionScale);
            }

            ring.DrawAtPosition(batch, ringPos, borderColor, 1);
        }
    }
}
