using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BriraVo.Sprites.Fonts;
namespace BriraVo.MenuSystem.QuestSelection
{
    public abstract class KeyboardMenu : BaseMenu
    {
        public static Keys[] keys = { };
        protected int selectedRow, selectedCol, gridWidth = 10, gridHeight = 4;
        protected Vector2 letterPos;
        public KeyboardMenu(SpriteFontBase font, Vector2 position) : base(font, position, false, new string[40], Color.White, Color.White) { }
        public bool isLowerCase() { return false; }
        public void toggleCase() { }
    }
}
