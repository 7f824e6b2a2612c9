/*
 * Draws one character's portrait and name on the character-selection screen and tracks which
 * players have highlighted it and who confirmed it. The sheet has four frames in one row: frame 0
 * when idle, frames 1 and 2 alternating while the cursor is over it, and frame 3 once confirmed.
 * Callers set isCursorOver, call animate once per update so the hover frames alternate, and call
 * select, confirmSelection and reset as players act. Draw then picks the frame and the name colour
 * from that state; selectedBy holds one flag per player, set by select and cleared only by reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.MenuSystem.CharacterSelection
{
    public class SelectionPortrait : Sprite
    {
        protected bool[] selectedBy;

        protected Vector2 offset;
        protected int index;

        public bool isCursorOver;

        /// <summary>
        /// Animation group starts for the four frames, giving groups of frame 0, frames 1 to 2, and
        /// frame 3.
        /// </summary>
        protected static int[] groupStarts = new int[] { 0, 1, 3 };

        protected static string[] portraitNames = new string[]{"sel_char_spring", "sel_char_pierce", "sel_char_appel", "sel_char_thud"};
        /// <summary>
        /// Index of the player who confirmed this portrait, or -1 while it is unconfirmed.
        /// </summary>
        protected int selectionConfirmed;

        protected SpriteFontBase font;
        protected Vector2 textOffset;

        protected int aniCount;
        
        /// <summary>
        /// index selects the texture, name and colour, so it must be 0 to 3. The zero center makes
        /// draw positions the portrait's top-left corner. Portraits sit side by side, overlapping
        /// by 10 pixels, and the name is centred under the cell 320 pixels down.
        /// </summary>
        public SelectionPortrait(int index, SpriteFontBase font): base(portraitNames[index], 1, 4, groupStarts)
        {
            this.font = font;
            this.isCursorOver = false;
            selectionConfirmed = -1;

            center = Vector2.Zero;

            this.index = index;
            selectedBy = new bool[Main.MAX_PLAYERS];
            offset = new Vector2(index * (width-10), 0);

            int textWidth = font.getStringWidth(BasePlayerCharacter.characterNamesCaps[index]);
            textOffset = new Vector2(index*width + width/2 - textWidth/2, offset.Y + 320);
            if (index == 3)
            {
                textOffset.X -= 20;
            }
        }

        public void select(int playerIndex)
        {
            selectedBy[playerIndex] = true;
        }

        /// <summary>
        /// Only one confirming player is stored; a later call replaces it.
        /// </summary>
        public void confirmSelection(int playerIndex)
        {
            SoundManager.getInstance().playSoundEffect("draw_weapon");
            selectionConfirmed = playerIndex;
        }

        public bool isSelectionConfirmed()
        {
            return selectionConfirmed > -1;
        }

        public int getPlayerIndex()
        {
            return selectionConfirmed;
        }

        public void animate()
        {
            if (isCursorOver)
            {
                aniCount++;
            }
        }

        public bool isSelectedByAnyone()
        {
            for (int i = 0; i < selectedBy.Length; i++)
            {
                if (selectedBy[i])
                {
                    return true;
                }
            }
            return false;
        }

        public void Draw(SpriteBatch batch, Vector2 position)
        {
            if (isSelectionConfirmed())
            {
                DrawAtPosition(batch, position + offset, 3);
                font.DrawString(batch, position + textOffset, 0, BasePlayerCharacter.characterNamesCaps[index], BasePlayerCharacter.characterColors[index]);
            }
            else if (isCursorOver)
            {
                // Switches frame every 20 animate calls: aniCount 0 to 19 shows frame 1, 20 to 39
                // frame 2, and so on.
                DrawAtPosition(batch, position + offset, (aniCount/20)%2==0?1:2);
                font.DrawString(batch, position + textOffset, 0, BasePlayerCharacter.characterNamesCaps[index], BasePlayerCharacter.characterColors[index]);
            }
            else
            {
                DrawAtPosition(batch, position + offset, 0);
                font.DrawString(batch, position + textOffset, 0, BasePlayerCharacter.characterNamesCaps[index], Color.Gray);
            }
        }

        public void reset()
        {
            selectionConfirmed = -1;
            for(int i = 0; i < selectedBy.Length; i++)
            {
                selectedBy[i] = false;
            }
        }
    }
}
