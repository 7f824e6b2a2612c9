/*
 * Provides the shared grid screen for the extras pages: a subclass sets gridWidth and gridHeight
 * and fills rings in row-major order, and this class moves the cursor, opens a popup for an
 * unlocked ring and draws. While a popup is open it replaces the grid on screen and update ignores
 * input, so it is closed through goBack or another call of select.
 */
using BriraVo.Sprites.Fonts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BriraVo.MenuSystem.ExtraScreens
{
    public abstract class ExtrasBaseScreen : BaseMenu
    {
        public Ring[] rings;
        protected SpriteFontBase smallFont;
        protected InfoPopup displayInfo = null;

        protected int selectedRow = 0;
        protected int selectedCol = 0;
        protected int gridWidth;
        protected int gridHeight;

        protected Color ringScreenColor = new Color(238, 130, 238, 66);

        public ExtrasBaseScreen(SpriteFontBase font, SpriteFontBase smallFont, string header) : base(font) {
            this.header = header;
            headerPos = new Vector2((Main.screenWidth - font.getStringWidth(header)) / 2f, 128);
            this.smallFont = smallFont;
        }

        public virtual Ring getSelectedRing() {
            // Row-major lookup: row 1, column 2 on a 4-wide grid gives index 6.
            return rings[selectedCol + selectedRow * gridWidth];
        }

        public override void select(Main m, int whoSelectedIndex) {
            Ring ring = getSelectedRing();
            // Works as a toggle: an open popup is closed whatever ring is selected, and a locked
            // ring opens nothing.
            if(displayInfo != null) {
                displayInfo = null;
            } else if(ring.isUnlocked()) {
                displayInfo = ring.popup;
            }
        }

        /// <summary>
        /// Closes an open popup and returns false; returns true only when no popup was shown.
        /// </summary>
        public bool goBack() {
            if(displayInfo != null) {
                displayInfo = null;
                return false;
            }
            return true;
        }

        public override void update(Main m, Util.GameInput input) {
            if(displayInfo != null)
                return;
            Ring.update();
            bool up = input.isMenuUp();
            bool down = input.isMenuDown();
            bool left = input.isMenuLeft();
            bool right = input.isMenuRight();
            bool delete = input.isButtonPress(MENU_DELETE) || input.isKeyPress(Keys.Back);
            bool a = input.isButtonPress(MENU_SELECT);
            bool b = input.isButtonPress(MENU_BACK);
            bool plus = input.isButtonPress(Buttons.RightShoulder) || input.isKeyPress(Keys.OemPlus);
            bool minus = input.isButtonPress(Buttons.LeftShoulder) || input.isKeyPress(Keys.OemMinus);
            bool yOrTab = input.isButtonPress(Buttons.Y) || input.isKeyPress(Keys.Tab);
            bool start = input.isButtonPress(Buttons.Start);

            // The else-if chain handles one direction per frame, up first, and each axis wraps:
            // left from column 0 goes to gridWidth - 1.
            if(up) {
                selectedRow--;
                if(selectedRow < 0) {
                    selectedRow = gridHeight - 1;
                }
            } else if(down) {
                selectedRow++;
                if(selectedRow >= gridHeight) {
                    selectedRow = 0;
                }
            } else if(left) {
                selectedCol--;
                if(selectedCol < 0) {
                    selectedCol = gridWidth - 1;
                }
            } else if(right) {
                selectedCol++;
                if(selectedCol >= gridWidth) {
                    selectedCol = 0;
                }
            } else if(a) {
                // select does not read the -1 selector index.
                select(m, -1);
            }
        }

        public override void Draw(SpriteBatch batch) {
            if(displayInfo != null) {
                displayInfo.Draw(batch);
                return;
            }
            font.DrawString(batch, headerPos, 0, header, Color.White);

            int col, row;
            for(int i = 0; i < rings.Length; i++) {
                // Recovers the cell from the flat index, e.g. i = 5 gives row 1, column 1, so only
                // the ring matching both selectedRow and selectedCol is highlighted.
                row = i / gridWidth;
                col = i % gridWidth;
                rings[i].Draw(batch, col == selectedCol && row == selectedRow);
            }
        }

    }
}
