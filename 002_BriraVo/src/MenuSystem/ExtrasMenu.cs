using BriraVo.Sprites.Fonts;
namespace BriraVo.MenuSystem
{
    public class ExtrasMenu : BaseMenu
    {
        public ExtrasMenu(SpriteFontBase font, SpriteFontBase smallFont, int vertOffset) : base(font) { }
        public override void select(Main m, int whoSelectedIndex) { }
        public bool blockTitleArt() { return false; }
        public bool goBack() { return false; }
    }
}
