/*
 * A text box whose typed string drives word completion: each append or delete takes the last
 * space-separated word, asks a Trie loaded at construction for completions, and keeps only those
 * whose untyped letters still fit in the box's pixel budget. acIndex cycles through the kept list
 * with wraparound, and getEndOfAutoWord yields just the untyped suffix of the selected word for
 * display. Edits take the font because fitting is measured in drawn width.
 */
using System;
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace BriraVo.MenuSystem.QuestSelection
{
    public class InputField : Sprite
    {
        public string value = "";

        public Vector2 pos;
        /// <summary>
        /// Text is drawn 20 pixels right of the box position, set by setPos.
        /// </summary>
        public Vector2 textPos;
        protected Trie dictionary;

        public List<string> autoCompleteValues; // This stores the values that the dictionary supplies based on the last word in the string.
        public int acIndex; // This is our cursor for the autocomplete values so that we can cycle through them. 

        /// <summary>
        /// A pixel budget, not a character count: getValues subtracts the drawn width of value from
        /// it.
        /// </summary>
        public const int maxStringLength = 658; // I don't want the text to go past the width of the textbox.


        public InputField() : base("input_field")
        {
            center = Vector2.Zero;
            dictionary = new Trie();
            dictionary.load();


        }

        public void setPos(Vector2 pos)
        {
            this.pos = pos;
            textPos = pos;
            textPos.X += 20;
        }

        /// <summary>
        /// Text after the last space, the whole value when there is none, and "" when value ends
        /// with a space; "old kn" gives "kn".
        /// </summary>
        public string lastWord()
        {
            if (value.LastIndexOf(' ')> -1)
            {
                return value.Substring(value.LastIndexOf(' ') + 1);
            }
            return value;
        }

        /// <summary>
        /// Checks the character before the last one; false when there are fewer than two
        /// characters.
        /// </summary>
        public bool isPreviousLetterUpper()
        {
            int previousLetterLookup = value.Length - 2;
            if (previousLetterLookup < 0) return false;
            return ((value[previousLetterLookup] >= 'A') && (value[previousLetterLookup] <= 'Z'));
        }

        /// <summary>
        /// True for empty or single-character values, otherwise tests the character before the last
        /// one.
        /// </summary>
        public bool isPreviousLetterSpace()
        {
            if (value.Length == 0) return true;
            int previousLetterLookup = value.Length - 2;
            if (previousLetterLookup < 0) return true;
            return (value[previousLetterLookup] == ' ');

        }

        public bool isCurrentLetterSpace()
        {
            if (value.Length == 0) return true;
            return value[value.Length - 1] == ' ';
        }

        /// <summary>
        /// Removes one character, then rebuilds completions for the new last word or clears them
        /// when it is empty; the selection returns to the first entry.
        /// </summary>
        public void delete(SpriteFontBase font)
        {
            if (value.Length > 0)
            {
                value = value.Substring(0, value.Length - 1);

                string str = lastWord();
                if (str.Length > 0)
                {
                    autoCompleteValues = getValues(font, str.ToLower());
                }
                else if (str.Length == 0)
                {
                    clearAutoComplete();
                }
            }
            
            if (lastWord().Length == 0)
            {
                clearAutoComplete();
            }
            
            acIndex = 0;
        }

        public void clearAutoComplete()
        {
            autoCompleteValues = null;
            acIndex = 0;
        }
        
        

        public void append(SpriteFontBase font, string text)
        {
            
            
            value += text;

            string str = lastWord();         
                
            if (str.Length > 0)
            {
                autoCompleteValues = getValues(font,str.ToLower());
            }
            else if (str.Length == 0)
            {
                clearAutoComplete();
            }
            acIndex = 0;
        }

        /// <summary>
        /// Example: with value 500 pixels wide, 158 pixels remain, so for typed "kn" the completion
        /// "knight" is kept only if "ight" measures at most 158.
        /// </summary>
        protected List<string> getValues(SpriteFontBase font, string prefix)
        {
            int widthAvailable = maxStringLength - font.getStringWidth(value);
            

            List<string> vals = dictionary.autoComplete(prefix.ToLower());
            List<string> cullVals = new List<string>();
            
            for (int i = 0; i < vals.Count; i++)
            {
                if (font.getStringWidth(getEndOfAutoWord(vals[i])) <= widthAvailable)
                {
                    cullVals.Add(vals[i]);
                }
            }


            return cullVals;
        }

        /// <summary>
        /// Drops the first lastWord().Length characters, so last word "kn" with "knight" gives
        /// "ight"; an empty word returns "".
        /// </summary>
        public string getEndOfAutoWord(string autoWord)
        {
            if (autoWord.Length > 0)
            {
                return autoWord.Substring(lastWord().Length, autoWord.Length - lastWord().Length);
            }
            return autoWord;
        }

        public string getEndOfAutoWord()
        {
            return getEndOfAutoWord(getAutoCompleteValue());
        }

        /// <summary>
        /// Steps forward and wraps from the last entry to 0; does nothing with no list.
        /// </summary>
        public void nextAutoCompleteValue()
        {

            if (autoCompleteValues == null) return;
            if (acIndex < autoCompleteValues.Count-1)
            {
                acIndex++;
            }
            else
            {
                acIndex = 0;
            }
        }
        /// <summary>
        /// Steps back and wraps from 0 to the last entry.
        /// </summary>
        public void prevAutoCompleteValue()
        {


            if (autoCompleteValues == null) return;
            if (acIndex > 0)
            {
                acIndex--;
            }
            else
            {
                acIndex = autoCompleteValues.Count-1;
            }
        }

        /// <summary>
        /// "" when there is no list or acIndex is out of range, so callers can draw it without
        /// checks.
        /// </summary>
        public string getAutoCompleteValue()
        {
            if (autoCompleteValues == null) return "";
            if (acIndex >= autoCompleteValues.Count) return "";
            if (acIndex < 0) return "";

            return autoCompleteValues[acIndex];
        }

        /// <summary>
        /// Frame 1 when exactly one completion remains, otherwise frame 0.
        /// </summary>
        public int getPopupFrame()
        {
            if (autoCompleteValues.Count == 1) return 1;
            return 0;
        }

        /// <summary>
        /// Only the list is cleared; getAutoCompleteValue then returns "".
        /// </summary>
        public void reset()
        {
            autoCompleteValues = null;
        }
    }
}
