/*
 * Draws one text menu entry in a colour chosen by its state: selected, plain, disabled or
 * highlighted lime green. All four go through DrawItem, which places the entry by its order and
 * can centre it.
 */
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites.Fonts;
using Microsoft.Xna.Framework;

namespace BriraVo.MenuSystem {
    public class MenuItem {

        public string label;
        protected int order;
        public Color selectedColor , deselectedColor;
        /// <summary>
        /// Disabled entries use these fixed dim greens, separate from the colours passed in.
        /// </summary>
        private Color disabledColor = new Color ( 35 , 45 , 35 ) , disabledColorSelected = new Color ( 55 , 65 , 55 );

        public MenuItem ( string label , int order )
            : this ( label , order , BaseMenu.defaultMenuColor , BaseMenu.defaultMenuColorSelected ) {
        }

        public MenuItem ( string label , int order , Color deselectedColor , Color selectedColor ) {
            this.label = label;
            this.order = order;
            this.deselectedColor = deselectedColor;
            this.selectedColor = selectedColor;
        }

        public void Draw ( SpriteBatch batch , SpriteFontBase font , Vector2 position , int centeredWidth , bool selected ) {
            DrawItem ( batch , font , position , centeredWidth , selected ? selectedColor : deselectedColor );
        }

        public void DrawHighlighted ( SpriteBatch batch , SpriteFontBase font , Vector2 position , int centeredWidth ) {
            DrawItem ( batch , font , position , centeredWidth , Color.LimeGreen);
        }

        public void DrawDisabled ( SpriteBatch batch , SpriteFontBase font , Vector2 position , int centeredWidth , bool selected ) {
            DrawItem ( batch , font , position , centeredWidth , selected ? disabledColorSelected : disabledColor );
        }

        private void DrawItem ( SpriteBatch batch , SpriteFontBase font , Vector2 position , int centeredWidth , Color color ) {
            // position is a copied Vector2, so these shifts stay local: order 2 with a font height
            // of 40 moves the label down 80.
            position.Y += order * font.height;
            if ( centeredWidth > 0 ) {
                // With centeredWidth 400 and a label 100 wide, the label moves right by 150. A
                // value of 0 or less keeps it left-aligned.
                position.X += ( centeredWidth - font.getStringWidth ( label ) ) / 2;
            }
            font.DrawShadowString ( batch , position , 0 , label , color );
        }

        public void rename ( string label ) {
            this.label = label;
        }

    }
}
