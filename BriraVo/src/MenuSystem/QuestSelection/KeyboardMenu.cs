using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BriraVo.Sprites.Fonts;

namespace BriraVo.MenuSystem.QuestSelection
{
    /// <summary>
    /// An on-screen keyboard of gridWidth by gridHeight cells, one item per cell in row-major
    /// order. Cell 29 is the space and the last cell toggles the case of the letters.
    /// </summary>
    public abstract class KeyboardMenu : BaseMenu
    {
        protected static string[] labels =
        {
            "1", "2", "3", "4", "5", "6", "7", "8", "9", "0",
            "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P",
            "A", "S", "D", "F", "G", "H", "J", "K", "L", "_",
            "Z", "X", "C", "V", "B", "N", "M", "'", ".", "Aa"
        };

        /// <summary>
        /// The keyboard key of each cell, in the order of labels; the case toggle has no key.
        /// </summary>
        public static Keys[] keys =
        {
            Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9, Keys.D0,
            Keys.Q, Keys.W, Keys.E, Keys.R, Keys.T, Keys.Y, Keys.U, Keys.I, Keys.O, Keys.P,
            Keys.A, Keys.S, Keys.D, Keys.F, Keys.G, Keys.H, Keys.J, Keys.K, Keys.L, Keys.Space,
            Keys.Z, Keys.X, Keys.C, Keys.V, Keys.B, Keys.N, Keys.M, Keys.OemQuotes, Keys.OemPeriod
        };

        protected int selectedRow, selectedCol, gridWidth = 10, gridHeight = 4;
        protected Vector2 letterPos;
        protected bool lowerCase = false;

        public KeyboardMenu(SpriteFontBase font, Vector2 position)
            : base(font, position, false, labels, defaultMenuColor, defaultMenuColorSelected)
        {
        }

        public override int getSelectedIndex()
        {
            return selectedRow * gridWidth + selectedCol;
        }

        public bool isLowerCase()
        {
            return lowerCase;
        }

        /// <summary>
        /// Switches every label but the toggle's own between upper and lower case.
        /// </summary>
        public void toggleCase()
        {
            lowerCase = !lowerCase;
            for (int i = 0; i < items.Length - 1; i++)
            {
                items[i].rename(lowerCase ? items[i].label.ToLower() : items[i].label.ToUpper());
            }
        }
    }
}
